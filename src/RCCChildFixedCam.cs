/*
 * Turns this object each frame so it faces the assigned player.
 */
using UnityEngine;

public class RCCChildFixedCam : MonoBehaviour
{
	[HideInInspector]
	public Transform player;

	void Update()
	{
		transform.LookAt (player);
	}
}
