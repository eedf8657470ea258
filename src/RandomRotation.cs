/*
 * Turns the object about z by a random 45, 90, 135 or 180 degrees at start.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {

	private static int count = 1;

	void Start () {
		transform.Rotate(0, 0, Random.Range(1,5) * 45);
		count++;
	}
}
