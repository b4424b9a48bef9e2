using System.Collections.Generic;
using UnityEngine;
using Utils;

/// <summary>
/// Chooses the mascot's next notice from PromotionData.PromotionItems: of the items whose canShow
/// holds, that have waited their minShowDelay since the start, minTimeBetweenShows since their last
/// show, and whose minIndex is reached by the number of notices shown, the one with the highest
/// priority (the first listed on a tie). Times are the engine's game time.
/// </summary>
public class PromotionManager
{
	PromotionItem _next;
	int _shownCount;
	readonly Dictionary<int, float> _lastShown = new Dictionary<int, float>();

	public void SetupNextPromotionItem()
	{
		_next = null;
		float now = Time.time;
		foreach (PromotionItem item in PromotionData.PromotionItems)
		{
			if (now < item.minShowDelay || _shownCount < item.minIndex)
			{
				continue;
			}
			float last;
			if (_lastShown.TryGetValue(item.id, out last) && now - last < item.minTimeBetweenShows)
			{
				continue;
			}
			if (_next != null && item.priority <= _next.priority)
			{
				continue;
			}
			if (item.canShow == null || !item.canShow())
			{
				continue;
			}
			_next = item;
		}
	}

	public bool IsNextPromotionItemAvailable()
	{
		return _next != null;
	}

	public PromotionItem GetNextPromotionItem()
	{
		return _next;
	}

	/// <summary>
	/// Records the show of the next item, which starts its minTimeBetweenShows.
	/// </summary>
	public void ConsumeNextPromotionItem()
	{
		if (_next == null)
		{
			return;
		}
		_lastShown[_next.id] = Time.time;
		_shownCount++;
		_next = null;
	}
}
