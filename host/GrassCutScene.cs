// The GrassCut scene as Unity's editor would hold it: every object and inspector field that the
// scripts reach, wired by hand. No art: placeholders only.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is the builder that SceneHost.Load runs with Awake, OnEnable and OnDisable held back.
/// Every field set after AddComponent below is therefore in place before any script wakes. Load
/// then wakes the objects that end up active.
/// </summary>
public static class GrassCutScene
{
	/// <summary>
	/// Each name becomes one Sound with a placeholder clip of the same name, at volume and pitch 1;
	/// only "bg" loops.
	/// </summary>
	public static readonly string[] SoundNames = { "bg", "Click", "MoverStart", "MoverStop", "FuelIndicator", "StoneHit", "Drop", "Coin", "boost", "FuelPick" };

	// Objects that the screen lists when they are active.
	public static readonly HashSet<string> Shown = new HashSet<string>();

	public static void Build()
	{
		GameObject managers = Make("Managers");
		GameManager gm = managers.AddComponent<GameManager>();
		gm.Speed = 5f;
		gm.FuelPower = 20f;
		managers.AddComponent<DailyRewardController>();
		// The sounds array is assigned after AddComponent, yet it is there when AudioManager.Awake
		// gives each Sound its AudioSource, because that Awake is sent only after Build returns.
		managers.AddComponent<AudioManager>().sounds = SoundNames.Select(n => new Sound { SoundName = n, clip = new AudioClip { name = n }, volume = 1f, pitch = 1f, loop = n == "bg" }).ToArray();
		managers.AddComponent<nameGenerator>().firstnames = new List<string>();
		Make("Admob").AddComponent<GoogleMobileAdsDemoScript>();
		Make("Finish").tag = "Finish";

		Transform canvas = Make("Canvas").transform;
		gm.Home = Panel("Home", canvas, true);
		Wire(gm, gm.Home.transform, "TotalCoin_text");
		Make("RemoveAd", gm.Home.transform).AddComponent<Button>();

		gm.Gameplay = Panel("Gameplay", canvas, false);
		Transform hud = gm.Gameplay.transform;
		// Wire puts each text under its own group object, so the group's activity decides whether
		// the text is active in the hierarchy.
		Wire(gm, Make("DistanceGroup", hud).transform, "Distance_Text");
		Wire(gm, Make("CoinGroup", hud).transform, "Coin_text");
		Wire(gm, hud, "FuelBar", "go_time_text", "boosttime_text", "OutFueltext");
		gm.Tutorial = Panel("Tutorial", hud, false);
		// The steering slider runs from -2 to 2 and starts at 0. The listener hands each clamped
		// value to PenController.SliderValueChanged, and setting the value the slider already
		// holds sends nothing.
		Slider steer = Make("Steer", hud).AddComponent<Slider>();
		steer.minValue = -2f;
		steer.maxValue = 2f;
		PenController pen = steer.gameObject.AddComponent<PenController>();
		steer.onValueChanged.AddListener(pen.SliderValueChanged);
		gm.ContinueBtn = Panel("ContinueBtn", hud, false);
		Wire(gm, gm.ContinueBtn.transform, "Cont_timetext", "timeloading");

		gm.GameOver = Panel("GameOver", canvas, false);
		// These groups are built inactive, so their texts are left out of the printed screen until
		// something activates the group.
		Wire(gm, Make("OverDistanceGroup", gm.GameOver.transform, false).transform, "OverDistance_Text");
		Wire(gm, Make("OverCoinGroup", gm.GameOver.transform, false).transform, "OverCoin_text");
		Wire(gm, gm.GameOver.transform, "high_Dis_text");

		gm.ChallangePanel = Panel("ChallangePanel", canvas, false);
		Wire(gm, gm.ChallangePanel.transform, "dailyTimeText", "Distance_Bar", "Coin_Bar", "Reach_Bar", "Distance_Challange", "Coin_Challange", "Reach_Challange", "Distance_Reward", "Coin_Reward", "Reach_Reward");

		gm.ShopPanel = Panel("ShopPanel", canvas, false);
		ShopControlScript shop = gm.ShopPanel.AddComponent<ShopControlScript>();
		Wire(shop, gm.ShopPanel.transform, "CoinText", "rewardedvideoError");
		shop.WatchVideoPanel = Panel("WatchVideoPanel", gm.ShopPanel.transform, false);
		shop.Fruitprice = new[] { 0, 100, 200, 300 };
		shop.Moverprice = new[] { 0, 150, 300, 500 };
		shop.FruitBuybtn = Items<Button>("FruitBuybtn", gm.ShopPanel);
		shop.Fruitpricetext = Items<Text>("Fruitpricetext", gm.ShopPanel);
		shop.FruitSelectMark = Items<Image>("FruitSelectMark", gm.ShopPanel);
		shop.FruitName = Items<Text>("FruitName", gm.ShopPanel);
		shop.MoverBuybtn = Items<Button>("MoverBuybtn", gm.ShopPanel);
		shop.Moverpricetext = Items<Text>("Moverpricetext", gm.ShopPanel);
		shop.MoverSelectMark = Items<Image>("MoverSelectMark", gm.ShopPanel);
		shop.MoverName = Items<Text>("MoverName", gm.ShopPanel);
		string[] foods = { "Lawn", "Park", "Meadow", "Golf course" };
		string[] movers = { "Push mower", "Ride-on", "Tractor", "Robot" };
		for (int i = 0; i < 4; i++)
		{
			shop.FruitName[i].text = foods[i];
			shop.MoverName[i].text = movers[i];
		}

		// The rig sits at z 11 and the Player at local z -11 under it, so the Player starts at
		// world (0, 0, 0): 11 + (-11) = 0.
		Transform rig = Make("Pen", null, true, new Vector3(0f, 0f, 11f)).transform;
		pen.Pen = rig;
		gm.Player = Touchable("Player", rig, "Player", new Vector3(0f, 0f, -11f));
		gm.Player.AddComponent<PlayerCollision>();
		Rigidbody body = gm.Player.AddComponent<Rigidbody>();
		body.useGravity = false;
		body.isKinematic = true;
		Transform vehicleBody = Make("Body", gm.Player.transform).transform;
		gm.Mover = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// The four mover bodies start hidden; because Panel made them, Mover0 to Mover3 show
			// on the screen list once one is activated.
			gm.Mover[i] = Panel("Mover" + i, vehicleBody, false);
			Make("FrontTyre", gm.Mover[i].transform).AddComponent<Animator>();
			Make("BackTyre", gm.Mover[i].transform).AddComponent<Animator>();
		}
		// CameraShake is added disabled, so no OnEnable is sent at load and it does not update.
		// Its rest position is captured only when it is first enabled.
		GameObject camera = Make("MainCamera", gm.Player.transform, true, new Vector3(0f, -0.02f, -0.31f));
		camera.tag = "MainCamera";
		camera.AddComponent<CameraShake>().enabled = false;
		Rigidbody cameraBody = camera.AddComponent<Rigidbody>();
		cameraBody.useGravity = false;
		cameraBody.isKinematic = true;
		gm.Camera2 = Make("Camera2");
		gm.DemoPlane = Make("DemoPlane");

