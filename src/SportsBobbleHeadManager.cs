/*
 * Runs the bobble head character in the menu. It takes the next item from the game manager's
 * promotion queue and turns it into a speech bubble with text and at most one button. That
 * button's click opens a menu, a page or another screen. The bubble is shown and hidden through an
 * Animator state. Setup must run first, since it stores the item that SetupSpeechBubble and the
 * button handlers read. Other screens reuse the bubble through SetBubble, SetButton,
 * ActivateButton and SetMissionTexts, and SetClothes swaps sprites to dress the character for a
 * sport.
 */
using Serializer;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

public class SportsBobbleHeadManager : MonoBehaviour
{
    public GameObject Graphics;

    public SportsBobbleHeadBubble Bubble;
    /// <summary>
    /// The promotion item stored by Setup. While it is null, SetupSpeechBubble builds nothing.
    /// </summary>
    private Utils.PromotionItem pitem;

    public GameObject playMissionButton;

    /// <summary>
    /// Returns true only when an item was available and the bubble was built for it. The item is
    /// read and displayed before ConsumeNextPromotionItem runs. When no item is available, pitem
    /// keeps whatever an earlier call stored.
    /// </summary>
    public bool Setup()
    {
        SingletonBase<GameManager>.Instance.PromotionManager.SetupNextPromotionItem();
        if (SingletonBase<GameManager>.Instance.PromotionManager.IsNextPromotionItemAvailable())
        {
            pitem = SingletonBase<GameManager>.Instance.PromotionManager.GetNextPromotionItem();

            SetupSpeechBubble();

            SingletonBase<GameManager>.Instance.PromotionManager.ConsumeNextPromotionItem();

            return true;
        }
        return false;
    }

    /// <summary>
    /// Writes the same title and description keys, with their replacement arguments, into both
    /// reward panels, so whichever one is shown has the text. Each panel needs the title label as
    /// its first child and the description label as its second.
    /// </summary>
    public void SetMissionTexts(string title, string[] titleReplace, string desc, string[] descReplace)
    {
        Bubble.GetComponent<SportsBobbleHeadBubble>().RewardBubble.transform.GetChild(0)
            .GetComponent<LocalizedLabel>().SetKey(title, titleReplace);
        Bubble.GetComponent<SportsBobbleHeadBubble>().RewardBubble.transform.GetChild(1)
            .GetComponent<LocalizedLabel>().SetKey(desc, descReplace);

        Bubble.GetComponent<SportsBobbleHeadBubble>().RewardBubbleIpad.transform.GetChild(0)
            .GetComponent<LocalizedLabel>().SetKey(title, titleReplace);
        Bubble.GetComponent<SportsBobbleHeadBubble>().RewardBubbleIpad.transform.GetChild(1)
            .GetComponent<LocalizedLabel>().SetKey(desc, descReplace);
    }

    public Button SetButton(SportsBobbleHeadBubble.BubbleButton type)
    {
        return Bubble.GetComponent<SportsBobbleHeadBubble>().SetupButtons(type);
    }

    public void SetBubble(SportsBobbleHeadBubble.SpeechBubble type)
    {
        Bubble.GetComponent<SportsBobbleHeadBubble>().SetSpeechBubble(type);
    }

    public Button ActivateButton(SportsBobbleHeadBubble.BubbleButton type)
    {
        return Bubble.GetComponent<SportsBobbleHeadBubble>().ActivateButton(type);
    }
    /// <summary>
    /// Only 1 shows the bubble and sets Animator state 2. Any other value hides it and sets state
    /// 0.
    /// </summary>
    public void ShowBubble(int show)
    {
        this.Bubble.gameObject.SetActive(show == 1);
        if (show == 1)
        {
            this.Bubble.gameObject.SetActive(true);
            SetState(2);
        }
        else
        {
            this.Bubble.gameObject.SetActive(false);
            SetState(0);
        }

        MenuHandler mh = FindObjectOfType<MenuHandler>();
        if (mh != null)
        {
            GameObject mMenu = mh.GetMenu(Menus.MissionSelection);
            MissionMenu mm = mMenu.GetComponent<MissionMenu>();
        }
        

    }

    public void OnClickTrophy()
    {
        FindObjectOfType<MenuHandler>().GetMenu(Menus.MissionSelection).GetComponent<MissionMenu>().OnClickTrophy();
    }

    /// <summary>
    /// Sets the Animator's integer parameter State, so this object must carry an Animator.
    /// </summary>
    void SetState(int state)
    {
        GetComponent<Animator>().SetInteger("State", state);
    }

