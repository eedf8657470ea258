/*
 * Scrolls a texture offset on one of the renderer's materials by uvAnimationRate per second.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour {

	public int materialIndex;
	public Vector2 uvAnimationRate = new Vector2(1, 0);
	public string textureName = "_MainTex";
	private Vector2 uvOffset = Vector2.zero;
	
	void LateUpdate () {
		// The offset keeps growing while the renderer is disabled, so the scroll jumps ahead once
		// the renderer shows again.
		uvOffset += (uvAnimationRate * Time.deltaTime);
		if (GetComponent<Renderer>().enabled) {
			GetComponent<Renderer>().materials[materialIndex].SetTextureOffset(textureName, uvOffset);
		}
	}
}
