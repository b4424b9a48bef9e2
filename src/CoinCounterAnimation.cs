using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The coin meter's number (a Text on the same object). It follows PlayerData.coins; PlayCoins
/// makes it count up to the new balance for coins just added (the caller adds them to
/// PlayerData.coins first).
/// </summary>
public class CoinCounterAnimation : MonoBehaviour
{
	/// <summary>Seconds a count-up takes.</summary>
	public const float CountTime = 1f;

	Text _text;
	bool _counting;
	float _progress;
	int _from;

	void Awake()
	{
		_text = GetComponent<Text>();
	}

	void OnEnable()
	{
		_counting = false;
		Display(GameManager.Instance.PlayerData.coins);
	}

	/// <summary>
	/// Shows amount coins arriving: with animate the number counts up from the balance before them,
	/// otherwise it jumps to the balance.
	/// </summary>
	public void PlayCoins(int amount, bool animate)
	{
		int coins = GameManager.Instance.PlayerData.coins;
		if (!animate)
		{
			_counting = false;
			Display(coins);
			return;
		}
		// A count already running continues from the number on show.
		_from = _counting ? Shown() : coins - amount;
		_progress = 0f;
		_counting = true;
		Display(_from);
	}

	void Update()
	{
		if (_counting)
		{
			_progress += Time.deltaTime / CountTime;
			if (_progress >= 1f)
			{
				_counting = false;
			}
		}
		Display(_counting ? Shown() : GameManager.Instance.PlayerData.coins);
	}

	int Shown()
	{
		int to = GameManager.Instance.PlayerData.coins;
		return _from + (int)((to - _from) * _progress);
	}

	void Display(int coins)
	{
		if (_text == null)
		{
			_text = GetComponent<Text>();
		}
		_text.text = coins.ToString();
	}
}