    /// <summary>
    /// Builds the bubble hidden, so it appears only once ShowBubble(1) is called. The item's id
    /// selects the panel and the button, and ids outside 99 to 105 get the normal panel with no
    /// button. Every branch reads textKeys[0], so each item needs at least one text key. OnShow
    /// runs after the bubble is built, whatever the id.
    /// </summary>
    void SetupSpeechBubble()
    {
        Bubble.gameObject.SetActive(false);

        if (pitem != null)
        {
            if (pitem.id == 99)
            {
                SetBubble(SportsBobbleHeadBubble.SpeechBubble.Normal);
                // The listener goes on the button SetButton returns, which is the one it just made
                // visible.
                SetButton(SportsBobbleHeadBubble.BubbleButton.DailyChallenge).onClick
                    .AddListener(() => { OnClickMission(); });
                Bubble.SetupText(pitem.textKeys[0]);
            }
            else if (pitem.id == 100)
            {
                SetBubble(SportsBobbleHeadBubble.SpeechBubble.Normal);
                SetButton(SportsBobbleHeadBubble.BubbleButton.Out).onClick
                    .AddListener(() => { OnClickYoutubeVideo(); });
                Bubble.SetupText(pitem.textKeys[0]);
            }
            else if (pitem.id == 101)
            {
                SetBubble(SportsBobbleHeadBubble.SpeechBubble.Normal);
                SetButton(SportsBobbleHeadBubble.BubbleButton.DailyChallenge).onClick
                    .AddListener(() => { OnClickMission(); });

                Bubble.SetupText(pitem.textKeys[0]);
            }
            else if (pitem.id == 102)
            {
                SetBubble(SportsBobbleHeadBubble.SpeechBubble.Normal);
                SetButton(SportsBobbleHeadBubble.BubbleButton.Facebook).onClick
                    .AddListener(() =>
                    {
                        MainMenu mm = FindObjectOfType<MainMenu>();
                        mm.FacebookLikeClicked();
                    });

                Bubble.SetupText(pitem.textKeys[0]);
            }
            else if (pitem.id == 103)
            {
                SetBubble(SportsBobbleHeadBubble.SpeechBubble.Normal);
                SetButton(SportsBobbleHeadBubble.BubbleButton.Casino).onClick
                    .AddListener(() => { FindObjectOfType<MenuHandler>().Sidebar.GetComponent<SidebarScript>().OnClick((int)Menus.Casino); });

                Bubble.SetupText(pitem.textKeys[0]);
            }
            else if (pitem.id == 104)
            {
                SetBubble(SportsBobbleHeadBubble.SpeechBubble.Normal);
                SetButton(SportsBobbleHeadBubble.BubbleButton.Upgrade).onClick
                    .AddListener(() => { FindObjectOfType<MenuHandler>().Sidebar.GetComponent<SidebarScript>().OnClick(13); });

                Bubble.SetupText(pitem.textKeys[0]);
            }
            else if (pitem.id == 105)
            {
                SetBubble(SportsBobbleHeadBubble.SpeechBubble.CrossPromo);
                SetButton(SportsBobbleHeadBubble.BubbleButton.CrossPromo).onClick
                    .AddListener(() => { OnClickDriveAheadCrossPromo(); });

                Bubble.SetupText(pitem.textKeys[0]);
            }
            else
            {
                SetBubble(SportsBobbleHeadBubble.SpeechBubble.Normal);
                // None leaves no button visible, so no listener is attached.
                SetButton(SportsBobbleHeadBubble.BubbleButton.None);
                Bubble.SetupText(pitem.textKeys[0]);
            }

            pitem.OnShow();
        }
    }

    /// <summary>
    /// Invokes the item's btn3Delegate. It reads pitem, so it needs an item stored by Setup.
    /// </summary>
    private void OnClickButton1()
    {
        pitem.btn3Delegate();
    }

    /// <summary>
    /// Looks up the menu handler at click time instead of caching it, then moves to the mission
    /// selection screen.
    /// </summary>
    private void OnClickMission()
    {
        MenuHandler mh = FindObjectOfType<MenuHandler>();
        mh.TransitionToNextScreen(Menus.MissionSelection);
    }

