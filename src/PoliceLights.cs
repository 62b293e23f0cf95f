/*
 * Flashes two pairs of lights in turn: this object's Light with secondLight, then leftLight with
 * secondLeftLight, swapping every intervalTime seconds. When PlayerInfo.soundOnn is false, all
 * four lights are set to 0 and the flashing stops. All three public lights must be assigned.
 */
using UnityEngine;

public class PoliceLights : MonoBehaviour {
	private Light siren;

	public Light secondLight;
	public Light leftLight;
	public Light secondLeftLight;
	/// <summary>
	/// Frame time added up since the last swap.
	/// </summary>
	private float intervalTimer;
	public float intervalTime = 0.1f;
	private bool isOn;
	// Use this for initialization

	void Start () {
		// Loads saved values when the first light starts; later calls keep the values in memory.
		PlayerInfo.Init ();
		siren = gameObject.GetComponent<Light> ();
	}
	
	// Update is called once per frame
	void Update () {

		if (!PlayerInfo.soundOnn) {
			// All four are zeroed only while a light is still lit, not on every frame.
			if(GetComponent<Light>().intensity > 0 || leftLight.intensity > 0)
			{
				GetComponent<Light> ().intensity = 0;
				secondLight.GetComponent<Light> ().intensity = 0;
				leftLight.GetComponent<Light> ().intensity = 0;
				secondLeftLight.GetComponent<Light> ().intensity = 0;
			}
			return;
		}
		intervalTimer += Time.deltaTime;

		if (intervalTimer > intervalTime)
		{
			isOn = !isOn;
			if(isOn)
			{
				GetComponent<Light>().intensity = 1f;
				secondLight.GetComponent<Light> ().intensity = 1f;
				leftLight.GetComponent<Light> ().intensity = 0f;
				secondLeftLight.GetComponent<Light> ().intensity = 0f;
			}
			else
			{
				GetComponent<Light>().intensity = 0f;
				secondLight.GetComponent<Light>().intensity = 0f;
				leftLight.GetComponent<Light>().intensity = 1f;
				secondLeftLight.GetComponent<Light> ().intensity = 1f;
			}
			// Resetting to 0 drops any overshoot, so each phase lasts slightly longer than
			// intervalTime.
			intervalTimer = 0;
		}
	}
}
