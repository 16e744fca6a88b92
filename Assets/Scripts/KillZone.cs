/*
 * Kills any object with a Health component that enters this trigger.
 */
using UnityEngine;

public class KillZone : MonoBehaviour 
{
	private void OnTriggerEnter(Collider other)
	{
		if (other.GetComponent<Health>() != null)
			other.GetComponent<Health>().Kill();
	}
}
