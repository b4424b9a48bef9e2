/*
 * Builds and drives the arena carousel on the match setup menu. CreateList collects every arena
 * whose unlockedBy is not None, sorts them, and sets the item count to that list plus one leading
 * random entry. The carousel base asks ObjectAtIndex for entries, which are created lazily and
 * cached by position, and calls ItemSelected when one snaps to the centre. ItemSelected writes the
 * chosen level into the shared match settings and updates the name label and theme icon; for a
 * locked arena it wires the buy button to a purchase popup. A successful purchase calls Refresh,
 * which rebuilds the sorted list and scrolls to the bought arena.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public partial class ArenaScrollView : ScrollViewBehavior, ScrollViewBehavior.Listener
{
    private const bool HIDE_ACHIEVEMENT_LEVELS = false;
    public SportThemeIconScript themeIconScript;
    public GameObject scrollViewItemPrefab; // scrollview item
    public GameObject highlightImageObj;
    private Utils.GameMode _selectedGameMode;
    private MenuHandler _menuhandler;
    /// <summary>
    /// Arenas in carousel order after the first, random, entry: carousel index i shows _arenas[i -
    /// 1], so with 4 arenas index 3 shows _arenas[2].
    /// </summary>
    private List<Arena> _arenas = new List<Arena>();
    /// <summary>
    /// Created entries keyed by carousel index, not by arena id; because the sort depends on which
    /// arenas are open, positions shift after a purchase, which is why Refresh empties this cache.
    /// </summary>
    private Dictionary<int, GameObject> _itemCache = new Dictionary<int, GameObject>();
    private bool _unlockedItemSelected = true;
    /// <summary>
    /// True when the centred entry is the random entry or an arena the player owns; set by
    /// ItemSelected and again after a purchase.
    /// </summary>
    public bool UnlockedItemSelected
    {
        get { return _unlockedItemSelected; }
        private set { _unlockedItemSelected = value; }
    }

    /// <summary>
    /// Rebuilds the arena list from the static level data and resets the carousel to its first
    /// entry; it can run again, as Refresh does, because _arenas is cleared first.
    /// </summary>
    public override void CreateList()
    {
        if (_menuhandler == null)
        {
            // Found lazily on the first build; the buy popups in ItemSelected depend on it.
            _menuhandler = FindObjectOfType<MenuHandler>();
        }
        var gman = GameManager.Instance;
        _arenas.Clear();
        _selectedGameMode = GameManager.Instance.matchSettings.gameMode;

        foreach (Arena a in StaticDataObjects.Levels)
        {
            // Arenas with unlockedBy None are left out of the carousel entirely.
            if (a.unlockedBy != Utils.UnlockedBy.None)
                _arenas.Add(a);
        }
        // Order: owned arenas before locked ones, then by theme value from highest to lowest, then
        // by id ascending. For themes 2 and 5, (2 - 5) * -1 = 3, so the theme-5 arena comes first.
        _arenas.Sort(delegate(Arena x, Arena y)
        {
            var xOpen = gman.PlayerData.openLevelIds.Contains(x.id);
            var yOpen = gman.PlayerData.openLevelIds.Contains(y.id);
            if (xOpen && !yOpen) return -1;
            if (!xOpen && yOpen) return 1;
            var xTheme = (int)x.theme;
            var yTheme = (int)y.theme;
            if (xTheme != yTheme) return (xTheme - yTheme) * -1;
            return x.id.CompareTo(y.id);
        }
        );
        // The extra slot is the random entry at index 0; for example, 6 listed arenas give 7
        // items.
        itemCount = _arenas.Count + 1; // available arenas + random arena
        ItemCountChanged();
        // Registering this object makes the base call ItemSelected here once an entry is centred.
        listener = this;
        CurrentItem = 0;
    }

    /// <summary>
    /// Returns the cached entry for a carousel index, creating and caching it when it is absent and
    /// loadIfNotInCache is true; without that flag an absent entry returns null.
    /// </summary>
    public override GameObject ObjectAtIndex(int index, bool loadIfNotInCache)
    {
        GameObject obj;
        try
        {
            // An absent key throws KeyNotFoundException, caught below and treated as a cache miss.
            obj = _itemCache[index];

            var scrollItem = obj.GetComponent<CarSelectionScrollViewItem>();

            // An entry built while locked is brightened in place once its id appears in
            // openLevelIds: name shown, info button hidden, tint reset to white. Its isLocked flag
            // is left as it is here.
            if (scrollItem.isLocked)
            {
                if (GameManager.Instance.PlayerData.openLevelIds.Contains(scrollItem.objectId))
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
            // Index 0 maps to null, which builds the random entry; any other index maps to
            // _arenas[index - 1].
            obj = CreateArenaScrollViewItem(index == 0 ? null : _arenas[index - 1]);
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
    private GameObject CreateScrollViewItem(string name, Sprite[] sprites, bool hasButton, int objectId)
    {
        // creates new view item
        var item = Instantiate(scrollViewItemPrefab);
        var sItem = item.GetComponent<CarSelectionScrollViewItem>();
        // The entry is marked locked only for a nonzero id absent from openLevelIds, so the random
        // entry (id 0) is never locked; the fourth argument is true only when more than one sprite
        // was passed, as for the random entry.
        sItem.CreateScrollViewItem(name, sprites, hasButton, sprites.Length > 1, objectId != 0 && !GameManager.Instance.PlayerData.openLevelIds.Contains(objectId), Utils.ItemType.Level, false);
        sItem.objectId = objectId;

        // Removed trophies from each item in the arena scroll view
        if (sItem.trophyImage != null && sItem.trophyLabel != null)
        {
            sItem.trophyImage.SetActive(false);
            sItem.trophyLabel.SetActive(false);
        }

        return item;
    }

    public void SetKothModeLevels(bool kothModeLevels)
    {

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
        // Id 0 is written for the random entry, so the match settings carry 0 whenever random is
        // chosen.
        GameManager.Instance.matchSettings.level = sItem.objectId;
        // Random counts as unlocked, so it never shows the buy button.
        UnlockedItemSelected = sItem.objectId == 0 || GameManager.Instance.PlayerData.openLevelIds.Contains(sItem.objectId);
        if (UnlockedItemSelected)
        {
            currentItemName.text = sItem.name;
        }
        else
        {
            // A locked arena's name is replaced by the localized locked text, though the locked
            // branch below blanks the label afterwards.
            currentItemName.text = LocalizationManager.Instance.GetString("locked");
        }

        UpdateIcon(sItem.objectId);

        //This is solely for UI - When sended the string - It's uppercase.
        string tempString = currentItemName.text;
        // Only the first character is changed, so "desert" becomes "Desert"; the label must hold
        // at least one character for Substring(0, 1).
        string first_char = tempString.Substring(0, 1);
        first_char = first_char.ToUpperInvariant();
        tempString = tempString.Remove(0, 1);
        currentItemName.text = first_char + tempString;

        // If selected item is unlocked, hide the buy button
        if (UnlockedItemSelected)
        {
            // The buy button is the label's first child; its own first child holds the price text.
            currentItemName.transform.GetChild(0).GetComponent<EmergeButtonScript>().Hide();
        }
        else
        {
            // Captured by the click handler below, so an arena without a price cannot be bought
            // from this selection.
            bool canbebought = true;
            currentItemName.transform.GetChild(0).GetComponent<EmergeButtonScript>().Show();
            // Locked arenas show their price on the button instead of a name.
            currentItemName.text = string.Empty;

            if (DriveAheadStoreAssets.LEVELPRICES.ContainsKey(sItem.objectId))
            {
                currentItemName.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = DriveAheadStoreAssets.LEVELPRICES[sItem.objectId].ToString();
            }
            else
            {
                // With no entry in LEVELPRICES the button shows this text and its click does
                // nothing.
                currentItemName.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = "No Price Found";
                canbebought = false;
            }

            // Listeners are replaced on every selection so the button acts only on the arena now
            // centred, not on earlier ones.
            currentItemName.transform.GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
            currentItemName.transform.GetChild(0).GetComponent<Button>().onClick.AddListener(() =>
            {
                if (canbebought)
                {
                    // Touch input stays blocked while a popup is open; each popup button below
                    // turns it back on when the popup closes.
                    touchEnabled = false;
                    CancelAllTouches();
                    var pop = _menuhandler.GetPopup(Utils.Popups.DirectBuy);

                    // Coins are compared with the price at click time, so coins gained since the
                    // selection count.
                    if (GameManager.Instance.PlayerData.coins >= DriveAheadStoreAssets.LEVELPRICES[sItem.objectId])
                    {
                        pop.Init(LocalizationManager.Instance.GetFormattedString("use_x_coins_to_buy_y", "" + DriveAheadStoreAssets.LEVELPRICES[sItem.objectId], sItem.name), string.Empty,
                            "" + DriveAheadStoreAssets.LEVELPRICES[sItem.objectId], sItem.name, string.Empty,
                            sItem.imageObj.GetComponent<Image>().sprite, default(Vector2),
                            () =>
                            {
                                // Closing without buying restores scrolling.
                                touchEnabled = true;
                                pop.Hide();
                            },
                            () =>
                            {
                                // On success the carousel is rebuilt; the popup restyling after
                                // this if runs on either result.
                                var success = GameManager.Instance.BuyLevel(sItem.objectId);
                                if (success)
                                {
                                    _unlockedItemSelected = true;
                                    sItem.isLocked = false;
                                    // Refresh rebuilds the sorted list, so the bought arena now
                                    // sorts among the open ones and its position changes.
                                    Refresh();
                                    int index = 0;

                                    // Scans entries in order, creating any not yet cached, until
                                    // the bought arena's id is found; if none matches, index ends
                                    // at ItemCount.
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

                                    // Centres the bought arena; the third arena in sorted order is
                                    // reached at index 3 because index 0 is random.
                                    GoToItem(index, true);
                                }

                                // The same popup is restyled into a confirmation: new title,
                                // check-mark sprites on the second button, its two child objects
                                // hidden, and the Show animation replayed with particles.
                                pop.titleObj.GetComponent<Text>().text = LocalizationManager.Instance.GetString("new_arena");
                                pop.SetButtonImage(pop.button2Obj, AssetManager.Instance.GetSprite("CheckButtonSmallUp"),
                                    AssetManager.Instance.GetSprite("CheckButtonSmallDown"));
                                pop.button2Obj.transform.GetChild(0).gameObject.SetActive(false);
                                pop.button2Obj.transform.GetChild(1).gameObject.SetActive(false);
                                // The buy listener is replaced so the second button now only
                                // closes the popup and restores touch.
                                pop.button2Obj.GetComponent<Button>().onClick.RemoveAllListeners();
                                pop.GetComponent<Animator>().SetTrigger("Show");
                                pop.uiParticleEffect.SetActive(true);

                                pop.button2Obj.GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    pop.Hide();
                                    touchEnabled = true;
                                });
                            });
                        _menuhandler.ShowPopup(pop, false);
                    }
                    else
                    {
                        // With too few coins the out-of-coins popup replaces the buy popup; the
                        // lambdas capture the pop variable, so both callbacks hide this popup and
                        // restore touch, and the second also opens the in-app shop.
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
        // The swap sound plays on every selection, locked or not.
        AudioManager.Instance.FXPlayOneShot("char_swap", 1f, 1f, 0f, true);
    }

    /// <summary>
    /// Shows the random theme for id 0, the Locked theme for an arena not in openLevelIds, and
    /// otherwise the theme of the matching arena in _arenas; if no arena matches, the icon is left
    /// unchanged.
    /// </summary>
    private void UpdateIcon(int id)
    {
        if (id != 0)
        {
            if (GameManager.Instance.PlayerData.openLevelIds.Contains(id))
            {
                foreach (Arena a in _arenas)
                {
                    if (a.id == id)
                    {
                        themeIconScript.ChangeImage(a.theme);
                        break;
                    }
                }
            }
            else
            {
                themeIconScript.ChangeImage(Utils.LevelTheme.Locked);
            }
        }
        else
        {
            themeIconScript.ChangeImage(Utils.LevelTheme.Random);
        }
    }

    /// <summary>
    /// Refresh
    /// </summary>
    public void Refresh()
    {
        // Resets the base carousel, empties the position cache and rebuilds the sorted list, so
        // entries are created again at their new positions on demand.
        base.Refresh();
        _itemCache.Clear();
        CreateList();
        CurrentItem = 0;

        // Visits only entries put back into the cache after the Clear above; any still flagged
        // locked whose id is now open is unlocked and given its name text.
        foreach (GameObject levelItem in _itemCache.Values)
        {
            if (levelItem.GetComponent<CarSelectionScrollViewItem>().isLocked
                    && GameManager.Instance.PlayerData.openLevelIds.Contains(levelItem.GetComponent<CarSelectionScrollViewItem>().objectId))
            {
                levelItem.GetComponent<CarSelectionScrollViewItem>().isLocked = false;
                levelItem.GetComponent<CarSelectionScrollViewItem>().nameObj.GetComponent<Text>().text = levelItem.GetComponent<CarSelectionScrollViewItem>().name;
            }
        }
    }

    public override void ScrollUpdate()
    {
        base.ScrollUpdate();
    }

    private void Highlight()
    {
        // Each of these three highlight helpers does nothing when highlightImageObj is unassigned.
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
    #endregion

    /// <summary>
    /// Builds the carousel entry of an arena, or of the random arena for null. The random entry
    /// cycles through the listed arenas' pictures with a question mark. The entry is parented under
    /// this carousel, hidden until the carousel places it.
    /// </summary>
    private GameObject CreateArenaScrollViewItem(Arena arena)
    {
        GameObject item;
        // Null stands for the random entry at carousel index 0.
        if (arena == null)
        {
            var sprites = new List<Sprite>();
            foreach (Arena a in _arenas)
            {
                sprites.Add(AssetManager.Instance.GetSprite(a.nameKey + "_preview"));
            }
            // With no listed arenas the random entry still gets one picture, the random_preview
            // sprite.
            if (sprites.Count == 0)
            {
                sprites.Add(AssetManager.Instance.GetSprite("random_preview"));
            }
            item = CreateScrollViewItem(LocalizationManager.Instance.GetString("random"), sprites.ToArray(), false, 0);
        }
        else
        {
            item = CreateScrollViewItem(LocalizationManager.Instance.GetString(arena.nameKey),
                new Sprite[] { AssetManager.Instance.GetSprite(arena.nameKey + "_preview") }, false, arena.id);
        }
        // Passing false keeps the entry's local position, rotation and scale relative to this
        // carousel instead of preserving its world placement.
        item.transform.SetParent(transform, false);
        item.SetActive(false);
        return item;
    }
}
