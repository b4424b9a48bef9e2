/*
 * Sends game analytics to Firebase Analytics through the IAnalyticsWrapper interface. The plain
 * overloads pass straight through. The others build parameter arrays, often turning game events
 * into a content type and item id pair logged as Firebase's select-content event. Spending events
 * use the spend-virtual-currency event, with Coins or Tickets as the currency name.
 */
using System;
using Firebase.Analytics;
using UnityEngine;




public class FirebaseWrapper : IAnalyticsWrapper
{
    /**********************************************
     *
     *    Methods
     *
     **********************************************/

    public FirebaseWrapper()
    {
    }

	public void LogEvent(string name)
	{
        FirebaseAnalytics.LogEvent(name);
	}

	public void LogEvent(string name, Parameter[] parameters)
	{
        FirebaseAnalytics.LogEvent(name, parameters);
	}

    public void LogEvent(string name, string paramName, double param)
    {
        // The single value is logged under Firebase's standard value parameter key.
        FirebaseAnalytics.LogEvent(name, FirebaseAnalytics.ParameterValue, param);
    }

    public void LogEvent(string name, string paramName, float param)
    {
        FirebaseAnalytics.LogEvent(name, FirebaseAnalytics.ParameterValue, param);
    }

    public void LogEvent(string name, string paramName, long param)
    {
        FirebaseAnalytics.LogEvent(name, FirebaseAnalytics.ParameterValue, param);
    }

    public void LogEvent(string name, string paramName, int param)
    {
        FirebaseAnalytics.LogEvent(name, FirebaseAnalytics.ParameterValue, param);
    }

    public void LogEvent(string name, string[,] parameters)
    {
        // Each row becomes one parameter: column 0 is the name, and the remaining columns are
        // joined with commas. For example, {"level","3","hard"} becomes Parameter("level",
        // "3,hard"). A one-column row gives an empty value, and zero rows log the event with no
        // parameters.
        Parameter[] firebaseParams = new Parameter[parameters.GetLength(0)];
        for (int i = 0; i < parameters.GetLength(0); i++) {
            string param = parameters[i, 0];
            string value = string.Empty;
            for (int j = 1; j < parameters.GetLength(1); j++) {
                value += parameters[i, j];
                if (j + 1 < parameters.GetLength(1)) {
                    value += ",";
                }
            }
            
            firebaseParams[i] = new Parameter(param, value);
        }
        FirebaseAnalytics.LogEvent(name, firebaseParams);
    }

    /// <summary>
    /// Every menu entry is logged as content type MenuTransition, with the menu name as the item
    /// id.
    /// </summary>
    public void LogEventMenuEntered(string menu)
    {
        // Log menu events under menu transition
        LogEvent(FirebaseAnalytics.EventSelectContent, new[]
        {
            new Parameter(FirebaseAnalytics.ParameterContentType, "MenuTransition"),
            new Parameter(FirebaseAnalytics.ParameterItemId, menu),
        });
    }

    /// <summary>
    /// Maps each event type to a content type and item id. IAPClicked, MissionSkipped and
    /// MissionResult take the item id from paramString.
    /// </summary>
    public void LogEventCustom(AnalyticsManager.SportsCustomEventType type, int paramInt = -1, float paramFloat = -1, string paramString = "")
    {
        string eventTypeClassName = string.Empty;
        string eventTypeName = string.Empty;

        switch (type)
        {
            case AnalyticsManager.SportsCustomEventType.StartMission:
                eventTypeClassName = "GameType";
                eventTypeName = "Challenge";
                break;
            case AnalyticsManager.SportsCustomEventType.StartNormalMatchAI:
                eventTypeClassName = "GameType";
                eventTypeName = "1PMatch";
                break;
            case AnalyticsManager.SportsCustomEventType.StartNormalMatch2P:
                eventTypeClassName = "GameType";
                eventTypeName = "2PMatch";
                break;
            case AnalyticsManager.SportsCustomEventType.MissionModeRewardUpgraded:
                eventTypeClassName = "GameReward";
                eventTypeName = "ChallengeRewardAd";
                break;
            case AnalyticsManager.SportsCustomEventType.MissionModeNormalReward:
                eventTypeClassName = "GameReward";
                eventTypeName = "ChallengeReward";
                break;
            case AnalyticsManager.SportsCustomEventType.MatchModeRewardUpgraded:
                eventTypeClassName = "GameReward";
                eventTypeName = "MatchRewardAd";
                break;
            case AnalyticsManager.SportsCustomEventType.MatchModeNormalReward:
                eventTypeClassName = "GameReward";
                eventTypeName = "MatchReward";
                break;
            case AnalyticsManager.SportsCustomEventType.TwoVsTwoClicked:
                eventTypeClassName = "TwoVsTwo";
                eventTypeName = "Started";
                break;
            case AnalyticsManager.SportsCustomEventType.TwoVsTwoDismissed:
                eventTypeClassName = "TwoVsTwo";
                eventTypeName = "Dismissed";
                break;
            case AnalyticsManager.SportsCustomEventType.IAPClicked:
                eventTypeClassName = "IAP";
                eventTypeName = paramString;
                break;
            case AnalyticsManager.SportsCustomEventType.MissionSkipped:
                eventTypeClassName = "ChallengeSkipped";
                eventTypeName = paramString;
                break;
            case AnalyticsManager.SportsCustomEventType.MissionResult:
                eventTypeClassName = "ChallengeResult";
                eventTypeName = paramString;
                break;
            default:
                // A type with no case throws before anything is logged.
                throw new ArgumentOutOfRangeException();
        }

        // Log events from this class under the 'select content' type
        LogEvent(FirebaseAnalytics.EventSelectContent, new []
        {
            new Parameter(FirebaseAnalytics.ParameterContentType, eventTypeClassName),
            new Parameter(FirebaseAnalytics.ParameterItemId, eventTypeName),
        });
    }

    public void LogEventSeasonEnd(string rank)
    {
        // Log season end events under the "select content" type, with rank earned
        LogEvent(FirebaseAnalytics.EventSelectContent, new[]
        {
            new Parameter(FirebaseAnalytics.ParameterContentType, "SeasonRewardClaimed"),
            new Parameter(FirebaseAnalytics.ParameterItemId, rank),
        });
    }

    public void LogEventCoinsSpent(string eventName, int value)
    {
        // Logged with the currency name Coins, the item name as the spend reason, and the amount
        // as the value.
        LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, new[]
        {
            new Parameter(FirebaseAnalytics.ParameterItemName, eventName),
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Coins"),
            new Parameter(FirebaseAnalytics.ParameterValue, value),
        });
    }

    public void LogEventTicketsSpent(string eventName, int value)
    {
        // Same shape as the coins event, with Tickets as the currency name.
        LogEvent(FirebaseAnalytics.EventSpendVirtualCurrency, new[]
        {
            new Parameter(FirebaseAnalytics.ParameterItemName, eventName),
            new Parameter(FirebaseAnalytics.ParameterVirtualCurrencyName, "Tickets"),
            new Parameter(FirebaseAnalytics.ParameterValue, value),
        });
    }
}
