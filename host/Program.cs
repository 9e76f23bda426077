// The start: builds the GrassCut scene on the Unity stand-in, runs its frames and takes typed
// commands, one a line, printing the screen as text after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class GrassCutHost
{
	public const string Usage = "Commands: click NAME | shop METHOD [N] | steer X | touch TAG|next|previous | wait S | quit";

	/// <summary>
	/// When input is piped in, each command is echoed before its screen so the output reads as a
	/// transcript. The loop stops at end of input or on quit, and PlayerPrefs reach the file only
	/// through the Save after it.
	/// </summary>
	public static void Main()
	{
		Console.WriteLine(Start());
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (Console.IsInputRedirected)
			{
				Console.WriteLine("> " + line);
			}
			string screen = Run(line);
			if (screen == null)
			{
				break;
			}
			Console.WriteLine(screen);
		}
		PlayerPrefs.Save();
	}

	// Loads the scene and runs its first frame.
	public static string Start()
	{
		// Registering, loading and then running one frame means every script's Start has run
		// before the first screen is printed.
		SceneHost.Register("GrassCut", GrassCutScene.Build);
		SceneHost.Load("GrassCut");
		SceneHost.Frame();
		return Screen();
	}

	// Runs one command and one frame (S seconds of frames for wait); null for quit.
	public static string Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string said = string.Empty;
		int frames = 1;
		try
		{
			// The case key is the first word and the word count, so "wait 2" becomes "wait/2"; an
			// empty line gives "/0" and falls to Usage.
			switch (words.FirstOrDefault() + "/" + words.Length)
			{
			case "click/2":
				GameManager.Instance.Uihandler(words[1]);
				break;
			case "shop/2":
			case "shop/3":
				if (!ShopControlScript.instance)
				{
					return "The shop is not open.";
				}
				// The method is looked up by public name and given N as its one int argument, or
				// no arguments when N is left out. Exceptions it throws come wrapped in
				// TargetInvocationException and are unwrapped in the catch.
				typeof(ShopControlScript).GetMethod(words[1]).Invoke(ShopControlScript.instance, words.Length == 3 ? new object[] { int.Parse(words[2]) } : null);
				break;
			case "steer/2":
				GameObject steer = GameObject.Find("Steer");
				if (!steer)
				{
					return "No steering slider on screen.";
				}
				steer.GetComponent<Slider>().value = float.Parse(words[1], CultureInfo.InvariantCulture);
				break;
			case "touch/2":
				said = Touch(words[1]) + Environment.NewLine;
				break;
			case "wait/2":
				// Thirty frames a second: "wait 0.5" gives 15 frames, and anything that rounds
				// below one still runs one.
				frames = Math.Max(1, (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 30f));
				break;
			case "quit/1":
				return null;
			default:
				return Usage;
			}
		}
		catch (Exception e)
		{
			// A failed command is only logged, and the frame or frames still run, so a screen
			// still follows.
			Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
		}
		for (int i = 0; i < frames; i++)
		{
			SceneHost.Frame();
		}
		return said + Screen();
	}

	// The player and the other side both get OnTriggerEnter, as Unity's physics sends it.
	private static string Touch(string what)
	{
		// "next" takes the newest active Next and "previous" the oldest active Previous, since
		// FindObjectsOfType lists objects oldest first.
		Collider other = (what == "next" ? Object.FindObjectsOfType<Next>().LastOrDefault()?.gameObject
			: what == "previous" ? Object.FindObjectsOfType<Previous>().FirstOrDefault()?.gameObject
			: GameObject.FindGameObjectWithTag(what))?.GetComponent<Collider>();
		if (other == null)
		{
			return "Nothing to touch: " + what;
		}
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		player.SendMessage("OnTriggerEnter", other);
		other.gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		return "Touched " + other.gameObject.name + " at " + other.transform.position;
	}

	public static string Screen()
	{
		var screen = new StringBuilder();
		var shown = Object.FindObjectsOfType<Transform>().Select(t => t.gameObject.name).Where(GrassCutScene.Shown.Contains);
		screen.AppendLine("[" + string.Join("] [", shown) + "]");
		foreach (Text text in Object.FindObjectsOfType<Text>())
		{
			screen.AppendLine("  " + text.gameObject.name + ": " + text.text);
		}
		foreach (Slider slider in Object.FindObjectsOfType<Slider>())
		{
			screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0}: {1:0.##}/{2:0.##}", slider.gameObject.name, slider.value, slider.maxValue));
		}
		if (GameManager.Instance.ContinueBtn.activeInHierarchy)
		{
			screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "  continue fill: {0:0.00}", GameManager.Instance.timeloading.fillAmount));
		}
		foreach (Previous tile in Object.FindObjectsOfType<Previous>())
		{
			Transform ground = tile.transform.parent;
			// Children from index 4 on are those added after the four built with the tile; with
			// six children, 4 and 5 are listed.
			screen.AppendLine("  tile " + ground.gameObject.name + " at " + ground.position + ": " + string.Join(" ", Enumerable.Range(4, ground.childCount - 4).Select(i => ground.GetChild(i).gameObject.name)));
		}
		screen.AppendLine("  Player at " + GameManager.Instance.Player.transform.position);
		screen.Append("  playing: " + string.Join(", ", AudioManager.instance.sounds.Where(s => s.source.isPlaying).Select(s => s.SoundName)));
		return screen.ToString();
	}
}
