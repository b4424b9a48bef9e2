/*
 * Fills one ladder entry with a star count, a title and a rank star sprite, then adjusts it by
 * BoxType: Self hides the title, RedRival loads a red portrait and shows the defeated mark when
 * not locked, and Friend gets no further changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class LadderBox : MonoBehaviour
{
	public Image Portrait;
	public Image Chest;
	public Image StarImage;
	public Text Stars;
    public Text Title;
    public LadderBoxType BoxType;
    public Image Defeated;

    public enum LadderBoxType
    {
        Self,
        RedRival,
        Friend
    }

    public void Initialize(int stars, int rank, int portraitId, string title, bool locked = true, int chestValue = 0)
    {
        Stars.text = stars.ToString();

        Title.text = title;

        // The rank int is cast to LeagueManager.Ranks, and its lowercased name builds the sprite
        // key, so a rank named Gold loads rank_star_gold.
        var rankEnum = (LeagueManager.Ranks)rank;

        string rankstring = rankEnum.ToString().ToLower();

        StarImage.sprite = AssetManager.Instance.GetSprite("rank_star_" + rankstring);

        switch (BoxType)
	    {
            case LadderBoxType.Self:
				Title.gameObject.SetActive(false);
			break;
            case LadderBoxType.RedRival:
				// For example, portraitId 3 loads Character Portraits/character_portrait_3_red
				// from Resources.
				Portrait.sprite = Resources.Load<Sprite>("Character Portraits/character_portrait_" + portraitId + "_red");				
				if (locked) {	
				} else {
				Defeated.gameObject.SetActive(true);
				}
			break;
	    }
	}
}
