/*
 * Forwards each logging call unchanged, in order, to every registered IAnalyticsWrapper. The list
 * is built in OnAwake and holds only a FirebaseWrapper, so another backend is added by appending
 * it there. Before OnAwake runs, the list is null.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class AnalyticsManager: SingletonBase<AnalyticsManager>
{
    FirebaseWrapper _firebaseWrapper;
    IList<IAnalyticsWrapper> _analytics ;

    /// <summary>
    /// The explicit numbers travel to the wrappers with each custom event, so existing values
    /// should stay stable when new members are added.
    /// </summary>
    public enum SportsCustomEventType
    {
        StartMission = 0,
        StartNormalMatchAI =1,
        StartNormalMatch2P =2,
        MissionModeRewardUpgraded=3,
        MissionModeNormalReward = 4,
        MatchModeRewardUpgraded=5,
        MatchModeNormalReward=6,
        TwoVsTwoClicked = 7,
        TwoVsTwoDismissed=8,
        IAPClicked = 9,
        MissionSkipped = 10,
        MissionResult = 11
    }

    /// <summary>
    /// Runs through the singleton's awake hook, so the list exists before any logging call that
    /// follows it.
    /// </summary>
    protected override void OnAwake()
    {
        _analytics = new List<IAnalyticsWrapper>();
        _firebaseWrapper = new FirebaseWrapper();
        _analytics.Add(_firebaseWrapper);
    }

    //Logs event without parameters
    public void LogEvent(string name)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEvent(name);
        }
    }

    //Logs event with parameters
    public void LogEvent(string name, string[,] parameters)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEvent(name, parameters);
        }
    }

    //Logs event with double parameter
    public void LogEvent(string name, string paramName, double param)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEvent(name, paramName, param);
        }
    }

    //Logs event with float parameter
    public void LogEvent(string name, string paramName, float param)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEvent(name, paramName, param);
        }
    }

    //Logs event with long parameter
    public void LogEvent(string name, string paramName, long param)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEvent(name, paramName, param);
        }
    }

    //Logs event with int parameter
    public void LogEvent(string name, string paramName, int param)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEvent(name, paramName, param);
        }
    }

    //Called when new menu entered
    public void LogEventMenuEntered(string menu)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEventMenuEntered(menu);
        }
    }

    //Called when season is ended
    public void LogEventSeasonEnd(string rank)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEventSeasonEnd(rank);
        }
    }

    //Logs football events
    public void LogEventCustom(SportsCustomEventType type, int paramInt=-1, float paramFloat=-1,string paramString="")
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEventCustom(type, paramInt, paramFloat, paramString);
        }
    }

    public void LogEventCoinsSpent(string eventName,int value)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEventCoinsSpent(eventName,value);
        }
    }

    public void LogEventTicketsSpent(string eventName, int value)
    {
        for (int i = 0; i < _analytics.Count; i++)
        {
            _analytics[i].LogEventTicketsSpent(eventName, value);
        }
    }
}
