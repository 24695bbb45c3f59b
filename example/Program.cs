// The example host, the start: builds the scene, then reads commands from standard input, one a
// line, runs frames as the engine would, and prints what the screen would show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		GameObject game = Scene.Build();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0)
				continue;
			try
			{
				Command(game, line.Trim().Split(' '));
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + (e.InnerException ?? e).Message);
			}
			Show(game);
		}
		// The engine saves the preferences when the game quits.
		PlayerPrefs.Save();
	}

	static float Number(string text)
	{
		return float.Parse(text, CultureInfo.InvariantCulture);
	}

	// A MenuController method (the button that calls it), input for one frame, or "wait S".
	static void Command(GameObject game, string[] words)
	{
		switch (words[0])
		{
			case "wait":
				Engine.Run(Number(words[1]));
				return;
			case "press":
				Input.Press(words[1]);
				break;
			case "release":
				Input.Release(words[1]);
				break;
			case "axis":
				Input.SetAxis(words[1], Number(words[2]));
				break;
			case "key":
				Input.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
				break;
			case "touch":
				Input.Touch(new Vector2(Number(words[1]), Number(words[2])));
				break;
			case "lift":
				Input.Lift();
				break;
			default:
				MethodInfo button = typeof(MenuController).GetMethod(words[0]);
				if (button == null)
					throw new ArgumentException("no such command: " + words[0]);
				button.Invoke(game.GetComponent<MenuController>(), words.Length > 1 ? new object[] { int.Parse(words[1]) } : null);
				break;
		}
		Engine.Frame();
	}

	static void Show(GameObject game)
	{
		GameController gc = game.GetComponent<GameController>();
		Console.WriteLine("state: " + gc.GameState);
		foreach (GameObject go in Engine.objects.ToArray())
			if (go.transform.parent == null)
				ShowTexts(go.transform, go.name);
		if (gc.GameState != "Play" && gc.GameState != "Ending" && gc.GameState != "Reviving")
			return;
		GameObject hero = Hero();
		if (hero == null)
			return;
		Vector3 at = hero.transform.position;
		string roofs = "";
		foreach (Bounds roof in Roofs())
			if (Mathf.Abs(roof.center.x - at.x) < 80)
				roofs += " [" + roof.min.x.ToString("0.0") + " .. " + roof.max.x.ToString("0.0") + " top " + roof.max.y.ToString("0.0") + "]";
		Console.WriteLine("hero " + at + " velocity " + hero.GetComponent<Rigidbody2D>().velocity + " box " + hero.GetComponent<BoxCollider2D>().size
			+ " camera " + Camera.main.transform.position + " sky " + Camera.main.backgroundColor
			+ " light " + GameObject.Find("Directional Light").GetComponent<Light>().intensity.ToString("0.0") + " roofs" + roofs);
	}

	// The hero in play: a Player whose character is enabled.
	public static GameObject Hero()
	{
		return Engine.objects.Find(o => o.tag == "Player" && o.activeInHierarchy && o.GetComponent<wsPlatformCharacter>().enabled);
	}

	// The rooftops in play, as the spans of their "size" boxes, left to right.
	public static List<Bounds> Roofs()
	{
		List<Bounds> roofs = new List<Bounds>();
		foreach (GameObject o in Engine.objects)
			if (o.transform.parent == null && o.activeInHierarchy && o.transform.Find("size") != null)
				roofs.Add(o.transform.Find("size").GetComponent<BoxCollider2D>().bounds);
		roofs.Sort((a, b) => a.center.x.CompareTo(b.center.x));
		return roofs;
	}

	static void ShowTexts(Transform t, string path)
	{
		if (!t.gameObject.activeInHierarchy)
			return;
		Text text = t.GetComponent<Text>();
		Image image = t.GetComponent<Image>();
		if (text != null && text.enabled)
			Console.WriteLine(path + ": " + text.text.Replace("\n", "\\n"));
		// An object under the Canvas with no text and no children shows as its path.
		else if (text == null && t.childCount == 0 && path.StartsWith("Canvas/") && (image == null || image.enabled))
			Console.WriteLine(path);
		foreach (Transform child in t)
			ShowTexts(child, path + "/" + child.gameObject.name);
	}
}
