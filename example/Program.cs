// The start: builds the menu and the level in code, as Unity would load their scenes, and runs
// them frame by frame. Arguments: the device tilt x and y (level flight, 0 -0.6, by default).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// References BuildLevel hands back, so Main and the tests need not search the scene for them.
/// </summary>
public class Level
{
	public awakeinst manager;
	public airPlaneController plane;
	public RingSpawner spawner;
	public SmoothFollowCSharp cam;
	public LoadingManager loader;
	public GameObject water;
}

public static class Program
{
	public static void Main(string[] args)
	{
		var button = BuildMenu();
		// Clicking starts the reward flow, then the loop steps half a second (30 frames) at a time
		// until EndLoading clears the loading flag; if nothing ever calls it, the loop never ends.
		button.OnClick();
		while (button.loading) Run(0.5f);
		System.Console.WriteLine("Reward paid: money " + Object.FindObjectOfType<menuController>().money);

		// Destroys the menu so FindObjectOfType no longer finds it; PlayerPrefs is static and
		// kept, so saved money carries into the level.
		Host.Clear();
		// Only exactly two arguments are read, in invariant culture so a dot is the decimal mark
		// under any locale; any other count gives the default.
		Input.acceleration = args.Length == 2
			? new Vector3(float.Parse(args[0], CultureInfo.InvariantCulture), float.Parse(args[1], CultureInfo.InvariantCulture), 0)
			: new Vector3(0, -0.6f, 0);
		var level = BuildLevel();
		var m = level.manager;
		// At most 1800 frames of 1/60 s, which is 30 simulated seconds, ending early once the end
		// panel is shown.
		for (int frame = 0; frame < 30 * 60 && !m.endPanel.activeSelf; frame++)
		{
			Host.Frame(1 / 60f);
			if (frame % 60 == 0)
				System.Console.WriteLine($"{frame / 60,2}s {(level.loader.panelLoading.activeSelf ? level.loader.txtLoading.text : "loaded"),-10} money {m.money}  rings {m.numringspassed}/{m.maxnumrings}  wings {m.hpleftwing:F0}/{m.hprightwing:F0}  plane at {level.plane.transform.position}");
		}
		if (m.endPanel.activeSelf) System.Console.WriteLine(m.endPanel.GetComponentInChildren<Text>().text);
	}

	public static void Run(float seconds)
	{
		// Runs frames while i < seconds × 60, so 0.5 gives 30 frames and a count that is not whole
		// rounds up.
		for (int i = 0; i < seconds * 60; i++) Host.Frame(1 / 60f);
	}

	public static GBNHZbtnReward BuildMenu()
	{
		Obj("Menu").AddComponent<menuController>();
		var button = Obj("RewardButton").AddComponent<GBNHZbtnReward>();
		// Built inactive as a template, so its scripts neither wake nor start; OnClick's
		// Instantiate makes the active copy that runs.
		button.reward = Obj("Reward", null, false).AddComponent<GBNHZshowReward>();
		return button;
	}

