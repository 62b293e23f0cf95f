/*
 * Drives the scene from standard input. Each non-blank line is split into words and handed to Run,
 * which looks at the first word and does one of these: advances frames, sets the vehicle's
 * velocity or position, sends a trigger message, presses a key, calls a manager method by name,
 * switches a named object, or prints state through Show. Run and Show read the scene that is built
 * once, before the loop starts.
 */
using System;
using System.Linq;
using UnityEngine;

// The engine's part: builds the scene, then turns each line of standard input into frames, touches,
// key presses and button clicks, until the end of input. The commands are listed in the README.
var scene = Scene.Build();
string line;
while ((line = Console.ReadLine()) != null)
{
	// RemoveEmptyEntries means repeated spaces are ignored, so "frames  10" still gives two words.
	// A line of only spaces gives none and is skipped.
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	if (words.Length == 0)
		continue;
	// A missing or malformed argument throws, for example an absent w[1] or "frames x". The catch
	// prints that failure beside its line, so the loop goes on to the next line.
	try
	{
		Run(words);
	}
	catch (Exception e)
	{
		Console.WriteLine(line + ": " + e.Message);
	}
}

void Run(string[] w)
{
	// Read fresh for each command, since the vehicle can be replaced or removed between commands.
	GameObject car = scene.player;
	switch (w[0])
	{
		case "frames":
			Scene.Frames(int.Parse(w[1]));
			break;
		// Without a vehicle, these words drop through to the unguarded speed and move cases below,
		// which only report it.
		case "speed" when car != null:
			// The yaw is turned from degrees to radians, then into a forward direction on the
			// ground plane. At yaw 90, "speed 10" sets a velocity of about (10, 0, 0).
			float yaw = car.transform.rotation.eulerAngles.y * MathF.PI / 180;
			car.GetComponent<Rigidbody>().velocity = new Vector3(MathF.Sin(yaw), 0, MathF.Cos(yaw)) * float.Parse(w[1]);
			break;
		case "move" when car != null:
			car.transform.position = new Vector3(float.Parse(w[1]), float.Parse(w[2]), float.Parse(w[3]));
			break;
		case "speed":
		case "move":
			Console.WriteLine("no player vehicle");
			break;
		case "enter":
		case "stay":
		case "exit":
			// The message name is built from the command word, so "stay" becomes "OnTriggerStay".
			if (!scene.Touch("OnTrigger" + char.ToUpper(w[0][0]) + w[0].Substring(1), w[1]))
				Console.WriteLine("no player vehicle, or no active object tagged " + w[1]);
			break;
		case "key":
			// Parsing ignores case, so "key o" presses KeyCode.O.
			Host.Press(Enum.Parse<KeyCode>(w[1], true));
			break;
		case "click":
			var button = typeof(ObjectivesManagerScript).GetMethod(w[1]);
			// Only parameterless public methods declared on ObjectivesManagerScript itself are
			// accepted, and they run on the scene's manager.
			if (button?.DeclaringType == typeof(ObjectivesManagerScript) && button.GetParameters().Length == 0)
				button.Invoke(scene.manager, null);
			else
				Console.WriteLine("no button " + w[1]);
			break;
		case "on":
		case "off":
			GameObject named = Scene.Named(w[1]);
			if (named == null)
				Console.WriteLine("no object named " + w[1]);
			else
				named.SetActive(w[0] == "on");
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("unknown command: " + string.Join(' ', w));
			break;
	}
}

void Show()
{
	var m = scene.manager;
	GameObject car = scene.player;
	// Objects hidden by an inactive parent are left out.
	string Names(params GameObject[] objects) => string.Join(", ", objects.Where(g => g.activeInHierarchy).Select(g => g.name));
	string Intensity(string light) => GameObject.Find(light)?.GetComponent<Light>().intensity.ToString() ?? "-";
	Console.WriteLine($"time scale: {Time.timeScale}, level: {Application.loadedLevel}, cash: ${PlayerInfo.totalCash}");
	Console.WriteLine("shown: " + Names(new[] { m.fuelGameobject, m.objectiveSelectionScreen, m.objectiveCompletionScreen, m.objectiveFailedScreen, scene.canvas, m.minimapGameObject }
		.Concat(m.objectivesEntrance).Concat(m.objectives).Concat(m.gamePlayObjectives).ToArray()));
	Console.WriteLine($"briefing: {m.ObjectiveNoText.text} | {m.ObjectiveTaskText.text} | {m.ObjectiveRewardText.text}");
	Console.WriteLine($"completion: {m.objectiveCompletionRewardText.text}");
	Console.WriteLine($"sliders: fuel {scene.fuelSlider.value:F2}, chase time {m.Objective1_timeSlider.value}, busted {m.Objective1_bustedSlider.value}, "
		+ $"escort {m.Objective2_completionSlider.value:F2}, destination time {m.Objective5_timeSlider.value}");
	Console.WriteLine($"texts: {m.currDistanceText.text} | {m.maxDistanceText.text} | {m.kilometersText.text}");
	Console.WriteLine(car == null ? "vehicle: none" : $"vehicle: {car.name} at {car.transform.position}, siren muted: {car.GetComponent<AudioSource>().mute}");
	Console.WriteLine($"lights: {Intensity("LightR")} {Intensity("LightR2")} {Intensity("LightL")} {Intensity("LightL2")}");
	GameObject mapTarget = m.minimapGameObject.GetComponent<KGFMapSystem>().target;
	Console.WriteLine($"minimap target: {(mapTarget ? mapTarget.name : "none")}, camera target: {(m.carCam.playerCar ? m.carCam.playerCar.gameObject.name : "none")}");
	Console.WriteLine($"map icon: {scene.mapIcon.visible}, arrow: {scene.mapIcon.arrow}");
	Console.WriteLine($"marker: {scene.marker.textObject.text} at {scene.marker.transform.position}, fixed camera facing: {scene.fixedCam.transform.rotation.eulerAngles}");
	Console.WriteLine($"parked car: at {scene.fixedCam.player.position}, facing {scene.fixedCam.player.rotation.eulerAngles}");
	// Only parentless objects that are not prefabs are listed.
	Console.WriteLine("scene: " + string.Join(", ", Host.objects.Where(g => g.transform.parent == null && !g.isPrefab).Select(g => g.name)));
}
