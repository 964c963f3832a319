/*
 * Runs a case-opening reel and the item inventory. Opening a case with coins, gems or a finished
 * rewarded ad deducts the cost, fills the reel container with 70 items whose rarity tiers come
 * from per-case weight bands, and sets openCase so Update slows scrollSpeed to zero while
 * ScrollScript moves its object at that speed. Update raycasts at a fixed point for the item under
 * the marker, ticks as items pass and, once stopped, shows the drop with a price by tag. The drop
 * is sold or counted into inventory, then the scene reloads. Coins, gems and per-sprite counts
 * persist in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using System;

public class CaseScript : MonoBehaviour {
	/// <summary>
	/// Read every frame by ScrollScript as units per second along x; Update decelerates it to
	/// exactly 0 while a case is open.
	/// </summary>
	public float scrollSpeed = -20f;
	public bool openCase;
	/// <summary>
	/// Tier templates indexed 0 blue, 1 purple, 2 pink, 3 red, 4 knife, the same order the fill
	/// methods use for prefabsImages and the WSprites arrays.
	/// </summary>
	public GameObject[] prefabs;
	public GameObject QuitePan;
	public GameObject questPanel;
	public GameObject inventoryPanel;
	public GameObject settingsPanel;
	public GameObject shopPanel;
	public GameObject chestPanel;
	public GameObject sp;
	public GameObject[] bttnOfSale;
	/// <summary>
	/// Set by checkPrice and read straight after it by sellingFromInventory to fill the inventory
	/// sale price.
	/// </summary>
	private static int priceOfSelling;
	public Text numberForInv;
	public GameObject howToPanel;
	public string[] nameOfSprites;
	public Text[] countOfCardsText;
	public Text priceForSell;
	public Text priceForsellingFromInventory;
	public Vector4 color;
	public int[] countOfCards;
	/// <summary>
	/// Overwritten for every spawned item by the fill methods and mirrored to the "price" key, so
	/// after a fill it holds the tier price of the 70th item.
	/// </summary>
	public static int priceForSelling;
	/// <summary>
	/// Units per second squared; rerolled between 27 and 28 on each opening so the reel stops at a
	/// varying point.
	/// </summary>
	private float deceleration = 27;
	public int money;
	public int gemes;
	public Text nameOfWall;
	public Text moneyText;
	public Text gemesText;
	/// <summary>
	/// Indexed by the caseInt passed to caseBttn.
	/// </summary>
	public int[] pricesForOpenningCases;
	public int numberOfCard;
	public Image[] pic;
	static int number;
	public int[] numberOfSpriteInventory;
	/// <summary>
	/// One sprite pool per case, indexed by currentCase in the fill methods.
	/// </summary>
	public WSprites[] ws;
	public Image[] prefabsImages;
	public Image finalDrop;
	public GameObject dropPan;
	private int currentCase;
	AudioSource _as;
	public AudioClip[] ac;
	public Image forSelling;
	public GameObject sellPanel;
	static int numberInInventory;
	/// <summary>
	/// Guards the tick clip so it plays once per item; Update re-arms it when a new item name
	/// reaches the marker.
	/// </summary>
	private bool wasPlayed;
	private bool wasPlayedDrop;//audio
	private string tickedItemName;//audio

	public void ClickOnInventory()
	{
		nameOfWall.text = "Inventory";
		inventoryPanel.SetActive (true);
		shopPanel.SetActive (false);
		chestPanel.SetActive (false);
		QuitePan.SetActive (false);
		settingsPanel.SetActive (false);
		// Refreshes slot counts from PlayerPrefs each time the panel opens, since sales and drops
		// write there.
		FillInventory ();
	}
	public void ClickOnChestPanel()//chestPanel 
	{
		nameOfWall.text = "Just open it!";
		FillInventory ();
		shopPanel.SetActive (false);
		chestPanel.SetActive (true);
		inventoryPanel.SetActive (false);
		settingsPanel.SetActive (false);

	}

	void Start () 
	{
		// Clears the exchange step counter used by gameResources' Plus and Minus buttons on every
		// scene load.
		PlayerPrefs.SetInt ("counter", 0);
		// Must be fetched before Update can play any clip through _as.
		_as = gameObject.GetComponent<AudioSource>();
	}
	public void SettingPanel()
	{
		nameOfWall.text = "Settings";
		settingsPanel.SetActive (true);
		shopPanel.SetActive (false);
		chestPanel.SetActive (false);
		inventoryPanel.SetActive (false);
	}
	public void OpenShop()// shopPanel
	{
		settingsPanel.SetActive (false);
		nameOfWall.text="Shop";
		// Reread from PlayerPrefs because purchases, sales and exchanges write the stored value.
		money = PlayerPrefs.GetInt("money");
		Debug.Log (money);
		moneyText.text = money.ToString ();
		shopPanel.SetActive (true);
		chestPanel.SetActive (false);
		inventoryPanel.SetActive (false);
	}
	void FillInventory()
	{
		// Assumes nameOfSprites, pic and countOfCardsText hold at least 54 index-aligned entries.
		// GetInt returns 0 for a missing key, so items never obtained show black with no count.
		for (int i = 0; i < 54; i++) 
		{
			if (PlayerPrefs.GetInt (nameOfSprites[i]) <= 0) 
			{
				pic [i].color = new Color (0f, 0f, 0f);
				countOfCardsText [i].text = string.Empty;
			} 
			else 
			{
				countOfCardsText [i].text = PlayerPrefs.GetInt (nameOfSprites[i]).ToString();
			}
		}
	}
	public void Quite()
	{
		QuitePan.SetActive (true);
	}
	public void YesOfQuite()
	{
		Application.Quit ();
	}
	public void NoOfQuite()
	{
		QuitePan.SetActive (false);
	}
	public void howToDo()
	{
		howToPanel.SetActive (true);
	}
	// Update is called once per frame
	void Update () 
	{ 
		// Only runs once a purchase path sets openCase; nothing here clears it, so it stays true
		// until the scene reloads.
		if (openCase == true)
		{
			// MoveTowards clamps at 0, so the == 0 checks below can match exactly; from the
			// default -20 at deceleration 27 the reel stops after about 0.74 s.
			scrollSpeed = Mathf.MoveTowards (scrollSpeed, 0, deceleration * Time.deltaTime);
			// Ray from world point (0, -1) pointing up with unlimited length; the first 2D
			// collider crossed is taken as the item under the marker.
			RaycastHit2D hit = Physics2D.Raycast (Vector2.down, Vector2.up);
			if (hit.collider != null) 
			{
				if (scrollSpeed == 0) 
				{
					// Runs every frame while stopped, so the panel, sprite and price are set
					// repeatedly; the audio flags keep the clips to one play.
					dropPan.SetActive (true);
					finalDrop.sprite = hit.collider.gameObject.GetComponent<Image> ().sprite;
					// Tag gives the tier's sale price, e.g. a Purple item writes "12", which
					// sellBttn later parses; any other tag leaves the previous text.
					if (hit.collider.gameObject.tag == "Blue") 
					{
						priceForSell.text = 5.ToString ();
					}
					else if (hit.collider.gameObject.tag == "Purple")
					{
						priceForSell.text = 12.ToString ();
					}
					else if (hit.collider.gameObject.tag == "Pink") 
					{
						priceForSell.text = 25.ToString ();
					} 
					else if (hit.collider.gameObject.tag == "Red") 
					{
						priceForSell.text = 40.ToString ();
					} 
					else if (hit.collider.gameObject.tag == "Yellow") 
					{
						priceForSell.text = 60.ToString ();
					}
					// Common tiers play ac[1], Red and Yellow play ac[2]; wasPlayedDrop keeps this
					// to one play per opening.
					if (!wasPlayedDrop && hit.collider.gameObject.tag != "Red" && hit.collider.gameObject.tag != "Yellow")
					{
						_as.PlayOneShot (ac[1]);
						wasPlayedDrop = true;
					}
					// && binds tighter than ||, so this reads as not yet played and a tag of Red
					// or Yellow.
					if (!wasPlayedDrop && hit.collider.gameObject.tag == "Red" || !wasPlayedDrop && hit.collider.gameObject.tag == "Yellow")
					{
						_as.PlayOneShot (ac [2]);
						wasPlayedDrop = true;
					}
				}
				else 
				{
					// Plays the tick clip once per item passing the marker; tickedItemName holds the
					// last item ticked, and a different name under the marker re-arms the tick.
					if(!wasPlayed){
						_as.PlayOneShot(ac[0]);
						tickedItemName = hit.collider.gameObject.name;
						wasPlayed = true;
					}
				}
				// Checked in both branches; names are unique per item because each spawn appends
				// its loop index, so a changed name means a new item.
				if(tickedItemName != hit.collider.gameObject.name)
				{
					wasPlayed = false;
				}
			}
				
			else if (scrollSpeed == 0) //stopped between items: nudge the reel on
			{
				// The speed moves toward -5 at twice the deceleration, and the next frame's
				// MoveTowards pulls it back toward 0, so the reel creeps in small nudges until a
				// collider lies on the ray.
				scrollSpeed = Mathf.MoveTowards (scrollSpeed, -5, 2*deceleration * Time.deltaTime);
			}
		}
	}
	public void questionPanel()
	{
		questPanel.SetActive (true);
	}
	public void caseBttn(int caseInt)
	{
		// Coins are read fresh from PlayerPrefs; if they don't cover
		// pricesForOpenningCases[caseInt], nothing happens.
		money = PlayerPrefs.GetInt ("money");
		if (money >= pricesForOpenningCases [caseInt]) 
		{
			money -= pricesForOpenningCases [caseInt];
			moneyText.text = money.ToString();
			PlayerPrefs.SetInt ("money", money);
			openCase = true;
			gameObject.SetActive (true); //открывает окно кейса
			// Must be set before the fill, since the fill methods draw sprites from
			// ws[currentCase].
			currentCase = caseInt;
			// Index 2 has no branch here; case 2 is filled by forWatchingAd after a rewarded ad.
			if (caseInt == 0) 
			{
				simulateCases0 ();
			}
			else if (caseInt == 1) 
			{
				simulateCases1();
			}
			else if (caseInt == 3) 
			{
				simulateCases3();
			}
			else if (caseInt == 4) 
			{
				simulateCases4();
			}
			// Set after the fill and before Update's next frame; at 27 the reel stops from the
			// default -20 in about 0.741 s, at 28 in about 0.714 s.
			deceleration = UnityEngine.Random.Range (27f, 28f);
		}


		}
	public void caseBttnWithGems()
	{
		gemes = PlayerPrefs.GetInt ("gemes");
		// Flat cost of 3 gems, read fresh from PlayerPrefs; the fill draws only pink, red and
		// knife items.
		if (gemes >= 3) 
		{
			    gemes -= 3;
			    gemesText.text = gemes.ToString();
			    PlayerPrefs.SetInt ("gemes", gemes);
			    openCase = true;
				gameObject.SetActive (true); 
			    simulateCases5();
				deceleration = UnityEngine.Random.Range (27f, 28f);
		}
	}

	public void forWatchingAd(ShowResult result)
	{
		// Only a Finished view opens the free case; skipped or failed views grant nothing.
		if (result == ShowResult.Finished) 
		{
			currentCase = 2;
			simulateCases2 ();
			openCase = true;
			gameObject.SetActive (true); 
			deceleration = UnityEngine.Random.Range (27f, 28f);

		}
	}
	public void caseWithAdd()
	{
		// When no rewarded video is ready the click does nothing.
		if (Advertisement.IsReady ("rewardedVideo")) {           
			var options = new ShowOptions { resultCallback = forWatchingAd };        
			Advertisement.Show ("rewardedVideo", options);
		}

	}
	//Для того что бы закрыть окно кейса автоматом ставили true и далее с помощью рестарта закрывали его
	void simulateCases0 ()
	{

		// Each draw Random.Range(0, 1000) yields 0..999; the bands give blue for 0..750 (751 in
		// 1000), purple 751..900, pink 901..970 since 891..900 is already taken, red 971..990 and
		// knife 991..999.
		for (int count = 0; count < 70; count++) 
		{
			int randomSpriteIndex = UnityEngine.Random.Range (0, 1000);
			int randomIndex = 0;

			if (randomSpriteIndex <= 750)
			{
				randomIndex = 0;
				// The sprite goes to prefabsImages[tier] before that tier's prefab is
				// instantiated, so a copy carries the chosen sprite where that Image belongs to
				// the prefab.
				prefabsImages [randomIndex].sprite = ws[currentCase].blueW[UnityEngine.Random.Range(0,ws[currentCase].blueW.Length)];
			}
			else if (randomSpriteIndex > 750 && randomSpriteIndex <= 900)
			{
				randomIndex = 1;
				prefabsImages [randomIndex].sprite = ws[currentCase].purpleW[UnityEngine.Random.Range(0,ws[currentCase].purpleW.Length)];
			}
			else if (randomSpriteIndex > 890 && randomSpriteIndex <= 970)
			{
				randomIndex = 2;
				prefabsImages [randomIndex].sprite = ws[currentCase].pinkW[UnityEngine.Random.Range(0,ws[currentCase].pinkW.Length)];
			}
			else if (randomSpriteIndex > 970 && randomSpriteIndex <= 990)
			{
				randomIndex = 3;
				prefabsImages [randomIndex].sprite = ws[currentCase].redW[UnityEngine.Random.Range(0,ws[currentCase].redW.Length)];
			}
			else if (randomSpriteIndex > 990)
			{
				randomIndex = 4;
				prefabsImages [randomIndex].sprite = ws[currentCase].knifeW[UnityEngine.Random.Range(0,ws[currentCase].knifeW.Length)];
			}
			// Spawned at the origin and parented to sp with world position kept, then local scale
			// is reset to 1 because reparenting can change it.
			GameObject c =GameObject.Instantiate (prefabs [randomIndex], new Vector2 (0, 0), Quaternion.identity);
			c.transform.SetParent(sp.transform);
			c.transform.localScale = new Vector2 (1, 1);
			// The appended index keeps names unique, which Update's tick re-arming depends on.
			c.name = c.name + count.ToString();

		}
	}
	void simulateCases1 ()
	{
		// Bands: blue 0..600 (601 in 1000), purple 601..800, pink 801..900, red 901..980, knife
		// 981..999.
		for (int count = 0; count < 70; count++) 
		{
			int randomSpriteIndex = UnityEngine.Random.Range (0, 1000);
			int randomIndex = 0;

			if (randomSpriteIndex <= 600)
			{
				randomIndex = 0;
				prefabsImages [randomIndex].sprite = ws [currentCase].blueW [UnityEngine.Random.Range (0, ws [currentCase].blueW.Length)];
				// Overwritten on every item, so after the loop priceForSelling and "price" reflect
				// the 70th item, not the one that stops under the marker.
				priceForSelling = 5;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 600 && randomSpriteIndex <= 800)
			{
				randomIndex = 1;
				prefabsImages [randomIndex].sprite = ws [currentCase].purpleW [UnityEngine.Random.Range (0, ws [currentCase].purpleW.Length)];
				priceForSelling = 12;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 800 && randomSpriteIndex <= 900)
			{
				randomIndex = 2;
				prefabsImages [randomIndex].sprite = ws [currentCase].pinkW [UnityEngine.Random.Range (0, ws [currentCase].pinkW.Length)];
				priceForSelling = 25;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 900 && randomSpriteIndex <= 980)
			{
				randomIndex = 3;
				prefabsImages [randomIndex].sprite = ws [currentCase].redW [UnityEngine.Random.Range (0, ws [currentCase].redW.Length)];
				priceForSelling = 40;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 980)
			{
				randomIndex = 4;
				prefabsImages[randomIndex].sprite = ws [currentCase].knifeW [UnityEngine.Random.Range (0, ws [currentCase].knifeW.Length)];
				priceForSelling = 60;
				PlayerPrefs.SetInt ("price", priceForSelling);
			}
			GameObject c =GameObject.Instantiate (prefabs [randomIndex], new Vector2 (0, 0), Quaternion.identity);
			c.transform.SetParent(sp.transform);
			c.transform.localScale = new Vector2 (1, 1);
			c.name = c.name + count.ToString();
		}
	}
	void simulateCases2()
	{
		// Ad case bands: blue 0..300 (301 in 1000), purple 301..400, pink 401..500, red 501..800,
		// knife 801..999.
		for (int count = 0; count < 70; count++) 
		{
			int randomSpriteIndex = UnityEngine.Random.Range (0, 1000);
			int randomIndex = 0;

			if (randomSpriteIndex <= 300)
			{
				randomIndex = 0;
				prefabsImages [randomIndex].sprite = ws [currentCase].blueW [UnityEngine.Random.Range (0, ws [currentCase].blueW.Length)];
				priceForSelling = 5;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 300 && randomSpriteIndex <= 400)
			{
				randomIndex = 1;
				prefabsImages [randomIndex].sprite = ws [currentCase].purpleW [UnityEngine.Random.Range (0, ws [currentCase].purpleW.Length)];
				priceForSelling = 12;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 400 && randomSpriteIndex <= 500)
			{
				randomIndex = 2;
				prefabsImages [randomIndex].sprite = ws [currentCase].pinkW [UnityEngine.Random.Range (0, ws [currentCase].pinkW.Length)];
				priceForSelling = 25;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 500 && randomSpriteIndex <= 800)
			{
				randomIndex = 3;
				prefabsImages [randomIndex].sprite = ws [currentCase].redW [UnityEngine.Random.Range (0, ws [currentCase].redW.Length)];
				priceForSelling = 40;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 800)
			{
				randomIndex = 4;
				prefabsImages[randomIndex].sprite = ws [currentCase].knifeW [UnityEngine.Random.Range (0, ws [currentCase].knifeW.Length)];
				priceForSelling = 60;
				PlayerPrefs.SetInt ("price", priceForSelling);
			}
			GameObject c =GameObject.Instantiate (prefabs [randomIndex], new Vector2 (0, 0), Quaternion.identity);
			c.transform.SetParent(sp.transform);
			c.transform.localScale = new Vector2 (1, 1);
			c.name = c.name + count.ToString();
		}
	}
	void simulateCases3()
	{
		// Bands: blue 0..400 (401 in 1000), purple 401..700, pink 701..850, red 851..950, knife
		// 951..999.
		for (int count = 0; count < 70; count++) 
		{
			int randomSpriteIndex = UnityEngine.Random.Range (0, 1000);
			int randomIndex = 0;

			if (randomSpriteIndex <= 400)
			{
				randomIndex = 0;
				prefabsImages [randomIndex].sprite = ws [currentCase].blueW [UnityEngine.Random.Range (0, ws [currentCase].blueW.Length)];
				priceForSelling = 5;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 400 && randomSpriteIndex <= 700)
			{
				randomIndex = 1;
				prefabsImages [randomIndex].sprite = ws [currentCase].purpleW [UnityEngine.Random.Range (0, ws [currentCase].purpleW.Length)];
				priceForSelling = 12;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 700 && randomSpriteIndex <= 850)
			{
				randomIndex = 2;
				prefabsImages [randomIndex].sprite = ws [currentCase].pinkW [UnityEngine.Random.Range (0, ws [currentCase].pinkW.Length)];
				priceForSelling = 25;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 850 && randomSpriteIndex <= 950)
			{
				randomIndex = 3;
				prefabsImages [randomIndex].sprite = ws [currentCase].redW [UnityEngine.Random.Range (0, ws [currentCase].redW.Length)];
				priceForSelling = 40;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 950)
			{
				randomIndex = 4;
				prefabsImages[randomIndex].sprite = ws [currentCase].knifeW [UnityEngine.Random.Range (0, ws [currentCase].knifeW.Length)];
				priceForSelling = 60;
				PlayerPrefs.SetInt ("price", priceForSelling);
			}
			GameObject c =GameObject.Instantiate (prefabs [randomIndex], new Vector2 (0, 0), Quaternion.identity);
			c.transform.SetParent(sp.transform);
			c.transform.localScale = new Vector2 (1, 1);
			c.name = c.name + count.ToString();
		}
	}
	void simulateCases4()
	{
		// Bands: blue 0..200 (201 in 1000), purple 201..300, pink 301..550, red 551..850, knife
		// 851..999.
		for (int count = 0; count < 70; count++) 
		{
			int randomSpriteIndex = UnityEngine.Random.Range (0, 1000);
			int randomIndex = 0;

			if (randomSpriteIndex <= 200)
			{
				randomIndex = 0;
				prefabsImages [randomIndex].sprite = ws [currentCase].blueW [UnityEngine.Random.Range (0, ws [currentCase].blueW.Length)];
				priceForSelling = 5;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 200 && randomSpriteIndex <= 300)
			{
				randomIndex = 1;
				prefabsImages [randomIndex].sprite = ws [currentCase].purpleW [UnityEngine.Random.Range (0, ws [currentCase].purpleW.Length)];
				priceForSelling = 12;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 300 && randomSpriteIndex <= 550)
			{
				randomIndex = 2;
				prefabsImages [randomIndex].sprite = ws [currentCase].pinkW [UnityEngine.Random.Range (0, ws [currentCase].pinkW.Length)];
				priceForSelling = 25;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 550 && randomSpriteIndex <= 850)
			{
				randomIndex = 3;
				prefabsImages [randomIndex].sprite = ws [currentCase].redW [UnityEngine.Random.Range (0, ws [currentCase].redW.Length)];
				priceForSelling = 40;
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 850)
			{
				priceForSelling = 60;
				randomIndex = 4;
				prefabsImages[randomIndex].sprite = ws [currentCase].knifeW [UnityEngine.Random.Range (0, ws [currentCase].knifeW.Length)];
				PlayerPrefs.SetInt ("price", priceForSelling);
			}
			GameObject c =GameObject.Instantiate (prefabs [randomIndex], new Vector2 (0, 0), Quaternion.identity);
			c.transform.SetParent(sp.transform);
			c.transform.localScale = new Vector2 (1, 1);
			c.name = c.name + count.ToString();
		}
	}
	void simulateCases5()
	{
		// Gem case skips blue and purple: pink 0..300 (301 in 1000), red 301..800, knife 801..999.
		for (int count = 0; count < 70; count++) 
		{
			int randomSpriteIndex = UnityEngine.Random.Range (0, 1000);
			int randomIndex = 0;
			if (randomSpriteIndex <= 300)
			{
				priceForSelling = 25;
				randomIndex = 2;
				prefabsImages[randomIndex].sprite = ws [currentCase].pinkW [UnityEngine.Random.Range (0, ws [currentCase].pinkW.Length)];
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 300 && randomSpriteIndex <= 800)
			{
				priceForSelling = 40;
				randomIndex = 3;
				prefabsImages [randomIndex].sprite = ws [currentCase].redW [UnityEngine.Random.Range (0, ws [currentCase].redW.Length)];
				PlayerPrefs.SetInt ("price", priceForSelling);
			} 
			else if (randomSpriteIndex > 800)
			{
				priceForSelling = 60;
				randomIndex = 4;
				prefabsImages[randomIndex].sprite = ws [currentCase].knifeW [UnityEngine.Random.Range (0, ws [currentCase].knifeW.Length)];
				PlayerPrefs.SetInt ("price", priceForSelling);
			}
			GameObject c =GameObject.Instantiate (prefabs [randomIndex], new Vector2 (0, 0), Quaternion.identity);
			c.transform.SetParent(sp.transform);
			c.transform.localScale = new Vector2 (1, 1);
			c.name = c.name + count.ToString();
		}
	}
	public void sellBttn()
	{
		// Adds the price text Update wrote for the drop to the money field; Convert.ToInt32 throws
		// if that text is not a number. The drop is not counted into inventory.
		money += Convert.ToInt32 (priceForSell.text);
		moneyText.text = money.ToString ();
		PlayerPrefs.SetInt ("money", money);
		gameObject.SetActive (false);
		restart ();//перезагружает сцену
	}
	/// <summary>
	/// The parameter indexes nameOfSprites and hides the field of the same name. Every one of the
	/// 54 slots whose current sprite matches and has a positive stored count opens the sell panel
	/// with its count and price.
	/// </summary>
	public void sellingFromInventory(int numberOfSpriteInventory)
	{
		for (int i = 0; i < 54; i++)
		{
			if (nameOfSprites [numberOfSpriteInventory] == pic[i].sprite.name)
			{
				if (PlayerPrefs.GetInt (pic [i].sprite.name) > 0) 
				{
					bttnOfSale [i].GetComponent<Button> ().enabled = true;
					sellPanel.SetActive (true);
					forSelling.sprite = pic [i].sprite;
					// Must run before the price text is written, since it sets the static
					// priceOfSelling read two lines down.
					checkPrice (numberOfSpriteInventory);
					numberForInv.text = PlayerPrefs.GetInt (forSelling.sprite.name).ToString ();
					priceForsellingFromInventory.text = priceOfSelling.ToString ();
				}
			}
		}
	}
	public void SellBttnFromInventory()
	{
		// Relies on sellingFromInventory having filled forSelling, numberForInv and the price text
		// beforehand.
		money += Convert.ToInt32 (priceForsellingFromInventory.text);
		moneyText.text = money.ToString ();
		PlayerPrefs.SetInt ("money", money);
		// The new count comes from the displayed count, not a PlayerPrefs reread: a shown 3 is
		// stored as 2 under the sprite's key, and FillInventory then blacks out the slot once it
		// reaches 0.
		int count = Convert.ToInt32 (numberForInv.text);
		Debug.Log (count);
		count--;
		PlayerPrefs.SetInt (forSelling.sprite.name, count);
		Debug.Log (PlayerPrefs.GetInt (forSelling.sprite.name));
		FillInventory ();
		gameObject.SetActive (false);
	}
	public void checkPrice(int numberOfSpriteInventory)
	{
		
		// Contiguous bands over nameOfSprites indices in two runs of five tiers: 0..8, 9..15,
		// 16..22, 23..29, 30..32 give 5, 12, 25, 40, 60, and 33..39, 40..43, 44..47, 48..50,
		// 51..53 repeat them; e.g. index 45 gives 25. Negative indices give 5, and indices above
		// 53 leave the previous price.
		if (numberOfSpriteInventory <= 8)
		{
			priceOfSelling = 5;
		}
		else if (numberOfSpriteInventory > 8 && numberOfSpriteInventory <= 15) 
		{
			priceOfSelling = 12;
		}
		else if (numberOfSpriteInventory > 15 && numberOfSpriteInventory <= 22) 
		{
			priceOfSelling = 25;
		}
		else if (numberOfSpriteInventory > 22 && numberOfSpriteInventory <= 29) 
		{
			priceOfSelling = 40;
		}
		else if (numberOfSpriteInventory > 29 && numberOfSpriteInventory <= 32)
		{
			priceOfSelling = 60;
		}
		else if (numberOfSpriteInventory > 32 && numberOfSpriteInventory <= 39)
		{
			priceOfSelling = 5;
		}
		else if (numberOfSpriteInventory > 39 && numberOfSpriteInventory <= 43) 
		{
			priceOfSelling = 12;
		}
		else if (numberOfSpriteInventory > 43 && numberOfSpriteInventory <= 47) 
		{
			priceOfSelling = 25;
		}
		else if (numberOfSpriteInventory > 47 && numberOfSpriteInventory <= 50) 
		{
			priceOfSelling = 40;
		}
		else if (numberOfSpriteInventory > 50 && numberOfSpriteInventory <= 53)
		{
			priceOfSelling = 60;
		}
	}
	public void canselBttn()
	{
		gameObject.SetActive (false);
		// Keeps the drop: the count key is the drop sprite's name, the same name FillInventory
		// reads through nameOfSprites; a new key starts at 1.
		if (PlayerPrefs.HasKey (finalDrop.sprite.name)) 
		{
			int count = PlayerPrefs.GetInt (finalDrop.sprite.name);
			count++;
			PlayerPrefs.SetInt (finalDrop.sprite.name, count);
		} 
		else 
		{
			PlayerPrefs.SetInt (finalDrop.sprite.name, 1);
		}
		restart ();
	}
	public void restart()   //Метод перезагрузки сцены
	{
		// FillInventory still runs on this instance after LoadScene is requested, since the scene
		// switch is not immediate.
		SceneManager.LoadScene (Application.loadedLevel);
		FillInventory();
	}	
}
