/*
 * Disabling this component puts the vehicle back at a fixed position, turned 180 degrees, with
 * preset rigidbody drag values.
 */
using UnityEngine;

public class setVehiclePosition : MonoBehaviour {

	public Transform vehicle;
    public Rigidbody rb;

    void Start () {
	}
	
	void Update () {
	}

    void OnDisable()
    {
        vehicle.position = new Vector3(536, 51, 738);
        vehicle.rotation = Quaternion.Euler(new Vector3(0, 180, 0));
        rb.drag = 0.05f;
        rb.angularDrag = 0.1f;
    }
}
