/*
 * Checks the scene's behaviour in play by driving it the way the example does. Tests set
 * velocities, run frames, send trigger touches, press keys and call manager button methods, then
 * read the screens, texts, sliders and statics. Frame counts stand in for elapsed time, so the
 * thresholds below depend on those counts. FreshRun resets statics and builds a new scene before
 * each test, which lets tests change statics such as BikeFuel.distanceKm or PlayerInfo.soundOnn
 * freely.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// One test for each thing the scripts do, in the order they come up in play, through the example's
/// scene.
/// </summary>
public class JobTests : FreshRun
{
	[Fact]
	public void SpawnsThePlayerVehicle()
	{
		GameObject car = Car;
		Assert.Equal(M.fuelPosition.position, car.transform.position);
		Assert.NotNull(GameObject.Find("GUI_Controls2"));
		Assert.Same(car.transform, M.carCam.playerCar);
		Assert.Same(car, M.minimapGameObject.GetComponent<KGFMapSystem>().target);
		Assert.Same(car.GetComponent<Rigidbody>(), car.GetComponent<BikeFuel>().vehicleRB);
		var siren = car.GetComponent<AudioSource>();
		siren.mute = true;
		BikeFuel.distanceKm = 5;
		// With the constructor's frame included, distanceKm is still 5 after 9 frames and zero by
		// 12, and the siren is unmuted by then.
		Frames(8);
		Assert.Equal(5, BikeFuel.distanceKm);
		Frames(3);
		Assert.Equal(0, BikeFuel.distanceKm);
		Assert.False(siren.mute);
	}

	[Fact]
	public void DrivingBurnsFuelAndAnEmptyTankBringsANewVehicle()
	{
		GameObject first = Car;
		Drive(10);
		// At speed 10, 500 frames burn 10 fuel, from 100 to 90. So the 4500 further frames, 5000
		// in all, empty the 100-unit tank.
		Frames(500);
		Assert.InRange(scene.fuelSlider.value, 89.9f, 90.1f);
		Frames(4500);
		// Assert.True with == is used here rather than Assert.Null, because the reference itself
		// remains; only the engine object is gone.
		Assert.True(first == null);
		Assert.Equal(first.transform.position, Car.transform.position);
		Assert.Equal(100, PlayerInfo.fuelValue);
		Assert.InRange(scene.fuelSlider.value, 99, 100);
	}

	[Fact]
	public void EnteringAZoneShowsItsBriefing()
	{
		Touch("Objective2");
		Frames(1);
		// Entering a zone holds time, hides fuel and removes the vehicle until the briefing is
		// continued.
		Assert.True(Time.timeScale < 0.001f);
		Assert.False(M.fuelGameobject.activeSelf);
		Assert.False(BikeFuel.fuelChecker);
		Assert.Null(Car);
		Assert.True(M.objectiveSelectionScreen.activeSelf);
		Assert.Equal("Objective: #2", M.ObjectiveNoText.text);
		Assert.Equal("Task: \"Escort police car,stay close and don't touch the car\"", M.ObjectiveTaskText.text);
		Assert.Equal("Reward: $150", M.ObjectiveRewardText.text);
	}

	[Fact]
	public void ContinuingTheBriefingStartsTheObjective()
	{
		// Switching Checkpoint7 off first lets the final assertion show that starting objective 3
		// turns it back on.
		Scene.Named("Checkpoint7").SetActive(false);
		Play(3);
		Assert.Equal(1, Time.timeScale);
		Assert.NotNull(Car);
		Assert.All(M.objectivesEntrance, e => Assert.False(e.activeSelf));
		// Objective 3 is index 2 among the five.
		bool[] onlyThird = { false, false, true, false, false };
		Assert.Equal(onlyThird, M.objectives.Select(o => o.activeSelf));
		Assert.Equal(onlyThird, M.gamePlayObjectives.Select(o => o.activeSelf));
		Assert.True(Scene.Named("Checkpoint7").activeInHierarchy);
	}

	[Fact]
	public void ChaseBustsTheThiefWhileInContact()
	{
		Play(1);
		// A single stay contact is sent, and 50 frames later the busted slider has grown while the
		// time slider has shrunk.
		Assert.True(scene.Touch("OnTriggerStay", "enemyCar"));
		Frames(50);
		Assert.InRange(M.Objective1_timeSlider.value, 118, 119);
		Assert.InRange(M.Objective1_bustedSlider.value, 6, 7);
		Frames(800);
		AssertCompleted("You Earned: $200");
	}

	[Fact]
	public void EscortCountsDownBesideThePresidentCar()
	{
		Play(2);
		Frames(100);
		// A drop of 2 in 100 frames from 100 reaches 0 at 5000 frames, which is where the test
		// expects completion.
		Assert.InRange(M.Objective2_completionSlider.value, 97.9f, 98.1f);
		Assert.Equal("Current Distance: 20m", M.currDistanceText.text);
		Assert.Equal("Max Distance Allowed: 150m", M.maxDistanceText.text);
		Frames(4900);
		AssertCompleted("You Earned: $150");
	}

	[Fact]
	public void EveryCheckpointCountsOnceAndTheTwentiethCompletes()
	{
		Play(3);
		// Touches 1 through 19 each switch off their own checkpoint, and none of them completes
		// the objective.
		for (int i = 1; i < 20; i++)
		{
			Touch("Objective3_pickUp");
			Assert.False(Scene.Named("Checkpoint" + i).activeSelf);
		}
		Frames(1);
		Assert.False(M.objectiveCompletionScreen.activeSelf);
		Touch("Objective3_pickUp");
		Frames(1);
		AssertCompleted("You Earned: $100");
	}

	[Fact]
	public void DrivingTwoKilometresCompletesTheDistanceObjective()
	{
		Play(4);
		Drive(50);
		Frames(510);
		Assert.Equal("Distance Traveled: 0.50  KM", M.kilometersText.text);
		// At speed 50, 510 frames give 0.50 km, so 2 km needs about 2040 frames; 2110 in total
		// leaves a margin.
		Frames(1600);
		AssertCompleted("You Earned: $100");
	}

	[Fact]
	public void ReachingTheFinishCompletesTheTimedDestination()
	{
		Play(5);
		Frames(100);
		Assert.InRange(M.Objective5_timeSlider.value, 67, 68);
		Touch("Objective5_Finish");
		Frames(1);
		AssertCompleted("You Earned: $100");
	}

	[Theory]
	[InlineData(1, 6000)]
	[InlineData(5, 3500)]
	public void TimeRunningOutFailsTheObjective(int objective, int frames)
	{
		Play(objective);
		Frames(frames / 2);
		Assert.False(M.objectiveFailedScreen.activeSelf);
		Frames(frames / 2);
		AssertFailed();
	}

	[Fact]
	public void CompletionPaysTheRewardOnceAndSavesIt()
	{
		Play(4);
		Drive(1000);
		Frames(120);
		AssertCompleted("You Earned: $100");
		Assert.True(Time.timeScale < 0.001f);
		Assert.Null(Car);
		// The 50 extra frames show the reward is paid once, not on every frame the completion
		// screen is up.
		Frames(50);
		Assert.Equal(100, PlayerInfo.totalCash);
		Assert.Equal(100, PlayerPrefs.GetInt("totalCash", 0));
	}

	[Fact]
	public void TouchingThePresidentCarFailsTheEscort()
	{
		Play(2);
		Touch("presidentCar");
		Frames(1);
		AssertFailed();
	}

	[Fact]
	public void EscortFailsOnlyPast150m()
	{
		Play(2);
		// 170 passes and 171 fails, so the 150 m limit lies between these two positions.
		Car.transform.position = new Vector3(0, 0, 170);
		Frames(1);
		Assert.False(M.objectiveFailedScreen.activeSelf);
		Car.transform.position = new Vector3(0, 0, 171);
		Frames(1);
		AssertFailed();
	}

	[Theory]
	[InlineData(5, "Objective5_Finish", "objectiveCompletionContinueButton")]
	[InlineData(2, "presidentCar", "objectiveFailedContinueButton")]
	public void ContinuingAfterTheObjectiveReturnsToFreeDriving(int objective, string ending, string button)
	{
		Play(objective);
		Touch(ending);
		Frames(1);
		// Output is captured around the button call; the stub banner reset writes "Ad banners
		// reset", and that text is the only sign it was called.
		TextWriter stdout = Console.Out;
		var log = new StringWriter();
		Console.SetOut(log);
		typeof(ObjectivesManagerScript).GetMethod(button).Invoke(M, null);
		Console.SetOut(stdout);
		Assert.Contains("Ad banners reset", log.ToString());
		Assert.All(M.objectivesEntrance, e => Assert.True(e.activeSelf));
		Assert.All(M.objectives.Concat(M.gamePlayObjectives), o => Assert.False(o.activeSelf));
		Assert.False(M.objectiveCompletionScreen.activeSelf || M.objectiveFailedScreen.activeSelf);
		Assert.Equal(1, Time.timeScale);
		Frames(1);
		Assert.True(M.fuelGameobject.activeSelf);
		Drive(10);
		Frames(50);
		// With a full tank after returning, 50 frames at speed 10 burn about 1 of fuel, matching
		// 10 per 500.
		Assert.InRange(scene.fuelSlider.value, 98.9f, 99.1f);
	}

	[Fact]
	public void SirenButtonUnmutesThenMutes()
	{
		// Waiting past the spawn delay first matters: the vehicle unmutes its siren on its own
		// within the first dozen frames, which would undo the button's mute.
		Frames(10);
		var siren = Car.GetComponent<AudioSource>();
		M.sirenOnOFF();
		Assert.True(siren.mute);
		M.sirenOnOFF();
		Assert.False(siren.mute);
	}

	[Fact]
	public void MainMenuLoadsLevelOneKeepingOnlyTheAds()
	{
		// Kept before the load so the ad object can still be checked once the scene objects are
		// destroyed.
		GameObject ads = IAS_Manager.Instance.gameObject;
		M.mainMenu();
		Assert.Equal(1, Application.loadedLevel);
		Assert.True(M == null);
		Assert.True(scene.canvas == null);
		Assert.Null(Car);
		Assert.True(ads != null);
	}

	[Fact]
	public void SavedPlayerDataComesBackInALaterRun()
	{
		Assert.Equal((0, 0, 0f, 1, true, false), (PlayerInfo.totalCash, PlayerInfo.currentVehicle, PlayerInfo.kilometers,
			PlayerInfo.currentUnlockedLevel, PlayerInfo.soundOnn, PlayerInfo.rateMeShown));
		Assert.Equal(new int[3], PlayerInfo.unlockedVehicles);

		// Progress not yet saved outlives the next vehicle, whose police lights start.
		(PlayerInfo.totalCash, PlayerInfo.soundOnn) = (999, false);
		Play(3);
		Frames(1);
		Assert.Equal((999, false), (PlayerInfo.totalCash, PlayerInfo.soundOnn));

		(PlayerInfo.totalCash, PlayerInfo.currentVehicle, PlayerInfo.kilometers) = (350, 1, 2.5f);
		(PlayerInfo.currentUnlockedLevel, PlayerInfo.soundOnn, PlayerInfo.rateMeShown) = (3, false, true);
		PlayerInfo.unlockedVehicles[1] = 1;
		// Saving, then restoring the start values and calling Init, shows that the values come
		// back from the PlayerPrefs file rather than from memory.
		PlayerInfo.SaveValues();
		StartStatics();
		PlayerInfo.Init();
		Assert.Equal((350, 1, 2.5f, 3, false, true), (PlayerInfo.totalCash, PlayerInfo.currentVehicle, PlayerInfo.kilometers,
			PlayerInfo.currentUnlockedLevel, PlayerInfo.soundOnn, PlayerInfo.rateMeShown));
		Assert.Equal(new[] { 0, 1, 0 }, PlayerInfo.unlockedVehicles);
	}

	[Fact]
	public void PoliceLightsBlinkInTurnAndGoDarkWithoutSound()
	{
		Light[] lights = new[] { "LightR", "LightR2", "LightL", "LightL2" }.Select(n => GameObject.Find(n).GetComponent<Light>()).ToArray();
		// The first 6 frames pass the spawn delay before the blinking starts.
		Frames(6);
		var flips = new List<int>();
		for (int frame = 0; frame < 30; frame++)
		{
			float right = lights[0].intensity;
			Frames(1);
			// The right pair always matches, and the left pair holds the complement; with the
			// right lights at 1, the left ones are at 0.
			Assert.Equal(new[] { lights[0].intensity, lights[0].intensity, 1 - lights[0].intensity, 1 - lights[0].intensity },
				lights.Select(l => l.intensity));
			if (lights[0].intensity != right)
				flips.Add(frame);
		}
		// Flips come every 5 or 6 frames.
		Assert.All(flips.Zip(flips.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 5, 6));
		PlayerInfo.soundOnn = false;
		Frames(1);
		Assert.All(lights, l => Assert.Equal(0, l.intensity));
	}

	[Fact]
	public void KeysHoldAndResumeTimeAndHideAndShowTheGui()
	{
		Host.Press(KeyCode.O);
		Frames(1);
		Assert.Equal(0, Time.timeScale);
		Host.Press(KeyCode.P);
		Frames(1);
		Assert.Equal(1, Time.timeScale);
		Host.Press(KeyCode.L);
		Frames(1);
		Assert.False(scene.canvas.activeSelf);
		Host.Press(KeyCode.K);
		Frames(1);
		Assert.True(scene.canvas.activeSelf);
	}

	[Fact]
	public void DistanceMarkerFollowsItsObjectAndMeasuresToTheTarget()
	{
		scene.marker.Object_to_follow.position = new Vector3(10, 2, 100);
		Frames(2);
		// The marker sits at its object plus (2, 2, 0): (10, 2, 100) becomes (12, 4, 100).
		Assert.Equal(new Vector3(12, 4, 100), scene.marker.transform.position);
		Assert.Equal("9.7", scene.marker.textObject.text);
		Assert.Equal(270, scene.marker.transform.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void SwitchingTheResetterOffPutsItsVehicleBack()
	{
		GameObject parked = Scene.Named("ParkedCar");
		parked.SetActive(false);
		Assert.Equal(new Vector3(536, 51, 738), parked.transform.position);
		Assert.Equal(new Vector3(0, 180, 0), parked.transform.rotation.eulerAngles);
		Assert.Equal(0.05f, parked.GetComponent<Rigidbody>().drag);
		Assert.Equal(0.1f, parked.GetComponent<Rigidbody>().angularDrag);
	}

	[Fact]
	public void MapIconFollowsItsSwitch()
	{
		GameObject iconSwitch = Scene.Named("MapIconSwitch");
		iconSwitch.SetActive(false);
		Assert.False(scene.mapIcon.visible || scene.mapIcon.arrow);
		iconSwitch.SetActive(true);
		Assert.True(scene.mapIcon.visible && scene.mapIcon.arrow);
	}

	[Fact]
	public void FixedCameraKeepsFacingItsPlayer()
	{
		// A player 10 units along +x from the camera gives a yaw of 90 degrees.
		scene.fixedCam.player.position = scene.fixedCam.transform.position + new Vector3(10, 0, 0);
		Frames(1);
		Assert.Equal(90, scene.fixedCam.transform.rotation.eulerAngles.y, 3);
	}

	[Fact]
	public void FuelLeftIsCarriedToTheNextVehicle()
	{
		Drive(10);
		Frames(1000);
		// The int cast truncates, so about 80 fuel left after 1000 frames is stored whole in
		// fuelValue and given to the next vehicle.
		int left = (int)scene.fuelSlider.value;
		Play(5);
		Assert.Equal(left, PlayerInfo.fuelValue);
		Touch("Objective5_Finish");
		Frames(1);
		M.objectiveCompletionContinueButton();
		Frames(1);
		Assert.Equal(left, scene.fuelSlider.value);
	}
}
