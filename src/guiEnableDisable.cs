/*
 * Each frame, P resumes and O pauses game time via Time.timeScale, while L hides and K shows the
 * assigned canvas.
 */
using UnityEngine;

public class guiEnableDisable : MonoBehaviour {
    public GameObject guiConvas;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
       
        if(Input.GetKeyDown(KeyCode.P))
        {
            
            Time.timeScale = 1;
        }
        if (Input.GetKeyDown(KeyCode.O))
        {
          
            // Update still runs at zero time scale, so P can still resume.
            Time.timeScale = 0;
        }

        if (Input.GetKeyDown(KeyCode.L))
        {
           guiConvas.SetActive(false);
        }
        if(Input.GetKeyDown(KeyCode.K))
        {
          guiConvas.SetActive(true);
        }
	
	}
}
