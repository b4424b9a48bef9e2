/*
 * Builds the shop list each time the object is enabled and tears it down when it is disabled.
 * OnEnable creates one row per offer from a prefab through MakeButton and tags each row with an
 * integer id. A click on a row's button calls OnButtonClick with that id, which throttles clicks
 * and routes to a store purchase, the rewarded ad or the Facebook-like reward. OnDisable destroys
 * every row so the next enable starts from an empty list. MakeButtonsInteractable lets an owning
 * menu switch all visible buttons on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using System.Collections.Generic;



public class IAPShopMenu : MonoBehaviour
{
    public RectTransform scrollViewContent;
    public GameObject IapButtonPrefab;
    public GameObject IapButtonKingPrefab;
    public GameObject FacebookButton;
    public GameObject TicketButton;
    public GameObject GoldenHelmetButton;

    [DllImport("__Internal")]
    public static extern bool CanOpenFbURL();

    /// <summary>
    /// Time.time of the last accepted click; OnButtonClick measures the gap from it against
    /// _buttonCooldown seconds.
    /// </summary>
    private float _lastButtonClickTime;
    private float _buttonCooldown = 1f;
    private GameObject _fbButton;
    /// <summary>
    /// Kept so WatchAddClicked can refresh this button's interactable state after an ad is shown.
    /// </summary>
    private Button adButton;

    protected void Awake()
    {
    }

    protected void OnEnable()
    {
        var gm = GameManager.Instance;

        AnalyticsController.Event("Enter IAP Shop", new[] { "Menu" });

        // The ad row's label shows 40, the same amount WatchAddClicked passes to ShowRewardedAd,
        // so the two values must change together.
        var rewardAmount = 40;

        GameObject adButtonObject = MakeButton(8, rewardAmount.ToString(), LocalizationManager.Instance.GetString("watch_ad"), IapButtonPrefab);
        adButton = adButtonObject.GetComponentInChildren<Button>();
        // Ad availability is read only here and in WatchAddClicked.
        adButton.interactable = AdsHelper.Instance.IsAdReady();

        // The like row is created only while the reward is unclaimed, so _fbButton stays null for
        // players who have already claimed it.
        if (!gm.PlayerData.fbLikeRewardReclaimed)
        {
            _fbButton = MakeButton(7, Utils.GlobalConstants.FBLikeRewardAmount.ToString(), LocalizationManager.Instance.GetString(""), FacebookButton);            
        }

        // Ids passed to MakeButton must match the cases in OnButtonClick: 9 and 10 are ticket
        // bundles, 1 to 5 are coin bundles, 7 is the like reward and 8 is the ad.
        MakeButton(9, DriveAheadStoreAssets.IAP_10_TICKET_BUNDLE.CurrencyAmount.ToString(), DriveAheadStoreAssets.GetMarketPriceAndCurrencyForItem("sku_10_ticket_bundle"), TicketButton);
        MakeButton(10, DriveAheadStoreAssets.IAP_50_TICKET_BUNDLE.CurrencyAmount.ToString(), DriveAheadStoreAssets.GetMarketPriceAndCurrencyForItem("sku_50_ticket_bundle"), TicketButton);

        MakeButton(1, DriveAheadStoreAssets.IAP_850_COIN_BUNDLE.CurrencyAmount.ToString(), DriveAheadStoreAssets.GetMarketPriceAndCurrencyForItem("sku_850_coin_bundle"), IapButtonPrefab);
        MakeButton(2, DriveAheadStoreAssets.IAP_2800_COIN_BUNDLE.CurrencyAmount.ToString(), DriveAheadStoreAssets.GetMarketPriceAndCurrencyForItem("sku_2800_coin_bundle"), IapButtonPrefab);
        MakeButton(3, DriveAheadStoreAssets.IAP_7500_COIN_BUNDLE.CurrencyAmount.ToString(), DriveAheadStoreAssets.GetMarketPriceAndCurrencyForItem("sku_7500_coin_bundle"), IapButtonPrefab);
        MakeButton(4, DriveAheadStoreAssets.IAP_17000_COIN_BUNDLE.CurrencyAmount.ToString(), DriveAheadStoreAssets.GetMarketPriceAndCurrencyForItem("sku_17000_coin_bundle"), IapButtonPrefab);
        MakeButton(5, DriveAheadStoreAssets.IAP_30000_COIN_BUNDLE.CurrencyAmount.ToString(), DriveAheadStoreAssets.GetMarketPriceAndCurrencyForItem("sku_30000_coin_bundle"), IapButtonPrefab);
    }

    protected void OnDisable()
    {
// Code deletes all children of scroll view content
        Transform[] children = new Transform[scrollViewContent.childCount];
        // Children are copied into an array first and destroyed in a second loop, so the destroy
        // pass walks a fixed list; Destroy itself takes effect at the end of the frame. Without
        // this cleanup each OnEnable would add a second full set of rows.
        for(int i = 0; i < scrollViewContent.childCount; i++)
        {
            children[i] = scrollViewContent.GetChild(i);
        }

        for(int i = 0; i < children.Length; i++)
        {
            Destroy(children[i].gameObject);
        }

    }

    public void WatchAddClicked()
    {
        AdsHelper.Instance.ShowRewardedAd(Utils.AdRewardType.Coins, "IAP Menu", 40, null);
        // Readiness is read again right after showing, so the button reflects whether another ad
        // is loaded.
        adButton.interactable = AdsHelper.Instance.IsAdReady();
    }

    public void LikeOnFBClicked()
    {
        // The page opens in the Facebook app when its package is installed and in the browser
        // otherwise, and it opens on every click, even after the reward has been claimed.
        if (Utils.AndroidSpecific.IsAndroidPackageInstalled("com.facebook.katana"))
        {
            Application.OpenURL("fb://facewebmodal/f?href=https://www.facebook.com/ExampleGamePage/");
        }
        else
        {
            Application.OpenURL("https://www.facebook.com/000000000000000/");
        }

        var gm = GameManager.Instance;

        // The reward is paid at most once per save: the flag is set before coins are added, and
        // the game is saved right after.
        if (gm.PlayerData.fbLikeRewardReclaimed) return;

        gm.PlayerData.fbLikeRewardReclaimed = true;

        gm.PlayerData.coins += Utils.GlobalConstants.FBLikeRewardAmount;

        GameManager.Instance.GotIncomeFromSource(Utils.GlobalConstants.FBLikeRewardAmount, "FB like reward");

        gm.SaveGame();

        GameManager.Instance.AddCoins(Utils.GlobalConstants.FBLikeRewardAmount);

        AnalyticsController.Event("Like On Facebook Clicked", new[] { "Social" });

        // Hides the row now; OnEnable will not create it again because the flag is saved as
        // claimed.
        _fbButton.SetActive(false);


        var parameters = new Dictionary<string, string>();
        parameters.Add("af_currency", "USD");
        parameters.Add("af_revenue", "0.01");
        parameters.Add("af_quantity", "1");
        parameters.Add("af_content_type", "facebook_like");

        Debug.Log("Facebook like complete.");

    }

    public void OnButtonClick(int buttonID)
    {
        float buttonClickTime = Time.time;
        // Example: with a 1 second cooldown, a click at 5.0 is accepted, a click at 5.8 is ignored
        // because 0.8 is not above 1, and a click at 6.2 is accepted. Only accepted clicks move
        // the timestamp.
        if (buttonClickTime - _lastButtonClickTime > _buttonCooldown)
        {
            Debug.Log("Clicked " + buttonID);
            _lastButtonClickTime = buttonClickTime;

            // An id with no case, such as 6, does nothing but still starts the cooldown.
            switch (buttonID)
            {
                //850
                case 1:
                    GameManager.Instance.IAPManager.BuyItem(DriveAheadStoreAssets.IAP_850_COIN_BUNDLE.ItemId);
                    break;
                //2800
                case 2:
                    GameManager.Instance.IAPManager.BuyItem(DriveAheadStoreAssets.IAP_2800_COIN_BUNDLE.ItemId);
                    break;
                //7500
                case 3:
                    GameManager.Instance.IAPManager.BuyItem(DriveAheadStoreAssets.IAP_7500_COIN_BUNDLE.ItemId);
                    break;
                case 4:
                    GameManager.Instance.IAPManager.BuyItem(DriveAheadStoreAssets.IAP_17000_COIN_BUNDLE.ItemId);
                    break;
                case 5:
                    GameManager.Instance.IAPManager.BuyItem(DriveAheadStoreAssets.IAP_30000_COIN_BUNDLE.ItemId);
                    break;
                case 7:
                    SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.IAPClicked,-1,-1, "Facebook");
                    LikeOnFBClicked();
                    break;
                case 8:
                    SingletonBase<AnalyticsManager>.Instance.LogEventCustom(AnalyticsManager.SportsCustomEventType.IAPClicked,-1,-1, "Ad");
                    WatchAddClicked();
                    break;
                case 9:
                    GameManager.Instance.IAPManager.BuyItem(DriveAheadStoreAssets.IAP_10_TICKET_BUNDLE.ItemId);
                    break;
                case 10:
                    GameManager.Instance.IAPManager.BuyItem(DriveAheadStoreAssets.IAP_50_TICKET_BUNDLE.ItemId);
                    break;
            }

        }
    }

    private GameObject MakeButton(int buttonID, string description, string btnText, GameObject buttonPrefab)
    {
        // The template is activated before cloning so the copy starts active; the template itself
        // is left active.
        buttonPrefab.SetActive(true);
        var iapButton = Instantiate(buttonPrefab);
        iapButton.SetActive(true);
        // A row must have a child named Text for the description and a child named Button with its
        // own Text child for the price or action label.
        iapButton.transform.FindChild("Text").GetComponent<Text>().text = description;
        iapButton.transform.FindChild("Text").GetComponent<Text>().font = SingletonBase<LocalizationManager>.Instance.GetCurrentFontFamily();
        iapButton.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().text = btnText;
        iapButton.transform.FindChild("Button").FindChild("Text").GetComponent<Text>().font = SingletonBase<LocalizationManager>.Instance.GetCurrentFontFamily();
        // The lambda captures this row's buttonID, so each clone reports its own id.
        iapButton.transform.FindChild("Button").GetComponent<Button>().onClick.AddListener(() => OnButtonClick(
            buttonID));
        // Passing false keeps the prefab's local layout values instead of its world position when
        // the row is placed under the scroll content.
        iapButton.GetComponent<RectTransform>().SetParent(scrollViewContent, false);

        return iapButton;
    }

    public void MakeButtonsInteractable(bool isInteractable)
    {
        // GetComponentsInChildren skips inactive objects by default, so hidden rows, such as a
        // hidden like row, keep their state.
        var buttonsToTurnOnOff = gameObject.GetComponentsInChildren<Button>();
        foreach (Button button in buttonsToTurnOnOff)
        {
            button.interactable = isInteractable;
        }
    }
}
