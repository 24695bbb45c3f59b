// Starts the example's scene for a test, with the test's own saved preferences, and keeps what
// the game prints. The engine's state is global, so tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Game
{
	public GameObject game;
	public GameController gc;
	public MenuController mc;
	public StringWriter output = new StringWriter();
	public string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	// A first start, up to the main menu.
	public Game()
	{
		Social.localUser.authenticated = false;
		Social.reported.Clear();
		IAP.paid = false;
		Start();
	}

	// Starts again on the preferences saved so far, as a second start would.
	public void Start()
	{
		PlayerPrefs.path = prefs;
		UnityEngine.Random.InitState(7);
		Console.SetOut(output);
		game = Scene.Build();
		gc = game.GetComponent<GameController>();
		mc = game.GetComponent<MenuController>();
		Engine.Run(0.2f);
	}

	public GameObject Find(string path)
	{
		GameObject root = GameObject.Find(path.Split('/')[0]);
		return path.Contains("/") ? root.transform.Find(path.Substring(path.IndexOf('/') + 1)).gameObject : root;
	}

	public string Text(string path)
	{
		return Find(path).GetComponent<UnityEngine.UI.Text>().text;
	}

	// Empties what was printed and returns it.
	public string Printed()
	{
		string text = output.ToString();
		output.GetStringBuilder().Clear();
		return text;
	}
}
