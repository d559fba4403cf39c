using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// The start: registers the scenes, loads the first one and runs frames at 50 per second, paced to
/// the wall clock, while it takes a player's commands from standard input, one per line:
///   key K | hold K | release K     tap, hold or release a key (KeyCode name, e.g. Space)
///   click NAME                      NGUI's click on an active object (a path A/B is allowed)
///   type TEXT                       text typed into the selected field (\b is a backspace)
///   mouse X Y | mouseup             hold the left button at a screen point (0,0 bottom-left) | let go
///   wait S                          run frames for S seconds before the next command
///   show                            print what stands for the screen
///   quit
/// Blank lines and lines starting with # are skipped. It stops at the end of input or when the
/// game quits. Arguments: [scene [dedicated]].
/// </summary>
public static class Program
{
	const float FrameTime = 0.02f;

	static readonly ConcurrentQueue<string> commands = new ConcurrentQueue<string>();
	static volatile bool inputEnded;
	static float mouseX, mouseY;

	public static int Main (string[] args)
	{
		string first = args.Length > 0 ? args[0] : "Splash";
		if (System.Array.IndexOf(Scenes.Names, first) < 0) {
			System.Console.Error.WriteLine("unknown scene: " + first + " (scenes: " + string.Join(", ", Scenes.Names) + ")");
			return 2;
		}

		Host.LevelLoaded += name => System.Console.WriteLine("[scene] " + name);
		Host.Logged += line => System.Console.WriteLine("[log] " + line);
		Scenes.Register();

		if (args.Length > 1 && args[1] == "dedicated") {
			// A dedicated server hosts the world with no player of its own.
			PlayerPrefs.SetInt("DedicatedServer", 1);
			if (PlayerPrefs.GetInt("MaxPlayers") <= 0)
				PlayerPrefs.SetInt("MaxPlayers", 15);
		}
		Application.LoadLevel(first);

		Thread reader = new Thread(ReadInput);
		reader.IsBackground = true;
		reader.Start();

		int waitFrames = 0;
		while (true) {
			if (waitFrames > 0) {
				waitFrames--;
			} else {
				string line = NextCommand();
				if (line != null) {
					if (!Execute(line, ref waitFrames))
						break;
				} else if (inputEnded && commands.IsEmpty) {
					break;
				}
			}

			// One frame, kept to the wall clock: the scripts time cooldowns with DateTime.Now.
			try {
				Host.Run(FrameTime);
			} catch (System.Exception e) {
				System.Console.WriteLine("[error] " + e.GetType().Name + ": " + e.Message);
			}
			if (Host.Quitting)
				break;
		}
		return 0;
	}

	static void ReadInput ()
	{
		string line;
		while ((line = System.Console.In.ReadLine()) != null)
			commands.Enqueue(line);
		inputEnded = true;
	}

	/// <summary>The next command line, skipping blank lines and comments; null when none waits.</summary>
	static string NextCommand ()
	{
		string line;
		while (commands.TryDequeue(out line)) {
			line = line.TrimEnd('\r', '\n');
			string trimmed = line.Trim();
			if (trimmed.Length > 0 && !trimmed.StartsWith("#"))
				return line.TrimStart();
		}
		return null;
	}

	/// <summary>Runs one command; false to stop.</summary>
	static bool Execute (string line, ref int waitFrames)
	{
		int space = line.IndexOf(' ');
		string verb = (space < 0 ? line : line.Substring(0, space)).ToLowerInvariant();
		string rest = space < 0 ? string.Empty : line.Substring(space + 1);
		KeyCode key;
		try {
			switch (verb) {
			case "key":
				if (ParseKey(rest, out key))
					Host.Press(key);
				break;
			case "hold":
				if (ParseKey(rest, out key))
					Host.Hold(key, true);
				break;
			case "release":
				if (ParseKey(rest, out key))
					Host.Hold(key, false);
				break;
			case "click":
				GameObject target = GameObject.Find(rest.Trim());
				if (target == null)
					System.Console.WriteLine("no such object: " + rest.Trim());
				else
					Host.Click(target);
				break;
			case "type":
				Host.Type(rest.Replace("\\b", "\b"));
				break;
			case "mouse":
				string[] xy = rest.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
				float x, y;
				if (xy.Length != 2 || !float.TryParse(xy[0], NumberStyles.Float, CultureInfo.InvariantCulture, out x)
					|| !float.TryParse(xy[1], NumberStyles.Float, CultureInfo.InvariantCulture, out y)) {
					System.Console.WriteLine("usage: mouse X Y");
					break;
				}
				mouseX = x;
				mouseY = y;
				Host.Mouse(x, y, true);
				break;
			case "mouseup":
				Host.Mouse(mouseX, mouseY, false);
				break;
			case "wait":
				float seconds;
				if (float.TryParse(rest.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) && seconds > 0)
					waitFrames = (int)System.Math.Round(seconds / FrameTime);
				else
					System.Console.WriteLine("usage: wait SECONDS");
				break;
			case "show":
				System.Console.Write(Show());
				break;
			case "quit":
				return false;
			default:
				System.Console.WriteLine("unknown command: " + line);
				break;
			}
		} catch (System.Exception e) {
			System.Console.WriteLine("[error] " + line + ": " + e.GetType().Name + ": " + e.Message);
		}
		return true;
	}

