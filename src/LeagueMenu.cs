/*
 * Shows the player's current league state: season name, countdown, current and next rank, star
 * progress, and trophy and chest art chosen by rank. OnEnable fills everything through UpdateData
 * and starts UpdateTime, keeping the coroutine handle so OnDisable can stop it. UpdateTime
 * refreshes the countdown every real-time second. While the league is active and unclaimedReward
 * is above -1, it also reruns UpdateData so rank changes appear without reopening the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LeagueMenu : UnityEngine.MonoBehaviour
{
public Text SeasonName;
public Text SeasonEndsIn;

public Text CurrentNext;
public Text Progress;

public Image Trophy;
public Image Chest;
public Text BronzeChestText;

/// <summary>
/// Handle set in OnEnable and cleared on disable, so a later enable starts a single fresh loop.
/// </summary>
private Coroutine _updateTimeRoutine;

public void OnEnable()
{
	UpdateData();
	_updateTimeRoutine = StartCoroutine(UpdateTime());
}

public void OnDisable()
{
	if (_updateTimeRoutine != null)
	{
		StopCoroutine(_updateTimeRoutine);
		_updateTimeRoutine = null;
	}
}


IEnumerator UpdateTime()
{
	// Runs until OnDisable stops it, writing the countdown in the same two-digit
	// day:hour:minute:second format as UpdateData.
	while (true)
	{
		System.TimeSpan ts = LeagueManager.Instance.CurrentSeasonEndDate - GameManager.Instance.GetServerOrDeviceTime();

		SeasonEndsIn.text = LocalizationManager.Instance.GetString("ends_in") + " " + string.Format("{0:00}:{1:00}:{2:00}:{3:00}", ts.Days, ts.Hours, ts.Minutes, ts.Seconds);
		yield return new WaitForSecondsRealtime(1f);

		// This check runs after the wait, so the first full refresh comes no sooner than one
		// second after enable.
		if (LeagueManager.Instance.Active && GameManager.Instance.PlayerData.unclaimedReward > -1)
		{
			UpdateData();
		}
	}

}

/// <summary>
/// Picks the largest positive unit and returns only that, in singular form when it is 1. For
/// example, 3 hours 40 minutes gives the ends_in text, 3 and the hours string. A zero or negative
/// span returns an empty string.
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
            return LocalizationManager.Instance.GetString("ends_in") + " " + ts.Minutes.ToString() + LocalizationManager.Instance.GetString("minutes");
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

private void UpdateData()
{
	var localizationManager = LocalizationManager.Instance;
	var leagueManager = LeagueManager.Instance;
	// -1 is passed to GetRank, GetRankNameKey and GetCurrentRankStars throughout, and the cast
	// turns the rank into the enum compared below.
	var currentRank = (LeagueManager.Ranks)LeagueManager.Instance.GetRank(-1);

	var currentRankLocalizedKey = leagueManager.GetRankNameKey(-1);

	var nextRankLocalizedKey = string.Empty;

	var timeLeft = leagueManager.CurrentSeasonEndDate - GameManager.Instance.GetServerOrDeviceTime();

	SeasonName.text = localizationManager.GetFormattedString("season_x", new[]{ leagueManager.CurrentSeason.ToString() });
	SeasonEndsIn.text = LocalizationManager.Instance.GetString("ends_in") + " " + string.Format("{0:00}:{1:00}:{2:00}:{3:00}", timeLeft.Days, timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);

	// Superstar shows only the current name and a bare star count. Every other rank shows the
	// current and next names and a stars/required pair, such as 12/20 for 12 stars toward 20.
	if (currentRank == LeagueManager.Ranks.Superstar)
	{
		CurrentNext.text = localizationManager.GetString("current") + " " + localizationManager.GetString(currentRankLocalizedKey);
		Progress.text = leagueManager.GetCurrentRankStars(-1).ToString();
	}
	else
	{
		nextRankLocalizedKey = leagueManager.GetNextRankNameKey();
		CurrentNext.text = localizationManager.GetString("current") + " " + localizationManager.GetString(currentRankLocalizedKey) + " - " + localizationManager.GetString("next") + " " + localizationManager.GetString(nextRankLocalizedKey);
		Progress.text = leagueManager.GetCurrentRankStars(-1).ToString() + "/" + leagueManager.GetRequiredStars((LeagueManager.Ranks)leagueManager.GetRank(-1));
	}

	// Each listed rank maps to a trophy sprite from Resources, and a rank not listed leaves the
	// sprite null. SetNativeSize then sizes the image to the loaded sprite.
	Sprite spriteTrophy = null;
	if (currentRank == LeagueManager.Ranks.Bronze)
	{
		spriteTrophy = Resources.Load<Sprite>("Bobblehead/TrophyBronze");
	}
	else if (currentRank == LeagueManager.Ranks.Silver)
	{
		spriteTrophy = Resources.Load<Sprite>("Bobblehead/TrophySilver");
	}
	else if (currentRank == LeagueManager.Ranks.Gold)
	{
		spriteTrophy = Resources.Load<Sprite>("Bobblehead/TrophyGold");
	}
	else if (currentRank == LeagueManager.Ranks.Platinum)
	{
		spriteTrophy = Resources.Load<Sprite>("Bobblehead/TrophyPlatinum");
	}
	else if (currentRank == LeagueManager.Ranks.Diamond)
	{
		spriteTrophy = Resources.Load<Sprite>("Bobblehead/TrophyDiamond");
	}
	else if (currentRank == LeagueManager.Ranks.Star)
	{
		spriteTrophy = Resources.Load<Sprite>("Bobblehead/TrophyStar");
	}
	else if (currentRank == LeagueManager.Ranks.Superstar)
	{
		spriteTrophy = Resources.Load<Sprite>("Bobblehead/TrophySuperStar");
	}

	Trophy.sprite = spriteTrophy;
	Trophy.SetNativeSize();
	
	// Chest art follows the same rank mapping, with its own file names.
	Sprite spriteChest = null;
	if (currentRank == LeagueManager.Ranks.Bronze)
	{
		spriteChest = Resources.Load<Sprite>("Bobblehead/chest_bronze");
	}
	else if (currentRank == LeagueManager.Ranks.Silver)
	{
		spriteChest = Resources.Load<Sprite>("Bobblehead/chest_silver");
	}
	else if (currentRank == LeagueManager.Ranks.Gold)
	{
		spriteChest = Resources.Load<Sprite>("Bobblehead/chest_gold");
	}
	else if (currentRank == LeagueManager.Ranks.Platinum)
	{
		spriteChest = Resources.Load<Sprite>("Bobblehead/chest_platinum");
	}
	else if (currentRank == LeagueManager.Ranks.Diamond)
	{
		spriteChest = Resources.Load<Sprite>("Bobblehead/chest_diamond");
	}
	else if (currentRank == LeagueManager.Ranks.Star)
	{
		spriteChest = Resources.Load<Sprite>("Bobblehead/chest_star");
	}
	else if (currentRank == LeagueManager.Ranks.Superstar)
	{
		spriteChest = Resources.Load<Sprite>("Bobblehead/chest_superstar");
	}

	Chest.sprite = spriteChest;
	Chest.SetNativeSize();


	// The chest hint is visible only at Bronze, although its text is set on every call.
	if (currentRank == LeagueManager.Ranks.Bronze)
	{
        BronzeChestText.gameObject.SetActive(true);
	}
	else
	{
        BronzeChestText.gameObject.SetActive(false);
	}

    // The challenge count is fixed at 5 and formatted into the localized
    // win_x_challenges_in_y_league string together with the Bronze league name.
    BronzeChestText.text = localizationManager.GetFormattedString("win_x_challenges_in_y_league", new[] { 5.ToString(), localizationManager.GetString("bronze") });
}
}
