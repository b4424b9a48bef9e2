using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A sudden death hazard of an arena. Arena adds one component per type and starts, retracts,
/// stops and resets them as the match's sudden death timer runs.
/// </summary>
public interface ISuddenDeath
{
	Utils.SuddenDeathType GetSuddenDeathType();

	/// <summary>Starts the hazard.</summary>
	void Invoke();

	/// <summary>Takes the hazard back, at once when fastRetract is set.</summary>
	void Retract(bool fastRetract);

	/// <summary>Holds the hazard where it is.</summary>
	void Stop();

	/// <summary>Puts the arena back as it was before the hazard started.</summary>
	void Reset();

	/// <summary>The positions of the list that this hazard leaves free for a car to spawn.</summary>
	List<Vector3> GetFreeSpawnPositions(List<Vector3> positions);
}
