/*
 * Holds player progress and settings in static fields shared by every scene, and copies them to
 * and from Unity's PlayerPrefs. Init loads the stored values once per run through GetSavedValued,
 * and SaveValues writes the current fields back. Fields such as vehicleSpeed, speed, fuelValue and
 * totalVehicles are not loaded or saved here and live only in memory.
 */
using UnityEngine;

public static class PlayerInfo {
	public static int vehicleSpeed = 0;
	public static bool instantiatedGameObject = false;
	/// <summary>
	/// Its length of 3 sets how many per-index keys are read and written.
	/// </summary>
	public static int[] unlockedVehicles = new int[3];
	public static int speed = 0;

	public static int currentUnlockedLevel = 1;
	public static int currentPlay = 0;
	public static bool soundOnn = true;
	public static bool rateMeShown = false;
	public static int currentVehicle = 0;
	public static float kilometers = 0;
	public static int totalCash = 0;
	public static int totalVehicles = 2;
	public static int fuelValue = 100;
	private static bool savedValuesLoaded = false;


	private const string CURRENT_PLAY_KEY = "CurrentPlay";

	private const string CURRENT_UNLOCKED_LEVEL_KEY = "CurrentUnlockedLevel";
	private const string SOUND_ON_KEY = "SoundOn";
	private const string RATE_ME_KEY = "RateMe";
	private const string CURRENT_VEHICLE_KEY = "currentVehicle";
	private const string KILOMETERS_KEY = "kilometers";
	private const string TOTAL_CASH_KEY = "totalCash";
	/// <summary>
	/// Each slot's key adds its index to this prefix, so the keys are "unlockedVehicles0" through
	/// "unlockedVehicles2".
	/// </summary>
	private const string UNLOCKED_VEHICLES = "unlockedVehicles";



	public static void Init()
	{
		// Loads once a run, so progress not yet saved is not overwritten by a later call.
		if (savedValuesLoaded)
			return;
		savedValuesLoaded = true;
		GetSavedValued ();
	}

	private static void GetSavedValued()
	{
		// Defaults apply when a key is missing. The level starts at 1, sound starts on, and
		// everything else starts at 0.
		currentUnlockedLevel = PlayerPrefs.GetInt (CURRENT_UNLOCKED_LEVEL_KEY, 1);
		currentPlay = PlayerPrefs.GetInt (CURRENT_PLAY_KEY, 0);
		// Booleans are stored as ints. Only a stored 1 reads as true; any other value reads as
		// false.
		soundOnn = PlayerPrefs.GetInt (SOUND_ON_KEY, 1) == 1 ? true : false;
		rateMeShown = PlayerPrefs.GetInt (RATE_ME_KEY, 0) == 1 ? true : false;



		currentVehicle = PlayerPrefs.GetInt (CURRENT_VEHICLE_KEY, 0);
		kilometers 	= PlayerPrefs.GetFloat (KILOMETERS_KEY, 0);
		totalCash = PlayerPrefs.GetInt (TOTAL_CASH_KEY, 0);

		// A slot whose key was never stored reads as 0.
		for (int i=0; i < unlockedVehicles.Length; i++) {
			unlockedVehicles [i] = PlayerPrefs.GetInt (UNLOCKED_VEHICLES + i, 0);

		}
	}
	
	/// <summary>
	/// Calling this before Init overwrites the stored values with the defaults held in the fields.
	/// </summary>
	public static void SaveValues()
	{
		PlayerPrefs.SetInt (CURRENT_VEHICLE_KEY, currentVehicle);
		PlayerPrefs.SetFloat (KILOMETERS_KEY, kilometers);
		PlayerPrefs.SetInt (TOTAL_CASH_KEY, totalCash);


		for (int i=0; i < unlockedVehicles.Length; i++) {
			PlayerPrefs.SetInt (UNLOCKED_VEHICLES + i, unlockedVehicles[i]);
		}

		PlayerPrefs.SetInt (CURRENT_UNLOCKED_LEVEL_KEY, currentUnlockedLevel);
		PlayerPrefs.SetInt (CURRENT_PLAY_KEY, currentPlay);
		// Writes 1 or 0 so that the read in GetSavedValued gives back the same boolean.
		if (soundOnn) {
			PlayerPrefs.SetInt (SOUND_ON_KEY, 1);	
		} else {
			PlayerPrefs.SetInt (SOUND_ON_KEY, 0);
			
		}
		if (rateMeShown) {
			PlayerPrefs.SetInt (RATE_ME_KEY, 1);	
		} else {
			PlayerPrefs.SetInt (RATE_ME_KEY, 0);
			
		}

	}
}
