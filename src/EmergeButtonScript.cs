using UnityEngine;

/// <summary>
/// A button that emerges: Show activates it and grows it from nothing to full size; Hide removes
/// it at once.
/// </summary>
public class EmergeButtonScript : MonoBehaviour
{
	/// <summary>Seconds the button takes to grow.</summary>
	public const float EmergeTime = 0.2f;

	float _growth = 1f;

	public void Show()
	{
		if (gameObject.activeSelf)
		{
			return;
		}
		_growth = 0f;
		transform.localScale = Vector3.zero;
		gameObject.SetActive(true);
	}

	public void Hide()
	{
		_growth = 1f;
		transform.localScale = Vector3.one;
		gameObject.SetActive(false);
	}

	void Update()
	{
		if (_growth < 1f)
		{
			_growth += Time.deltaTime / EmergeTime;
			if (_growth > 1f)
			{
				_growth = 1f;
			}
			transform.localScale = Vector3.one * _growth;
		}
	}
}
