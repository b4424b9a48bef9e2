// Registers the bobble head prefab that GameManager.CreateBobbleHead instantiates.
using UnityEngine;
using UnityEngine.UI;

public static class BobbleHeadPrefab
{
	public static void Register ()
	{
	}
}
