/*
 * Builds and drives a league ladder that scrolls sideways. PopulateView places a car for each
 * stored red rival and then one for the player in per-league containers. It shows the league flags
 * and titles that have cars, and while the ladder walkthrough is pending it sets up a two-step
 * dimmed walkthrough. MoveTowards scrolls frame by frame toward an object. Update keeps the
 * vertical position following the horizontal one, and Clear destroys the cars that PopulateView
 * made.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class LadderScrollView : ScrollRect
{
    public GameObject CarTemplate;
    public GameObject[] Leagues;
    public GameObject[] Flags;
    public GameObject SelfTemplate;
    public GameObject RedRivalTemplate;
    public GameObject FriendTemplate;
    public GameObject[] Titles;
    public GameObject OnBoardingBubble1;
    public GameObject OnBoardingBubble2;
    public Button OnBoardingOKButton;

    /// <summary>
    /// Filled only by PlaceRedRivals. Clear and the walkthrough's first step, which highlights
    /// element 0, read it later.
    /// </summary>
    private IList<GameObject> RedRivals;
    private GameObject Self;
    /// <summary>
    /// Index 0 is Diamond, 1 is Star and 2 is Superstar. An entry becomes true when any car, rival
    /// or player, is placed in that league.
    /// </summary>
    private bool[] flagBools = new bool[3];

    public GameObject BlackScreen;

    void Start()
    {
        this.normalizedPosition = new Vector2(0.0f, 0.0f);
    }

    public void MoveTowardsSelf()
    {
        MoveTowards(Self);
    }

    public void MoveTowards(GameObject ob)
    {
        // Both axes stay locked while the coroutine scrolls, so the user can't fight it. Only
        // horizontal is turned back on afterwards.
        this.horizontal = false;
        this.vertical = false;
        StartCoroutine(MoveTowardsTarget(ob));
    }

    /// <summary>
    /// Steps normalized x by 0.09 per frame toward the side given by the sign of the target's world
    /// x. It stops once that sign flips, when the target reaches exactly 0, or when the next step
    /// would reach 0 or 1, and that last step is not applied. Example: x at 0.05 with the target at
    /// negative x gives 0.05 − 0.09 = −0.04, so it stops at 0.05.
    /// </summary>
    IEnumerator MoveTowardsTarget(GameObject ob)
    {
        bool done = false;
        bool wasPos = false;
        bool wasNeg = false;
        float move = 0;
        Vector2 norm = this.normalizedPosition;

        while (!done)
        {
            norm = this.normalizedPosition;

            // wasPos and wasNeg record which side the target has been on. A flip means the scroll
            // has passed it, which ends the loop.
            if (ob.transform.position.x < 0)
            {
                wasNeg = true;
                if(wasPos)
                {
                    break;
                }
                move = -0.09f;
                norm.x += move;
                if (norm.x <= 0)
                {
                    break;
                }
                this.normalizedPosition = norm;
            }
            else if (ob.transform.position.x > 0)
            {
                wasPos = true;
                if (wasNeg)
                {
                    break;
                }
                move = 0.09f;
                norm.x += move;
                if (norm.x >= 1)
                {
                    break;
                }
                this.normalizedPosition = norm;
            }
            else
            {
                break;
            }
            yield return null;
        }

        norm = this.normalizedPosition;

        if(norm.x < 0)
        {
            norm.x = 0;
        }
        if (norm.x > 1)
        {
            norm.x = 1;
        }

        this.normalizedPosition = norm;

        // While the walkthrough is pending, horizontal scrolling stays locked after an automatic
        // scroll. Its final step unlocks it.
        if (!isOnboardingOn())
        {
            this.horizontal = true;
        }
    }

    void Update()
    {
        // Vertical follows horizontal, held to the range 0 to 1. For example, x = 0.3 gives y =
        // 0.3, and an overscrolled x = −0.1 gives y = 0.
        Vector2 a = this.normalizedPosition;

        if (a.x < 0)
        {
            a.y = 0;
        }
        else if (a.x > 1)
        {
            a.y = 1;
        }
        else
        {
            a.y = a.x;
        }

        this.normalizedPosition = a;
    }

    private bool isOnboardingOn()
    {
        // The walkthrough is pending once the player has at least one current-league star and it
        // has not yet been marked as shown.
        return SingletonBase<GameManager>.Instance.PlayerData.currentLeagueStars > 0 && !SingletonBase<GameManager>.Instance.PlayerData.LadderOnboardingShown;
    }

    public void PopulateView()
    {
        // Rivals go first. That fills RedRivals, hangs the second bubble and sets every rival's
        // star amount before PlaceSelf sorts against them and wires a handler that reads
        // RedRivals[0].
        flagBools = new bool[3];
        PlaceRedRivals();
        PlaceSelf();

        if (isOnboardingOn())
        {
            BlackScreen.GetComponent<OnboardingBlackLayer>().SetSorting(
                BlackScreen.GetComponent<OnboardingBlackLayer>().onboardingPhase4ActiveObjects);
            BlackScreen.GetComponent<OnboardingBlackLayer>().UpdateSorting();

        }
        else
        {
            BlackScreen.SetActive(false);
        }

        Flags[0].SetActive(flagBools[0]);
        Flags[1].SetActive(flagBools[1]);
        Flags[2].SetActive(flagBools[2]);

        for (int i = 0; i < Titles.Length; i++)
        {
            // Child 1 of each league holds the cars, and a title is shown only if it has any. The
            // loop runs over Titles.Length, so Leagues needs at least that many entries.
            if (Leagues[i].transform.GetChild(1).childCount > 0)
            {
                Titles[i].SetActive(true);
            }
            else
            {
                Titles[i].SetActive(false);
            }
        }
    }

    public void Clear()
    {
        // The walkthrough bubbles may hang under the cars; they go back beside the view first so
        // that they outlast them.
        OnBoardingBubble1.transform.SetParent(transform.parent);
        OnBoardingBubble2.transform.SetParent(transform.parent);
        // RedRivals is assigned only by PopulateView, so Clear relies on that having run first.
        foreach (GameObject gameObject in RedRivals)
        {
            GameObject.Destroy(gameObject);
        }

        RedRivals.Clear();
        GameObject.Destroy(Self);
    }

    private void PlaceSelf()
    {
        // Called with -1, where rivals pass their own star amount. The rank indexes Leagues
        // directly, so the Ranks values must match the order of Leagues.
        int rank = SingletonBase<LeagueManager>.Instance.GetRank(-1);

        if (rank == (int)LeagueManager.Ranks.Diamond)
        {
            flagBools[0] = true;
        }

        if (rank == (int)LeagueManager.Ranks.Star)
        {
            flagBools[1] = true;
        }

        if (rank == (int)LeagueManager.Ranks.Superstar)
        {
            flagBools[2] = true;
        }

        int stars = SingletonBase<LeagueManager>.Instance.GetCurrentRankStars(-1);

        GameObject carObject = GameObject.Instantiate(this.CarTemplate);
        Self = carObject;
        GameObject league = Leagues[rank];
        carObject.transform.SetParent(league.transform.GetChild(1));

        LadderCar car = carObject.GetComponent<LadderCar>();
        car.Initialize(SingletonBase<AssetManager>.Instance.GetSprite("formula_blue_built", false), stars);

        GameObject boxObject = GameObject.Instantiate(this.SelfTemplate);
        boxObject.transform.SetParent(carObject.transform);

        // The new car starts as the last child. Walking from the front, any car with at least as
        // many stars is moved to the end. Example: [A 5, B 2, Self 3] becomes [B, Self, A]. Cars
        // with fewer stars end up before the player, and the others after, in their previous
        // order.
        Transform otherCar = league.transform.GetChild(1).GetChild(0);
        int siblingIndex = 0;
        int iterations = 0;

        while (otherCar != car.transform)
        {
            iterations++;
            if (otherCar.GetComponent<LadderCar>().StarAmount >= stars)
            {
                otherCar.SetAsLastSibling();
                otherCar = league.transform.GetChild(1).GetChild(siblingIndex);
            }
            else
            {
                siblingIndex += 1;
                otherCar = league.transform.GetChild(1).GetChild(siblingIndex);
            }

            // Caps the sorting walk at 500 passes, so a walk that never reaches the player's car
            // can't hang the frame.
            if (iterations > 500)
            {
                break;
            }
        }

        Vector3 boxPosition = boxObject.transform.localPosition;
        boxPosition.x = 0f;
        // Puts the info box 60 units above its car, the same offset used for rival boxes.
        boxPosition.y = 60f;
        boxObject.transform.localPosition = boxPosition;

        LadderBox box = boxObject.GetComponent<LadderBox>();
        box.Initialize(stars, rank, 5, string.Empty, true, 0);

        boxObject.SetActive(true);
        carObject.SetActive(true);

        if(isOnboardingOn())
        {
            OnBoardingOKButton.gameObject.SetActive(true);

            // Slot 2 of the highlight list holds the player's car for the first step. The first
            // handler replaces it with the first rival.
            BlackScreen.GetComponent<OnboardingBlackLayer>().onboardingPhase4ActiveObjects[2] = carObject;
            BlackScreen.GetComponent<OnboardingBlackLayer>().ignorePhase = true;
            BlackScreen.SetActive(true);

            // The bubble is made the first child of the car, at a fixed offset from it. Clear
            // moves it out again before the car is destroyed.
            OnBoardingBubble1.transform.SetParent(carObject.transform);
            OnBoardingBubble1.transform.SetAsFirstSibling();
            OnBoardingBubble1.transform.localPosition = new Vector3(70, 110, 0);

            OnBoardingBubble1.SetActive(true);

            // Two-step walkthrough. The first OK moves the highlight and bubble to the first rival
            // and scrolls there. The handler then swaps itself for a second one that ends the
            // walkthrough and saves the flag. Steps left from an earlier visit are dropped first.
            OnBoardingOKButton.onClick.RemoveAllListeners();
            OnBoardingOKButton.onClick.AddListener(() =>
            {
                BlackScreen.GetComponent<OnboardingBlackLayer>().ResetSorting(
                    BlackScreen.GetComponent<OnboardingBlackLayer>().onboardingPhase4ActiveObjects);

                // This needs at least one rival. The second bubble was hung on that rival in
                // PlaceRedRivals, so scrolling toward the bubble brings the rival into view.
                BlackScreen.GetComponent<OnboardingBlackLayer>().onboardingPhase4ActiveObjects[2] = RedRivals[0];
                BlackScreen.GetComponent<OnboardingBlackLayer>().onboardingPhase4ActiveObjects[3] = OnBoardingOKButton.gameObject;
                BlackScreen.GetComponent<OnboardingBlackLayer>().SetSorting(
                    BlackScreen.GetComponent<OnboardingBlackLayer>().onboardingPhase4ActiveObjects);
                BlackScreen.GetComponent<OnboardingBlackLayer>().UpdateSorting();

                OnBoardingBubble1.SetActive(false);
                OnBoardingBubble2.SetActive(true);
                MoveTowards(OnBoardingBubble2);

                OnBoardingOKButton.onClick.RemoveAllListeners();

                OnBoardingOKButton.onClick.AddListener(() =>
                {
                    BlackScreen.GetComponent<OnboardingBlackLayer>().ResetSorting(
                        BlackScreen.GetComponent<OnboardingBlackLayer>().onboardingPhase4ActiveObjects);

                    OnBoardingBubble2.SetActive(false);
                    OnBoardingOKButton.gameObject.SetActive(false);

                    // Both flags are set before SaveGame so they are saved. isOnboardingOn then
                    // returns false, which is what keeps later scrolls unlocked.
                    SingletonBase<GameManager>.Instance.PlayerData.LadderOnboardingShown = true;
                    SingletonBase<GameManager>.Instance.PlayerData.showLeagueOnBoarding = false;

                    // The scroll started in the first step kept horizontal locked, because the
                    // walkthrough was still pending then. It is unlocked here.
                    this.horizontal = true;
                    BlackScreen.GetComponent<OnboardingBlackLayer>().ignorePhase = false;
                    BlackScreen.SetActive(false);
                    SingletonBase<GameManager>.Instance.SaveGame();
                });
            });
        }
    }

    private void PlaceRedRivals()
    {
        Serializer.RedRival[] rivals = SingletonBase<GameManager>.Instance.PlayerData.redRivals;

        GameObject[] ret = new GameObject[rivals.Length];

        LeagueManager.Ranks rank;

        // First pass: each car is made and parented into its league's car container by rank, and
        // the league flags are recorded. The second pass fills in each car's sprite and box.
        for (int i = 0; i < rivals.Length; i++)
        {
            ret[i] = GameObject.Instantiate(this.CarTemplate);
            rank = (LeagueManager.Ranks)SingletonBase<LeagueManager>.Instance.GetRank(rivals[i].starAmount);
            ret[i].transform.SetParent(Leagues[(int)rank].transform.GetChild(1));

            if (rank == LeagueManager.Ranks.Diamond)
            {
                flagBools[0] = true;
            }

            if (rank == LeagueManager.Ranks.Star)
            {
                flagBools[1] = true;
            }

            if (rank == LeagueManager.Ranks.Superstar)
            {
                flagBools[2] = true;
            }
        }

        for (int i = 0; i < ret.Length; i++)
        {
            // The sprite name is built from the car's nameKey plus "_red_built". The box shows its
            // active state only while the rival is undefeated.
            int stars = SingletonBase<LeagueManager>.Instance.GetCurrentRankStars(rivals[i].starAmount);
            ret[i].GetComponent<LadderCar>() .Initialize(
                SingletonBase<AssetManager>.Instance.GetSprite(SingletonBase<GameManager>.Instance.GetCar(rivals[i].carId).nameKey + "_red_built", false), stars);
            
            GameObject go = GameObject.Instantiate(this.RedRivalTemplate);
            go.transform.SetParent(ret[i].transform);
            go.SetActive(true);
            Vector3 boxPosition = go.transform.localPosition;
            boxPosition.x = 0f;
            boxPosition.y = 60f;
            go.transform.localPosition = boxPosition;
            
            LadderBox box = go.GetComponent<LadderBox>();
            box.Initialize(stars, SingletonBase<LeagueManager>.Instance.GetRank(rivals[i].starAmount), rivals[i].carId,
                SingletonBase<LocalizationManager>.Instance.GetString(SingletonBase<GameManager>.Instance.GetCar(rivals[i].carId).localizationKey),
                rivals[i].defeated == false, 0);

            ret[i].SetActive(true);

            // Only the first rival carries the second bubble. It stays hidden until the first OK
            // press shows it.
            if(i==0 && isOnboardingOn())
            {
                OnBoardingBubble2.transform.SetParent(ret[i].transform);
                OnBoardingBubble2.transform.SetAsFirstSibling();
                OnBoardingBubble2.transform.localPosition = new Vector3(70, 110, 0);

                OnBoardingBubble2.SetActive(false);
            }
        }

        // Copied into a List so that Clear can empty it after destroying the cars.
        this.RedRivals = new List<GameObject>(ret);
    }
}