    /// <summary>
    /// Records the cross-promotion analytics event first, then opens the store page through
    /// Application.OpenURL.
    /// </summary>
    private void OnClickDriveAheadCrossPromo()
    {
        AnalyticsController.Event("Crosspromo", new string[] { "DriveAhead" }, new Dictionary<string, string> { { "MainMenuBobbleHead", "Selected" } });

        Application.OpenURL("https://play.google.com/store/apps/details?id=com.pribevik.driveahead");
    }

    /// <summary>
    /// Opens the video for the chosen key, adds that key to the player's shown-videos list, and
    /// saves the game straight away.
    /// </summary>
    private void OnClickYoutubeVideo()
    {
        string key = string.Empty;

        // Each pass overwrites key, so only the last key the enumeration yields survives the loop.
        foreach(var k in SingletonBase<GameManager>.Instance.PlayfabManager.youtubeContent.Keys)
        {
            key = k;
        }

        Application.OpenURL("https://www.youtube.com/watch?v=" + key);

        SingletonBase<GameManager>.Instance.PlayerData.shownYoutubeVideos.Add(key);
        SingletonBase<GameManager>.Instance.SaveGame();
    }

    public void HideBubble()
    {
        Bubble.gameObject.SetActive(false);
    }

    /// <summary>
    /// Forwards to the bubble's animateButtons flag. False freezes the pulse at its current size.
    /// </summary>
    public void AnimateButtons(bool animate)
    {
        Bubble.animateButtons = animate;
    }

    /// <summary>
    /// Resets this object's scale to one every frame, so anything that scales the character is
    /// undone on the next frame.
    /// </summary>
    void Update()
    {
        if (transform.localScale != Vector3.one)
            transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Football hides the helmet and swaps the hands, middle and top sprites. Icehockey loads a
    /// hockey helmet, sizes it, places it at a fixed local position and shows it, then swaps the
    /// same three parts. Any other theme changes nothing, so the character keeps the last clothes
    /// set. Each path under BobbleHeadGraphics must exist, because Transform.Find returns null for
    /// a missing child.
    /// </summary>
    public void SetClothes(LevelTheme theme)
    {
        if (theme == LevelTheme.Football)
        {
            Transform helmet = transform.Find("BobbleHeadGraphics/Head/Helmet");

            helmet.gameObject.SetActive(false);

            Sprite handsSprite = Resources.Load<Sprite>("Bobblehead/bobblehead_hands");

            Transform hands = transform.Find("BobbleHeadGraphics/Hands");
            Image imghands = hands.GetComponent<Image>();

            imghands.sprite = handsSprite;
            // SetNativeSize makes the Image match the new hand sprite's size. The middle and top
            // images keep their current rect.
            imghands.SetNativeSize();

            Sprite middleSprite = Resources.Load<Sprite>("Bobblehead/bobblehead_middle");

            Transform middle = transform.Find("BobbleHeadGraphics/Middle");
            middle.GetComponent<Image>().sprite = middleSprite;

            Sprite topSprite = Resources.Load<Sprite>("Bobblehead/bobblehead_top");

            Transform top = transform.Find("BobbleHeadGraphics/Top");
            top.GetComponent<Image>().sprite = topSprite;

        }
        else if (theme == LevelTheme.Icehockey)
        {
            Sprite helmetSprite = Resources.Load<Sprite>("Bobblehead/bobblehead_icehockey_helmet");

            Transform helmet = transform.Find("BobbleHeadGraphics/Head/Helmet");
            Image imgHelmet = helmet.GetComponent<Image>();
            imgHelmet.sprite = helmetSprite;
            imgHelmet.SetNativeSize();
            // The offset is in the helmet's local space under Head.
            helmet.GetComponent<RectTransform>().localPosition = new Vector3(-0.6f, 1.4f, 0);
            helmet.gameObject.SetActive(true);  
            

            Sprite handsSprite = Resources.Load<Sprite>("Bobblehead/bobblehead_hands_hockey");

            Transform hands = transform.Find("BobbleHeadGraphics/Hands");
            Image imghands = hands.GetComponent<Image>();

            imghands.sprite = handsSprite;
            imghands.SetNativeSize();

            Sprite middleSprite = Resources.Load<Sprite>("Bobblehead/bobblehead_middle");

            Transform middle = transform.Find("BobbleHeadGraphics/Middle");
            middle.GetComponent<Image>().sprite = middleSprite;

            Sprite topSprite = Resources.Load<Sprite>("Bobblehead/bobblehead_top");

            Transform top = transform.Find("BobbleHeadGraphics/Top");
            top.GetComponent<Image>().sprite = topSprite;
        }
        
    }

}
