// The host's part, played in the game by the engine and the scene file: builds in code the scene that
// the scripts' fields expect (art and sounds are blank placeholders), runs its frames, and turns typed
// clicks into the calls that the scene's buttons make.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game
{
	public static readonly string[] rarities = { "Blue", "Purple", "Pink", "Red", "Yellow" };
	// The last inventory index of each band that checkPrice reads; band k holds rarity k % 5.
	static readonly int[] bandEnds = { 8, 15, 22, 29, 32, 39, 43, 47, 50, 53 };
	// The reel's layout group puts its items this far apart, each a box this wide.
	public const float itemSpacing = 1f;
	public const float itemWidth = 0.8f;
	public CaseScript cs;
	public gameResources gr;
	GameObject[] panels;
	readonly HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

	public Game()
	{
		Build();
	}

	void Build()
	{
		GameObject.scene.Clear();
		started.Clear();
		SceneManager.sceneToLoad = -1;
		Sprite[] sprites = new Sprite[54];
		int[] rarity = new int[54];
		for (int i = 0; i < 54; i++)
		{
			rarity[i] = Array.FindIndex(bandEnds, end => i <= end) % 5;
			sprites[i] = new Sprite { name = rarities[rarity[i]] + " " + i };
		}

		GameObject caseWindow = Panel("Case", null, false);
		cs = caseWindow.AddComponent<CaseScript>();
		caseWindow.AddComponent<AudioSource>();
		cs.ac = new[] { "tick", "drop", "rare drop" }.Select(clip => new AudioClip { name = clip }).ToArray();
		cs.sp = Panel("Reel", caseWindow, true);
		cs.sp.AddComponent<ScrollScript>().cs = cs;
		cs.dropPan = Panel("Drop", caseWindow, false);
		cs.finalDrop = Child<Image>("Item", cs.dropPan);
		cs.priceForSell = Child<Text>("Price", cs.dropPan);

		gr = new GameObject("Resources").AddComponent<gameResources>();
		gr.cs = cs;
		gr.moneyText = cs.moneyText = Child<Text>("Coins", null);
		gr.gemesText = cs.gemesText = Child<Text>("Gems", null);
		gr.goldToGemes = Panel("Coins to gems", null, false);
		gr.valueOfChanching1 = Child<Text>("Amount", gr.goldToGemes);
		gr.gemesToGold = Panel("Gems to coins", null, false);
		gr.valueOfChanching2 = Child<Text>("Amount", gr.gemesToGold);
		gr.howToPlayPanel = cs.howToPanel = Panel("How to play", null, false);

		cs.nameOfWall = Child<Text>("Header", null);
		cs.nameOfWall.text = "Just open it!";
		cs.QuitePan = Panel("Quit?", null, false);
		cs.questPanel = Panel("Question", null, false);
		cs.inventoryPanel = Panel("Inventory", null, false);
		cs.settingsPanel = Panel("Settings", null, false);
		cs.shopPanel = Panel("Shop", null, false);
		cs.chestPanel = Panel("Chest", null, true);
		cs.sellPanel = Panel("Sell", null, false);
		cs.forSelling = Child<Image>("Item", cs.sellPanel);
		cs.numberForInv = Child<Text>("Count", cs.sellPanel);
		cs.priceForsellingFromInventory = Child<Text>("Price", cs.sellPanel);

		cs.nameOfSprites = new string[54];
		cs.pic = new Image[54];
		cs.countOfCardsText = new Text[54];
		cs.bttnOfSale = new GameObject[54];
		for (int i = 0; i < 54; i++)
		{
			cs.nameOfSprites[i] = sprites[i].name;
			cs.pic[i] = Child<Image>(sprites[i].name, cs.inventoryPanel);
			cs.pic[i].sprite = sprites[i];
			cs.bttnOfSale[i] = cs.pic[i].gameObject;
			cs.bttnOfSale[i].AddComponent<Button>();
			cs.countOfCardsText[i] = Child<Text>("Count", cs.bttnOfSale[i]);
		}
		Func<int, Sprite[]> pool = r => sprites.Where((sprite, i) => rarity[i] == r).ToArray();
		cs.ws = new WSprites[5];
		for (int c = 0; c < 5; c++)
		{
			cs.ws[c] = new WSprites { blueW = pool(0), purpleW = pool(1), pinkW = pool(2), redW = pool(3), knifeW = pool(4) };
		}

		GameObject holder = Panel("Prefabs", null, false);
		cs.prefabs = new GameObject[5];
		cs.prefabsImages = new Image[5];
		for (int r = 0; r < 5; r++)
		{
			cs.prefabsImages[r] = Child<Image>(rarities[r], holder);
			cs.prefabs[r] = cs.prefabsImages[r].gameObject;
			cs.prefabs[r].tag = rarities[r];
			cs.prefabs[r].AddComponent<BoxCollider2D>().size = new Vector2(itemWidth, 1);
		}
		cs.pricesForOpenningCases = new[] { 100, 200, 0, 300, 500 };
		panels = new[] { gr.howToPlayPanel, cs.QuitePan, cs.questPanel, cs.inventoryPanel, cs.settingsPanel, cs.shopPanel, cs.chestPanel, cs.sellPanel, gr.goldToGemes, gr.gemesToGold, caseWindow, cs.dropPan };
	}

	static GameObject Panel(string name, GameObject parent, bool active)
	{
		GameObject panel = new GameObject(name);
		panel.SetActive(active);
		if (parent != null)
		{
			panel.transform.SetParent(parent.transform);
		}
		return panel;
	}

	static T Child<T>(string name, GameObject parent) where T : Component, new()
	{
		return Panel(name, parent, true).AddComponent<T>();
	}

	/// <summary>
	/// One frame: the reel's layout, Start before the first Update of each live behaviour, Update,
	/// then a requested scene load.
	/// </summary>
	public void Frame()
	{
		Transform reel = cs.sp.transform;
		for (int i = 0; i < reel.childCount; i++)
		{
			reel.GetChild(i).localPosition = new Vector3(i * itemSpacing, 0, 0);
		}
		List<MonoBehaviour> live = GameObject.scene.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<MonoBehaviour>()).Where(b => b.enabled).ToList();
		foreach (MonoBehaviour behaviour in live.Where(b => started.Add(b)).ToList())
		{
			Call(behaviour, "Start");
		}
		foreach (MonoBehaviour behaviour in live)
		{
			Call(behaviour, "Update");
		}
		if (SceneManager.sceneToLoad >= 0)
		{
			Build();
		}
	}

	static void Call(MonoBehaviour behaviour, string message)
	{
		MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (method != null)
		{
			method.Invoke(behaviour, null);
		}
	}

	public void Play(float seconds)
	{
		for (int frame = 0; frame < seconds / Time.deltaTime; frame++)
		{
			Frame();
		}
	}

	/// <summary>
	/// Calls the public method of CaseScript or gameResources that the line names, with its int
	/// arguments; false when there is none.
	/// </summary>
	public bool Click(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		int number = 0;
		object[] args = words.Skip(1).Select(word => int.TryParse(word, out number) ? (object)number : word).ToArray();
		foreach (MonoBehaviour script in new MonoBehaviour[] { cs, gr })
		{
			foreach (MethodInfo method in script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
			{
				if (method.Name == words.FirstOrDefault() && method.GetParameters().Select(p => p.ParameterType).SequenceEqual(args.Select(a => a.GetType())))
				{
					method.Invoke(script, args);
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// What the screen shows: the header, coins and gems, then each open panel with its texts and
	/// pictures.
	/// </summary>
	public void Show(TextWriter output)
	{
		output.WriteLine("== " + cs.nameOfWall.text + " | coins " + cs.moneyText.text + " | gems " + cs.gemesText.text);
		foreach (GameObject panel in panels.Where(p => p.activeInHierarchy))
		{
			string line = "   " + panel.name;
			int blackedOut = 0;
			for (int i = 0; i < panel.transform.childCount; i++)
			{
				GameObject child = panel.transform.GetChild(i).gameObject;
				Text text = child.GetComponent<Text>();
				Image image = child.GetComponent<Image>();
				if (text != null)
				{
					line += " | " + child.name + " " + text.text;
				}
				else if (image != null && image.color.r + image.color.g + image.color.b == 0)
				{
					blackedOut++;
				}
				else if (image != null)
				{
					string count = child.transform.childCount > 0 ? " x" + child.transform.GetChild(0).gameObject.GetComponent<Text>().text : "";
					line += " | " + (image.sprite == null ? "none" : image.sprite.name) + count;
				}
			}
			output.WriteLine(blackedOut > 0 ? line + " | " + blackedOut + " blacked out" : line);
		}
	}

	/// <summary>
	/// The click loop: one click a line, then a few seconds of frames and the screen; it ends on
	/// Application.Quit or at the end of input.
	/// </summary>
	public static void Run(TextReader input, TextWriter output)
	{
		Console.SetOut(output);
		bool quit = false;
		Application.quitting += () => quit = true;
		Game game = new Game();
		game.Frame();
		game.Show(output);
		string line;
		while ((line = input.ReadLine()) != null)
		{
			output.WriteLine("> " + line);
			try
			{
				if (!game.Click(line))
				{
					output.WriteLine("No button calls '" + line + "'.");
				}
			}
			catch (TargetInvocationException e)
			{
				// The engine logs an exception thrown by a button's call and goes on.
				output.WriteLine("[error] " + e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
			if (quit)
			{
				break;
			}
			game.Play(3f);
			game.Show(output);
		}
	}

	static void Main()
	{
		Run(Console.In, Console.Out);
	}
}
