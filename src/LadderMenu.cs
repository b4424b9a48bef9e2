/*
 * Drives the ladder screen through the MenuScreenBase lifecycle. WillEnterMenu hands the scene
 * templates and onboarding objects to the LadderScrollView, builds the view, starts a
 * once-per-second season countdown and sets the title. DidEnterMenu then scrolls to the player's
 * own entry. WillExitMenu clears the flag that ends the countdown loop, and DidExitMenu clears and
 * disables the view so the next entry rebuilds it. The season rewards popup is moved out from
 * under this menu while it is open and moved back when it closes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LadderMenu : MenuScreenBase
{
	public GameObject LeaguePopUp;

	public GameObject[] Leagues;
	public GameObject CarObjectTemplate;

	public GameObject SelfTemplate;
	public GameObject RedRivalTemplate;
	public GameObject FriendTemplate;

	public LadderScrollView LadderView;

	public GameObject[] Flags;
	public GameObject[] Titles;

	public Text SeasonEndsIn;

 	public Text Title;

	public GameObject OnBoardingBubble1;
	public GameObject OnBoardingBubble2;

	public Button OnBoardingOKButton;

	public GameObject BlackScreen;

	/// <summary>
	/// Loop flag for UpdateTime; the coroutine checks it only between one-second waits, so it can
	/// run one more tick after WillExitMenu.
	/// </summary>
	bool updateTime = true;

	public override void WillEnterMenu()
	{
		base.WillEnterMenu();
		InitializeView();
		LadderView.enabled = true;
		updateTime = true;
		StartCoroutine(UpdateTime());
		UpdateTitle();
	}

	public override void WillExitMenu()
	{
		base.WillExitMenu();
		this.updateTime = false;
	}

	public override void DidExitMenu()
	{
		base.DidExitMenu();
		LadderView.Clear();
		LadderView.enabled = false;
	}

	public override void DidEnterMenu()
	{
		base.DidEnterMenu();
		LadderView.MoveTowardsSelf();
	}

	private void InitializeView()
	{
        // Every reference must be assigned before PopulateView, which builds the entries from
        // them.
        LadderView.CarTemplate = CarObjectTemplate;
        LadderView.Leagues = Leagues;
		LadderView.Flags = Flags;
		LadderView.SelfTemplate = SelfTemplate;
		LadderView.RedRivalTemplate = RedRivalTemplate;
		LadderView.FriendTemplate = FriendTemplate;
		LadderView.Titles = Titles;

		LadderView.OnBoardingBubble1 = OnBoardingBubble1;
		LadderView.OnBoardingBubble2 = OnBoardingBubble2;
		LadderView.OnBoardingOKButton = OnBoardingOKButton;
		LadderView.BlackScreen = BlackScreen;

		LadderView.PopulateView();
	}

	public void OnClickSeasonRewards()
	{
		// Reparenting to this menu's parent makes the popup a sibling of the menu while it is
		// shown; closing makes it a child again.
		LeaguePopUp.transform.SetParent(transform.parent);
        LeaguePopUp.SetActive(true);
	}

    public void OnClickClosePopUp()
    {
        LeaguePopUp.SetActive(false);
        LeaguePopUp.transform.SetParent(transform);
	}

    public void OnClickTrophy()
    {
    	LeaguePopUp.SetActive(false);
      	LeaguePopUp.transform.SetParent(transform);
        // Closes the popup and returns it to this menu the same way OnClickClosePopUp does, then
        // moves to mission selection.
        MenuHandlerScript.TransitionToNextScreen(Utils.Menus.MissionSelection);
	}

    IEnumerator UpdateTime()
    {
        while (updateTime)
		{
            System.TimeSpan ts = LeagueManager.Instance.CurrentSeasonEndDate - GameManager.Instance.GetServerOrDeviceTime();

			// Shows days:hours:minutes:seconds with two digits each, so 2 days 3 h 4 min 5 s gives
			// 02:03:04:05. WaitForSecondsRealtime keeps ticking even when the time scale is zero.
			SeasonEndsIn.text = LocalizationManager.Instance.GetString("ends_in") + " " + string.Format("{0:00}:{1:00}:{2:00}:{3:00}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
			yield return new WaitForSecondsRealtime(1f);
		}

	}

	private void UpdateTitle()
	{
        Title.text = LocalizationManager.Instance.GetFormattedString("season_placings", new[]{ LeagueManager.Instance.CurrentSeason.ToString() });
	}

	/// <summary>
	/// Returns only the largest positive unit, in singular form when it is 1. For example, 1 day 23
	/// hours gives the ends_in text, 1 and the day string, and 45 seconds gives 45 and the seconds
	/// string. A span with no positive unit returns an empty string.
	/// </summary>
	private string TimeLeftInStringFormat(System.TimeSpan ts)
	{
		if (ts.Days > 0)
		{
			if (ts.Days == 1)
			{
				return LocalizationManager.Instance.GetString("ends_in") + " 1 " + LocalizationManager.Instance.GetString("day");
			}
			else
			{
				return LocalizationManager.Instance.GetString("ends_in") + " " + ts.Days.ToString() + " " + LocalizationManager.Instance.GetString("days");
			}
		}

		if (ts.Hours > 0)
		{
			if (ts.Hours == 1)
			{
				return LocalizationManager.Instance.GetString("ends_in") + " 1 " + LocalizationManager.Instance.GetString("hour");
			}
			else
			{
				return LocalizationManager.Instance.GetString("ends_in") + " " + ts.Hours.ToString() + " " + LocalizationManager.Instance.GetString("hours");
			}
		}

		if (ts.Minutes > 0)
		{
			if (ts.Minutes == 1)
			{
				return LocalizationManager.Instance.GetString("ends_in") + " 1  " + LocalizationManager.Instance.GetString("minute");
			}
			else
			{
				return LocalizationManager.Instance.GetString("ends_in") + " " + ts.Minutes.ToString() + " " + LocalizationManager.Instance.GetString("minutes");
			}
		}

		if (ts.Seconds > 0)
		{
			if (ts.Seconds == 1)
			{
				return LocalizationManager.Instance.GetString("ends_in") + " 1 " + LocalizationManager.Instance.GetString("second");
			}
			else
			{
				return LocalizationManager.Instance.GetString("ends_in") + " " + ts.Seconds.ToString() + " " + LocalizationManager.Instance.GetString("seconds");
			}
		}

		return string.Empty;
	}


}
