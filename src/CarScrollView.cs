/*
 * Builds and drives one player's car carousel: playerIndex 1 uses the blue sprites, p1Portrait and
 * p1Car, and any other value uses the red ones and p2Car. CreateList collects cars whose
 * unlockedBy is not None, sorts them and adds a leading random entry. ObjectAtIndex creates
 * entries lazily and caches them by position, and ItemSelected writes the choice into the shared
 * match settings and updates the portrait and name label. For a locked car the buy button opens a
 * purchase popup; a successful purchase refreshes this carousel and, through the current
 * CarSelectionMenu, the other player's carousel via UnlockCar.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class CarScrollView : ScrollViewBehavior, ScrollViewBehavior.Listener
{
    private const bool HIDE_ACHIEVEMENT_CARS = false;
    public GameObject scrollViewItemPrefab; // scrollview item
    /// <summary>
    /// Portraits for both sides; player 1 writes p1Portrait and the other player writes p2Portrait.
    /// </summary>
    public GameObject p1Portrait, p2Portrait;
    public GameObject highlightImageObj;
    private MenuHandler _menuhandler;
    /// <summary>
    /// 1 selects the blue side; any other value selects red.
    /// </summary>
    public int playerIndex = 1;
    private bool _unlockedItemSelected = true;
    public bool UnlockedItemSelected
    {
        get { return _unlockedItemSelected; }
        private set { _unlockedItemSelected = value; }
    }
    /// <summary>
    /// Cars in carousel order after the random entry: index i shows _cars[i - 1].
    /// </summary>
    private List<CarBehavior> _cars = new List<CarBehavior>();
    /// <summary>
    /// Entries keyed by carousel index; Refresh destroys them all because sort positions move once
    /// a car is owned.
    /// </summary>
    private Dictionary<int, GameObject> _itemCache = new Dictionary<int, GameObject>();

    /// <summary>
    /// Rebuilds the car list; unlike the arena list, cars with the same ownership are ordered by
    /// theme ascending.
    /// </summary>
    public override void CreateList()
    {
        if (_menuhandler == null)
        {
            _menuhandler = FindObjectOfType<MenuHandler>();
        }
        _cars.Clear();

        var gman = GameManager.Instance;
         foreach (CarBehavior c in StaticDataObjects.Cars)
        {
            // Cars with unlockedBy None never appear.
            if (c.unlockedBy != Utils.UnlockedBy.None)
                _cars.Add(c);
        }
        // Owned cars first, then theme value ascending, then id ascending. For themes 2 and 5, 2 -
        // 5 = -3, so the theme-2 car comes first.
        _cars.Sort(delegate(CarBehavior x, CarBehavior y)
        {
            var xOpen = gman.PlayerData.openCarIds.Contains(x.id);
            var yOpen = gman.PlayerData.openCarIds.Contains(y.id);
            if (xOpen && !yOpen) return -1;
            if (!xOpen && yOpen) return 1;
            var xTheme = (int)x.theme;
            var yTheme = (int)y.theme;
            if (xTheme != yTheme) return xTheme - yTheme;
            return x.id.CompareTo(y.id);
        }
        );
        // For example, 8 listed cars give 9 items, with index 0 being random.
        itemCount = _cars.Count + 1; // available cars + random car
        // Registers this object so the base calls ItemSelected when an entry is centred.
        listener = this;
        CurrentItem = 0;
    }

    /// <summary>
    /// Puts the red portrait for id 0, the random entry's id, on the player 2 side at full
    /// brightness; the resource path built is Character Portraits/character_portrait_0_red.
    /// </summary>
    public void SetDefaultP2Portrait()
    {
        Image p2Image = p2Portrait.GetComponent<Image>();
        Sprite s = Resources.Load<Sprite>("Character Portraits/character_portrait_" + 0 + "_red");
        p2Image.sprite = s;
        p2Image.color = Color.white;
    }

    /// <summary>
    /// based on position in list, return the cached scrollview item or instantiate a new one
    /// </summary>
    /// <returns>The item at index.</returns>
    /// <param name="index">Index.</param>
    /// <param name="loadIfNotInCache">If set to <c>true</c> creates the item when it is not cached.</param>
    public override GameObject ObjectAtIndex(int index, bool loadIfNotInCache)
    {
        GameObject obj;
        try
        {
            // An absent key throws KeyNotFoundException, caught below and turned into null.
            obj = _itemCache[index];

            var scrollItem = obj.GetComponent<CarSelectionScrollViewItem>();

            // A cached entry built while locked is shown as unlocked once its id is in openCarIds;
            // its isLocked flag is not changed here.
            if (scrollItem.isLocked)
            {
                if (GameManager.Instance.PlayerData.openCarIds.Contains(scrollItem.objectId))
                {
                    scrollItem.infobuttonObj.SetActive(false);
                    scrollItem.nameObj.SetActive(true);
                    scrollItem.imageObj.GetComponent<Image>().color = Color.white;
                }
            }
        }
        catch (System.Collections.Generic.KeyNotFoundException)
        {
            obj = null;
        }
        if (obj == null && loadIfNotInCache)
        {
            // Player 1 gets blue entries. Index 0 builds the random entry; index i builds _cars[i
            // - 1].
            obj = CreateCarScrollViewItem(playerIndex == 1, index == 0 ? null : _cars[index - 1]);
            _itemCache[index] = obj;
        }
        return obj;

    }

    public override void ObjectHidden(GameObject item)
    {

    }

    /// <summary>
    /// Creates the scroll view item.
    /// </summary>
    /// <returns>The scroll view item.</returns>
    /// <param name="name">Name.</param>
    /// <param name="sprites">Sprites.</param>
    /// <param name="hasButton">If set to <c>true</c> has button.</param>
    /// <param name="objectId">Object identifier.</param>
    private GameObject CreateScrollViewItem(string name, Sprite[] sprites, bool hasButton, int objectId, bool isBlue)
    {
        // creates new view item
        var item = Instantiate(scrollViewItemPrefab);
        var sItem = item.GetComponent<CarSelectionScrollViewItem>();
        // Locked means a nonzero id absent from openCarIds, so the random entry is never locked;
        // isBlue picks the team colour, and the fourth argument is true only for more than one
        // sprite.
        sItem.CreateScrollViewItem(name, sprites, hasButton, sprites.Length > 1, objectId != 0 && !GameManager.Instance.PlayerData.openCarIds.Contains(objectId), Utils.ItemType.Car, isBlue);
        sItem.objectId = objectId;
        return item;
    }

    #region scrollview methods
    /// <summary>
    /// Will get called on a new item when it becomes selected/snaps to the center
    /// </summary>
    /// <param name="item">Item.</param>
    /// <param name="sender">Sender.</param>
    public void ItemSelected(GameObject item, ScrollViewBehavior sender)
    {
        var sItem = item.GetComponent<CarSelectionScrollViewItem>();
        // Player 1 writes p1Car and the blue portrait; any other player writes p2Car and the red
        // portrait.
        if (playerIndex == 1)
        {
            GameManager.Instance.matchSettings.p1Car = sItem.objectId;
            Image p1Image = p1Portrait.GetComponent<Image>();

            // The path is built from the id, so id 3 gives Character
            // Portraits/character_portrait_3_blue; the random entry loads the id 0 portrait.
            Sprite s = Resources.Load<Sprite>("Character Portraits/character_portrait_" + sItem.objectId + "_blue");
            p1Image.sprite = s;

            // A locked car's portrait is tinted black; the random entry (id 0) always stays white.
            if (sItem.isLocked == true && sItem.objectId != 0)
            {
                p1Image.color = Color.black;
            }
            else
            {
                p1Image.color = Color.white;
            }
        }
        else
        {
            GameManager.Instance.matchSettings.p2Car = sItem.objectId;
            Image p2Image = p2Portrait.GetComponent<Image>();
            Sprite s = Resources.Load<Sprite>("Character Portraits/character_portrait_" + sItem.objectId + "_red");
            p2Image.sprite = s;
            if (sItem.isLocked == true && sItem.objectId != 0)
            {
                p2Image.color = Color.black;
            }
            else
            {
                p2Image.color = Color.white;
            }
        }

        // Random counts as unlocked, so it never offers the buy button.
        UnlockedItemSelected = sItem.objectId == 0 || GameManager.Instance.PlayerData.openCarIds.Contains(sItem.objectId);
        currentItemName.text = sItem.name;

        // If selected item is unlocked, hide the buy button and show the name
        if (UnlockedItemSelected)
        {
            currentItemName.transform.GetChild(0).GetComponent<EmergeButtonScript>().Hide();

            //This is solely for UI - When sended the string - It's uppercase.
            string tempString = currentItemName.text;
            // Only unlocked names get their first letter raised, so "truck" becomes "Truck"; the
            // text needs at least one character.
            string first_char = tempString.Substring(0, 1);
            first_char = first_char.ToUpperInvariant();
            tempString = tempString.Remove(0, 1);
            currentItemName.text = first_char + tempString;
        }
        else
        {
            bool canbeBought = true;
            // The buy button is the label's first child and its own first child is the price text;
            // the name is blanked while the button shows.
            currentItemName.transform.GetChild(0).GetComponent<EmergeButtonScript>().Show();
            currentItemName.text = string.Empty;

            if (DriveAheadStoreAssets.CHARACTERPRIZES.ContainsKey(sItem.objectId))
            {
                currentItemName.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = DriveAheadStoreAssets.CHARACTERPRIZES[sItem.objectId].ToString();
            }
            else
            {
                currentItemName.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "No Price Found";
                // Without a CHARACTERPRIZES entry the price text says so and the click handler
                // does nothing.
                canbeBought = false;
            }

            // Old listeners are removed so a click only buys the car now centred.
            currentItemName.transform.GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
            currentItemName.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
            {
                if (canbeBought)
                {
                    // Touch stays off while a popup is open; each popup button turns it back on.
                    touchEnabled = false;
                    CancelAllTouches();
                    var pop = _menuhandler.GetPopup(Utils.Popups.DirectBuy);

                    // Coins are compared with the price when the button is clicked, not when the
                    // car was selected.
                    if (GameManager.Instance.PlayerData.coins >= DriveAheadStoreAssets.CHARACTERPRIZES[sItem.objectId])
                    {
                        pop.Init(LocalizationManager.Instance.GetFormattedString("use_x_coins_to_buy_y", "" + DriveAheadStoreAssets.CHARACTERPRIZES[sItem.objectId], sItem.name), string.Empty,
                            "" + DriveAheadStoreAssets.CHARACTERPRIZES[sItem.objectId], sItem.name, string.Empty,
                            sItem.imageObj.GetComponent<Image>().sprite, default(Vector2),
                            () =>
                            {
                                // Cancelling closes the popup and restores scrolling without
                                // buying.
                                touchEnabled = true;
                                pop.Hide();
                            },
                            () =>
                            {
                                // A failed purchase leaves the popup as it is; only a bought car
                                // restyles it as a confirmation and refreshes the other carousel.
                                var success = GameManager.Instance.BuyCharacter(sItem.objectId);
                                if (success)
                                {
                                    _unlockedItemSelected = true;
                                    sItem.isLocked = false;
                                    // Refresh destroys and recreates every entry, and the new sort
                                    // moves the bought car among the owned ones.
                                    Refresh();
                                    int index = 0;

                                    // Finds the bought car's new position by creating entries in
                                    // order until its id matches; without a match, index ends at
                                    // ItemCount.
                                    for (int i = 0; i < ItemCount; i++)
                                    {
                                        var iter_item = ObjectAtIndex(i, true);
                                        var temp = iter_item.GetComponent<CarSelectionScrollViewItem>();

                                        if (temp.objectId == sItem.objectId)
                                        {
                                            break;
                                        }
                                        index++;
                                    }

                                    // Centres the bought car at its new position.
                                    GoToItem(index, true);
                                }
                                else
                                {
                                    return;
                                }

                                // Restyles the same popup as a confirmation: title, check-mark
                                // button sprites, hidden button children, replayed Show animation
                                // and particles.
                                pop.titleObj.GetComponent<Text>().text = LocalizationManager.Instance.GetString("new_character");
                                pop.SetButtonImage(pop.button2Obj, AssetManager.Instance.GetSprite("CheckButtonSmallUp"),
                                    AssetManager.Instance.GetSprite("CheckButtonSmallDown"));
                                pop.button2Obj.transform.GetChild(0).gameObject.SetActive(false);
                                pop.button2Obj.transform.GetChild(1).gameObject.SetActive(false);
                                // The second button's buy listener is swapped for one that just
                                // closes the popup and restores touch.
                                pop.button2Obj.GetComponent<Button>().onClick.RemoveAllListeners();
                                pop.GetComponent<Animator>().SetTrigger("Show");
                                pop.uiParticleEffect.SetActive(true);

                                pop.button2Obj.GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    pop.Hide();
                                    touchEnabled = true;
                                });

                                // Each player has a separate carousel, so the opposite colour's
                                // carousel is refreshed as well: player 1 refreshes the red one,
                                // player 2 the blue one. The current menu must carry a
                                // CarSelectionMenu.
                                if (playerIndex == 1)
                                {
                                    _menuhandler.GetCurrentMenu().GetComponent<CarSelectionMenu>().scrollViewCarsRed.GetComponent<CarScrollView>().UnlockCar(sItem.objectId);
                                }
                                else
                                {
                                    _menuhandler.GetCurrentMenu().GetComponent<CarSelectionMenu>().scrollViewCarsBlue.GetComponent<CarScrollView>().UnlockCar(sItem.objectId);
                                }
                            });
                        _menuhandler.ShowPopup(pop, false);
                    }
                    else
                    {
                        // With too few coins the out-of-coins popup replaces the buy popup; the
                        // captured pop variable now refers to it, so both callbacks hide this
                        // popup, and the second also opens the in-app shop.
                        pop = _menuhandler.GetPopup(Utils.Popups.OutOfCoins);
                        pop.Init(LocalizationManager.Instance.GetString("not_enough_coins"), LocalizationManager.Instance.GetString("get_more_coins_to_buy_new_content"), string.Empty, string.Empty, string.Empty, null, default(Vector2),
                                 () =>
                                 {
                                     touchEnabled = true;
                                     pop.Hide();
                                 },
                                 () =>
                                 {
                                     touchEnabled = true;
                                     pop.Hide();
                                     _menuhandler.TransitionToNextScreen(Utils.Menus.IAPShop);
                                 });
                        _menuhandler.ShowPopup(pop, false);
                    }
                }
            });
        }
        // Plays on every selection, locked or not.
        AudioManager.Instance.FXPlayOneShot("char_swap", 1f, 1f, 0f, true);
    }

    /// <summary>
    /// Re-applies the current selection whenever the carousel is enabled, creating its entry if
    /// needed, so the portrait and match settings match the centred car.
    /// </summary>
    void OnEnable()
    {
        ItemSelected(ObjectAtIndex(CurrentItem, true), this);
    }

    public override void ScrollUpdate()
    {
        base.ScrollUpdate();
    }

    private void Highlight()
    {
        if (highlightImageObj != null)
        {
            highlightImageObj.SetActive(true);
        }
    }

    private void ResetAnimation()
    {
        if (highlightImageObj != null)
        {
            highlightImageObj.GetComponent<Animator>().SetTrigger("Reset");
        }
    }

    private void UnHighlight()
    {
        if (highlightImageObj != null)
        {
            highlightImageObj.SetActive(false);
        }
    }

    /// <summary>
    /// Refresh
    /// </summary>
    public void Refresh()
    {
        // Resets the base carousel to index 0, destroys every cached entry and rebuilds the list,
        // so entries are created fresh with their current locked state.
        base.Refresh();
        CurrentItem = 0;

        // Values are copied to an array so the cache can be emptied before the objects are
        // destroyed.
        GameObject[] go = new GameObject[_itemCache.Count];

        int i = 0;
        foreach (GameObject p in _itemCache.Values)
        {
            go[i] = p;
            i++;
        }

        _itemCache.Clear();

        for (int j = go.Length - 1; j >= 0; j--)
        {
            // Unity's Destroy removes the objects at the end of the frame, not immediately.
            Destroy(go[j]);
        }

        go = null;
        // CreateList re-sorts with the current openCarIds and resets the item count.
        CreateList();
    }

    /// <summary>
    /// The id is not used; any unlock triggers a full Refresh.
    /// </summary>
    public void UnlockCar(int id)
    {
        Refresh();
    }
    #endregion

    /// <summary>
    /// Builds the carousel entry of a car, or of the random car for null, in the team colour
    /// (isBlue for player 1). The random entry cycles through the listed cars' pictures with a
    /// question mark. The entry is parented under this carousel, hidden until the carousel places it.
    /// </summary>
    private GameObject CreateCarScrollViewItem(bool isBlue, CarBehavior car)
    {
        // The suffix selects the team's sprite, so player 1 loads nameKey + "_blue_built".
        string side = isBlue ? "_blue_built" : "_red_built";
        GameObject item;
        if (car == null)
        {
            var sprites = new List<Sprite>();
            foreach (CarBehavior c in _cars)
            {
                // The random entry gathers every listed car's sprite in the team colour; with no
                // cars it falls back to "random" plus the suffix.
                sprites.Add(AssetManager.Instance.GetSprite(c.nameKey + side, false));
            }
            if (sprites.Count == 0)
            {
                sprites.Add(AssetManager.Instance.GetSprite("random" + side, false));
            }
            item = CreateScrollViewItem(LocalizationManager.Instance.GetString("random"), sprites.ToArray(), false, 0, isBlue);
        }
        else
        {
            // The display name comes from localizationKey while the sprite name comes from
            // nameKey.
            item = CreateScrollViewItem(LocalizationManager.Instance.GetString(car.localizationKey),
                new Sprite[] { AssetManager.Instance.GetSprite(car.nameKey + side, false) }, false, car.id, isBlue);
        }
        item.transform.SetParent(transform, false);
        item.SetActive(false);
        return item;
    }
}
