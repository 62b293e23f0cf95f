using UnityEngine;

public class DoNotDestroyOnLoad : MonoBehaviour {
	
	void Awake()
	{
		// Passing the whole GameObject keeps it and all its children alive when a new scene loads.
		DontDestroyOnLoad (transform.gameObject);	

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