	static bool ParseKey (string name, out KeyCode key)
	{
		name = name.Trim();
		if (System.Enum.TryParse(name, true, out key) && !char.IsDigit(name.Length > 0 ? name[0] : 'x'))
			return true;
		System.Console.WriteLine("no such key: " + name);
		return false;
	}

	/// <summary>
	/// What stands for the screen: every visible label with text, field, slider, sprite and slot button, the
	/// floating texts and hearts, the time of day, and where the local player stands and faces.
	/// </summary>
	public static string Show ()
	{
		StringBuilder screen = new StringBuilder();
		screen.AppendLine("[show] scene " + Application.loadedLevelName);

		List<string> lines = new List<string>();
		foreach (UILabel label in Visible<UILabel>())
			if (!string.IsNullOrEmpty(label.text))
				lines.Add("[label] " + PathOf(label) + ": " + OneLine(label.text));
		foreach (UIInput input in Visible<UIInput>())
			lines.Add("[input] " + PathOf(input) + ": " + OneLine(input.text));
		foreach (ConnectGUI field in Visible<ConnectGUI>())
			lines.Add("[input] address: " + OneLine(field.ipAddress));
		foreach (UISlider slider in Visible<UISlider>())
			lines.Add("[slider] " + PathOf(slider) + ": " + slider.sliderValue.ToString("0.00", CultureInfo.InvariantCulture));
		foreach (UISprite sprite in Visible<UISprite>())
			lines.Add("[sprite] " + PathOf(sprite) + ": " + sprite.spriteName);
		foreach (UIImageButton button in Visible<UIImageButton>()) {
			if (button.GetComponent<InventoryButton>() != null || button.GetComponent<ShopBuyButton>() != null)
				lines.Add("[slot] " + PathOf(button) + ": " + button.normalSprite);
		}
		foreach (GUIText text in Visible<GUIText>())
			lines.Add("[text] " + PathOf(text) + ": " + OneLine(text.text));
		lines.Sort(System.StringComparer.Ordinal);
		foreach (string line in lines)
			screen.AppendLine(line);

		GameObject[] hearts = GameObject.FindGameObjectsWithTag("HeartIndicator");
		if (hearts.Length > 0)
			screen.AppendLine("[hearts] " + hearts.Length);

		GameObject timeOfDay = GameObject.Find("TimeOfDayPrefab");
		if (timeOfDay != null && timeOfDay.GetComponent<DayNightCycle>() != null) {
			string time = "[time] hour " + timeOfDay.GetComponent<DayNightCycle>().Hour;
			GameObject nightLight = GameObject.Find("Night Light");
			if (nightLight != null && nightLight.GetComponent<Light>() != null)
				time += ", night light " + (nightLight.GetComponent<Light>().enabled ? "on" : "off");
			screen.AppendLine(time);
		}

		GameObject manager = GameObject.Find("Network Manager");
		if (manager != null && manager.GetComponent<NetworkManager>() != null) {
			GameObject player = manager.GetComponent<NetworkManager>().LocalPlayer;
			if (player != null)
				screen.AppendLine("[player] at " + Format(player.transform.position) + " facing " + Format(player.transform.forward));
		}
		return screen.ToString();
	}

	/// <summary>Components of type T that are enabled on active objects.</summary>
	static List<T> Visible<T> () where T : Behaviour
	{
		List<T> found = new List<T>();
		foreach (Object o in Object.FindObjectsOfType(typeof(T))) {
			T component = o as T;
			if (component != null && component.enabled && component.gameObject.activeInHierarchy)
				found.Add(component);
		}
		return found;
	}

	static string PathOf (Component component)
	{
		string path = component.gameObject.name;
		for (Transform t = component.transform.parent; t != null; t = t.parent)
			path = t.gameObject.name + "/" + path;
		return path;
	}

	static string OneLine (string text)
	{
		if (text == null)
			return string.Empty;
		return text.TrimEnd('\r', '\n').Replace("\r", string.Empty).Replace("\n", "\\n");
	}

	static string Format (Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:0.00}, {1:0.00}, {2:0.00})", v.x, v.y, v.z);
	}
}
