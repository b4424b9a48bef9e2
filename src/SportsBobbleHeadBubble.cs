/*
 * Drives the speech bubble beside the bobble head. It shows one of five bubble panels, a localized
 * line of text, and call-to-action buttons that pulse in size while they can be clicked. Buttons
 * are shown in two ways. SetupButtons keeps a single current button and hides the previous one
 * when another is chosen. ActivateButton adds buttons to a list, so several can be visible at
 * once. ResetButtons hides both kinds. UpdateScale moves one shared scale between about 0.95 and
 * 1.05, and Update copies that value onto every interactable button each frame, so they all pulse
 * in step.
 */
using Serializer;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SportsBobbleHeadBubble : MonoBehaviour
{
    public GameObject MissionBubble;
    public GameObject NormalBubble;
    public GameObject RewardBubble;
    public GameObject RewardBubbleIpad;
    public GameObject CrossPromoBubble;

    public Text Text1;

    public Button ButtonDailyChallenge;
    public Button ButtonMissions;
    public Button ButtonFacebook;
    public Button ButtonCasino;
    public Button ButtonOut;
    public Button ButtonVideo;
    public Button ButtonUpgrade;
    public Button ButtonAdSkip;
    public Button ButtonPlayMission;
    public Button ButtonCrossPromo;
    

    /// <summary>
    /// The single button chosen through SetupButtons. It is null before any choice and after None
    /// is chosen.
    /// </summary>
    private Button ActiveButton;
    /// <summary>
    /// Buttons shown through ActivateButton. The same button can be listed twice if it is activated
    /// twice, and it then just gets the same scale applied twice.
    /// </summary>
    private List<Button> ActiveButtons = new List<Button>();

    

    /// <summary>
    /// Direction of the pulse, true while the shared scale grows. It starts false, so the first
    /// sweep shrinks from 1 toward 0.95.
    /// </summary>
    private bool makeBigger;
    /// <summary>
    /// The scale copied onto every animated button. Start sets it to one, so pulsing begins from
    /// the buttons' normal size instead of the zero vector a field starts with.
    /// </summary>
    private Vector3 buttonScale;

    /// <summary>
    /// When false, UpdateScale stops changing the scale, but Update still applies the last value,
    /// so the buttons freeze at whatever size they had.
    /// </summary>
    public bool animateButtons = true;

    /// <summary>
    /// Selects a call-to-action button. ActivateButton returns null and lists nothing for None and
    /// ReplayVideo.
    /// </summary>
    public enum BubbleButton
    {
        None,
        DailyChallenge,
        ReplayVideo,
        Facebook,
        Casino,
        Out,
        Mission,
        Upgrade,
        SkipWithAd,
        PlayMission,
        CrossPromo
    }

    /// <summary>
    /// Values start at 1, so 0 or any cast value outside 1 to 5 matches no case in SetSpeechBubble
    /// and leaves the panels as they were.
    /// </summary>
    public enum SpeechBubble
    {
        MissionBubble = 1,
        Normal = 2,
        Reward = 3,
        RewardIpad = 4,
        CrossPromo = 5
    }

    // Use this for initialization
    void Start()
    {
        buttonScale = Vector3.one;
    }

    /// <summary>
    /// ActiveButton keeps its reference after being hidden, so the next Select still hides it
    /// before picking another.
    /// </summary>
    public void ResetButtons()
    {
        if (ActiveButton != null)
        {
            ActiveButton.gameObject.SetActive(false);
        }

        if(ActiveButtons.Count > 0)
        {
            for(int i = 0; i < ActiveButtons.Count; i++)
            {
                // Unity's equality check reports destroyed objects as null, so destroyed entries
                // are skipped here.
                if(ActiveButtons[i] != null)
                {
                    ActiveButtons[i].gameObject.SetActive(false);
                }
            }
        }
        ActiveButtons.Clear();
    }

    void Update()
    {
        // The scale advances once per frame before it is applied, so every button gets the same
        // value in a given frame.
        UpdateScale();

        // Only interactable buttons pulse. A button that stops being interactable keeps the size
        // it had at that moment.
        if (ActiveButton != null)
            if (ActiveButton.IsInteractable())
                ActiveButton.transform.localScale = buttonScale;

        if (ActiveButtons != null && ActiveButtons.Count > 0)
        {
            foreach (Button b in ActiveButtons)
            {
                // The ad-skip button is left unscaled unless the player data says a new level is
                // awaited. The empty branch exists only to skip it.
                if (b == ButtonAdSkip && !SingletonBase<GameManager>.Instance.PlayerData.waitingForNewLevel) { }
                else if (b.IsInteractable())
                    b.transform.localScale = buttonScale;
            }
        }
    }

    /// <summary>
    /// Each case turns on exactly one of the five panels and turns off the other four, so after any
    /// listed value only one panel is visible.
    /// </summary>
    public void SetSpeechBubble(SpeechBubble bubbletype)
    {
        switch (bubbletype)
        {
            case SpeechBubble.MissionBubble:
                NormalBubble.SetActive(false);
                MissionBubble.SetActive(true);
                RewardBubble.SetActive(false);
                RewardBubbleIpad.SetActive(false);
                CrossPromoBubble.SetActive(false);
                break;
            case SpeechBubble.Normal:
                NormalBubble.SetActive(true);
                MissionBubble.SetActive(false);
                RewardBubble.SetActive(false);
                RewardBubbleIpad.SetActive(false);
                CrossPromoBubble.SetActive(false);
                break;
            case SpeechBubble.Reward:
                MissionBubble.SetActive(false);
                NormalBubble.SetActive(false);
                RewardBubble.SetActive(true);
                RewardBubbleIpad.SetActive(false);
                CrossPromoBubble.SetActive(false);
                break;
            case SpeechBubble.RewardIpad:
                MissionBubble.SetActive(false);
                NormalBubble.SetActive(false);
                RewardBubble.SetActive(false);
                RewardBubbleIpad.SetActive(true);
                CrossPromoBubble.SetActive(false);
                break;
            case SpeechBubble.CrossPromo:
                MissionBubble.SetActive(false);
                NormalBubble.SetActive(false);
                RewardBubble.SetActive(false);
                RewardBubbleIpad.SetActive(false);
                CrossPromoBubble.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Switches the single button and returns it, so the caller can attach a click listener. The
    /// result is null for None.
    /// </summary>
    public Button SetupButtons(BubbleButton type)
    {
        Select(type);

        return ActiveButton;
    }

    /// <summary>
    /// Sets a localization key rather than literal text, so the label resolves the displayed string
    /// itself. Text1 must carry a LocalizedLabel.
    /// </summary>
    public void SetupText(string MainTextLocalizationKey)
    {
        Text1.GetComponent<LocalizedLabel>().SetKey(MainTextLocalizationKey);
    }


    /// <summary>
    /// Hides the current button and moves it back under this object's transform, undoing any
    /// re-parenting done elsewhere. It then shows the newly chosen button.
    /// </summary>
    private void Select(BubbleButton type)
    {
        if (ActiveButton != null)
        {
            ActiveButton.gameObject.SetActive(false);
            ActiveButton.transform.parent = transform;
        }

        switch (type)
        {
            case BubbleButton.DailyChallenge:
                ActiveButton = ButtonDailyChallenge;
                break;
            case BubbleButton.ReplayVideo:
                break;
            case BubbleButton.Facebook:
                ActiveButton = ButtonFacebook;
                break;
            case BubbleButton.Casino:
                ActiveButton = ButtonCasino;
                break;
            case BubbleButton.Out:
                ActiveButton = ButtonOut;
                break;
            case BubbleButton.Mission:
                ActiveButton = ButtonMissions;
                break;
            case BubbleButton.Upgrade:
                ActiveButton = ButtonUpgrade;
                break;
            case BubbleButton.SkipWithAd:
                ActiveButton = ButtonAdSkip;
                break;
            case BubbleButton.PlayMission:
                ActiveButton = ButtonPlayMission;
                break;
            case BubbleButton.CrossPromo:
                ActiveButton = ButtonCrossPromo;
                break;
            case BubbleButton.None:
                ActiveButton = null;
                break;
        }

        if (ActiveButton != null) ActiveButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// Unlike Select, this hides nothing already shown. Repeated calls build up a group of visible
    /// buttons until ResetButtons clears them.
    /// </summary>
    public Button ActivateButton(BubbleButton type)
    {
        Button activeButton = null;

        switch (type)
        {
            case BubbleButton.DailyChallenge:
                activeButton = ButtonDailyChallenge;
                break;
            case BubbleButton.ReplayVideo:
                break;
            case BubbleButton.Facebook:
                activeButton = ButtonFacebook;
                break;
            case BubbleButton.Casino:
                activeButton = ButtonCasino;
                break;
            case BubbleButton.Out:
                activeButton = ButtonOut;
                break;
            case BubbleButton.Mission:
                activeButton = ButtonMissions;
                break;
            case BubbleButton.Upgrade:
                activeButton = ButtonUpgrade;
                break;
            case BubbleButton.SkipWithAd:
                activeButton = ButtonAdSkip;
                break;
            case BubbleButton.PlayMission:
                activeButton = ButtonPlayMission;
                break;
            case BubbleButton.CrossPromo:
                activeButton = ButtonCrossPromo;
                break;
            case BubbleButton.None:
                activeButton = null;
                break;
        }

        if (activeButton != null)
        {
            ActiveButtons.Add(activeButton);

            activeButton.gameObject.SetActive(true);
        }

        return activeButton;

    }

    /// <summary>
    /// Moves the shared scale by 0.25 per second of frame time and turns around once x passes 1.05
    /// or drops under 0.95. At 60 frames a second each step is about 0.0042, so one sweep across
    /// the 0.1 range takes about 0.4 seconds. The value can overshoot a bound by up to one step.
    /// </summary>
    private void UpdateScale()
    {
        if (!animateButtons)
        {
            return;
        }


        //pulsate the graphics a little
        if (makeBigger)
        {
            //increase scale
            buttonScale += Vector3.one * Time.deltaTime * 0.25f;
            // Only x is checked, because all three components start at one and always change by
            // the same amount.
            if (buttonScale.x > 1.05f)
            {
                makeBigger = false;
            }
        }
        else
        {
            //decrease scale
            buttonScale -= Vector3.one * Time.deltaTime * 0.25f;
            if (buttonScale.x < 0.95f)
            {
                makeBigger = true;
            }
        }
    }

}
