/*
 * Drives Game as a user would: each test types the names of button methods through Game.Click and
 * runs about three seconds of frames after each one. Results are checked both in the saved
 * PlayerPrefs and in the labels and panels of the rebuilt scene. Console output is captured, so
 * tests can count the sound and log lines that the stub writes there. A fresh instance per test
 * first wipes the prefs, and Start runs one frame so that every behaviour's Start has run before
 * the first click.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the scene with example/'s own code and clicks as a user would, running frames
/// between clicks; the engine's state is static, so the tests run one at a time.
/// </summary>
public class GameTests
{
	/// <summary>
	/// The sale price of each rarity, in the order of Game.rarities; for example, a Red tag is
	/// index 3 and gives "40".
	/// </summary>
	static readonly int[] tagPrices = { 5, 12, 25, 40, 60 };
	readonly StringWriter console = new StringWriter();

	public GameTests()
	{
		// The prefs live in a file that outlives each test, so this also rewrites that file empty;
		// balances then read 0.
		PlayerPrefs.DeleteAll();
		Console.SetOut(console);
	}

	static Game Start()
	{
		Game game = new Game();
		game.Frame();
		return game;
	}

	static void Click(Game game, string line, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			// The method must exist with matching int parameters. Play(3f) then runs about 180
			// frames at a step of 1/60, so the reel can come to rest.
			Assert.True(game.Click(line));
			game.Play(3f);
		}
	}

	static GameObject[] Reel(Game game)
	{
		Transform reel = game.cs.sp.transform;
		return Enumerable.Range(0, reel.childCount).Select(i => reel.GetChild(i).gameObject).ToArray();
	}

	// The drop panel shows the item under the marker, with the price of its tag; returns its place.
	static int AssertDrop(Game game)
	{
		GameObject[] reel = Reel(game);
		// Items sit one unit apart and the marker is at x 0, so at most one item lies within 0.4
		// of it. For example, with the reel at x -12, item 12 sits at 0. An offset of 0.4 to 0.6
		// matches no item, and Single throws.
		GameObject under = reel.Single(item => Math.Abs(item.transform.position.x) <= Game.itemWidth / 2);
		Assert.True(game.cs.dropPan.activeInHierarchy);
		Assert.Same(under.GetComponent<Image>().sprite, game.cs.finalDrop.sprite);
		Assert.Equal(tagPrices[Array.IndexOf(Game.rarities, under.tag)].ToString(), game.cs.priceForSell.text);
		return Array.IndexOf(reel, under);
	}

	// Both balances, as saved and as the labels show them.
	static void AssertBalances(Game game, int money, int gems)
	{
		Assert.Equal(new[] { money, gems }, new[] { PlayerPrefs.GetInt("money"), PlayerPrefs.GetInt("gemes") });
		Assert.Equal(money + " " + gems, game.cs.moneyText.text + " " + game.cs.gemesText.text);
	}

	int Lines(string line)
	{
		return console.ToString().Split(Environment.NewLine).Count(l => l == line);
	}

	[Fact]
	public void FirstStartShowsHowToOnceAndTheSavedBalances()
	{
		PlayerPrefs.SetInt("money", 500);
		PlayerPrefs.SetInt("gemes", 4);
		Game game = Start();
		Assert.True(game.cs.howToPanel.activeSelf);
		Assert.Equal("500", game.cs.moneyText.text);
		Assert.Equal("4", game.cs.gemesText.text);
		// A second Game in the same test reads the prefs written by the first start, so the how-to
		// panel stays closed.
		Assert.False(Start().cs.howToPanel.activeSelf);
	}

	[Fact]
	public void MenuShowsOnePanelAndItsHeader()
	{
		PlayerPrefs.SetInt("firstKey", 0);
		Game game = Start();
		CaseScript cs = game.cs;
		string[] clicks = { "ClickOnInventory", "ClickOnChestPanel", "SettingPanel", "OpenShop" };
		string[] headers = { "Inventory", "Just open it!", "Settings", "Shop" };
		for (int shown = 0; shown < 4; shown++)
		{
			Click(game, clicks[shown]);
			Assert.Equal(headers[shown], cs.nameOfWall.text);
			// After each click exactly one of the four panels is open: the one just clicked.
			Assert.Equal(new[] { shown == 0, shown == 1, shown == 2, shown == 3 }, new[] { cs.inventoryPanel, cs.chestPanel, cs.settingsPanel, cs.shopPanel }.Select(p => p.activeSelf));
		}
		Click(game, "Quite");
		Assert.True(cs.QuitePan.activeSelf);
		Click(game, "NoOfQuite");
		Assert.False(cs.QuitePan.activeSelf);
		Click(game, "howToDo");
		Click(game, "questionPanel");
		Assert.True(cs.howToPanel.activeSelf && cs.questPanel.activeSelf);
	}

	[Fact]
	public void PaidCaseTakesItsPriceAndDropsTheItemUnderTheMarker()
	{
		PlayerPrefs.SetInt("money", 150);
		Game game = Start();
		Click(game, "caseBttn 0");
		// Case 0 costs 100 in the host's price table, so 150 leaves 50.
		AssertBalances(game, 50, 0);
		Assert.Equal(70, Reel(game).Length);
		AssertDrop(game);
		// Case 3 costs 300, more than the 50 left, so the balance holds and the reel still has 70
		// items.
		Click(game, "caseBttn 3");
		Assert.Equal(50, PlayerPrefs.GetInt("money"));
		Assert.Equal(70, Reel(game).Length);
	}

	[Fact]
	public void GemCaseTakesThreeGemsAndHoldsOnlyPinkRedAndYellow()
	{
		PlayerPrefs.SetInt("gemes", 5);
		Game game = Start();
		Click(game, "caseBttnWithGems");
		// The gem case costs 3, so 5 gems leave 2. The second click, with only 2 gems, opens
		// nothing.
		AssertBalances(game, 0, 2);
		Assert.Equal(70, Reel(game).Length);
		Assert.All(Reel(game), item => Assert.Contains(item.tag, new[] { "Pink", "Red", "Yellow" }));
		Click(game, "caseBttnWithGems");
		Assert.Equal(2, PlayerPrefs.GetInt("gemes"));
		Assert.Equal(70, Reel(game).Length);
	}

	[Fact]
	public void AdCaseOpensOnlyForAWatchedAd()
	{
		Game game = Start();
		// Called directly because Click only passes ints and strings. A skipped ad leaves the case
		// window closed and the reel empty.
		game.cs.forWatchingAd(ShowResult.Skipped);
		game.Play(3f);
		Assert.False(game.cs.gameObject.activeSelf);
		Assert.Empty(Reel(game));
		// The stub's ad reports Finished at once, so the case opens within this click.
		Click(game, "caseWithAdd");
		AssertDrop(game);
	}

	[Fact]
	public void KeepingTheDropCountsItAndReloadsTheScene()
	{
		PlayerPrefs.SetInt("money", 200);
		Game game = Start();
		CaseScript before = game.cs;
		Click(game, "caseBttn 0");
		string first = game.cs.finalDrop.sprite.name;
		Click(game, "canselBttn");
		Assert.Equal(1, PlayerPrefs.GetInt(first));
		// The host rebuilds the scene at the end of the frame in which a load was requested, so a
		// new CaseScript takes the old one's place.
		Assert.NotSame(before, game.cs);
		Assert.False(game.cs.gameObject.activeSelf);
		Assert.Empty(Reel(game));
		Click(game, "caseBttn 0");
		string second = game.cs.finalDrop.sprite.name;
		PlayerPrefs.SetInt(second, 4);
		Click(game, "canselBttn");
		// A stored count of 4 becomes 5, so keeping a drop adds to the count rather than
		// overwriting it.
		Assert.Equal(5, PlayerPrefs.GetInt(second));
	}

	[Fact]
	public void SellingTheDropPaysItsPrice()
	{
		PlayerPrefs.SetInt("money", 100);
		Game game = Start();
		Click(game, "caseBttn 0");
		string price = game.cs.priceForSell.text;
		Click(game, "sellBttn");
		// 100 coins minus the case's 100 leaves 0, so the balance equals the price shown.
		AssertBalances(game, int.Parse(price), 0);
	}

	[Fact]
	public void InventoryShowsOwnedCountsAndBlacksOutTheRest()
	{
		Game game = Start();
		PlayerPrefs.SetInt(game.cs.nameOfSprites[3], 2);
		Click(game, "ClickOnInventory");
		Assert.Equal("2", game.cs.countOfCardsText[3].text);
		Assert.Equal(1f, game.cs.pic[3].color.r);
		Assert.Equal("", game.cs.countOfCardsText[4].text);
		// An item with no stored count shows an empty count and a picture whose colour sums to 0.
		Assert.Equal(0f, game.cs.pic[4].color.r + game.cs.pic[4].color.g + game.cs.pic[4].color.b);
	}

	[Fact]
	public void SellingFromTheInventoryPaysItsBandAndTakesOne()
	{
		Game game = Start();
		string item = game.cs.nameOfSprites[40];
		PlayerPrefs.SetInt(item, 2);
		// Index 0 is not owned after the wipe, so the sell panel stays closed.
		Click(game, "sellingFromInventory 0");
		Assert.False(game.cs.sellPanel.activeSelf);
		Click(game, "sellingFromInventory 40");
		Assert.True(game.cs.sellPanel.activeSelf);
		Assert.Equal(item, game.cs.forSelling.sprite.name);
		Assert.Equal("2", game.cs.numberForInv.text);
		// Index 40 first fits bandEnds[6] = 43, and 6 % 5 = 1, which is Purple, so the price is
		// 12.
		Assert.Equal("12", game.cs.priceForsellingFromInventory.text);
		Click(game, "SellBttnFromInventory");
		Assert.Equal(12, PlayerPrefs.GetInt("money"));
		Assert.Equal(1, PlayerPrefs.GetInt(item));
	}

	[Fact]
	public void AnAdPays150Coins()
	{
		Game game = Start();
		// With no argument, Click picks the parameterless forWatchingAd.
		Click(game, "forWatchingAd");
		AssertBalances(game, 150, 0);
	}

	[Fact]
	public void CoinsBuyGemsAt300AGem()
	{
		PlayerPrefs.SetInt("money", 900);
		Game game = Start();
		Click(game, "GoldToGemes");
		Assert.True(game.gr.goldToGemes.activeSelf);
		Click(game, "Plus1", 3);
		Assert.Equal("3", game.gr.valueOfChanching1.text);
		Click(game, "Minus1", 3);
		// Three presses of Minus1 from 3 stop at 1, not 0.
		Assert.Equal("1", game.gr.valueOfChanching1.text);
		Click(game, "Plus1");
		Assert.Equal("2", game.gr.valueOfChanching1.text);
		Click(game, "ChangeGoldToGemes");
		// 900 − 2 × 300 = 300 coins and 2 gems. The repeat needs 600 and changes nothing.
		AssertBalances(game, 300, 2);
		Click(game, "ChangeGoldToGemes");
		AssertBalances(game, 300, 2);
	}

	[Fact]
	public void GemsSellForCoinsAt300AGem()
	{
		PlayerPrefs.SetInt("gemes", 3);
		Game game = Start();
		Click(game, "gemesToGolds");
		Assert.True(game.gr.gemesToGold.activeSelf);
		Click(game, "Plus2", 3);
		Assert.Equal("3", game.gr.valueOfChanching2.text);
		Click(game, "Minus2", 3);
		Assert.Equal("1", game.gr.valueOfChanching2.text);
		Click(game, "Plus2");
		Assert.Equal("2", game.gr.valueOfChanching2.text);
		Click(game, "GemesToGold");
		// 2 gems × 300 = 600 coins and 1 gem left. The repeat asks for 2 of 1 gem and changes
		// nothing.
		AssertBalances(game, 600, 1);
		Click(game, "GemesToGold");
		AssertBalances(game, 600, 1);
	}

	[Fact]
	public void YesQuitsTheProgram()
	{
		StringWriter output = new StringWriter();
		Game.Run(new StringReader("Quite\nYesOfQuite\nOpenShop\n"), output);
		Assert.Contains("   Quit?", output.ToString());
		// Quit raises the stub's quitting event, and the loop breaks before reading the third
		// line.
		Assert.DoesNotContain("OpenShop", output.ToString());
	}

	[Fact]
	public void ClickLoopPrintsTheScreenAfterEachLine()
	{
		StringWriter output = new StringWriter();
		Game.Run(new StringReader("ClickOnInventory\npressNothing\n"), output);
		string[] lines = output.ToString().Split(Environment.NewLine);
		// One screen at start, then one after each line, including the line that no button calls.
		Assert.Equal(3, lines.Count(l => l.StartsWith("== ")));
		Assert.Contains("== Inventory | coins 0 | gems 0", lines);
		Assert.Contains("No button calls 'pressNothing'.", lines);
	}

	[Fact]
	public void CheckPriceFollowsTheRarityBands()
	{
		int[] bandEnds = { 8, 15, 22, 29, 32, 39, 43, 47, 50, 53 };
		Game game = Start();
		// Downwards, so that an index that falls out of its band would keep the next band's price.
		for (int i = 53; i >= 0; i--)
		{
			PlayerPrefs.SetInt(game.cs.nameOfSprites[i], 1);
			game.cs.sellingFromInventory(i);
			// For example, i = 30 first fits 32 at index 4, giving Yellow and "60".
			Assert.Equal(tagPrices[Array.FindIndex(bandEnds, end => i <= end) % 5].ToString(), game.cs.priceForsellingFromInventory.text);
		}
	}

	[Fact]
	public void ReelStoppedBetweenItemsCreepsOnToTheNext()
	{
		PlayerPrefs.SetInt("money", 100);
		Game game = Start();
		Click(game, "caseBttn 0");
		int stoppedAt = AssertDrop(game);
		// Item k sits at world x reel + k, so item stoppedAt lands at −0.5 and item stoppedAt + 1
		// at +0.5: halfway across the marker.
		game.cs.sp.transform.localPosition = new Vector3(-(stoppedAt + Game.itemSpacing / 2), 0, 0);
		game.Play(3f);
		Assert.Equal(stoppedAt + 1, AssertDrop(game));
	}

	[Theory]
	[InlineData("Blue", "drop")]
	[InlineData("Red", "rare drop")]
	[InlineData("Yellow", "rare drop")]
	public void DropSoundsOncePerOpeningAndTicksAsItemsPass(string tag, string clip)
	{
		PlayerPrefs.SetInt("money", 100);
		Game game = Start();
		foreach (GameObject prefab in game.cs.prefabs)
		{
			// Clones copy the prefab's tag, so every reel item, and thus the drop, gets this tag.
			prefab.tag = tag;
		}
		Click(game, "caseBttn 0");
		int stoppedAt = AssertDrop(game);
		Assert.Equal(1, Lines("[sound] " + clip));
		Assert.Equal(1, Lines("[sound] drop") + Lines("[sound] rare drop"));
		// Ticks come as items pass, so their count lies between 2 and one more than the stopping
		// index.
		Assert.InRange(Lines("[sound] tick"), 2, stoppedAt + 1);
	}
}
