// The start: does the Unity player's part for the game's scripts. It builds the scene, wakes
// _Manager, prints the screen and clicks the buttons named on standard input.
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class Game
{
	public GameObject canvas = new GameObject("Canvas");
	public _Manager manager;
	public InkImplementation story;

	public Game()
	{
		manager = Add("Manager", canvas).AddComponent<_Manager>();
		manager.menu = Add("Menu", canvas);
		GameObject achievements = Add("Achievements", manager.menu);
		for (int i = 0; i < 9; i++)
			Add("Unlocked", Add("Achievement" + i, achievements));
		manager.firstTime = Add("FirstTime", manager.menu);
		manager.soundOn = new Sprite { name = "SoundOn" };
		manager.soundOff = new Sprite { name = "SoundOff" };
		manager.soundButton = AddButton("Sound", manager.menu, manager.Sound);
		manager.soundButton.AddComponent<Image>().sprite = manager.soundOn;
		AddButton("Facebook", manager.menu, manager.OpenFB);
		AddButton("Quit", manager.menu, manager.QuitGame);

		// The story panel; its private fields are set by reflection, as Unity's loader does.
		GameObject panel = Add("Story", canvas);
		story = panel.AddComponent<InkImplementation>();
		story.manager = manager.gameObject;
		Set("inkAsset", new TextAsset { text = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Story.json")) });
		Set("timeCounter", AddText("Clock", panel, "19:59"));
		Set("storyText", AddText("Text", panel, ""));
		Set("buttonBox", Add("Choices", panel));
		GameObject choice = new GameObject("Choice");
		AddText("Label", choice, "");
		choice.AddComponent<HorizontalLayoutGroup>();
		Set("button", choice.AddComponent<Button>());
		// As in the scene, Play also hides the menu, which OpenMenu shows again.
		AddButton("Play", manager.menu, story.StartStory).GetComponent<Button>().onClick.AddListener(() => manager.menu.SetActive(false));
		AddButton("Reset", panel, story.ResetStory);
		AddButton("Menu", panel, manager.OpenMenu);

		manager.gameObject.SendMessage("Awake");
	}

	static GameObject Add(string name, GameObject parent)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	static GameObject AddButton(string name, GameObject parent, UnityAction click)
	{
		GameObject button = Add(name, parent);
		button.AddComponent<Button>().onClick.AddListener(click);
		return button;
	}

	static Text AddText(string name, GameObject parent, string text)
	{
		Text label = Add(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	void Set(string field, object value)
	{
		typeof(InkImplementation).GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(story, value);
	}

	// The active objects, each with its depth; inactive ones and what they hold are left out.
	IEnumerable<(int depth, GameObject shown)> Shown(GameObject root, int depth)
	{
		if (!root.activeSelf)
			return [];
		return root.transform.children.SelectMany(child => Shown(child.gameObject, depth + 1)).Prepend((depth, root));
	}

	public string Screen()
	{
		return string.Concat(Shown(canvas, 0).Select(item => new string(' ', item.depth * 2) + item.shown.name
			+ (item.shown.GetComponent<Text>() is Text label ? ": " + label.text.TrimEnd() : "")
			+ (item.shown.GetComponent<Image>() is Image image ? " [" + image.sprite.name + "]" : "") + "\n"));
	}

	// Clicks the shown button with this name, or with this label; false when there is none.
	public bool Click(string name)
	{
		Button button = Shown(canvas, 0).Select(item => item.shown.GetComponent<Button>())
			.FirstOrDefault(found => found != null && (found.gameObject.name == name || found.GetComponentInChildren<Text>()?.text == name));
		button?.onClick.Invoke();
		return button != null;
	}

	public static void Main()
	{
		// Unity makes the data folder before the scripts run.
		Application.persistentDataPath = Directory.CreateDirectory(Environment.GetEnvironmentVariable("GAME_DATA") ?? ".").FullName;
		bool quit = false;
		Application.quitting += () => quit = true;
		Game game = new Game();
		Console.Write(game.Screen());
		string line;
		while (!quit && (line = Console.ReadLine()) != null)
		{
			// As in Unity, an error in a click is reported and the game goes on.
			try
			{
				if (!game.Click(line))
					Console.WriteLine("No button: " + line);
			}
			catch (Exception error)
			{
				Console.WriteLine(error.Message);
			}
			Console.Write(game.Screen());
		}
	}
}
