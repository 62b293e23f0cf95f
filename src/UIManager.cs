using UnityEngine;

/// <summary>
/// Raised by BikeFuel when the tank runs empty (bikeFuel) and by the manager when an objective ends
/// (objectiveFuel). An empty tank has the manager spawn a new vehicle where the last one stood.
/// </summary>
public class UIManager : MonoBehaviour {
	public static bool objectiveFuel;
	public static bool bikeFuel;

	void Update () {
		if(bikeFuel == true){
			bikeFuel = false;
			ObjectivesManagerScript.isVehicleNeedInstantiation = true;
		}
	}
}
