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

	// Quits, saving the preferences as the engine does, and starts again on them.
	public void Restart(Action beforeFirstFrame = null)
	{
		PlayerPrefs.Save();
		Start(beforeFirstFrame);
	}

	void Start(Action beforeFirstFrame = null)
	{
		PlayerPrefs.path = prefs;
		UnityEngine.Random.InitState(7);
		Console.SetOut(output);
		game = Scene.Build();
		if (beforeFirstFrame != null)
			beforeFirstFrame();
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

public static class Play
{
	// Runs frames for up to the given seconds, jumping at each rooftop's edge and again in the
	// air while below the next rooftop, until done says stop.
	public static void Run(float seconds, System.Func<bool> done = null)
	{
		float held = 0;
		for (float t = 0; t < seconds && (done == null || !done()); t += 1 / 60f)
		{
			GameObject hero = Program.Hero();
			if (held > 0 && (held -= 1 / 60f) <= 0)
				Input.Release("Jump");
			else if (hero != null && held <= 0)
			{
				Vector3 at = hero.transform.position;
				System.Collections.Generic.List<Bounds> roofs = Program.Roofs();
				int under = roofs.FindIndex(r => r.min.x - 0.5f <= at.x && at.x <= r.max.x + 0.5f && Mathf.Abs(r.max.y - at.y) < 0.05f);
				Bounds next = roofs.Find(r => r.min.x > at.x);
				bool jump = under >= 0 ? roofs[under].max.x - at.x < 3 : hero.GetComponent<Rigidbody2D>().velocity.y < 0 && at.y < next.max.y + 1;
				if (jump)
				{
					Input.Press("Jump");
					held = 0.4f;
				}
			}
			Engine.Frame();
		}
	}
}