		// Prefabs sit under an inactive holder, so they never run.
		Transform prefabs = Make("Prefabs", null, false).transform;
		// Four ground sets of five tile prefabs each, 20 tiles in all.
		gm.ground = new GameManager.Ground[4];
		for (int set = 0; set < 4; set++)
		{
			gm.ground[set] = new GameManager.Ground { ground_type = new GameObject[5] };
			for (int t = 0; t < 5; t++)
			{
				gm.ground[set].ground_type[t] = Tile("Ground" + set + "Tile" + t, prefabs);
			}
		}
		GameObject rock = Make("Rock", prefabs);
		// The enemy-tagged collider is a child of Rock, so the Rock object itself has no collider.
		Touchable("RockCollider", rock.transform, "enemy", default);
		gm.Hurdle = new[] { rock, Touchable("Damage", prefabs, "Damage", default) };
		gm.CoinPrefb = Enumerable.Range(0, 4).Select(i => Touchable("Coin" + i, prefabs, "Coin", default)).ToArray();
		gm.booster = Touchable("Booster", prefabs, "boost", default);
		gm.Fuel = Touchable("FuelCan", prefabs, "Fuel", default);
	}

	// A tile: child 0 carries Next and the spawn points, child 1 Previous, then the two road edges.
	private static GameObject Tile(string name, Transform parent)
	{
		GameObject tile = Make(name, parent);
		// Next sits one unit up with the spawn points as its children; the host's "touch next"
		// finds its collider.
		GameObject trigger = Touchable("Next", tile.transform, "Untagged", new Vector3(0f, 1f, 0f));
		Next next = trigger.AddComponent<Next>();
		// Two Point children start at z -2, three CoinPoint at z 0 and three FuelPoint at z 2.
		next.Points = Points("Point", trigger.transform, 2, -2f);
		next.CoinPoint = Points("CoinPoint", trigger.transform, 3, 0f);
		next.FuelPoint = Points("FuelPoint", trigger.transform, 3, 2f);
		Touchable("Previous", tile.transform, "Untagged", new Vector3(0f, 0f, -5f)).AddComponent<Previous>();
		// The road edges, tagged SideCol, sit 2.5 units either side of the tile's centre.
		Touchable("SideL", tile.transform, "SideCol", new Vector3(-2.5f, 0f, 0f));
		Touchable("SideR", tile.transform, "SideCol", new Vector3(2.5f, 0f, 0f));
		return tile;
	}

	/// <summary>
	/// Point i sits at local (i - 1, -1, z + i); for count 3 and z 0 that gives (-1, -1, 0), (0,
	/// -1, 1) and (1, -1, 2).
	/// </summary>
	private static Transform[] Points(string name, Transform parent, int count, float z)
	{
		return Enumerable.Range(0, count).Select(i => Make(name + i, parent, true, new Vector3(i - 1f, -1f, z + i)).transform).ToArray();
	}

	/// <summary>
	/// Parenting comes before the position so that localPosition is relative to the parent, and
	/// activity is set last. Inside Build, SetActive(false) sends no OnDisable.
	/// </summary>
	private static GameObject Make(string name, Transform parent = null, bool active = true, Vector3 at = default)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.localPosition = at;
		g.SetActive(active);
		return g;
	}

	private static GameObject Panel(string name, Transform parent, bool active)
	{
		// Recording the name lets the host's screen print it while the object is active; the set
		// keeps one entry per name.
		Shown.Add(name);
		return Make(name, parent, active);
	}

	private static GameObject Touchable(string name, Transform parent, string tag, Vector3 at)
	{
		GameObject g = Make(name, parent, true, at);
		g.tag = tag;
		// A bare Collider is enough for the host's Touch, which looks up a Collider on the found
		// object and sends OnTriggerEnter with it.
		g.AddComponent<Collider>();
		return g;
	}

	// Gives each named field of the target a child object of that name carrying the field's component.
	private static void Wire(object target, Transform parent, params string[] fields)
	{
		foreach (string field in fields)
		{
			// GetField finds public instance fields only. A name that is no such field leaves info
			// null, and the SetValue call then throws.
			var info = target.GetType().GetField(field);
			info.SetValue(target, Make(field, parent).AddComponent(info.FieldType));
		}
	}

	private static T[] Items<T>(string name, GameObject parent) where T : Component, new()
	{
		// Only the Image lists, the select marks, go into Shown as name0 to name3, so an active
		// mark appears on the screen's list.
		if (typeof(T) == typeof(Image))
		{
			Shown.UnionWith(Enumerable.Range(0, 4).Select(i => name + i));
		}
		// Always four items, name0 to name3, matching the four-entry price arrays and the loop
		// that names them.
		return Enumerable.Range(0, 4).Select(i => Make(name + i, parent.transform).AddComponent<T>()).ToArray();
	}
}
