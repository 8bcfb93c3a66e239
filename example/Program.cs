// The engine's part: starts the game at its splash scene, runs frames and takes the player's taps
// as typed commands, one a line (see the README).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		// Reads one command per line until input ends or the game asks to quit; a failing command
		// only prints its message, so a typo or a missing object doesn't end the session.
		while (!Host.quitting && (line = Console.ReadLine()) != null) {
			try {
				Do(line);
			} catch (Exception e) {
				Console.WriteLine(e.Message);
			}
		}
	}

	public static void Start()
	{
		Scenes.Register();
		Host.Boot("Splash");
	}

	public static void Do(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string scene = Host.scene;
		// Cases are keyed by the first word and the word count, so "click MainMenu PlayButton"
		// gives "click/3"; a blank line gives "/0" and falls to the default error.
		switch (words.FirstOrDefault() + "/" + words.Length) {
		case "wait/2":
			// Seconds become whole frames of Host.frameTime: "wait 3.6" runs 3.6 / 0.05 = 72
			// frames, and a quit request stops the run early.
			for (int i = (int)Math.Round(float.Parse(words[1]) / Host.frameTime); i > 0 && !Host.quitting; i--)
				Host.Frame();
			break;
		case "click/3":
		case "click/4":
			GameObject target = Find(words[1]);
			// A fourth word that parses as an integer is passed as an int, so "SelectVehicle 2"
			// reaches an int parameter; any other word is passed as a string.
			object arg = words.Length < 4 ? null : int.TryParse(words[3], out int number) ? number : (object)words[3];
			// The message is sent from inside a frame, after any due Start calls and before
			// Update, as a player's tap would be.
			Host.Frame(() => target.SendMessage(words[2], arg));
			break;
		case "key/2":
			KeyCode key = Enum.Parse<KeyCode>(words[1]);
			Host.Frame(() => Input.held = key);
			break;
		case "tap/2":
			Vector3 point = Find(words[1]).transform.position;
			Host.Frame(() => {
				Input.mousePosition = point;
				Input.mouseUp = true;
			});
			break;
		case "hit/3":
			GameObject trigger = Find(words[1]);
			Collider other = Find(words[2]).GetComponent<Collider>();
			Host.Frame(() => trigger.SendMessage("OnTriggerEnter", other));
			break;
		case "speed/2":
			// Sets the first car controller among the active objects; with none, First throws and
			// Main prints the error.
			Host.All().Select(g => g.GetComponent<RCC_CarControllerV3>()).First(c => c != null).speed = float.Parse(words[1]);
			break;
		case "show/1":
			Console.WriteLine("scene " + Host.scene + ", volume " + AudioListener.volume);
			foreach (GameObject go in Host.All())
				Console.WriteLine("  " + go.name + Shows(go));
			Console.WriteLine("prefs " + string.Join(", ", PlayerPrefs.values.Select(p => p.Key + "=" + p.Value)));
			break;
		default:
			throw new ArgumentException("unknown command: " + line + " (wait S, click OBJECT METHOD [ARG], key KEY, tap OBJECT, hit OBJECT OTHER, speed N, show)");
		}
		if (Host.scene != scene)
			Console.WriteLine("scene " + Host.scene);
	}

	// The first active object of that name, or of a prefab's copy.
	public static GameObject Find(string name)
	{
		return Host.All().FirstOrDefault(g => g.name == name || g.name == name + "(Clone)") ?? throw new ArgumentException("no active object " + name);
	}

	static string Shows(GameObject go)
	{
		if (go.GetComponent<Text>() != null)
			return ": \"" + go.GetComponent<Text>().text + "\"";
		if (go.GetComponent<Slider>() != null)
			return ": " + go.GetComponent<Slider>().value;
		return go.GetComponent<Image>() != null ? ": alpha " + go.GetComponent<Image>().color.a : "";
	}
}
