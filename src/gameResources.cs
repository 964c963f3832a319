/*
 * Shows the help panel on first run, copies stored coins and gems into the shared CaseScript and
 * its labels, and initialises ads. A finished rewarded ad pays 150 coins. Coins and gems exchange
 * at 300 coins per gem; the Plus and Minus buttons step the amount held in the panel text, with
 * the "counter" key capping how far it can rise.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class gameResources : MonoBehaviour 
{
	public CaseScript cs;
	public GameObject goldToGemes;
	public GameObject gemesToGold;
	public GameObject howToPlayPanel;
	/// <summary>
	/// "counter" in PlayerPrefs counts extra units added by Plus1/Plus2 above the starting 1; it is
	/// lowered with the amount on Minus, and cleared on Cancel and after each exchange.
	/// </summary>
	int counterOfChanging;
	public Text moneyText;
	public Text gemesText;
	public Text valueOfChanching1;
	public Text valueOfChanching2;
	public void Start()
	{
		// The key's presence marks the panel as shown; its stored value is never read.
		if (!PlayerPrefs.HasKey ("firstKey")) 
		{
			howToPlayPanel.SetActive (true);
			PlayerPrefs.SetInt ("firstKey", 0);
		}
		cs.money = PlayerPrefs.GetInt ("money");
		cs.gemes = PlayerPrefs.GetInt ("gemes");
		moneyText.text = cs.money.ToString ();
		gemesText.text = cs.gemes.ToString ();

		if (Advertisement.isSupported) 
		{
			Advertisement.Initialize ("YOUR_GAME_ID", false);
		}
	}
	public void forWatchingAd()
	{
		if (Advertisement.IsReady ("rewardedVideo")) {           
			var options = new ShowOptions { resultCallback = HandleShowResult };        
			Advertisement.Show ("rewardedVideo", options);
		}

	}
	public void HandleShowResult(ShowResult result)
	{
		// Only a Finished view pays; the new total is stored, then both balances are read back so
		// the labels match PlayerPrefs.
		if (result == ShowResult.Finished) 
		{
			cs.money += 150;
			PlayerPrefs.SetInt ("money", cs.money);
			cs.money = PlayerPrefs.GetInt ("money");
			cs.gemes = PlayerPrefs.GetInt ("gemes");
			moneyText.text = cs.money.ToString ();
			gemesText.text = cs.gemes.ToString ();
			PlayerPrefs.SetInt ("counter", 0);
		}
	}
	public void GoldToGemes()
	{
		valueOfChanching1.text = 1.ToString ();
		goldToGemes.SetActive (true);
	}
	public void gemesToGolds()
	{
		
		valueOfChanching2.text = 1.ToString ();
		gemesToGold.SetActive (true);
	}
	public void ChangeGoldToGemes()
	{
		// Costs 300 coins per gem, e.g. an amount of 3 needs at least 900 stored coins and yields
		// 3 gems.
		if (PlayerPrefs.GetInt ("money") >= 300 * Convert.ToInt32 (valueOfChanching1.text))
		{
			cs.money -= 300 * Convert.ToInt32 (valueOfChanching1.text);
			cs.gemes += Convert.ToInt32 (valueOfChanching1.text);//конвертация
			PlayerPrefs.SetInt ("money", cs.money);
			PlayerPrefs.SetInt ("gemes", cs.gemes);
			moneyText.text = cs.money.ToString ();
			gemesText.text = cs.gemes.ToString ();
			// Removing the key makes later GetInt calls return 0, so the next Plus starts counting
			// from scratch.
			PlayerPrefs.DeleteKey ("counter");
		}
	}
	public void GemesToGold()
	{
		Debug.Log (1);
		// Pays 300 coins per gem, e.g. 2 gems become 600 coins.
		if (cs.gemes >= Convert.ToInt32 (valueOfChanching2.text))
		{
			Debug.Log (cs.gemes);
			cs.money += Convert.ToInt32 (valueOfChanching2.text) * 300;
			cs.gemes -= Convert.ToInt32 (valueOfChanching2.text);
			PlayerPrefs.SetInt ("money", cs.money);
			PlayerPrefs.SetInt ("gemes", cs.gemes);
			moneyText.text = cs.money.ToString ();
			gemesText.text = cs.gemes.ToString ();
			PlayerPrefs.DeleteKey ("counter");
		}
	}
	/// <summary>
	/// Raises the gem amount only while counter + 2 &lt;= money / 300, so the amount never exceeds
	/// what coins can buy; for example, 900 coins afford 3 gems, allowing the amount to go from 1 up
	/// to 3.
	/// </summary>
	public void Plus1()
	{
		int amount = Convert.ToInt32 (valueOfChanching1.text);
		// Below 600 coins not even 2 gems are affordable, so the amount stays at 1.
		if (cs.money >= 600)
		{
			int affordableGems = cs.money / 300;
			if (PlayerPrefs.GetInt ("counter") + 2 <= affordableGems) 
			{
				counterOfChanging = PlayerPrefs.GetInt ("counter");
				counterOfChanging++;
				amount++;
				valueOfChanching1.text = amount.ToString ();
				PlayerPrefs.SetInt ("counter", counterOfChanging);
			}
		}
	}
	public void Plus2()
	{
		int amount = Convert.ToInt32 (valueOfChanching2.text);
		// Lets the amount rise to the gem balance: with 4 gems, counters 0, 1 and 2 pass the
		// check, taking the amount from 1 to 4.
		if (cs.gemes > 1 && PlayerPrefs.GetInt ("counter") + 1 < cs.gemes) 
		{
			counterOfChanging = PlayerPrefs.GetInt ("counter");
			counterOfChanging++;
			amount++;
			valueOfChanching2.text = amount.ToString ();
			PlayerPrefs.SetInt ("counter", counterOfChanging);
		}
	}
	public void Minus1()
	{
		int amount = Convert.ToInt32 (valueOfChanching1.text);
		if (amount > 1) 
		{
			amount--;
			valueOfChanching1.text = amount.ToString ();
		}
		// Runs even when the amount is already 1, e.g. amount 3 drops to 2 and counter becomes 1,
		// while amount 1 stays and counter becomes 0.
		PlayerPrefs.SetInt ("counter", amount - 1);
	}
	public void Minus2()
	{
		int amount = Convert.ToInt32 (valueOfChanching2.text);
		if (amount > 1) 
		{
			amount--;
			valueOfChanching2.text = amount.ToString ();
		}
		PlayerPrefs.SetInt ("counter", amount - 1);
	}
	public void Cansel()
	{
		// The panel text is not reset here; GoldToGemes and gemesToGolds set it back to 1 when the
		// panels reopen.
		PlayerPrefs.DeleteKey ("counter");
	}
}
