using System;
using System.IO;
using UnityEngine;
using Xunit;

// The scripts and the stand-in keep static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts as a new run of the program would: no saved prefs, no level state.</summary>
public abstract class FreshStart
{
	protected FreshStart()
	{
		PlayerPrefs.DeleteAll();
		Barras.JS_MULTIPLAYER = Barras.JS_MODO_AVENTURA = Barras.JS_BOSS_DIE = false;
		Barras.JS_NIVEL = Barras.JS_PIEZAS_TO_BOSS = Barras.JS_NUMERO_ACTUAL_PIEZA = 0;
	}
}

/// <summary>The example host on one scene, fed commands as a player types them.</summary>
public class Session
{
	private readonly Host host;
	private readonly StringWriter output = new StringWriter();

	public Session(string scene)
	{
		Console.SetOut(output);
		host = new Host(scene);
	}

	/// <summary>Runs the commands and gives what they printed.</summary>
	public string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands)
		{
			host.Command(command);
		}
		return output.ToString().Substring(start);
	}

	public static T Script<T>(string name) where T : Component
	{
		return (T) GameObject.Find(name).GetComponent(typeof (T));
	}

	public static Vector3 Position(string name)
	{
		return GameObject.Find(name).transform.position;
	}

	public static Vector3 Facing(string name)
	{
		return GameObject.Find(name).transform.TransformDirection(new Vector3(0, 0, 1));
	}
}
