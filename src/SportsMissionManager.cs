/*
 * Picks each daily sports challenge and turns the current one into match settings on the game
 * manager. GetNewChallenge draws from a SportsMissionPool, built in Initialize on Start or lazily
 * on first use, and gives a matching undefeated red rival priority over the regular pool.
 * SetupMissionParameters then resets the match settings and picks a sport level from the
 * challenge's tags. It applies the challenge's settings through the private setters and sets the
 * match length.
 */
using System.Globalization;
using UnityEngine;
using Serializer;
using Utils;

public class SportsMissionManager : SingletonBase<SportsMissionManager> {

    /// <summary>
    /// Created in Initialize, and every call replaces it with a new pool.
    /// </summary>
    private SportsMissionPool smp;
    private bool initialized = false;
    
    // Use this for initialization
    public void Initialize () {
        smp = new SportsMissionPool();
        initialized = true;
    }

    void Start()
    {
        Initialize();
    }

    /// <summary>
    /// The pool is shuffled before every pick. The first undefeated rival whose starAmount equals
    /// currentLeagueStars wins. With useRedrival its mission is returned; otherwise its starAmount
    /// drops by one and a regular mission is returned. For example, with 3 league stars and an
    /// undefeated rival at 3, passing false leaves that rival at 2, so it no longer matches at 3
    /// stars.
    /// </summary>
    public DailySportsChallenge GetNewChallenge(bool useRedrival = true)
    {
        if(!initialized)
        {
            Debug.Log("ChallengePool not initialized, initializing...");
            Initialize();
        }

        smp.RandomizeMissionPool();

        for (int i = 0; i < SingletonBase<GameManager>.Instance.PlayerData.redRivals.Length; i++)
        {
            if (SingletonBase<GameManager>.Instance.PlayerData.redRivals[i].starAmount ==
                SingletonBase<GameManager>.Instance.PlayerData.currentLeagueStars &&
                !SingletonBase<GameManager>.instance.PlayerData.redRivals[i].defeated)
            {
                if (useRedrival)
                {
                    return smp.GetNewRedRivalsMission(SingletonBase<GameManager>.Instance.PlayerData.redRivals[i].carId,
                        SingletonBase<GameManager>.Instance.PlayerData.redRivals[i].titleKey,
                        SingletonBase<GameManager>.Instance.PlayerData.redRivals[i].descriptionKey);
                }
                else
                {
                    SingletonBase<GameManager>.instance.PlayerData.redRivals[i].starAmount--;
                    break;
                }
            }
        }

        return smp.GetNewMission();
    }

    /// <summary>
    /// Reads gameManager.CurrentSportsMission, so a challenge must be stored there first. The
    /// mission's own Reset runs before its settings are applied.
    /// </summary>
    public void SetupMissionParameters()
    {
        GameManager gameManager = SingletonBase<GameManager>.instance;

        // Reset all relevant variables
        gameManager.matchSettings.p1AIOn = false;
        gameManager.matchSettings.p2AIOn = true;

        gameManager.footballScore1 = 0;
        gameManager.footballScore2 = 0;

        // Both helmets end at 5, because the lines below overwrite these values.
        gameManager.matchSettings.p1Helmet = -1;
        gameManager.matchSettings.p2Helmet = -1;

        gameManager.matchSettings.p2Car = 0;
        gameManager.matchSettings.p2Helmet = 5;

        gameManager.matchSettings.p1Car = 0;
        gameManager.matchSettings.p1Helmet = 5;

        gameManager.matchSettings.level = 0;
        gameManager.matchSettings.ballScale = 1;
        gameManager.matchSettings.p1Scale = 1;
        gameManager.matchSettings.p2Scale = 1;

        DailySportsChallenge currentMission = gameManager.CurrentSportsMission;

        // Reset missionsettings
        currentMission.Reset();

        // Random.Range with integers excludes the upper bound, so each tag index is equally
        // likely. A challenge needs at least one tag, and a tag not handled below leaves level at
        // 0.
        SportsMissionTags sport = currentMission.tags[Random.Range(0, currentMission.tags.Length)];
        switch (sport)
        {
            case SportsMissionTags.AnySport:
                gameManager.matchSettings.level = -1; //random any sport
                break;
            case SportsMissionTags.Football:
                gameManager.matchSettings.level = -2; //football any level
                break;
            case SportsMissionTags.IceHockey:
                gameManager.matchSettings.level = -3; //hockey random level
                break;
            case SportsMissionTags.AmericanFootball:
                gameManager.matchSettings.level = -4; //american football random level
                break;
        }

        // Params are parsed with the invariant culture, and a non-numeric param throws. A later
        // setting of the same kind overwrites an earlier one.
        foreach (Mission.MissionSetting setting in currentMission.missionSettings)
        {
            switch (setting.type)
            {
                case Mission.MissionSettingType.CertainCarForEnemy:
                    CertainCarForEnemy(int.Parse(setting.param));
                    break;

                case Mission.MissionSettingType.CertainCarForYou:
                    CertainCarForYou(int.Parse(setting.param));
                    break;

                case Mission.MissionSettingType.ScaleCars:
                    ScaleCars(float.Parse(setting.param, CultureInfo.InvariantCulture), 0);
                    break;

                case Mission.MissionSettingType.ScaleCarForEnemy:
                    ScaleCars(float.Parse(setting.param, CultureInfo.InvariantCulture), 2);
                    break;

                case Mission.MissionSettingType.ScaleCarForYou:
                    ScaleCars(float.Parse(setting.param, CultureInfo.InvariantCulture), 1);
                    break;

                case Mission.MissionSettingType.ScaleBalls:
                    ScaleBalls(float.Parse(setting.param, CultureInfo.InvariantCulture));
                    break;
                default:
                    break;
            }
        }

        // A positive overrideMatchLength replaces the mission's requirement and every end
        // condition's amount. For example, an override of 3 makes the requirement 3, each
        // amountRequired 3 and matchLength 3. Zero or less keeps the mission's own values.
        if (gameManager.overrideMatchLength > 0)
        {
            currentMission.requirement = gameManager.overrideMatchLength;

            foreach (Mission.EndCondition endCon in currentMission.endConditions)
            {
                endCon.amountRequired = gameManager.overrideMatchLength;
            }
        }

        gameManager.matchLength = currentMission.requirement;
    }

    /// <summary>
    /// Player 2 is the AI-controlled side set up at the start of SetupMissionParameters.
    /// </summary>
    private void CertainCarForEnemy(int id)
    {
        SingletonBase<GameManager>.instance.matchSettings.p2Car = id;
    }

    private void CertainCarForYou(int id)
    {
        SingletonBase<GameManager>.instance.matchSettings.p1Car = id;
    }

    /// <summary>
    /// whichCars 0 scales both cars, 1 only the player's car, and any other value only the enemy's.
    /// The settings loop passes 2 for the enemy.
    /// </summary>
    private void ScaleCars(float scale, int whichCars)
    {
        if (whichCars == 0)
        {
            SingletonBase<GameManager>.instance.matchSettings.p1Scale = scale;
            SingletonBase<GameManager>.instance.matchSettings.p2Scale = scale;
        }
        else if (whichCars == 1)
        {
            SingletonBase<GameManager>.instance.matchSettings.p1Scale = scale;
        }
        else
        {
            SingletonBase<GameManager>.instance.matchSettings.p2Scale = scale;
        }
    }

    private void ScaleBalls(float scale)
    {
        SingletonBase<GameManager>.Instance.matchSettings.ballScale = scale;
    }
}
