using System.Collections;
using UnityEngine;

/// <summary>
/// Picks the graphics quality from the device's speed: 1 (effects on) or 0 (off). It is measured
/// once, as the average frame rate over a second of the menu, and kept in PlayerPrefs.
/// </summary>
public class QualitySettingsManager : SingletonBase<QualitySettingsManager>
{
	const string QualityKey = "QualityLevel";
	const float MinFramesPerSecond = 40f;

	bool _measuring;

	public int GetQualityLevel()
	{
		// Until it is measured the game runs at the higher quality.
		int level = PlayerPrefs.GetInt(QualityKey, -1);
		return level < 0 ? 1 : level;
	}

	public void DetermineDevicePower()
	{
		if (_measuring || PlayerPrefs.GetInt(QualityKey, -1) >= 0)
		{
			return;
		}
		StartCoroutine(MeasureFrameRate());
	}

	IEnumerator MeasureFrameRate()
	{
		_measuring = true;
		float elapsed = 0f;
		int frames = 0;
		while (elapsed < 1f)
		{
			yield return null;
			elapsed += Time.unscaledDeltaTime;
			frames++;
		}
		PlayerPrefs.SetInt(QualityKey, frames / elapsed >= MinFramesPerSecond ? 1 : 0);
		_measuring = false;
	}
}
