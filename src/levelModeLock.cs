using UnityEngine;

	/// <summary>
	/// Deletes this object once any positive BestScore has been saved.
	/// </summary>
	public class levelModeLock : MonoBehaviour {
	
		void Start () {
			if(PlayerPrefs.GetInt("BestScore",0) >0)
				Destroy(gameObject);
		}
}
