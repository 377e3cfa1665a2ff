// Stand-in for the Unity engine's services and components (namespace UnityEngine), not Unity's code: only the
// members that the game's scripts, play/ and tests call. There is no renderer, browser or sound card: what
// they would get is kept for the host (see Engine and README.md).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Print("log: " + message);
		}
	}

	/// <summary>There is no browser: what the page would get is recorded and printed.</summary>
	public static class Application
	{
		public static void LoadLevel(string name)
		{
			Engine.nextScene = name;
		}

		public static void ExternalEval(string script)
		{
			Engine.Print("page: eval " + script);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			Engine.Print("page: call " + functionName + "(" + string.Join(", ", args) + ")");
		}
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	/// <summary>Answers what the host pressed for this frame.</summary>
	public static class Input
	{
		public static bool GetButtonDown(string buttonName)
		{
			return Engine.pressed.Contains(buttonName);
		}

		public static bool GetButton(string buttonName)
		{
			return Engine.pressed.Contains(buttonName);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return Engine.pressed.Contains(key.ToString());
		}
	}

	public static class Time
	{
		public static float time { get { return Engine.time; } }
		public static float deltaTime { get { return Engine.Step; } }
	}

	/// <summary>Labels are collected afresh each frame for the screen text; the matrix is kept, not applied.</summary>
	public static class GUI
	{
		public static Matrix4x4 matrix;

		public static void Label(Rect position, string text)
		{
			Engine.Labels.Add(new KeyValuePair<Rect, string>(position, text));
		}

		public static void Label(Rect position, string text, GUIStyle style)
		{
			Label(position, text);
		}

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode)
		{
			Engine.DrawnTexture = image;
		}
	}

	public class GUIStyle
	{
	}

	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
		}
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public Color backgroundColor;
		public int cullingMask = -1;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera mainCamera
		{
			get { return Engine.live.OfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera" && c.gameObject.activeInHierarchy); }
		}
	}

	public class AudioListener : Behaviour
	{
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	/// <summary>No renderer: playing shows nothing.</summary>
	public class ParticleSystem : Component
	{
		public void Play()
		{
		}
	}
}
