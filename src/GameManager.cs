/*
 * Runs one scene of the game: it seeds saved progress, builds the first ground segment and, in
 * endless mode, starts the run after a three-second countdown, then moves the Player's rig and
 * counts distance each frame. Ground segments call SpawnHurdle as they are reached, filling each
 * new one with hurdles, coins and fuel. When Check_Cont is set, Update gives five seconds for a
 * rewarded-ad continue. A finished Chartboost or Unity Ads video restores the run, while timeout
 * or Skip ends it, banks coins and updates best distance and daily counters. Static flags carry
 * the chosen mode across scene reloads.
 */
using System;
using ChartboostSDK;
using GoogleMobileAds;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	[Serializable]
	public class Level
	{
		public float Distance;
	}

	[Serializable]
	public class Ground
	{
		/// <summary>
		/// One set of ground segment prefabs, picked by the saved "Item1" value. Element 0 is the
		/// first segment built in Start, and Next draws later ones from indices 1 to 4, so each set
		/// needs at least five prefabs.
		/// </summary>
		public GameObject[] ground_type;
	}

	/// <summary>
	/// Set by the first Awake while it is null. Unity's null check treats a destroyed manager as
	/// null, so the manager in a reloaded scene takes the slot.
	/// </summary>
	public static GameManager Instance;

	/// <summary>
	/// Static, so it keeps its value when the scene is reloaded. wait_Start sets it, and Update
	/// moves the rig only while start is true and over is false.
	/// </summary>
	public static bool start;

	public static bool over;

	public static bool check_Complete;

	/// <summary>
	/// Seconds left to take a continue once Check_Cont is set. It is reset to 5 in Start and after
	/// a finished continue video.
	/// </summary>
	private float Cont_Counter = 5f;

	/// <summary>
	/// Pre-run countdown shown in go_time_text. It matches the 3 s delay in wait_Start, so the
	/// number reaches zero as the run begins.
	/// </summary>
	private float go_time = 3f;

	public bool IsLoadlevel;

	public bool deletePrefs;

	/// <summary>
	/// Survives scene reloads: Start enters the endless run directly when it is set, which is how
	/// Restart brings the player straight back into a run. The Home button clears it.
	/// </summary>
	public static bool Flag_Endless;

	public static bool Flag_level;

	public int LoadLevelNumber;

	[Header("[UI]")]
	public GameObject Home;

	public GameObject Gameplay;

	public GameObject ContinueBtn;

	public GameObject GameOver;

	public GameObject ChallangePanel;

	public GameObject ShopPanel;

	public Text Distance_Text;

	public Text Coin_text;

	public Text TotalCoin_text;

	public Text OverDistance_Text;

	public Text OverCoin_text;

	public Text go_time_text;

	public Text Pos_OnComp_text;

	public Text level_text;

	public Text playerPos_text;

	public Text high_Dis_text;

	public Text boosttime_text;

	public Text Cont_timetext;

	public Text OutFueltext;

	[HideInInspector]
	public bool Check_Cont;

	public Image timeloading;

	/// <summary>
	/// Seconds elapsed in the continue countdown. Divided by 5 it gives the timeloading fill, so
	/// 2.5 s gives 0.5.
	/// </summary>
	private float loadingFill;

	[Header("[Level]")]
	public GameObject[] Mover;

	public Transform[] Grasspoint;

	public GameObject Camera2;

	public ParticleSystem ConfettiParticle;

	public float Speed;

	public Ground[] ground;

	public GameObject Finish;

	public GameObject Player;

	public GameObject PlayerAnim;

	public GameObject DemoPlane;

	public GameObject booster;

	public GameObject Tutorial;

	public GameObject Fuel;

	public Slider FuelBar;

	public float FuelPower;

	/// <summary>
	/// SpawnHurdle picks indices 0 to 3 here, so at least four prefabs are needed.
	/// </summary>
	public GameObject[] CoinPrefb;

	[Header("[Daily Challange]")]
	public Text dailyTimeText;

	public Slider Distance_Bar;

	public Slider Coin_Bar;

	public Slider Reach_Bar;

	public Text Distance_Challange;

	public Text Coin_Challange;

	public Text Reach_Challange;

	public Text Distance_Reward;

	public Text Coin_Reward;

	public Text Reach_Reward;

	public int[] Daily_Distance;

	public int[] Daily_Coins;

	public int[] Daily_ReachPoint;

	public int[] Reward;

	[HideInInspector]
	public int D_Dis_Count;

	[HideInInspector]
	public int D_Coins_Count;

	[HideInInspector]
	public int D_ReachPoint_Count;

	[Header("[Hurdle]")]
	public GameObject[] Hurdle;

	public int[] tempArrayObject;

	[HideInInspector]
	public Slider SliderComponent;

	/// <summary>
	/// The newest ground segment. It is built from prefab 0 in Start and then replaced by each
	/// segment Next creates. SpawnHurdle fills whatever segment it holds at the time of the call.
	/// </summary>
	public GameObject Temp_Grnd;

	[HideInInspector]
	public Next Temp_Grnd_Comp;

	[HideInInspector]
	public float dis;

	[HideInInspector]
	public float lastPoint;

	private bool check_gotime;

	[HideInInspector]
	public bool check_wait_time;

	[HideInInspector]
	public int CoinCounter;

	[HideInInspector]
	public float distanceTravelled;

	/// <summary>
	/// Static, so game-overs are counted across scene reloads. Every third one without remove_ads
	/// shows an interstitial and resets it to 0.
	/// </summary>
	public static int Adcounter;

	/// <summary>
	/// Incremented once per filled segment. A booster is added only on the call that brings it to
	/// exactly 3, so a scene gets one booster.
	/// </summary>
	[HideInInspector]
	public int boost_counter;

	[HideInInspector]
	public float wait_time = 3f;

	/// <summary>
	/// Writes a default of 0 only for missing keys, so existing progress is kept. Each daily
	/// challenge's target, count and reward keys are created together, depending on whether the
	/// target key exists.
	/// </summary>
	private void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		if (!PlayerPrefs.HasKey("remove_ads"))
		{
			PlayerPrefs.SetInt("remove_ads", 0);
		}
		if (!PlayerPrefs.HasKey("Levels"))
		{
			PlayerPrefs.SetInt("Levels", 0);
		}
		if (!PlayerPrefs.HasKey("HighDis"))
		{
			PlayerPrefs.SetInt("HighDis", 0);
		}
		if (!PlayerPrefs.HasKey("Daily_Distance"))
		{
			PlayerPrefs.SetInt("Daily_Distance", 0);
			PlayerPrefs.SetInt("Daily_Distance_count", 0);
			PlayerPrefs.SetInt("Daily_Distance_Reward", 0);
		}
		if (!PlayerPrefs.HasKey("Daily_Coins"))
		{
			PlayerPrefs.SetInt("Daily_Coins", 0);
			PlayerPrefs.SetInt("Daily_Coins_count", 0);
			PlayerPrefs.SetInt("Daily_Coins_Reward", 0);
		}
		if (!PlayerPrefs.HasKey("Daily_ReachPoint"))
		{
			PlayerPrefs.SetInt("Daily_ReachPoint", 0);
			PlayerPrefs.SetInt("Daily_ReachPoint_count", 0);
			PlayerPrefs.SetInt("Daily_ReachPoint_Reward", 0);
		}
	}

	private void OnEnable()
	{
		Chartboost.didCompleteRewardedVideo += Chartboost_didCompleteRewardedVideo;
	}

	/// <summary>
	/// Chartboost completion callback, added in OnEnable and removed in OnDisable so it stays tied
	/// to the live manager. It undoes the crash: fuel refilled to FuelPower, camera back as a
	/// kinematic body at its fixed offset, HUD restored.
	/// </summary>
	private void Chartboost_didCompleteRewardedVideo(CBLocation arg1, int arg2)
	{
		// The shop's coin video raises the same event, so this acts only while a continue is
		// pending. Clearing Check_Cont first stops the Update countdown from reaching zero and
		// ending the run while the player is being restored.
		if (!Check_Cont)
		{
			return;
		}
		Check_Cont = false;
		// A later crash in this scene counts down the full 5 s again from an empty fill.
		Cont_Counter = 5f;
		loadingFill = 0f;
		AudioManager.instance.play("MoverStart");
		PlayerCollision.instance.fueltime = FuelPower;
		PlayerCollision.instance.checkFuel = true;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraShake>().enabled = false;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().useGravity = false;
		GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().isKinematic = true;
		GameObject.FindGameObjectWithTag("MainCamera").transform.localPosition = new Vector3(0f, -0.02f, -0.31f);
		Player.GetComponent<Rigidbody>().isKinematic = true;
		Player.GetComponent<Rigidbody>().useGravity = false;
		if (GameObject.Find("FrontTyre").activeInHierarchy)
		{
			GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = true;
		}
		if (GameObject.Find("BackTyre").activeInHierarchy)
		{
			GameObject.Find("BackTyre").GetComponent<Animator>().enabled = true;
		}
		OutFueltext.text = string.Empty;
		ContinueBtn.SetActive(false);
		Distance_Text.transform.parent.gameObject.SetActive(true);
		FuelBar.gameObject.SetActive(true);
		Coin_text.transform.parent.gameObject.SetActive(true);
		// Clearing over lets Update move the rig and count distance again from the next frame.
		over = false;
		// This is a local position inside the moving rig, so the Player returns to a fixed spot
		// relative to the rig rather than to where it crashed.
		Player.transform.localPosition = new Vector3(0f, 0f, -11f);
	}

	private void OnDisable()
	{
		Chartboost.didCompleteRewardedVideo -= Chartboost_didCompleteRewardedVideo;
	}

	/// <summary>
	/// Runs after Awake, so the defaults exist unless deletePrefs then erases them.
	/// PlayerPrefs.GetInt returns 0 for any erased key.
	/// </summary>
	private void Start()
	{
		Cont_Counter = 5f;
		Application.targetFrameRate = 300;
		if (AudioManager.instance)
		{
			AudioManager.instance.play("bg");
		}
		if (deletePrefs)
		{
			PlayerPrefs.DeleteAll();
		}
		if (PlayerPrefs.GetInt("remove_ads") == 1)
		{
			GameObject.Find("RemoveAd").SetActive(false);
		}
		// The first segment comes from element 0 of the set chosen by "Item1". It stays hidden
		// unless the endless branch below shows it.
		Temp_Grnd = Instantiate(ground[PlayerPrefs.GetInt("Item1")].ground_type[0]);
		Temp_Grnd.SetActive(false);
		check_Complete = false;
		// The same steps as the Endless button, taken at once when the scene is reloaded with the
		// mode still set.
		if (Flag_Endless)
		{
			// Endless mode has no finish line, so the tagged Finish object is removed.
			Destroy(GameObject.FindGameObjectWithTag("Finish"));
			// The saved "Item2" value picks which Mover is shown.
			Instance.Mover[PlayerPrefs.GetInt("Item2")].SetActive(true);
			check_gotime = true;
			StartCoroutine(wait_Start());
			DemoPlane.SetActive(false);
			Temp_Grnd.SetActive(true);
			SpawnHurdle();
			Home.SetActive(false);
			Gameplay.SetActive(true);
			Coin_text.gameObject.SetActive(true);
			if (GameObject.FindGameObjectWithTag("Player").activeInHierarchy)
			{
				Player = GameObject.FindGameObjectWithTag("Player");
			}
			if (GameObject.Find("FrontTyre").activeInHierarchy)
			{
				GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = false;
			}
			if (GameObject.Find("BackTyre").activeInHierarchy)
			{
				GameObject.Find("BackTyre").GetComponent<Animator>().enabled = false;
			}
		}
		TotalCoin_text.text = PlayerPrefs.GetInt("Coin").ToString();
		// Targets and progress are read from PlayerPrefs on each scene load, so the panel shows
		// totals built up over earlier runs.
		Distance_Challange.text = "Cover " + PlayerPrefs.GetInt("Daily_Distance") + " m";
		Coin_Challange.text = "Collect " + PlayerPrefs.GetInt("Daily_Coins") + " Coins";
		Reach_Challange.text = "Win " + PlayerPrefs.GetInt("Daily_ReachPoint") + " Races";
		Distance_Bar.maxValue = PlayerPrefs.GetInt("Daily_Distance");
		Coin_Bar.maxValue = PlayerPrefs.GetInt("Daily_Coins");
		Reach_Bar.maxValue = PlayerPrefs.GetInt("Daily_ReachPoint");
		Distance_Bar.value = PlayerPrefs.GetInt("Daily_Distance_count");
		Coin_Bar.value = PlayerPrefs.GetInt("Daily_Coins_count");
		Reach_Bar.value = PlayerPrefs.GetInt("Daily_ReachPoint_count");
		Distance_Reward.text = PlayerPrefs.GetInt("Daily_Distance_Reward").ToString();
		Coin_Reward.text = PlayerPrefs.GetInt("Daily_Coins_Reward").ToString();
		Reach_Reward.text = PlayerPrefs.GetInt("Daily_ReachPoint_Reward").ToString();
		// A rewarded video is cached up front so the Continue button can use Chartboost first.
		Chartboost.cacheRewardedVideo(CBLocation.Default);
		if (PlayerPrefs.GetInt("remove_ads") == 0)
		{
			GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
		}
		// The interstitial is requested at once and the banner two seconds later in ad_wait, both
		// only when remove_ads is 0.
		StartCoroutine(ad_wait());
	}

	private System.Collections.IEnumerator ad_wait()
	{
		yield return new WaitForSeconds(2f);
		if (PlayerPrefs.GetInt("remove_ads") == 0)
		{
			GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestBanner();
		}
	}

	/// <summary>
	/// Does nothing outside endless mode. It reads spawn points from the Next component on the
	/// segment's first child and parents every spawned object to the segment, so they belong to it.
	/// </summary>
	public void SpawnHurdle()
	{
		if (Flag_Endless)
		{
			Temp_Grnd_Comp = Temp_Grnd.transform.GetChild(0).GetComponent<Next>();
			for (int i = 0; i <= Temp_Grnd_Comp.Points.Length - 1; i++)
			{
				// One random hurdle per point. Integer Random.Range excludes its upper bound, so
				// any index of Hurdle can be picked.
				Instantiate(Hurdle[UnityEngine.Random.Range(0, Hurdle.Length)], Temp_Grnd_Comp.Points[i].position, Temp_Grnd_Comp.Points[i].rotation).transform.SetParent(Instance.Temp_Grnd.transform);
			}
			for (int j = 0; j <= Temp_Grnd_Comp.CoinPoint.Length - 1; j++)
			{
				Instantiate(CoinPrefb[UnityEngine.Random.Range(0, 4)], Temp_Grnd_Comp.CoinPoint[j].position, Temp_Grnd_Comp.CoinPoint[j].rotation).transform.SetParent(Instance.Temp_Grnd.transform);
			}
			boost_counter++;
			if (boost_counter == 3)
			{
				Instantiate(booster, Temp_Grnd.transform.GetChild(0).position + new Vector3(0f, 0.7f, 2f), transform.localRotation).transform.SetParent(Instance.Temp_Grnd.transform);
			}
			// One fuel pickup per segment, using FuelPoint indices 0 to 2, so each segment needs
			// at least three fuel points.
			Instantiate(Fuel, Temp_Grnd_Comp.FuelPoint[UnityEngine.Random.Range(0, 3)].position, Temp_Grnd_Comp.FuelPoint[UnityEngine.Random.Range(0, 3)].rotation).transform.SetParent(Instance.Temp_Grnd.transform);
		}
	}

	private void Update()
	{
		// When the reward time has come, the timer is reset. Otherwise the time left is shown, but
		// only while the challenge panel is open; for example, 1 h 5 min 9 s reads 01:05:09.
		if (DailyRewardController.Instance.CanRewardNow())
		{
			DailyRewardController.Instance.ResetNextRewardTime();
		}
		else
		{
			TimeSpan timeUntilReward = DailyRewardController.Instance.TimeUntilReward;
			if (ChallangePanel.activeInHierarchy)
			{
				dailyTimeText.text = $"Next Mission IN {timeUntilReward.Hours:00}:{timeUntilReward.Minutes:00}:{timeUntilReward.Seconds:00}";
			}
		}
		if (check_gotime)
		{
			go_time -= Time.deltaTime;
			// Shows the rounded value: 2.6 s left shows 3 and 2.4 s shows 2.
			go_time_text.text = Mathf.RoundToInt(go_time).ToString();
			Tutorial.SetActive(true);
			if (go_time <= 0f)
			{
				check_gotime = false;
				Tutorial.SetActive(false);
				go_time_text.text = string.Empty;
			}
		}
		// The rig that carries the Player moves forward while the run is on, and the distance with it.
		if (start && !over)
		{
			Player.transform.parent.position += new Vector3(0f, 0f, Speed * Time.deltaTime);
			// Distance uses the same Speed * deltaTime step as the rig, so it equals how far the
			// rig has moved along z during the run.
			distanceTravelled += Speed * Time.deltaTime;
			Distance_Text.text = Mathf.RoundToInt(distanceTravelled) + "m";
		}
		// For example, 2.6 s in, Cont_Counter is 2.4 and shows 2, while loadingFill is 2.6 and the
		// fill is 0.52.
		if (Check_Cont)
		{
			Cont_Counter -= Time.deltaTime;
			loadingFill += Time.deltaTime;
			Cont_timetext.text = Mathf.RoundToInt(Cont_Counter).ToString();
			// The fill stops updating once loadingFill passes 5, so fillAmount never goes above 1.
			if (loadingFill <= 5f)
			{
				timeloading.fillAmount = loadingFill / 5f;
			}
			if (Cont_Counter > 0f)
			{
				// Until the counter reaches zero, the rest of Update is skipped. The code below
				// runs once because it clears Check_Cont.
				return;
			}
			Check_Cont = false;
			Cont_timetext.text = string.Empty;
			Coin_text.transform.parent.gameObject.SetActive(false);
			Gameplay.SetActive(false);
			GameOver.SetActive(true);
			// The run's coins are added to the saved total once per game-over.
			PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + CoinCounter);
			if (Flag_Endless)
			{
				OverDistance_Text.transform.parent.gameObject.SetActive(true);
				OverCoin_text.transform.parent.gameObject.SetActive(true);
				OverDistance_Text.text = Mathf.RoundToInt(distanceTravelled) + "m";
				OverCoin_text.text = CoinCounter.ToString();
			}
			// A tie with the best distance rewrites the same value. Otherwise the stored best is
			// shown.
			if (Mathf.RoundToInt(distanceTravelled) >= PlayerPrefs.GetInt("HighDis"))
			{
				high_Dis_text.text = Mathf.RoundToInt(distanceTravelled) + "m";
				PlayerPrefs.SetInt("HighDis", Mathf.RoundToInt(distanceTravelled));
			}
			else
			{
				high_Dis_text.text = PlayerPrefs.GetInt("HighDis") + "m";
			}
			// A daily counter is added to only while it is at or under its target (the bar itself
			// stops at the target). The last run can push it past, and after that it no longer grows.
			if (PlayerPrefs.GetInt("Daily_Distance_count") <= Distance_Bar.maxValue)
			{
				PlayerPrefs.SetInt("Daily_Distance_count", PlayerPrefs.GetInt("Daily_Distance_count") + Mathf.RoundToInt(distanceTravelled));
				Distance_Bar.value = PlayerPrefs.GetInt("Daily_Distance_count");
			}
			if (PlayerPrefs.GetInt("Daily_Coins_count") <= Coin_Bar.maxValue)
			{
				PlayerPrefs.SetInt("Daily_Coins_count", PlayerPrefs.GetInt("Daily_Coins_count") + CoinCounter);
				Coin_Bar.value = PlayerPrefs.GetInt("Daily_Coins_count");
			}
			Time.timeScale = 1f;
			// Counted only without remove_ads. The third such game-over shows the interstitial,
			// requests the next one and restarts the count.
			if (PlayerPrefs.GetInt("remove_ads") == 0)
			{
				Adcounter++;
				if (Adcounter == 3)
				{
					GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
					GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
					Adcounter = 0;
				}
			}
		}
	}

	/// <summary>
	/// Dispatches UI buttons by name. Unknown names, LevelMode and Remove_Ad change nothing but
	/// still get the click sound played after the switch.
	/// </summary>
	public void Uihandler(string BtnName)
	{
		switch (BtnName)
		{
		// Clears the run and mode statics before reloading, so Start in the reloaded scene skips
		// the endless branch.
		case "Home":
			start = false;
			Flag_level = false;
			Flag_Endless = false;
			Time.timeScale = 1f;
			Application.LoadLevel("GrassCut");
			break;
		case "Endless":
		{
			Destroy(GameObject.FindGameObjectWithTag("Finish"));
			Flag_Endless = true;
			Instance.Mover[PlayerPrefs.GetInt("Item2")].SetActive(true);
			check_gotime = true;
			// wait_Start begins the run after 3 s, in step with the go_time countdown that
			// check_gotime turns on.
			StartCoroutine(wait_Start());
			if (Flag_Endless)
			{
				DemoPlane.SetActive(false);
				Temp_Grnd.SetActive(true);
				SpawnHurdle();
				Home.SetActive(false);
				Gameplay.SetActive(true);
				Coin_text.gameObject.SetActive(true);
				if (GameObject.FindGameObjectWithTag("Player").activeInHierarchy)
				{
					Player = GameObject.FindGameObjectWithTag("Player");
				}
				if (GameObject.Find("FrontTyre").activeInHierarchy)
				{
					GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = false;
				}
				if (GameObject.Find("BackTyre").activeInHierarchy)
				{
					GameObject.Find("BackTyre").GetComponent<Animator>().enabled = false;
				}
			}
			break;
		}
		case "LevelMode":
			break;
		case "Continue":
			// Tries Chartboost first and re-caches for the next continue, otherwise Unity Ads. If
			// neither has a video ready, nothing is shown and the countdown in Update runs on.
			if (Chartboost.hasRewardedVideo(CBLocation.Default))
			{
				Chartboost.showRewardedVideo(CBLocation.Default);
				Chartboost.cacheRewardedVideo(CBLocation.Default);
			}
			else
			{
				ShowRewardedAd();
			}
			break;
		case "Skip":
			// Ends the run at once with the same steps as the countdown timeout in Update.
			// Clearing Check_Cont at the end stops Update from repeating them and banking the
			// coins twice.
			Coin_text.transform.parent.gameObject.SetActive(false);
			Gameplay.SetActive(false);
			GameOver.SetActive(true);
			PlayerPrefs.SetInt("Coin", PlayerPrefs.GetInt("Coin") + CoinCounter);
			if (Flag_Endless)
			{
				OverDistance_Text.transform.parent.gameObject.SetActive(true);
				OverCoin_text.transform.parent.gameObject.SetActive(true);
				OverDistance_Text.text = Mathf.RoundToInt(distanceTravelled) + "m";
				OverCoin_text.text = CoinCounter.ToString();
			}
			if (Mathf.RoundToInt(distanceTravelled) >= PlayerPrefs.GetInt("HighDis"))
			{
				high_Dis_text.text = Mathf.RoundToInt(distanceTravelled) + "m";
				PlayerPrefs.SetInt("HighDis", Mathf.RoundToInt(distanceTravelled));
			}
			else
			{
				high_Dis_text.text = PlayerPrefs.GetInt("HighDis") + "m";
			}
			if (PlayerPrefs.GetInt("Daily_Distance_count") <= Distance_Bar.maxValue)
			{
				PlayerPrefs.SetInt("Daily_Distance_count", PlayerPrefs.GetInt("Daily_Distance_count") + Mathf.RoundToInt(distanceTravelled));
				Distance_Bar.value = PlayerPrefs.GetInt("Daily_Distance_count");
			}
			if (PlayerPrefs.GetInt("Daily_Coins_count") <= Coin_Bar.maxValue)
			{
				PlayerPrefs.SetInt("Daily_Coins_count", PlayerPrefs.GetInt("Daily_Coins_count") + CoinCounter);
				Coin_Bar.value = PlayerPrefs.GetInt("Daily_Coins_count");
			}
			Time.timeScale = 1f;
			if (PlayerPrefs.GetInt("remove_ads") == 0)
			{
				Adcounter++;
				if (Adcounter == 3)
				{
					GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
					GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
					Adcounter = 0;
				}
			}
			Check_Cont = false;
			Cont_timetext.text = string.Empty;
			break;
		case "Restart":
			// Reloads without clearing Flag_Endless, so Start goes straight into a new endless run
			// if that mode was active.
			Time.timeScale = 1f;
			Application.LoadLevel("GrassCut");
			break;
		case "Shop":
			ShopPanel.SetActive(true);
			Home.SetActive(false);
			ShopControlScript.instance.CoinText.text = PlayerPrefs.GetInt("Coin").ToString();
			break;
		case "Next":
			Time.timeScale = 1f;
			// Unlike game-over, this shows an interstitial every time ads are on, with no
			// Adcounter check.
			if (PlayerPrefs.GetInt("remove_ads") == 0)
			{
				GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().ShowInterstitial();
				GameObject.Find("Admob").GetComponent<GoogleMobileAdsDemoScript>().RequestInterstitial();
			}
			Application.LoadLevel("GrassCut");
			break;
		case "Remove_Ad":
			break;
		case "Challenge":
			ChallangePanel.SetActive(true);
			Home.SetActive(false);
			break;
		case "Back":
			ChallangePanel.SetActive(false);
			Home.SetActive(true);
			break;
		case "BackFromShop":
			Application.LoadLevel("GrassCut");
			break;
		}
		AudioManager.instance.play("Click");
	}

	/// <summary>
	/// Three seconds after the mode starts, this opens the run. start and over let Update move the
	/// rig, fuel checking is switched on, and the tyre animators, off during the countdown, are
	/// turned back on.
	/// </summary>
	private System.Collections.IEnumerator wait_Start()
	{
		yield return new WaitForSeconds(3f);
		start = true;
		over = false;
		PlayerCollision.instance.checkFuel = true;
		AudioManager.instance.play("MoverStart");
		if (GameObject.Find("FrontTyre").activeInHierarchy)
		{
			GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = true;
		}
		if (GameObject.Find("BackTyre").activeInHierarchy)
		{
			GameObject.Find("BackTyre").GetComponent<Animator>().enabled = true;
		}
	}

	/// <summary>
	/// Shows a Unity Ads rewarded video only if one is ready. The result arrives in
	/// HandleShowResult.
	/// </summary>
	public void ShowRewardedAd()
	{
		if (Advertisement.IsReady("rewardedVideo"))
		{
			ShowOptions options = new ShowOptions
			{
				resultCallback = HandleShowResult
			};
			Advertisement.Show("rewardedVideo", options);
		}
	}

	/// <summary>
	/// Only a finished video restores the run, with the same steps as the Chartboost handler.
	/// Skipped or Failed leave Check_Cont set, so Update's countdown ends the run at zero.
	/// </summary>
	public void HandleShowResult(ShowResult result)
	{
		switch (result)
		{
		case ShowResult.Finished:
			Check_Cont = false;
			Cont_Counter = 5f;
			loadingFill = 0f;
			AudioManager.instance.play("MoverStart");
			PlayerCollision.instance.fueltime = FuelPower;
			PlayerCollision.instance.checkFuel = true;
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<CameraShake>().enabled = false;
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().useGravity = false;
			GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Rigidbody>().isKinematic = true;
			GameObject.FindGameObjectWithTag("MainCamera").transform.localPosition = new Vector3(0f, -0.02f, -0.31f);
			Player.GetComponent<Rigidbody>().isKinematic = true;
			Player.GetComponent<Rigidbody>().useGravity = false;
			if (GameObject.Find("FrontTyre").activeInHierarchy)
			{
				GameObject.Find("FrontTyre").GetComponent<Animator>().enabled = true;
			}
			if (GameObject.Find("BackTyre").activeInHierarchy)
			{
				GameObject.Find("BackTyre").GetComponent<Animator>().enabled = true;
			}
			OutFueltext.text = string.Empty;
			ContinueBtn.SetActive(false);
			Distance_Text.transform.parent.gameObject.SetActive(true);
			FuelBar.gameObject.SetActive(true);
			Coin_text.transform.parent.gameObject.SetActive(true);
			over = false;
			Player.transform.localPosition = new Vector3(0f, 0f, -11f);
			break;
		case ShowResult.Skipped:
			break;
		case ShowResult.Failed:
			break;
		}
	}
}
