/*
 * Runs the screen where players pick cars, helmets and an arena before a football match. Each
 * frame the start button is enabled only while all three scroll views report an unlocked item
 * selected. Entering the menu in game phase 3 shows a popup, locks the car lists and the left
 * arrow, and attaches a one-shot right-arrow listener that moves to phase 4 and unlocks them.
 * OnEnable resets match scales and lays out a 1P-versus-CPU or 2P screen, which OnClickUseCPU and
 * OnClickTapToJoin then switch between. OnClickPlay sets up football, loads the Game scene and
 * logs the chosen cars and arena to analytics.
 */
using System.Collections.Generic;
using UnityEngine;
using Advertisements = UnityEngine.Advertisements.Advertisement;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CarSelectionMenu : MenuScreenBase
{
  #region  Variables
  public GameObject BlackScreen;
  public GameObject SportsTypePopUp;
  public GameObject chooseHelmetButton;
  public Sprite helmetUpImage;
  public Sprite helmetDownImage;
  public Sprite carUpImage;
  public Sprite carDownImage;
  public Button LeftArrowForLevels;
  public Button RightArrowForLevels;
  public GameObject P2CarName;
  public GameObject scrollViewRedArrowsContainer;
  public GameObject scrollViewCarsBlue;
  public GameObject scrollViewCarsRed;
  public GameObject scrollViewArenas;
  public GameObject tapToJoinButton;
  public Image scrollViewBgRed;
  public Sprite bgGray;
  public Sprite bgRed;
  public GameObject useCPUButton;
  public Text cpuOrP2Text;
  public GameObject caption;
  public GameObject startGameButton;

  private LocalizationManager lman;
  private bool _resourcesLoaded;
  private int _activeBlueCarID;
  private int _activeRedCarID;
  private int _activeBlueHelmetID;
  private int _activeRedHelmetID;
  private int _activeArena;
  private bool _scrollListButtonSelected;
  private bool _submitButtonDown;
  private bool _scrollListActive;
  public GameObject carSelectionScrollViewItemPrefab;
  private bool showCars = true;
  int selectedItem;
  #endregion
  
  protected override void Update() {
    base.Update();
    
    // Any one view sitting on a locked item is enough to keep the start button disabled.
    if (scrollViewArenas.GetComponent<ArenaScrollView>().UnlockedItemSelected
      && scrollViewCarsBlue.GetComponent<CarScrollView>().UnlockedItemSelected
      && scrollViewCarsRed.GetComponent<CarScrollView>().UnlockedItemSelected){
      startGameButton.GetComponent<SoundButton>().interactable = true;      
    } else {
      startGameButton.GetComponent<SoundButton>().interactable = false;      
    }

    // In phase 3, once the arena list moves away from the item recorded in WillEnterMenu, this
    // simulates a right-arrow click. That runs the one-shot listener, which sets phase 4, so the
    // check stops firing on later frames.
    if(SingletonBase<GameManager>.Instance.PlayerData.gamePhase == 3 && selectedItem!= scrollViewArenas.GetComponent<ArenaScrollView>().CurrentItem){      
        RightArrowForLevels.onClick.Invoke();
    }
  }
  public override void Show() {
    base.Show();

    // All three lists are refreshed each time the screen is shown, so their contents match the
    // current player data.
    scrollViewArenas.GetComponent<ArenaScrollView>().Refresh();
    scrollViewCarsBlue.GetComponent<CarScrollView>().Refresh();
    scrollViewCarsRed.GetComponent<CarScrollView>().Refresh();
    // The "OnBoard" animator trigger fires only while the game phase is zero or below.
    if(SingletonBase<GameManager>.Instance.PlayerData.gamePhase <= 0){
      GetComponent<Animator>().SetTrigger("OnBoard");
    }
  }

  public override void WillExitMenu() {
    base.WillExitMenu();
    // The sports popup is hidden on exit so it does not stay visible over other menus.
    if(SportsTypePopUp.activeSelf){
      SportsTypePopUp.SetActive(false);      
    }
  }
  public override void WillEnterMenu() {
      base.WillEnterMenu();
      if(SingletonBase<GameManager>.Instance.PlayerData.gamePhase == 3){
        BlackScreen.SetActive(true);
        SportsTypePopUp.SetActive(true);
        LeftArrowForLevels.interactable = false;

        scrollViewCarsBlue.GetComponent<CarScrollView>().touchEnabled = false;
        scrollViewCarsRed.GetComponent<CarScrollView>().touchEnabled = false;
        
        // The arena index at entry is the reference value that Update compares against to detect
        // the first arena change.
        selectedItem = scrollViewArenas.GetComponent<ArenaScrollView>().CurrentItem;

        // The listener is added on every entry in phase 3 and removes itself when it runs, so a
        // later press of the arrow leaves the phase alone.
        UnityEngine.Events.UnityAction onRightArrow = null;
        // The lambda holds a reference to itself through onRightArrow so it can remove itself. It
        // therefore runs at most once for each time it is added.
        onRightArrow = () => {   
          SingletonBase<GameManager>.Instance.PlayerData.gamePhase = 4;
          if(!LeftArrowForLevels.IsInteractable())
            LeftArrowForLevels.interactable = true;
          SportsTypePopUp.SetActive(false);
          scrollViewCarsBlue.GetComponent<CarScrollView>().touchEnabled = true;
          scrollViewCarsRed.GetComponent<CarScrollView>().touchEnabled = true;
          RightArrowForLevels.onClick.RemoveListener(onRightArrow);
        };
        RightArrowForLevels.onClick.AddListener(onRightArrow);

      } else {
        SportsTypePopUp.SetActive(false);
      }
  }

  protected override void OnEnable() {
    base.OnEnable();

    lman = SingletonBase<LocalizationManager>.Instance;

    GameManager gman = SingletonBase<GameManager>.Instance;
    // On every enable the match takes the mode chosen earlier, and the ball and both player scales
    // go back to 1.0.
    gman.matchSettings.gameMode = gman.selectedGameMode;
    _gman.matchSettings.ballScale = 1.0f;
    _gman.matchSettings.p1Scale = 1.0f;
    _gman.matchSettings.p2Scale = 1.0f;

    // Only two setups are handled, human P1 against CPU P2 and two humans. When P1 is AI neither
    // branch runs, and the car lists keep their current active state.
    if (!gman.matchSettings.p1AIOn && gman.matchSettings.p2AIOn) {
      // 1p vs cpu

      scrollViewCarsBlue.SetActive(true);
      scrollViewCarsRed.SetActive(false);

      //set cpu for p2
      OnClickUseCPU();
      // OnClickUseCPU sets p2AIOn and hides the red list. P2 car and helmet are then set to 0, an
      // id that OnClickPlay logs as "random".
      showCars = true;
      _gman.matchSettings.p2Car = 0;
      _gman.matchSettings.p2Helmet = 0;

      //reposition and enable scroll lists
      positionEnableScrolllistButtons();
    } else if (!gman.matchSettings.p1AIOn && !gman.matchSettings.p2AIOn) {
      // 2p
      scrollViewCarsBlue.SetActive(true);
      scrollViewCarsRed.SetActive(true);
      showCars = true;
      //reposition and enable scroll lists
      positionEnableScrolllistButtons();
    }   
  }

  protected override void OnAppleTVBackButtonClick() {
    // While a scroll list is active, the back button returns focus to the menu's first button and
    // freezes every list instead of leaving the screen.
    if (_scrollListActive) {
      UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(firstSelectedButton);
      disableAllScrollLists();
    } else {
      TransitionToPreviousScreen();
    }
  }

  /// <summary>
  /// Prepares a fresh football match: the basic music, both scores at 0, no current mission and
  /// both helmets set to -1.
  /// </summary>
  private void SetupFootballMode() {
    _gman.selectedGameMode = Utils.GameMode.Football;
    SingletonBase<AudioManager>.Instance.ChangeMusic(SingletonBase<AudioManager>.Instance.basicMusicFile);
    _gman.footballScore1 = 0;
    _gman.footballScore2 = 0;
    SingletonBase<GameManager>.Instance.currentMission = null;
    System.Random random = new System.Random();
    _gman.matchSettings.p1Helmet = -1;
    _gman.matchSettings.p2Helmet = -1;
  }

  public void setArenaScrollActive() {
  }

  public void setBlueCarsScrollActive() {
  }

  public void setBlueHelmetsScrollActive() {
  }

  public void setRedCarsScrollActive() {
  }

  public void setRedHelmetsScrollActive() {
  }

  public void positionEnableScrolllistButtons() {
    GameManager gman = SingletonBase<GameManager>.Instance;
    Vector2 pos = new Vector2(-0.5f, -4.5f);
  }

  /// <summary>
  /// Each of the three lists gets the same treatment. Touch and input control are turned off,
  /// allowTouchFromAnywhere is turned on, and any touches in progress are cancelled.
  /// </summary>
  public void disableAllScrollLists() {
    ScrollViewBehavior scrollViewCarsBlueBehavior = scrollViewCarsBlue.GetComponent<ScrollViewBehavior>();
    scrollViewCarsBlueBehavior.touchEnabled = false;
    scrollViewCarsBlueBehavior.inputControlEnabled = false;
    scrollViewCarsBlueBehavior.allowTouchFromAnywhere = true;
    scrollViewCarsBlueBehavior.CancelAllTouches();

    ScrollViewBehavior scrollViewCarsRedBehavior = scrollViewCarsRed.GetComponent<ScrollViewBehavior>();
    scrollViewCarsRedBehavior.touchEnabled = false;
    scrollViewCarsRedBehavior.inputControlEnabled = false;
    scrollViewCarsRedBehavior.allowTouchFromAnywhere = true;
    scrollViewCarsRedBehavior.CancelAllTouches();

    ScrollViewBehavior scrollViewArenasBehavior = scrollViewArenas.GetComponent<ScrollViewBehavior>();
    scrollViewArenasBehavior.touchEnabled = false;
    scrollViewArenasBehavior.inputControlEnabled = false;
    scrollViewArenasBehavior.allowTouchFromAnywhere = true;
    scrollViewArenasBehavior.CancelAllTouches();
  }

  /// <summary>
  /// Switches P2 from CPU to a human, reversing OnClickUseCPU. It shows the red car list, its
  /// arrows, the P2 name and the CPU button, sets the red background and labels the slot "P2".
  /// </summary>
  public void OnClickTapToJoin() {
    tapToJoinButton.SetActive(false);
    _gman.matchSettings.p2AIOn = false;
    scrollViewCarsRed.SetActive(true);
    scrollViewRedArrowsContainer.SetActive(true);
    P2CarName.SetActive(true);
    useCPUButton.SetActive(true);
    scrollViewBgRed.sprite = bgRed;
    cpuOrP2Text.text = "P2";
  }

  public void OnClickUseCPU() {
    tapToJoinButton.SetActive(true);
    _gman.matchSettings.p2AIOn = true;
    scrollViewCarsRed.SetActive(false);
    P2CarName.SetActive(false);
    useCPUButton.SetActive(false);
    scrollViewRedArrowsContainer.SetActive(false);
    scrollViewBgRed.sprite = bgGray;
    cpuOrP2Text.text = "CPU";
    // The hidden red list is reset to its first item, so a later join starts from item 0.
    scrollViewCarsRed.GetComponent<CarScrollView>().CurrentItem = 0;
  }

  public void OnClickPlay() {
    
    // SetupFootballMode sets the selected mode, and the next line also writes it into
    // matchSettings, so both fields agree before the scene loads.
    SetupFootballMode();
    _gman.matchSettings.gameMode = Utils.GameMode.Football;

    // A non-additive Unity scene load finishes in a later frame, so the analytics calls below
    // still run in this method.
    SceneManager.LoadScene("Game");
    SingletonBase<GameManager>.Instance.activeScene = Utils.Scenes.Main;

    // A car or level id of 0 is logged as "random" and is not looked up. For example, a CPU P2
    // with p2Car 0 yields carP2 = "random".
    string carP1 = _gman.matchSettings.p1Car == 0 ? "random" : _gman.GetCar(_gman.matchSettings.p1Car).nameKey;
    string carP2 = _gman.matchSettings.p2Car == 0 ? "random" : _gman.GetCar(_gman.matchSettings.p2Car).nameKey;
    string level = _gman.matchSettings.level == 0 ? "random" : _gman.GetLevel(_gman.matchSettings.level).nameKey;

    AnalyticsController.Event("Car Selection P1", new string[] { "Game", "Start" }, new Dictionary<string, string> { { "Car", carP1 } });
    AnalyticsController.Event("Level Selection", new string[] { "Game", "Start" }, new Dictionary<string, string> { { "Level", level } });
    // The P2 car is logged only for a human P2, and the custom event type distinguishes a 2P match
    // from a match against AI.
    if (!_gman.matchSettings.p2AIOn) {
      AnalyticsController.Event("Car Selection P2", new string[] { "Game", "Start" }, new Dictionary<string, string> { { "Car", carP2 } });
      SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.StartNormalMatch2P, -1, -1f, string.Empty);
      Debug.Log("Log car p1 " + carP1 + " car p2 " + carP2 + " level " + level);
    } else {
      SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.StartNormalMatchAI, -1, -1f, string.Empty);
      Debug.Log("Log car p1 " + carP1 + " level " + level);
    }
  }

  /// <summary>
  /// Toggles between the car lists and the helmet view. The button shows the helmet icon while cars
  /// are visible and the car icon otherwise.
  /// </summary>
  public void SwapCarsToHelmets() {
    showCars = !showCars;
    if (showCars) {
      // SpriteState is a struct, so it is copied, edited and assigned back. Editing the property
      // in place would not change the button.
      var spriteState = chooseHelmetButton.GetComponent<SoundButton>().spriteState;
      spriteState.pressedSprite = helmetDownImage;
      chooseHelmetButton.GetComponent<SoundButton>().spriteState = spriteState;
      chooseHelmetButton.GetComponent<Image>().sprite = helmetUpImage;
      scrollViewCarsBlue.SetActive(true);
      // The red car list comes back only for a human P2, so a CPU opponent's list stays hidden.
      scrollViewCarsRed.SetActive(!_gman.matchSettings.p2AIOn);
    } else {
      var spriteState = chooseHelmetButton.GetComponent<SoundButton>().spriteState;
      spriteState.pressedSprite = carDownImage;
      chooseHelmetButton.GetComponent<SoundButton>().spriteState = spriteState;
      chooseHelmetButton.GetComponent<Image>().sprite = carUpImage;
      scrollViewCarsBlue.SetActive(false);
      scrollViewCarsRed.SetActive(false);
    }
  }

  public void OnClickBack()
  {
    MenuHandlerScript.TransitionToNextScreen(Utils.Menus.Main);
  }
}
