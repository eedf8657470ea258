/*
 * Keeps one such object alive across scene loads and destroys any later copies.
 */
using UnityEngine;

public class DontDestroy : MonoBehaviour
{
	public static bool isExits = false;
	void Start ()
	{
		if (isExits)
			Destroy (gameObject);
		isExits = true;
		DontDestroyOnLoad (gameObject);
	}
}
