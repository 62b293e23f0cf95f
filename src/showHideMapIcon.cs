/*
 * Ties a map icon's visibility and arrow to this component's enabled state, showing both when
 * enabled and hiding both when disabled.
 */
using UnityEngine;



public class showHideMapIcon : MonoBehaviour {

	public KGFMapIcon iconScript;



	void Start () {
	}
	
	void Update () {
	}


	void OnDisable()
	{
		iconScript.SetVisibility (false);
        iconScript.SetArrowUsage(false);
    }

	void OnEnable()
	{
		iconScript.SetArrowUsage(true);
		iconScript.SetVisibility (true);
	}
}
