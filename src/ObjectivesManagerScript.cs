/*
 * Spawns the player vehicle and its control UI and turns the static flags raised by BikeFuel into
 * mission screens. Entering an objective holds time at 0.0000001, deletes the vehicle and fills
 * the entrance screen; objectiveSelectionContinueButton resumes time, respawns the vehicle and
 * activates that objective's objects. While an objective runs, Update copies BikeFuel's values
 * into sliders and texts; completion pays cash through PlayerInfo and failure does not, but both
 * hold time, delete the vehicle and set currObjectiveNumber to 10 so no objective branch matches.
 * The completion and failure continue buttons restore the entrance triggers, fuel gauge and a new
 * vehicle.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ObjectivesManagerScript : MonoBehaviour
{
	
	/// <summary>
	/// all three arrays are indexed by currObjectiveNumber; hideEntranceObjectives loops over
	/// objectivesEntrance.Length, so the other two need at least that many entries.
	/// </summary>
	public GameObject [] objectives;
	public GameObject [] objectivesEntrance;
	public GameObject [] gamePlayObjectives;
	
	
	//vehicles
	public GameObject[] vehicles;
	public GameObject controlButtons;
	private GameObject instantiatedControlBttons;


	
	
	/// <summary>
	/// spawn point for the vehicle; Update keeps it on the current vehicle's pose so a respawn
	/// appears where the last one was deleted.
	/// </summary>
	public Transform fuelPosition;
	public Transform vehiclePosition;
	
	public GameObject minimapGameObject;
	
	/// <summary>
	/// 0 to 4 for objectives 1 to 5; set to 10 after a result.
	/// </summary>
	public static int currObjectiveNumber;
	/// <summary>
	/// these flags are raised elsewhere and cleared by Update as it acts on them.
	/// </summary>
	public static bool objectivesEntranceCheck = false;
	public static bool isPlayerInObjectiveMode = false;
	public static bool do_I_proceed_sir;
	public static bool isObjectiveFailed = false;
	public static bool isObjectiveCompleted = false;
	
	
	//objectives gui_1 entranceobjective gui
	public GameObject objectiveSelectionScreen;
	public Text ObjectiveNoText;
	public Text ObjectiveTaskText;
	public Text ObjectiveRewardText;
	
	
	
	//objective1 gui
	public Slider Objective1_timeSlider;
	public Slider Objective1_bustedSlider;
	/// <summary>
	/// written every frame by BikeFuel and copied onto the sliders here.
	/// </summary>
	public static int timeSliderValue = 100;
	public static int bustedSliderValue;
	
	
	
	//objective2 gui
	public Transform presidentPoliceVehicle;
	public Text maxDistanceText;
	public Text currDistanceText;
	private float distBetweenVehicles;
	public Slider Objective2_completionSlider;
	public static float completionSliderValue;
	
	
	
	//objective4 gui
	public Text kilometersText;
	public static float kilometersValue;
	
	
	
	//objective5 gui
	public Slider Objective5_timeSlider;
	public static int objective5_timeSliderValue = 100;
	
	
	
	
	//objective completion gui
	public GameObject objectiveCompletionScreen;
	public Text objectiveCompletionRewardText;
	
	
	//objective failed gui
	public GameObject objectiveFailedScreen;
	
	
	public GameObject fuelGameobject;
	public static bool isButtonInteractable = true;
	

	private GameObject PlayerVehicle;
	private KGFMapSystem mapTargetScript;
	
	public RCCCarCamera carCam;
	
	
	//siren
	private bool policeSirenCheck = true;
	
	//vehicle fuel empty
	public static bool isVehicleFuelEmpty = false;
	/// <summary>
	/// when set, the next Update clears it and spawns a vehicle.
	/// </summary>
	public static bool isVehicleNeedInstantiation = false;
	
	/// <summary>
	/// flips policeSirenCheck on each call; the first call turns the siren audio on.
	/// </summary>
	public void sirenOnOFF()
	{
		if(policeSirenCheck)
		{policeSirenCheck = false;
			
			vehicleSiren.AudioOnOff(true);
		}
		else
		{
			policeSirenCheck = true;
			
			vehicleSiren.AudioOnOff(false);
		}
	}
	
	



	private void Awake()
	{
		
		// the spawn point must be placed before loadVehicle instantiates at it.
		fuelPosition.position = vehiclePosition.position;
		fuelPosition.rotation = vehiclePosition.rotation;
		
		

	
		loadVehicle();
		
	}
	
	  void Start()
	  {
		
		
		// Time.timeScale persists across scene loads, so this undoes any near-zero value left by a
		// mission screen.
		Time.timeScale = 1;
		Objective1_timeSlider.value = 100;
		Objective1_bustedSlider.value = 0;
		
		
		
		//find all objectives and make all objectives gameobject inactive
		
	    for (int i = 0; i < objectives.Length; i++) {
			// objective objects stay hidden until one is chosen through hideEntranceObjectives.
			objectives[i].SetActive(false);
		}


	  }
	
	void loadVehicle()
	{ //vehicle load
		
		instantiatedControlBttons = Instantiate(controlButtons, controlButtons.transform.position, controlButtons.transform.rotation) as GameObject;
		instantiatedControlBttons.name = "GUI_Controls2";

		// PlayerInfo.currentVehicle must be a valid index into vehicles; the camera and minimap
		// then follow the new instance.
		PlayerVehicle = Instantiate(vehicles[PlayerInfo.currentVehicle], fuelPosition.position, fuelPosition.rotation) as GameObject;
		PlayerVehicle.name = "Car"+PlayerInfo.currentVehicle;


		carCam.playerCar = PlayerVehicle.transform;
		
		
		mapTargetScript = minimapGameObject.GetComponent<KGFMapSystem>();
		mapTargetScript.SetTarget(PlayerVehicle);
		

		minimapGameObject.SetActive(true);
		Debug.Log(PlayerInfo.currentVehicle);
		StartCoroutine(loadVehicleControls());
		
	}

	IEnumerator loadVehicleControls(){
		// WaitForSeconds counts scaled time, so this finishes only once timeScale is back to 1, as
		// the continue buttons set before calling loadVehicle.
		yield return new WaitForSeconds(0.2f);
		BikeFuel.distanceTravelled = 0;
		BikeFuel.distanceKm = 0;
		
		sirenOnOFF();
	}
	
	void deleteVehicle ()
	{
		minimapGameObject.SetActive(false);
		
		// DestroyImmediate removes the vehicle at once, so BikeFuel.OnDestroy saves fuel now and
		// the PlayerVehicle null check in Update sees it as gone.
		DestroyImmediate(PlayerVehicle);
		
		DestroyImmediate(instantiatedControlBttons);
	}
	
	
	
	  void Update()
	  {
		
		
		if(isPlayerInObjectiveMode == true){
			
			
			if(currObjectiveNumber == 0){
				
				Objective1_timeSlider.value = timeSliderValue;
				Objective1_bustedSlider.value = bustedSliderValue;
			}else if(currObjectiveNumber ==1)
			{
					
					if(do_I_proceed_sir)
					{
							Objective2_completionSlider.value = completionSliderValue;
							
							
						
							
							
							
							 // straight-line distance in metres between the player and the
							 // escorted vehicle.
							 distBetweenVehicles = Vector3.Magnitude(PlayerVehicle.transform.position - presidentPoliceVehicle.position);
							currDistanceText.text = "Current Distance: "+distBetweenVehicles.ToString("0")+"m";
							
                            maxDistanceText.text = "Max Distance Allowed: 150m";
					
							// drifting more than 150 m from the escort fails objective index 1.
							if(distBetweenVehicles >150)
							{
								distBetweenVehicles = 0;
							isObjectiveFailed = true;
							}
					}
			}else if(currObjectiveNumber ==3)
			{
				kilometersText.text = "Distance Traveled: "+kilometersValue.ToString("F2")+"  KM";
			}else if(currObjectiveNumber ==4)
			{
					
					
					Objective5_timeSlider.value = objective5_timeSliderValue;
			}
		
		
		
		//objective completion
		if(isObjectiveCompleted == true){
			
			// a near-zero scale instead of zero keeps BikeFuel's timers and physics practically
			// frozen behind the result screen.
			Time.timeScale= 0.0000001f;
			// cleared first so the reward is paid and saved only once per completion.
			isObjectiveCompleted = false;
			
			//load complete objective gui
			//show reward gui	
			if(currObjectiveNumber == 0 )
			{
				// rewards are $200, $150, then $100 for the last three, matching the entrance
				// screen texts.
				objectiveCompletionRewardText.text = "You Earned: $200";
			PlayerInfo.totalCash = PlayerInfo.totalCash + 200;
			PlayerInfo.SaveValues();
			}else if(currObjectiveNumber == 1 )
			{
				objectiveCompletionRewardText.text = "You Earned: $150";
			PlayerInfo.totalCash = PlayerInfo.totalCash + 150;
			PlayerInfo.SaveValues();
			}else if (currObjectiveNumber == 2){
				objectiveCompletionRewardText.text = "You Earned: $100";
			PlayerInfo.totalCash = PlayerInfo.totalCash + 100;
			PlayerInfo.SaveValues();
				
			}else if (currObjectiveNumber == 3){
				objectiveCompletionRewardText.text = "You Earned: $100";
			PlayerInfo.totalCash = PlayerInfo.totalCash + 100;
			PlayerInfo.SaveValues();
				
			}else if (currObjectiveNumber == 4){
				objectiveCompletionRewardText.text = "You Earned: $100";
				PlayerInfo.totalCash = PlayerInfo.totalCash + 100;
				PlayerInfo.SaveValues();
				
			}
			
			minimapGameObject.SetActive(false);
			
			UIManager.objectiveFuel = true;
			
			objectiveCompletionScreen.SetActive(true);
			// 10 matches no objective branch here or in BikeFuel, so mission timers stop.
			currObjectiveNumber = 10;
			
			deleteVehicle();
		}
		
		//objective failed
		if(isObjectiveFailed == true){
			Time.timeScale = 0.0000001f;
			isObjectiveFailed = false; 
			
			//load objective failed gui
			minimapGameObject.SetActive(false);
			
			UIManager.objectiveFuel = true;
			
			objectiveFailedScreen.SetActive(true);
			currObjectiveNumber = 10;
			deleteVehicle();
			
		}
		
		
		
		}
			// handled outside the objective-mode block, though BikeFuel raises it together with
			// isPlayerInObjectiveMode.
			if(objectivesEntranceCheck == true){
				Time.timeScale = 0.0000001f;
				objectivesEntranceCheck = false;
				
				// the vehicle is removed while the entrance screen shows and respawned by
				// objectiveSelectionContinueButton.
				deleteVehicle();
				
				//show entrance objective gui
				
				if(currObjectiveNumber == 0 ){
				
					ObjectiveNoText.text = "Objective: #1";
					ObjectiveTaskText.text = "Task: \"Chase thief car and stay close to thief car to get him busted\".";
					ObjectiveRewardText.text = "Reward: $200";
				}else if(currObjectiveNumber == 1 ){
					
					
					ObjectiveNoText.text = "Objective: #2";
					ObjectiveTaskText.text = "Task: \"Escort police car,stay close and don't touch the car\"";
					ObjectiveRewardText.text = "Reward: $150";
				}else if( currObjectiveNumber == 2 ){
					ObjectiveNoText.text = "Objective: #3";
					ObjectiveTaskText.text = "Task: \"Drive through all the check points\".";
					ObjectiveRewardText.text = "Reward: $100";
				
				}else if(currObjectiveNumber == 3){
					ObjectiveNoText.text = "Objective: #4";
					ObjectiveTaskText.text = "Task: \"Drive vehicle upto 2km distance\".";
					ObjectiveRewardText.text = "Reward: $100";
				}else if(currObjectiveNumber ==4){
				ObjectiveNoText.text = "Objective: #5";
				ObjectiveTaskText.text = "Task: \"Reach the specified destination in the given time\".";
				ObjectiveRewardText.text = "Reward: $100";
		
					
				}
				minimapGameObject.SetActive(false);
				objectiveSelectionScreen.SetActive(true);
				
			}
			
				// tracks the live vehicle so loadVehicle respawns at its last pose.
				if(PlayerVehicle != null){
					fuelPosition.position = PlayerVehicle.transform.position;
					fuelPosition.rotation = PlayerVehicle.transform.rotation;
				}


		// running out of fuel removes the vehicle; BikeFuel has already refilled the gauge to 100.
		if(isVehicleFuelEmpty == true)
		{
			isVehicleFuelEmpty = false;
			
			deleteVehicle();
		}
		
		
		if(isVehicleNeedInstantiation == true)
		{
			isVehicleNeedInstantiation = false;
			
			loadVehicle();	
		}
		




	  }
	  
	  
	  //hide entrance objectives
	  
	  public void hideEntranceObjectives(){
		Debug.Log("m in");  
		  // deactivates every objective set, then enables only the current one.
		  for (int i = 0; i < objectivesEntrance.Length; i++) {
			gamePlayObjectives[i].SetActive(false);
			objectivesEntrance[i].SetActive(false);
			
			
			objectives[i].SetActive(false);
		}
		
		//prevent from activating checkpoints
		
		if(currObjectiveNumber == 2)
		{
			// SetActiveRecursively also reactivates children, so checkpoint pickups switched off
			// by BikeFuel in a previous run come back.
			objectives[currObjectiveNumber].SetActiveRecursively(true);	
		}else
		{
		objectives[currObjectiveNumber].SetActive(true);
		
		}
		
		// also raises do_I_proceed_sir, which starts the escort timer in BikeFuel and the distance
		// check here.
		gamePlayObjectives[currObjectiveNumber].SetActive(true);
		
		//start escorting
		do_I_proceed_sir = true;
		
	  }
	  
	  
	  //objective_selection continue button
	  public void objectiveSelectionContinueButton(){
		objectiveSelectionScreen.SetActive(false);
		
		// time resumes before loadVehicle so its delayed coroutine can finish.
		Time.timeScale = 1;
		
		
		
		
		
		//load vehicle
		loadVehicle();

		hideEntranceObjectives();
		
	  }
	  
	  
	  
	  
	  
	  //objectiveCompletion continue button
	  
	  public void objectiveCompletionContinueButton (){
		
		fuelGameobject.SetActive(true);
		
		//removing objective pickups
		for (int i = 0; i < objectives.Length; i++) {
		// entrance triggers become active again so any objective can be replayed.
		objectives[i].SetActive(false);
		gamePlayObjectives[i].SetActive(false);
		objectivesEntrance[i].SetActive(true);
		
	  }
		//hide objective gui
		objectiveCompletionScreen.SetActive(false);
		Time.timeScale = 1;
		
		// restarts the fuel gauge and drain stopped by the entrance trigger.
		BikeFuel.showFuel = true;
		
		BikeFuel.fuelChecker = true;
		//load vehicle
		loadVehicle();	
		
		IAS_Manager.Instance.ResetMainBanners(); 
		
	  }
	  
	  
	  
	  //objective failed continue button
	  
	  	public void objectiveFailedContinueButton (){
		
		fuelGameobject.SetActive(true);
		
		//removing objective pickups
		for (int i = 0; i < objectives.Length; i++) {
		objectives[i].SetActive(false);
		gamePlayObjectives[i].SetActive(false);
		// same reset as the completion button, with no reward.
		objectivesEntrance[i].SetActive(true);
		
	  }
		//hide objective gui
		objectiveFailedScreen.SetActive(false);
		Time.timeScale = 1;
		//load vehicle
		
		
		BikeFuel.showFuel = true;
		
		BikeFuel.fuelChecker = true;
		loadVehicle();
		
		
		IAS_Manager.Instance.ResetMainBanners(); 
		
	  

	  }
	  
	  
	  //	main menu button
	  
	  public void mainMenu(){
		
		
		// loads the scene at build index 1.
		Application.LoadLevel(1);
		
	  }


}
