using System;
using System.Globalization;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The league: the ranks the player reaches by league stars, and the seasons. Resources/League
/// holds the star count at which each rank starts, the first season's start and the season length.
/// A stars argument of -1 means the player's own stars.
/// </summary>
public class LeagueManager : SingletonBase<LeagueManager>
{
	public enum Ranks
	{
		Bronze,
		Silver,
		Gold,
		Platinum,
		Diamond,
		Star,
		Superstar
	}

	int[] _rankStars;
	DateTime _firstSeasonStart;
	int _seasonLengthDays;
	string _redRivalsJson;

	protected override void OnAwake()
	{
		JsonElement root = JsonDocument.Parse(Resources.Load<TextAsset>("League").text).RootElement;
		_redRivalsJson = root.GetProperty("redRivals").GetRawText();
		JsonElement stars = root.GetProperty("rankStars");
		_rankStars = new int[stars.GetArrayLength()];
		for (int i = 0; i < _rankStars.Length; i++)
		{
			_rankStars[i] = stars[i].GetInt32();
		}
		_firstSeasonStart = DateTime.Parse(root.GetProperty("firstSeasonStart").GetString(), CultureInfo.InvariantCulture);
		_seasonLengthDays = root.GetProperty("seasonLengthDays").GetInt32();
	}

	/// <summary>The season running now, counted from 1.</summary>
	public int CurrentSeason
	{
		get
		{
			double days = (GameManager.Instance.GetServerOrDeviceTime() - _firstSeasonStart).TotalDays;
			return (int)Math.Floor(days / _seasonLengthDays) + 1;
		}
	}

	public DateTime CurrentSeasonEndDate
	{
		get { return _firstSeasonStart.AddDays((double)CurrentSeason * _seasonLengthDays); }
	}

	/// <summary>True once the first season has started.</summary>
	public bool Active
	{
		get { return GameManager.Instance.GetServerOrDeviceTime() >= _firstSeasonStart; }
	}

	public int GetRank(int stars = -1)
	{
		stars = ResolveStars(stars);
		int rank = 0;
		for (int i = 0; i < _rankStars.Length; i++)
		{
			if (stars >= _rankStars[i])
			{
				rank = i;
			}
		}
		return rank;
	}

	/// <summary>Stars gained since the start of the rank.</summary>
	public int GetCurrentRankStars(int stars)
	{
		stars = ResolveStars(stars);
		return stars - _rankStars[GetRank(stars)];
	}

	/// <summary>Stars needed to get from the start of the rank to the next; 0 for the last rank.</summary>
	public int GetRequiredStars(Ranks rank)
	{
		int r = (int)rank;
		return r + 1 < _rankStars.Length ? _rankStars[r + 1] - _rankStars[r] : 0;
	}

	public string GetRankNameKey(int stars)
	{
		return ((Ranks)GetRank(stars)).ToString().ToLower();
	}

	public string GetNextRankNameKey()
	{
		int next = Math.Min(GetRank(-1) + 1, (int)Ranks.Superstar);
		return ((Ranks)next).ToString().ToLower();
	}

	/// <summary>
	/// A lost challenge costs a star from the Star rank on, but never drops the player below the
	/// start of the rank. True when a star was taken.
	/// </summary>
	public bool RemoveStar()
	{
		if (GetRank(-1) < (int)Ranks.Star || GetCurrentRankStars(-1) <= 0)
		{
			return false;
		}
		GameManager.Instance.PlayerData.currentLeagueStars--;
		GameManager.Instance.SaveGame();
		return true;
	}

	/// <summary>
	/// Ends the player's season when a new one has begun: the rank reached becomes the unclaimed
	/// reward, and the stars, season counters and rivals start over. True when the season changed.
	/// </summary>
	public bool UpdateSeason()
	{
		PlayerData data = GameManager.Instance.PlayerData;
		int season = CurrentSeason;
		if (data.season == season)
		{
			return false;
		}
		if (data.season != 0)
		{
			Ranks reached = (Ranks)GetRank(-1);
			data.unclaimedReward = (int)reached;
			AnalyticsManager.Instance.LogEventSeasonEnd(reached.ToString());
			data.currentLeagueStars = 0;
			data.challengesPlayedThisSeason = 0;
			data.challengesWonThisSeason = 0;
			data.newChallengePlayCount = -1;
			data.redRivals = CreateRedRivals();
		}
		data.season = season;
		GameManager.Instance.SaveGame();
		return true;
	}

	/// <summary>
	/// The red rivals of a season's start, as the league data places them.
	/// </summary>
	public Serializer.RedRival[] CreateRedRivals()
	{
		return JsonSerializer.Deserialize<Serializer.RedRival[]>(_redRivalsJson, new JsonSerializerOptions { IncludeFields = true });
	}

	int ResolveStars(int stars)
	{
		return stars < 0 ? GameManager.Instance.PlayerData.currentLeagueStars : stars;
	}
}