	// RingSpawner comes before awakeinst, whose Start takes its rings.
	public static Level BuildLevel()
	{
		var level = new Level();
		var ui = Obj("Canvas").transform;
		// Inactive template given to the spawner as mesh; FindObjectsOfType skips inactive
		// objects, so its own trigger box never collides.
		var ring = Obj("Ring", null, false);
		Box(ring, 6, 6, 2, true);
		var spawner = level.spawner = Obj("RingSpawner", null, true, new Vector3(0, 60, 0)).AddComponent<RingSpawner>();
		(spawner.num, spawner.maxlength, spawner.minlength, spawner.mesh, spawner.rings) = (10, 40, 10, ring, new List<GameObject>());

		var manager = Obj("Manager");
		manager.AddComponent<AudioSource>();
		var m = level.manager = manager.AddComponent<awakeinst>();
		m.mus = manager.AddComponent<musicController>();
		m.mus.sounds = Enumerable.Range(0, 4).Select(i => new AudioClip { name = "sound" + i }).ToArray();
		m.moneyText = Obj("Money", ui).AddComponent<Text>();
		m.numbaloonstext = Obj("Balloons", ui).AddComponent<Text>();
		m.ringgui = Obj("Rings", ui);
		Obj("RingsText", m.ringgui.transform).AddComponent<Text>();
		m.hpleftwingBar = Obj("LeftWingHP", ui).AddComponent<Image>();
		m.hprightwingBar = Obj("RightWingHP", ui).AddComponent<Image>();
		m.controllers = new[] { Obj("Stick", ui), Obj("Buttons", ui), Obj("Nitro", ui) };
		m.endPanel = Obj("EndPanel", ui, false);
		Obj("Message", m.endPanel.transform).AddComponent<Text>();

		var plane = Obj("Plane", null, true, new Vector3(0, 20, -150));
		// The Rigidbody lets Host derive the plane's velocity and lets its colliders take part in
		// trigger checks.
		plane.AddComponent<Rigidbody>();
		plane.AddComponent<AudioSource>();
		Box(plane, 1, 1, 3);
		level.plane = plane.AddComponent<airPlaneController>();
		level.plane.left = Wing("left", -2.5f, plane.transform);
		level.plane.right = Wing("right", 2.5f, plane.transform);
		plane.AddComponent<Waper>().particles = Enumerable.Range(0, 3).Select(i => Obj("Trail" + i, plane.transform)).ToArray();

		var ground = Obj("Ground", null, true, new Vector3(0, -50, 0));
		ground.tag = "ground";
		ground.AddComponent<Ground>();
		// 100 high and centred at y −50, the ground's top is at y 0, spanning x and z from −1000
		// to 1000.
		Box(ground, 2000, 100, 2000, true);
		level.water = Obj("Water", null, true, new Vector3(300, -49, 0));
		level.water.tag = "water";
		// The water's top is at y −49 + 50 = 1, over x 200 to 400 and z −100 to 100.
		Box(level.water, 200, 100, 200, true);

		var cam = Obj("Camera", null, true, new Vector3(0, 25, -160));
		cam.AddComponent<Camera>();
		level.cam = cam.AddComponent<SmoothFollowCSharp>();
		(level.cam.target, level.cam.maxdistance) = (new[] { plane.transform }, 15);

		var tree = Obj("Tree", null, false);
		var parts = Obj("GenericBase", null, false);
		// 250, 120 and 8 children, 378 in all; child i sits on a grid 25 wide and 8 apart, e.g. i
		// = 27 at (16, 0, 8), turned i × 30° and 1 to 3 high.
		foreach (int n in new[] { 250, 120, 8 })
			Obj("Part" + n, parts.transform).AddComponent<ParentManager>().childsInfo = Enumerable.Range(0, n).Select(i => new ParentManager.ChildInfo {
				prefab = tree.transform, position = new Vector3(i % 25 * 8, 0, i / 25 * 8), rotation = Quaternion.Euler(0, i * 30, 0), scale = new Vector3(1, 1 + i % 3, 1) }).ToArray();
		// Filled in while inactive and switched on last: AddComponent on an active object sends
		// Awake at once, before these fields would be set.
		var loading = Obj("Loading", null, false);
		var loader = level.loader = loading.AddComponent<LoadingManager>();
		(loader.genericBase, loader.location, loader.panelLoading) = (parts, Obj("Location", null, false), Obj("LoadingPanel", ui));
		loader.txtLoading = Obj("LoadingText", loader.panelLoading.transform).AddComponent<Text>();
		loader.loadingProgress = Obj("LoadingBar", loader.panelLoading.transform).AddComponent<Image>();
		loading.SetActive(true);
		return level;
	}

	/// <summary>
	/// Parents before placing, so position is local to the parent; an active object wakes each
	/// component the moment it is added.
	/// </summary>
	static GameObject Obj(string name, Transform parent = null, bool active = true, Vector3 position = default)
	{
		var g = new GameObject(name);
		g.transform.SetParent(parent);
		g.transform.localPosition = position;
		g.SetActive(active);
		return g;
	}

	static void Box(GameObject g, float x, float y, float z, bool trigger = false)
	{
		var c = g.AddComponent<Collider>();
		(c.size, c.isTrigger) = (new Vector3(x, y, z), trigger);
	}

	// A wing tagged left or right with the two parts it loses.
	static GameObject[] Wing(string side, float x, Transform plane)
	{
		var wing = Obj(side + "Wing", plane, true, new Vector3(x, 0, 0));
		wing.tag = side;
		Box(wing, 3, 0.4f, 1);
		return new[] { Obj(side + "Tip", wing.transform), Obj(side + "Flap", wing.transform) };
	}
}
