/*
 * Runs the game scripts without Unity. Main accepts exactly one scene name, builds a Host, then
 * passes each line of standard input to Command until input ends. Load empties the shared scene
 * list and builds the player and its helper objects. It then fills the scripts' public asset and
 * object fields by reflection and calls Awake on every enabled behaviour. Frame advances a fixed
 * clock, starts new behaviours, moves rigidbodies, runs Update, LateUpdate and OnGUI in that
 * order, then clears one-frame input. Commands either set input that the next Frame reads, or act
 * at once by sending messages, moving the player or printing the scene.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The example host: does Unity's part for the scripts in src/ (Unity is not part of this code).
/// It builds a scene, runs its frames and feeds a player's input, read as commands, one a line.
/// </summary>
public class Host
{
	/// <summary>
	/// Frame uses this fixed step as deltaTime and adds it to Time.time, so 30 frames make one
	/// simulated second; tests count frames against it.
	/// </summary>
	private const float FrameTime = 1f / 30;
	public GameObject player;
	private Joystick moveJoystick;
	private Joystick rotateJoystick;
	/// <summary>
	/// Holds the behaviours whose Start has run. Load empties it, so Start runs again for the
	/// behaviours of a reloaded scene.
	/// </summary>
	private readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public static void Main(string[] args)
	{
		// Any other argument count or scene name prints the usage line and exits without reading
		// input.
		if (args.Length != 1 || !new[] { "game", "trainer", "ball" }.Contains(args[0]))
		{
			Console.WriteLine("usage: dotnet run --project example -- game|trainer|ball");
			return;
		}
		Host host = new Host(args[0]);
		// Console.ReadLine gives null at end of input, which ends the loop and the program.
		for (string line; (line = Console.ReadLine()) != null;)
		{
			host.Command(line);
		}
	}

	public Host(string scene)
	{
		Screen.width = 1280;
		Screen.height = 720;
		Load(scene);
	}

	private void Load(string scene)
	{
		// Load also serves the reload for level 2. The static scene list and the started set must
		// be emptied first, or the old objects would keep getting frame calls.
		GameObject.scene.Clear();
		started.Clear();
		if (scene == "ball")
		{
			player = new GameObject("Ball");
			player.AddComponent<RollABall>().speed = 200;
			player.AddComponent<Collider>();
		}
		else
		{
			new GameObject("PlayerSpawn").transform.position = new Vector3(2, 0, 0);
			new GameObject("_MapController").AddComponent<Receiver>();
			player = new GameObject("Player");
			// The game scene gets PlayerRelativeControl and the trainer scene gets
			// PlayerControlTrainer; both go through the same Assign and field setup.
			MonoBehaviour control = scene == "game" ? player.AddComponent<PlayerRelativeControl>() : player.AddComponent<PlayerControlTrainer>();
			player.AddComponent<Animation>();
			Assign(control);
			// At the script's default of 8 a jump is weaker than the gravity that Update adds on
			// every frame, so the scene sets it as the inspector would.
			control.GetType().GetField("jumpSpeed").SetValue(control, 16f);
			// These objects exist only because Assign made one for each Joystick field. If the
			// script lacks such a field, Find gives null and the GetComponent call throws.
			moveJoystick = (Joystick) GameObject.Find("moveJoystick").GetComponent(typeof (Joystick));
			rotateJoystick = (Joystick) GameObject.Find("rotateJoystick").GetComponent(typeof (Joystick));
			if (scene == "game")
			{
				Assign(new GameObject("HUD").AddComponent<Barras>());
			}
		}
		// Awake runs only after every field is assigned, the HUD's included; Start waits for the
		// first frame.
		foreach (MonoBehaviour behaviour in Behaviours())
		{
			Call(behaviour, "Awake");
		}
	}

	/// <summary>Sets each public field that the script reads, as a scene made in the editor would.</summary>
	private static void Assign(MonoBehaviour script)
	{
		// GetFields with no flags returns public fields, static ones included. Fields of any other
		// type are left as the script set them.
		foreach (FieldInfo field in script.GetType().GetFields())
		{
			Type type = field.FieldType;
			if (type == typeof (Texture) || type == typeof (AudioClip) || type == typeof (AnimationClip))
			{
				UnityEngine.Object asset = (UnityEngine.Object) Activator.CreateInstance(type);
				asset.name = field.Name;
				field.SetValue(script, asset);
			}
			else if (type == typeof (GameObject))
			{
				GameObject prefab = new GameObject(field.Name);
				// Taken out of the scene list, so the prefab itself gets no frame calls and Find
				// cannot see it. Instantiate's clones join the scene because the GameObject
				// constructor adds them.
				GameObject.scene.Remove(prefab);
				if (field.Name == "bulletPrefab")
				{
					prefab.AddComponent<Renderer>();
				}
				if (field.Name.StartsWith("markTarget"))
				{
					// Instantiate copies the Transform component, so a clone made without a
					// position keeps this one.
					prefab.transform.position = new Vector3(2, 0.5f, 30);
				}
				field.SetValue(script, prefab);
			}
			else if (type == typeof (Transform))
			{
				// Each Transform field gets its own scene object named after the field, so it can
				// be found by that name (the tests look up cameraPivot).
				field.SetValue(script, new GameObject(field.Name).transform);
			}
			else if (type == typeof (Joystick))
			{
				field.SetValue(script, new GameObject(field.Name).AddComponent<Joystick>());
			}
		}
	}

	private static MonoBehaviour[] Behaviours()
	{
		// Builds a fresh snapshot on each call, so a behaviour that an earlier phase disabled,
		// destroyed or created is seen by the next phase of the same frame.
		return GameObject.scene.ToArray().SelectMany(gameObject => gameObject.components.OfType<MonoBehaviour>()).Where(behaviour => behaviour.enabled).ToArray();
	}

	private static void Call(MonoBehaviour behaviour, string method)
	{
		// Scripts need not define every hook. GetMethod finds public methods only, and a missing
		// one gives null, which the null-conditional skips.
		behaviour.GetType().GetMethod(method)?.Invoke(behaviour, null);
	}

	private void Frame()
	{
		Time.deltaTime = FrameTime;
		Time.time += FrameTime;
		// started.Add returns true only the first time, which selects behaviours not yet started.
		// Their Start therefore runs before their first Update in this same frame, including
		// behaviours enabled later.
		foreach (MonoBehaviour behaviour in Behaviours().Where(started.Add))
		{
			Call(behaviour, "Start");
		}
		// Rigidbodies move by their velocity before Update. No gravity or collision is applied
		// here; a velocity of (0, 0, 30) moves 1 unit per frame.
		foreach (GameObject gameObject in GameObject.scene)
		{
			if (gameObject.GetComponent(typeof (Rigidbody)) is Rigidbody body)
			{
				gameObject.transform.position += body.velocity * FrameTime;
			}
		}
		foreach (MonoBehaviour behaviour in Behaviours())
		{
			Call(behaviour, "Update");
		}
		foreach (MonoBehaviour behaviour in Behaviours())
		{
			Call(behaviour, "LateUpdate");
		}
		// Only this frame's OnGUI records remain, and those are what show prints.
		GUI.drawn.Clear();
		foreach (MonoBehaviour behaviour in Behaviours())
		{
			Call(behaviour, "OnGUI");
		}
		// Clicks, touches and double taps last one frame: they are cleared only after OnGUI has
		// read them. The stick positions are not cleared and persist.
		GUI.click = null;
		Input.touches = new Touch[0];
		if (rotateJoystick)
		{
			rotateJoystick.tapCount = 0;
		}
		// LoadLevel(2) reloads the game scene once the frame has ended. Any other level number is
		// only printed by LoadLevel and then dropped here.
		if (Application.requestedLevel == 2)
		{
			Load("game");
		}
		Application.requestedLevel = -1;
	}

	public void Command(string line)
	{
		// Runs of spaces count as one separator, and a blank line gives no words, so it hits the
		// null case and does nothing.
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		try
		{
			switch (words.FirstOrDefault())
			{
				case null:
					break;
				case "frames":
					// frames with no count runs one frame; frames 30 runs 30 frames, one simulated
					// second.
					for (int count = words.Length > 1 ? int.Parse(words[1]) : 1; count > 0; count--)
					{
						Frame();
					}
					break;
				case "stick":
					Steer(moveJoystick, words);
					break;
				case "turn":
					Steer(rotateJoystick, words);
					break;
				case "doubletap":
					rotateJoystick.tapCount = 2;
					break;
				case "touch":
					// Touch y counts from the bottom of the screen, and the next line flips it for
					// GUI. On the 720-high screen, touch 950 150 also clicks GUI point (950, 570).
					Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(Number(words[1]), Number(words[2])) } };
					// Unity's GUI also takes a tap as a mouse click at the same point.
					GUI.click = new Vector2(Number(words[1]), Screen.height - Number(words[2]));
					break;
				case "click":
					GUI.click = new Vector2(Number(words[1]), Number(words[2]));
					break;
				case "tilt":
					Input.acceleration = new Vector3(Number(words[1]), Number(words[2]), 0);
					break;
				case "enter":
					// Makes an object NAME tagged TAG at the player and passes its new Collider as
					// the trigger argument.
					player.SendMessage("OnTriggerEnter", Place(words).AddComponent<Collider>());
					break;
				case "hit":
					GameObject robot = Place(words);
					robot.AddComponent<Receiver>();
					// The robot gets a Receiver so it can print whatever the player script sends
					// it.
					player.SendMessage("OnControllerColliderHit", new ControllerColliderHit { gameObject = robot });
					break;
				case "send":
					Send(words);
					break;
				case "move":
					player.transform.position = new Vector3(Number(words[1]), Number(words[2]), Number(words[3]));
					break;
				case "show":
					Show();
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}
		catch (Exception error)
		{
			// Messages are invoked by reflection, so a script's exception arrives wrapped in a
			// TargetInvocationException; the inner exception carries the real message. A missing
			// or unparsable argument also lands here, so one bad line does not stop input.
			Console.WriteLine("cannot do '" + line + "': " + (error.InnerException ?? error).Message);
		}
	}

	private static float Number(string word)
	{
		return float.Parse(word, CultureInfo.InvariantCulture);
	}

	/// <summary>A finger on a stick that OnEndGame disabled moves nothing.</summary>
	private static void Steer(Joystick stick, string[] words)
	{
		// Each axis is clamped to -1..1 before the enabled check; stick 2 -3 gives (1, -1).
		Vector2 position = new Vector2(Math.Clamp(Number(words[1]), -1, 1), Math.Clamp(Number(words[2]), -1, 1));
		if (stick.enabled)
		{
			stick.position = position;
		}
	}

	/// <summary>A new object NAME tagged TAG where the player stands.</summary>
	private GameObject Place(string[] words)
	{
		GameObject gameObject = new GameObject(words[1]);
		gameObject.tag = words[2];
		gameObject.transform.position = player.transform.position;
		return gameObject;
	}

	private static void Send(string[] words)
	{
		// Find gives null for an unknown name, and this turns it into an exception that Command
		// prints.
		GameObject target = GameObject.Find(words[1]) ?? throw new ArgumentException("no object " + words[1]);
		// The optional argument is tried as a bool, then as an int, and is otherwise passed as a
		// string. So "true" sends a bool, "5" sends an int and "abc" sends the text.
		if (words.Length < 4)
		{
			target.SendMessage(words[2]);
		}
		else if (bool.TryParse(words[3], out bool flag))
		{
			target.SendMessage(words[2], flag);
		}
		else if (int.TryParse(words[3], out int number))
		{
			target.SendMessage(words[2], number);
		}
		else
		{
			target.SendMessage(words[2], words[3]);
		}
	}

	private void Show()
	{
		foreach (string drawn in GUI.drawn)
		{
			Console.WriteLine(drawn);
		}
		foreach (GameObject gameObject in GameObject.scene)
		{
			// The facing is the object's local z axis turned into world space by its rotation.
			Console.WriteLine(gameObject.name + " at " + gameObject.transform.position + " facing " + gameObject.transform.TransformDirection(new Vector3(0, 0, 1)));
		}
		if (player.GetComponent(typeof (Animation)) is Animation animation)
		{
			Console.WriteLine("playing " + animation.playing);
		}
	}
}
