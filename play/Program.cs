// The start: the engine's host part. It loads the first scene, reads one line of keys a step from standard
// input (Up, Down, Split, Recover, M, and/or a number of idle frames after them) and prints what the screen
// shows after each. Options: --seed N, --audio FILE (raw 32-bit float stereo at 44100 Hz), --kongregate INFO.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		int seed = Environment.TickCount;
		string audio = null, kongregate = null;
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--seed")
				seed = int.Parse(args[i + 1]);
			else if (args[i] == "--audio")
				audio = args[i + 1];
			else if (args[i] == "--kongregate")
				kongregate = args[i + 1];
		}
		using (FileStream file = audio == null ? null : File.Create(audio))
		{
			if (file != null)
				Engine.AudioOut = buffer => file.Write(MemoryMarshal.AsBytes(buffer.AsSpan()));
			Scenes.Register();
			Engine.Start("Splash", seed);
			// The page's answer to KongregateAPI's request, as the portal would send it.
			if (kongregate != null)
				Engine.SendMessage("KongregateAPI", "OnKongregateAPILoaded", kongregate);
			Console.Write(Screen());
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				string[] keys = words.Where(w => !int.TryParse(w, out _)).ToArray();
				int idle = words.Sum(w => int.TryParse(w, out int n) ? n : 0);
				if (keys.Length > 0 || idle == 0)
					Engine.Frame(keys);
				for (int i = 0; i < idle; i++)
					Engine.Frame();
				Console.Write(Screen());
			}
			Engine.Quit();
		}
		return 0;
	}

	/// <summary>
	/// What the screen shows: the scene, the GUI, and for each camera that sees anything its rect and the
	/// sprites and texts in view (in its culling mask, z from the camera's to 10 beyond, within 160 units).
	/// </summary>
	public static string Screen()
	{
		StringBuilder text = new StringBuilder();
		text.AppendLine("== " + Engine.Scene + " at " + Time.time.ToString("0.00") + " s" + (AudioListener.pause ? ", muted" : ""));
		if (Engine.DrawnTexture != null)
			text.AppendLine("texture " + Engine.DrawnTexture.name);
		foreach (var label in Engine.Labels)
			text.AppendLine("label " + label.Key + ": " + label.Value.Replace("\n", " / "));
		foreach (Camera camera in Engine.Objects.Select(g => g.GetComponent<Camera>()).Where(c => c != null && c.enabled && c.cullingMask != 0))
		{
			text.AppendLine("camera " + camera.rect + " at " + camera.transform.position);
			Vector3 eye = camera.transform.position;
			foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy && (camera.cullingMask & 1 << g.layer) != 0))
			{
				RagePixelSprite sprite = go.GetComponent<RagePixelSprite>();
				TextMesh mesh = go.GetComponent<TextMesh>();
				Vector3 p = go.transform.position;
				if ((sprite == null && mesh == null) || p.z < eye.z || p.z > eye.z + 10 || Mathf.Abs(p.x - eye.x) > 160 || Mathf.Abs(p.y - eye.y) > 160)
					continue;
				text.Append("  " + go.name + " " + p);
				if (sprite != null)
					text.Append(" " + sprite.animationName + (sprite.tintColor.Equals(Color.white) ? "" : " tint " + sprite.tintColor));
				if (mesh != null)
					text.Append(" \"" + mesh.text.Replace("\n", " / ") + "\"");
				text.AppendLine();
			}
		}
		return text.ToString();
	}
}
