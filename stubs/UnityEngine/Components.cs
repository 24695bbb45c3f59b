// Stand-in for the Unity engine (not Unity): audio, light, camera and animator components, and
// the UI's Text and Image. Nothing is rendered or heard: sounds are printed by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine("music: " + gameObject.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1)
		{
			Console.WriteLine("sound: " + (clip ? clip.name : "none"));
		}
	}

	// As in the engine, a light's intensity is never below 0.
	public class Light : Behaviour
	{
		float level = 1;
		public float intensity { get { return level; } set { level = Mathf.Max(0, value); } }
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;

		// The enabled camera tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.objects)
				{
					Camera camera = go.tag == "MainCamera" && go.activeInHierarchy ? go.GetComponent<Camera>() : null;
					if (camera != null && camera.enabled)
						return camera;
				}
				return null;
			}
		}
	}

	// Keeps the parameters it is given; a trigger reads as a bool that is set.
	public class Animator : Behaviour
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		public void SetTrigger(string name) { parameters[name] = true; }
		public void SetBool(string name, bool value) { parameters[name] = value; }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }

		internal override Component Copy()
		{
			Animator copy = (Animator)base.Copy();
			copy.parameters = new Dictionary<string, object>(parameters);
			return copy;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.black;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
	}
}
