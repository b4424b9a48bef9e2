using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The league drone shown after a lost challenge: it tells whether a league star was lost and
/// shows the stars the player now has in the current rank.
/// </summary>
public class DroneLostStar : MonoBehaviour
{
	/// <summary>The star that breaks away; shown only when a star was lost.</summary>
	public GameObject lostStarObj;
	public Text titleText;
	public Text starsText;

	public void Init(bool lostStar)
	{
		if (lostStarObj != null)
		{
			lostStarObj.SetActive(lostStar);
		}
		if (titleText != null)
		{
			titleText.text = LocalizationManager.Instance.GetString(lostStar ? "you_lost_a_star" : "your_stars_are_safe");
		}
		if (starsText != null)
		{
			starsText.text = LeagueManager.Instance.GetCurrentRankStars(-1).ToString();
		}
	}
}
