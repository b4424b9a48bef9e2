using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The dark layer laid over the screen during onboarding. Objects given to SetSorting are drawn
/// above it (each gets a Canvas with a sorting order above the layer's) until ResetSorting. The layer
/// belongs to the onboarding phases: from gamePhase 4 on it switches itself off, unless
/// ignorePhase keeps it for a later walkthrough (the ladder's).
/// </summary>
public class OnboardingBlackLayer : MonoBehaviour
{
	/// <summary>Last onboarding phase that uses the layer.</summary>
	public const int LastOnboardingPhase = 3;

	/// <summary>The objects highlighted in the ladder walkthrough (at least four slots).</summary>
	public GameObject[] onboardingPhase4ActiveObjects = new GameObject[4];
	public bool ignorePhase;

	// Highlighted objects, in order, and the sorting order their own Canvas had (null: the Canvas
	// was added here).
	readonly List<GameObject> _raised = new List<GameObject>();
	readonly Dictionary<GameObject, int?> _previousOrder = new Dictionary<GameObject, int?>();

	void Update()
	{
		if (!ignorePhase && GameManager.Instance.PlayerData.gamePhase > LastOnboardingPhase)
		{
			gameObject.SetActive(false);
		}
	}

	/// <summary>Puts the objects above the layer.</summary>
	public void SetSorting(GameObject[] objects)
	{
		foreach (GameObject obj in objects)
		{
			if (obj == null || _raised.Contains(obj))
			{
				continue;
			}
			Canvas canvas = obj.GetComponent<Canvas>();
			if (canvas == null)
			{
				_previousOrder[obj] = null;
				obj.AddComponent<Canvas>();
			}
			else
			{
				_previousOrder[obj] = canvas.sortingOrder;
			}
			_raised.Add(obj);
		}
		UpdateSorting();
	}

	/// <summary>Gives the highlighted objects sorting orders just above the layer's own.</summary>
	public void UpdateSorting()
	{
		Canvas own = GetComponent<Canvas>();
		if (own == null)
		{
			own = gameObject.AddComponent<Canvas>();
		}
		_raised.RemoveAll(obj => obj == null);
		for (int i = 0; i < _raised.Count; i++)
		{
			_raised[i].GetComponent<Canvas>().sortingOrder = own.sortingOrder + 1 + i;
		}
	}

	/// <summary>Returns the objects to their normal drawing order.</summary>
	public void ResetSorting(GameObject[] objects)
	{
		foreach (GameObject obj in objects)
		{
			if (obj == null || !_raised.Contains(obj))
			{
				continue;
			}
			_raised.Remove(obj);
			Canvas canvas = obj.GetComponent<Canvas>();
			int? previous = _previousOrder[obj];
			_previousOrder.Remove(obj);
			if (previous == null)
			{
				// At once, so that a SetSorting in the same frame adds a Canvas of its own.
				DestroyImmediate(canvas);
			}
			else
			{
				canvas.sortingOrder = previous.Value;
			}
		}
	}
}
