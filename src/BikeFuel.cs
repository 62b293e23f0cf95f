/*
 * Drains a fuel gauge while the vehicle moves and runs the per-frame timers and trigger checks for
 * five objective missions, talking to ObjectivesManagerScript and UIManager only through their
 * static fields. Entering a tagged entrance trigger sets the manager's currObjectiveNumber, resets
 * that objective's counter here and raises objectivesEntranceCheck and isPlayerInObjectiveMode,
 * which the manager's Update turns into a paused entrance screen. While in objective mode, Update
 * counts the current objective's timer down or its distance up, copies the value into the
 * manager's statics for display, and raises isObjectiveCompleted or isObjectiveFailed when a limit
 * is crossed. Fuel is read from PlayerInfo in Awake and written back in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;

public class BikeFuel : MonoBehaviour
{
	public Rigidbody vehicleRB;
	/// <summary>
	/// set by the manager's continue buttons; the next Update consumes it once to reactivate the
	/// fuel screen.
	/// </summary>
	public static  bool showFuel;
	public Slider fuelSlider;
	public GameObject fuelSliderGameObject;
	/// <summary>
	/// fuel on the slider's scale; the initializer is overwritten by PlayerInfo.fuelValue in Awake.
	/// </summary>
	private float fuelLevel = 100;
	private float vehicleSpeed;

	
	/// <summary>
	/// starting values of the objective counters, in seconds except bustedSliderValue; each is put
	/// back to the same number when it runs out or when its entrance trigger is entered.
	/// </summary>
	private float bustedSliderValue = 100;
	private float timeSliderValue = 120;
	private float escortCompletionTime = 100;
	private float destinationTimeSlider = 70;
	
	/// <summary>
	/// true from an OnTriggerStay with an enemyCar collider until its OnTriggerExit, only tracked
	/// during objective index 0.
	/// </summary>
	private bool isPlayerTouchingEnemyCar = false;
	/// <summary>
	/// pickups collected during objective index 2; reaching 20 completes it.
	/// </summary>
	private int checkPointsCounter = 0;
	
	//objective 4 
	public static float distanceTravelled  = 0;
	/// <summary>
	/// distanceKm is distanceTravelled (metres) divided by 1000; both are zeroed on entering
	/// Objective4 and by the manager after each vehicle spawn.
	/// </summary>
	public static float distanceKm = 0;
	
	/// <summary>
	/// position on the previous frame, so each frame adds only the segment driven since then.
	/// </summary>
	private Vector3 lastPosition;

	
	private void Awake()
	{
		
		// fuel carries over between scenes and vehicle respawns through PlayerInfo.
		fuelLevel = PlayerInfo.fuelValue;
	}

	  void Start () {

		// if no object is named fuelSlider, fuelSlider keeps whatever was assigned in the
		// inspector.
		GameObject g = GameObject.Find("fuelSlider");
		
		if (g != null) {
			
			fuelSlider = g.GetComponent<Slider>(); 
			


		}
		
		fuelSliderGameObject = GameObject.Find("FuelScreen");

	}
	
	/// <summary>
	/// cleared by every entrance trigger and set again by the manager's continue buttons, so fuel
	/// neither drains nor updates its slider during a mission.
	/// </summary>
	public static bool fuelChecker = true;
	
	 void Update()
	  {
		if(showFuel == true){
			showFuel = false;	
			fuelSliderGameObject.SetActive(true);
			
		}

		if(fuelChecker == true){
			
		
		// fuel only drains while moving faster than 1 unit per second.
		vehicleSpeed = vehicleRB.velocity.magnitude;
			
			//for fuel decrement
			if(vehicleSpeed > 1){
				if(fuelLevel > 0){
			// drains 1 per second of scaled time, so a full tank of 100 lasts about 100 seconds of
			// driving and almost nothing while the manager holds time near zero.
			fuelLevel = fuelLevel-Time.deltaTime;
					
					if(fuelLevel %2 == 0 )
						fuelLevel = fuelLevel - 2f;
					
				}
			}
			
			// running dry refills to 100 at once and raises the flag on which the manager deletes
			// the vehicle.
			if(fuelLevel < 1){
				fuelLevel = 100;
				UIManager.bikeFuel = true;
				ObjectivesManagerScript.isVehicleFuelEmpty = true;
			}
			
			fuelSlider.value = fuelLevel;
		
		}
		
		
		//----------------objective 1 ---------------
		
		if(ObjectivesManagerScript.isPlayerInObjectiveMode == true){
			if(ObjectivesManagerScript.currObjectiveNumber == 0){

				if(isPlayerTouchingEnemyCar == true)
				{
					if(bustedSliderValue >0){
					// 6 per second, so from 100 the player needs about 16.5 seconds of contact to
					// drop below 1.
					bustedSliderValue = bustedSliderValue - (Time.deltaTime*6);
							
							if(bustedSliderValue %2 == 0 )
							bustedSliderValue = bustedSliderValue - 2f;
							
					}
					
					if(bustedSliderValue < 1){
						bustedSliderValue = 100;
						
						ObjectivesManagerScript.isObjectiveCompleted = true;
					}
				}

				
				// this timer runs whether or not the player is touching the enemy car; 120 seconds
				// to get the bust.
				if(timeSliderValue >0){
				
				timeSliderValue = timeSliderValue - Time.deltaTime;
					
					if(timeSliderValue %2 == 0 )
					timeSliderValue = timeSliderValue - 2f;
				}
				
				if(timeSliderValue < 1){
						timeSliderValue = 120;
					
					ObjectivesManagerScript.isObjectiveFailed = true;
				}
				
				
				
					// the busted value is shown as progress: 70 remaining is displayed as 100 - 70
					// = 30; the casts truncate, so 69.8 becomes 69.
					ObjectivesManagerScript.timeSliderValue = (int)timeSliderValue;
					ObjectivesManagerScript.bustedSliderValue = 100- (int)bustedSliderValue;
				
			}
			
			
			//objective 2
			if(ObjectivesManagerScript.currObjectiveNumber == 1){
				
					
			
				
				// do_I_proceed_sir is raised by the manager's hideEntranceObjectives, so the
				// escort countdown starts only after the entrance screen is dismissed.
				if(ObjectivesManagerScript.do_I_proceed_sir == true)
				{
					if(escortCompletionTime >0){
					
					escortCompletionTime = escortCompletionTime - Time.deltaTime;
						
						if(escortCompletionTime %2 == 0 )
							escortCompletionTime = escortCompletionTime - 2f;
								
					}
					
					// staying with the escort for 100 seconds completes it; failure comes from
					// touching presidentCar below or from the manager's 150 m distance check.
					if(escortCompletionTime < 1){
						escortCompletionTime = 100;
						ObjectivesManagerScript.isObjectiveCompleted = true;
					}
					
					ObjectivesManagerScript.completionSliderValue = escortCompletionTime;
				}
				
			}
			
			
			//objective 4
			if(ObjectivesManagerScript.currObjectiveNumber == 3){
	
	           //check distance travelled
	            distanceTravelled += Vector3.Distance(transform.position, lastPosition);
	             // updated after the addition so the next frame measures from here.
	             lastPosition = transform.position;		
				
				distanceKm = distanceTravelled/1000.0f;
				
				// 2 km means 2000 m; at 1999 m distanceKm is 1.999 and the objective continues.
				if(distanceKm >= 2){
					distanceKm = 0;
					ObjectivesManagerScript.isObjectiveCompleted = true;
					
				}
				
				//update distance travelled on mapcontroller
				ObjectivesManagerScript.kilometersValue = distanceKm; 
	            
				
				}
			//objective 5
			if(ObjectivesManagerScript.currObjectiveNumber == 4){
				//destination
				
				if(destinationTimeSlider >0){
				// 70 seconds to reach the Objective5_Finish trigger before failure.
				destinationTimeSlider = destinationTimeSlider - Time.deltaTime;
					
					
					if(destinationTimeSlider %2 == 0 )
					destinationTimeSlider = destinationTimeSlider - 2f;
					
				}
				
				if(destinationTimeSlider < 1){
						destinationTimeSlider = 70;
					ObjectivesManagerScript.isObjectiveFailed = true;
				}
				
				ObjectivesManagerScript.objective5_timeSliderValue = (int)destinationTimeSlider;
			
				
			}
			
		}
		
	  }
	  
	  
	  /// <summary>
	  /// the first chain handles entrance tags and starts a mission; the second block, run in the
	  /// same call, handles triggers that matter only inside the current mission.
	  /// </summary>
	  void OnTriggerEnter(Collider co){
		
		//check which thriggered entrance
		if(co.tag == "Objective1"){
			//stop updating fuel slider
			fuelSliderGameObject.SetActive(false);
			//disable update_gui_fuel bar 
			fuelChecker = false;
			
			
			
			
			// the index is one less than the objective tag's number.
			ObjectivesManagerScript.currObjectiveNumber = 0;
			
			//resetting gui var
			timeSliderValue = 120;
			bustedSliderValue = 100;
			
			//stop time ,turn off controls,show entrance gui obj.1							
			ObjectivesManagerScript.objectivesEntranceCheck = true;
			ObjectivesManagerScript.isPlayerInObjectiveMode = true;
			
		}else if(co.tag == "Objective2"){
			fuelChecker = false;
			
			//stop updating fuel slider
			fuelSliderGameObject.SetActive(false);
			
			
			
			ObjectivesManagerScript.currObjectiveNumber = 1;
			//stop time ,turn off controls,show entrance gui obj.1							
			ObjectivesManagerScript.objectivesEntranceCheck = true;
			ObjectivesManagerScript.isPlayerInObjectiveMode = true;
			
			escortCompletionTime = 100;
		}else if(co.tag =="Objective3"){
			fuelChecker = false;
			
			//stop updating fuel slider
			fuelSliderGameObject.SetActive(false);
			
			
			
			
			ObjectivesManagerScript.currObjectiveNumber = 2;
			//stop time ,turn off controls,show entrance gui obj.1							
			ObjectivesManagerScript.objectivesEntranceCheck = true;
			ObjectivesManagerScript.isPlayerInObjectiveMode = true;
			
			
			checkPointsCounter = 0;
			
		}else if(co.tag =="Objective4"){
			fuelChecker = false;
			
			
			fuelSliderGameObject.SetActive(false);
			
			
			
			ObjectivesManagerScript.currObjectiveNumber = 3;
			//stop time ,turn off controls,show entrance gui obj.1							
			ObjectivesManagerScript.objectivesEntranceCheck = true;
			ObjectivesManagerScript.isPlayerInObjectiveMode = true;
			
			
			//for measuring distance!
			distanceKm = 0;
			distanceTravelled = 0;
			// starting from the entry point means the first frame adds only movement since
			// entering.
			lastPosition = transform.position;
		}
		else if(co.tag =="Objective5"){
			fuelChecker = false;
			
			//stop updating fuel slider
			fuelSliderGameObject.SetActive(false);
			
			
			ObjectivesManagerScript.currObjectiveNumber = 4;
			
			
			destinationTimeSlider = 70;
			//stop time ,turn off controls,show entrance gui obj.1							
			ObjectivesManagerScript.objectivesEntranceCheck = true;
			ObjectivesManagerScript.isPlayerInObjectiveMode = true;
			
		}
		

		
		

		if(ObjectivesManagerScript.isPlayerInObjectiveMode == true){
			
			//objective2
			if(ObjectivesManagerScript.currObjectiveNumber == 1 ){
				
				// touching the escorted car fails objective index 1.
				if(co.tag == "presidentCar")
				{
					ObjectivesManagerScript.isObjectiveFailed = true;
				}
				
			}
			
			//objective3
			
			if(ObjectivesManagerScript.currObjectiveNumber ==2){
				
				//check for checkpoints;
					if(co.tag == "Objective3_pickUp"){
					
					
					checkPointsCounter = checkPointsCounter + 1;
						
						
						// deactivating the pickup stops it from being counted twice;
						// hideEntranceObjectives reactivates it recursively for the next run.
						co.gameObject.SetActive(false);
						
						
						if(checkPointsCounter >= 20 ){
							checkPointsCounter = 0;
							ObjectivesManagerScript.isObjectiveCompleted = true;
						}
				}
				
			}
			
			//final destination
			if(ObjectivesManagerScript.currObjectiveNumber ==4){
				if(co.tag == "Objective5_Finish"){
					//objective completed		
					ObjectivesManagerScript.isObjectiveCompleted = true;
				}	
			}
			
		}
		  
	  }
	  
	/// <summary>
	/// OnTriggerStay repeats every physics step while overlapping, keeping the flag true until
	/// OnTriggerExit clears it.
	/// </summary>
	void OnTriggerStay(Collider co){
		
		if(ObjectivesManagerScript.isPlayerInObjectiveMode == true){
			
			if(ObjectivesManagerScript.currObjectiveNumber == 0){
				
				if(co.tag == "enemyCar")
				{
					isPlayerTouchingEnemyCar = true;
				}
				
			}
		}					
		
		
	}
	
	void OnTriggerExit(Collider co){
		
		
		
		if(ObjectivesManagerScript.isPlayerInObjectiveMode == true){
			
			if(ObjectivesManagerScript.currObjectiveNumber == 0){
				
				if(co.tag == "enemyCar")
				{
					isPlayerTouchingEnemyCar = false;
				}
				
			}
	}
		

	}
	

	void OnDestroy()
	{


			// the cast truncates, so 57.8 is saved as 57.
			PlayerInfo.fuelValue = (int) fuelLevel;
		
	}

}
