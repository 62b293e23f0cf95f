/*
 * Builds the game's scene inside Host.Load, so every object exists and every script field is set
 * before any Awake or OnEnable runs. It also gives the helpers a run uses: stepping frames and
 * sending trigger messages from the player vehicle. Objects go into the engine's global list, so a
 * second build in the same process also sees the first one's objects unless Host.Reset ran before
 * it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene built in code, in the plainest form that lets every job run: the objects the
/// scripts look for, with each script's fields wired as the scene and prefabs would hold them. The
/// example and the tests both start from here.
/// </summary>
public class Scene
{
	public ObjectivesManagerScript manager;
	public Slider fuelSlider;
	public GameObject canvas;
	public KGFMapIcon mapIcon;
	public Distance marker;
	public RCCChildFixedCam fixedCam;

	/// <summary>
	/// Fill is passed, not called, so it runs while Host.loading is set and MonoBehaviour.Refresh
	/// returns early. The load then refreshes each root object, and Awake sees fields such as the
	/// manager's arrays already filled.
	/// </summary>
	public static Scene Build()
	{
		var scene = new Scene();
		Host.Load(scene.Fill);
		return scene;
	}

	void Fill()
	{
		var fuelScreen = Make("FuelScreen");
		fuelSlider = Make("fuelSlider", fuelScreen).AddComponent<Slider>();

		var m = manager = Make("ObjectivesManager").AddComponent<ObjectivesManagerScript>();
		m.vehicles = new[] { Vehicle("Car0"), Vehicle("Car1") };
		// Marked as a prefab, this root never counts as active in the hierarchy, so Find and Touch
		// skip it; only a copy made by Instantiate is live.
		m.controlButtons = new GameObject("GUI_Controls") { isPrefab = true };
		m.objectives = new GameObject[5];
		m.objectivesEntrance = new GameObject[5];
		m.gamePlayObjectives = new GameObject[5];
		string[] gamePlay = { "EnemyCar", "PresidentCar", "GamePlay3", "GamePlay4", "GamePlay5" };
		// Only the first two gameplay objects get a tag, and with it a Collider; a null tag leaves
		// the other three untagged.
		string[] gamePlayTags = { "enemyCar", "presidentCar", null, null, null };
		for (int i = 0; i < 5; i++)
		{
			// For i = 2 this makes Objective3, Entrance3 tagged Objective3, and GamePlay3. The
			// gameplay object starts inactive, so Touch skips it until something enables it.
			m.objectives[i] = Make("Objective" + (i + 1));
			m.objectivesEntrance[i] = Make("Entrance" + (i + 1), null, "Objective" + (i + 1));
			m.gamePlayObjectives[i] = Make(gamePlay[i], null, gamePlayTags[i]);
			m.gamePlayObjectives[i].SetActive(false);
		}
		// The twenty pickups are children of Objective3, so each counts as active only while
		// Objective3 is active too.
		for (int i = 1; i <= 20; i++)
			Make("Checkpoint" + i, m.objectives[2], "Objective3_pickUp");
		var finish = Make("Finish", m.objectives[4], "Objective5_Finish", new Vector3(2, 2, 100));
		m.gamePlayObjectives[0].transform.position = new Vector3(5, 0, 0);
		m.gamePlayObjectives[1].transform.position = new Vector3(0, 0, 20);
		m.presidentPoliceVehicle = m.gamePlayObjectives[1].transform;

		m.vehiclePosition = Make("SpawnPoint").transform;
		m.fuelPosition = Make("FuelPosition").transform;
		m.minimapGameObject = Make("Minimap");
		m.minimapGameObject.AddComponent<KGFMapSystem>();
		m.carCam = Make("CarCamera").AddComponent<RCCCarCamera>();

		m.objectiveSelectionScreen = Screen("BriefingScreen");
		m.ObjectiveNoText = Label("ObjectiveNoText", m.objectiveSelectionScreen);
		m.ObjectiveTaskText = Label("ObjectiveTaskText", m.objectiveSelectionScreen);
		m.ObjectiveRewardText = Label("ObjectiveRewardText", m.objectiveSelectionScreen);
		m.objectiveCompletionScreen = Screen("CompletionScreen");
		m.objectiveCompletionRewardText = Label("RewardText", m.objectiveCompletionScreen);
		m.objectiveFailedScreen = Screen("FailedScreen");
		var hud = Make("ObjectiveHUD");
		m.Objective1_timeSlider = Make("Objective1_timeSlider", hud).AddComponent<Slider>();
		m.Objective1_bustedSlider = Make("Objective1_bustedSlider", hud).AddComponent<Slider>();
		m.Objective2_completionSlider = Make("Objective2_completionSlider", hud).AddComponent<Slider>();
		m.Objective5_timeSlider = Make("Objective5_timeSlider", hud).AddComponent<Slider>();
		m.maxDistanceText = Label("maxDistanceText", hud);
		m.currDistanceText = Label("currDistanceText", hud);
		m.kilometersText = Label("kilometersText", hud);
		m.fuelGameobject = fuelScreen;

		Make("UIManager").AddComponent<UIManager>();
		mapIcon = Make("MapIcon").AddComponent<KGFMapIcon>();
		Make("MapIconSwitch").AddComponent<showHideMapIcon>().iconScript = mapIcon;
		canvas = Make("Canvas");
		Make("GuiToggle").AddComponent<guiEnableDisable>().guiConvas = canvas;

		// The parked car and the fixed camera stand about 21.5 apart: (520, 51, 730) minus (500,
		// 51, 738) is (20, 0, -8), and the square root of 400 + 64 is about 21.5.
		var parked = Make("ParkedCar", null, null, new Vector3(520, 51, 730));
		var reset = parked.AddComponent<setVehiclePosition>();
		reset.vehicle = parked.transform;
		reset.rb = parked.AddComponent<Rigidbody>();
		fixedCam = Make("FixedCam", null, null, new Vector3(500, 51, 738)).AddComponent<RCCChildFixedCam>();
		fixedCam.player = parked.transform;

		var markerObject = Make("DistanceMarker");
		markerObject.AddComponent<Rigidbody>();
		marker = markerObject.AddComponent<Distance>();
		marker.textObject = markerObject.AddComponent<Text>();
		marker.Object_to_follow = m.vehiclePosition;
		marker.Target_to_look_at = finish.transform;

		var ads = Make("Ads");
		ads.AddComponent<IAS_Manager>();
		ads.AddComponent<DoNotDestroyOnLoad>();
	}

	/// <summary>A police vehicle prefab: body, fuel, siren and a light bar of four lights.</summary>
	static GameObject Vehicle(string name)
	{
		// Both vehicles are prefabs, so none of their components wake here. Instantiate copies
		// them and remaps fields that point inside the prefab, so the copy's PoliceLights and
		// BikeFuel refer to the copy's own lights and Rigidbody.
		var car = new GameObject(name) { isPrefab = true };
		car.AddComponent<Collider>();
		car.AddComponent<AudioSource>();
		car.AddComponent<vehicleSiren>();
		car.AddComponent<BikeFuel>().vehicleRB = car.AddComponent<Rigidbody>();
		// Select keeps the name order, so lights[0] is LightR, which holds the PoliceLights; the
		// other three fill its second, left and second-left fields.
		Light[] lights = new[] { "LightR", "LightR2", "LightL", "LightL2" }.Select(n => Make(n, car).AddComponent<Light>()).ToArray();
		var police = lights[0].gameObject.AddComponent<PoliceLights>();
		police.secondLight = lights[1];
		police.leftLight = lights[2];
		police.secondLeftLight = lights[3];
		return car;
	}

	/// <summary>An object; a tagged one can be touched, so it has a Collider.</summary>
	static GameObject Make(string name, GameObject parent = null, string tag = null, Vector3 position = default)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.position = position;
		// Only tagged objects get a Collider, which Touch passes along; an untagged object keeps
		// the default tag.
		if (tag != null)
		{
			g.tag = tag;
			g.AddComponent<Collider>();
		}
		return g;
	}

	static GameObject Screen(string name)
	{
		// A screen made inactive during the load gets neither Awake nor OnEnable until it is
		// activated.
		var g = Make(name);
		g.SetActive(false);
		return g;
	}

	static Text Label(string name, GameObject parent) => Make(name, parent).AddComponent<Text>();

	/// <summary>The player vehicle the manager spawned, or null while there is none.</summary>
	public GameObject player => GameObject.Find("Car" + PlayerInfo.currentVehicle);

	/// <summary>An object by name, active ones first.</summary>
	public static GameObject Named(string name) => Host.objects.OrderBy(g => !g.activeInHierarchy).FirstOrDefault(g => g.name == name);

	/// <summary>
	/// Each frame adds 0.02 seconds times Time.timeScale, so Frames(50) is one second at scale 1
	/// and no time at all at scale 0.
	/// </summary>
	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++)
			Host.Frame();
	}

	/// <summary>
	/// The player vehicle touches the first active object with the tag: message is OnTriggerEnter,
	/// OnTriggerStay or OnTriggerExit. False when either one is missing.
	/// </summary>
	public bool Touch(string message, string tag)
	{
		// The tagged object is the first active one in creation order. The message goes only to
		// the car's own scripts, with the other object's Collider as the argument.
		GameObject car = player, other = Host.objects.FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		if (car == null || other == null)
			return false;
		car.SendMessage(message, other.GetComponent<Collider>());
		return true;
	}
}
