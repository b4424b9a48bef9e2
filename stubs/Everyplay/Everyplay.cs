// Stand-in for the Everyplay SDK's Everyplay (replay sharing): Show only prints.
using UnityEngine;

public class Everyplay : MonoBehaviour
{
	public static void Show()
	{
		Debug.Log("Everyplay: show");
	}
}
