using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A menu drone: a panel that flies down into its place (Enter) and flies off sideways, toward
/// hideDirection, when hidden (Exit), after which it is deactivated. Its buttons take no press
/// while it flies off, and take presses again once it has entered.
/// </summary>
public class DroneMenuItem : MonoBehaviour
{
	public enum Direction
	{
		Left,
		Right
	}

	/// <summary>Local units a drone travels from off screen to its place.</summary>
	public const float FlyDistance = 1500f;
	/// <summary>Local units per second.</summary>
	public const float FlySpeed = 3000f;

	public Direction hideDirection = Direction.Right;

	Coroutine _flight;

	/// <summary>Activates the drone above its place and flies it down to localTarget.</summary>
	public void Enter(Vector3 localTarget)
	{
		gameObject.SetActive(true);
		StopFlight();
		transform.localPosition = localTarget + Vector3.up * FlyDistance;
		_flight = StartCoroutine(Fly(localTarget, false));
	}

	/// <summary>Flies the drone off toward hideDirection and deactivates it there.</summary>
	public void Exit()
	{
		if (!gameObject.activeInHierarchy)
		{
			gameObject.SetActive(false);
			return;
		}
		StopFlight();
		MakeButtonsInteractable(false);
		Vector3 target = transform.localPosition;
		target.x += hideDirection == Direction.Left ? -FlyDistance : FlyDistance;
		_flight = StartCoroutine(Fly(target, true));
	}

	void StopFlight()
	{
		if (_flight != null)
		{
			StopCoroutine(_flight);
			_flight = null;
		}
	}

	IEnumerator Fly(Vector3 target, bool deactivateAtEnd)
	{
		while (transform.localPosition != target)
		{
			transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, FlySpeed * Time.deltaTime);
			yield return null;
		}
		_flight = null;
		if (deactivateAtEnd)
		{
			gameObject.SetActive(false);
		}
		else
		{
			MakeButtonsInteractable(true);
		}
	}

	void MakeButtonsInteractable(bool isInteractable)
	{
		foreach (Button button in GetComponentsInChildren<Button>(true))
		{
			button.interactable = isInteractable;
		}
	}
}
