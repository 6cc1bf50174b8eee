using System;
using UnityEngine;

/// <summary>
/// Stands in for the game's other scripts (map controller, robots), which are not part of this
/// code: prints each message that the scripts send them.
/// </summary>
public class Receiver : MonoBehaviour
{
	public void reportDie(int hits)
	{
		Console.WriteLine("reportDie " + hits);
	}

	public void reportModoBoss(GameObject target)
	{
		Console.WriteLine("reportModoBoss " + (target ? target.name : "none"));
	}

	public void showRay(bool show)
	{
		Console.WriteLine("showRay " + show);
	}
}
