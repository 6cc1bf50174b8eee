// Stand-in for Unity's GUI, input, time, logging, preferences and level loading (Unity itself is
// not rebuilt here): the example host sets the screen, time and input, and prints what GUI records.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode
	{
		StretchToFill
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static int depth;
		public static Color backgroundColor = new Color(1, 1, 1);
		/// <summary>What the current OnGUI pass drew, one line each, with rects on the screen.</summary>
		public static readonly List<string> drawn = new List<string>();
		/// <summary>The host's pending click (GUI pixels, y from the top), or null.</summary>
		public static Vector2? click;
		private static Vector2 windowCorner;

		private static Rect Record(string kind, Rect position, string content)
		{
			Rect onScreen = new Rect(position.x + windowCorner.x, position.y + windowCorner.y, position.width, position.height);
			drawn.Add(kind + " " + onScreen + " " + content);
			return onScreen;
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			Record("texture", position, image.name);
		}

		public static void Label(Rect position, string text)
		{
			Record("label", position, text);
		}

		public static bool Button(Rect position, Texture image)
		{
			return Clicked(Record("button", position, image.name));
		}

		public static bool Button(Rect position, string text)
		{
			return Clicked(Record("button", position, text));
		}

		private static bool Clicked(Rect onScreen)
		{
			return click.HasValue && onScreen.Contains(click.Value);
		}

		/// <summary>Inside func, rects are relative to the window's corner.</summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			Record("window", clientRect, text);
			windowCorner = new Vector2(clientRect.x, clientRect.y);
			func(id);
			windowCorner = new Vector2(0, 0);
			return clientRect;
		}
	}

	public static class Screen
	{
		public static int width;
		public static int height;
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
	}

	public enum TouchPhase
	{
		Began
	}

	public struct Touch
	{
		public TouchPhase phase;
		/// <summary>In pixels, y from the bottom of the screen.</summary>
		public Vector2 position;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 acceleration;

		public static int touchCount
		{
			get { return touches.Length; }
		}

		public static Touch GetTouch(int index)
		{
			return touches[index];
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogError(object message)
		{
			Console.WriteLine("error: " + message);
		}
	}

	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> strings = new Dictionary<string, string>();

		public static string GetString(string key)
		{
			return strings.TryGetValue(key, out string value) ? value : "";
		}

		public static void SetString(string key, string value)
		{
			strings[key] = value;
		}

		public static void DeleteAll()
		{
			strings.Clear();
		}
	}

	public static class Application
	{
		/// <summary>The last level asked for, for the host; -1 when none.</summary>
		public static int requestedLevel = -1;

		public static void LoadLevel(int index)
		{
			Console.WriteLine("LoadLevel " + index);
			requestedLevel = index;
		}
	}
}
