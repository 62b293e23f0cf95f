/*
 * Each physics step, measures the distance to the target's collider surface, then shows it with
 * one decimal while facing the target and trailing the followed object.
 */
using UnityEngine;
using UnityEngine.UI;

[System.Serializable]
public class Distance : MonoBehaviour
{

	[HideInInspector]
	public Transform Target_to_look_at;
	public Transform Object_to_follow;
	private float distance;
	public Text textObject;

	public virtual void FixedUpdate ()
	{
		Vector3 position = GetComponent<Rigidbody>().position;
		Ray r = new Ray(position, Target_to_look_at.position - position);
		RaycastHit hitInfo;
		// Only the target's collider is tested, so objects in between are ignored; on a miss the
		// previous distance remains, starting at 0.
		if( Target_to_look_at.GetComponent<Collider>().Raycast(r, out hitInfo, Mathf.Infinity))
			distance = hitInfo.distance;
	}

	public virtual void Update ()
	{
		textObject.text = distance.ToString ("F1");
		transform.LookAt (Target_to_look_at);
		// A followed object at (1,0,5) puts this at (3,2,5).
		transform.position = new Vector3 (Object_to_follow.position.x + 2, Object_to_follow.position.y+2, Object_to_follow.position.z);
	}
}
