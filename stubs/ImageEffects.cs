// Replacement for the engine's standard image-effect helpers (written for this project from the calls the
// effects make): ImageEffectBase keeps a shader and the material made from it; RenderDistortion sets the
// material's angle, centre and radius, then blits the image through it.
using UnityEngine;

public class ImageEffectBase : MonoBehaviour {
	public Shader shader;
	Material madeMaterial;
	protected Material material => madeMaterial = madeMaterial ?? new Material (shader);
}

public static class ImageEffects {
	public static void RenderDistortion (Material material, RenderTexture source, RenderTexture destination, float angle, Vector2 center, Vector2 radius) {
		material.SetFloat ("_Angle", angle);
		material.SetVector ("_CenterRadius", new Vector4 (center.x, center.y, radius.x, radius.y));
		Graphics.Blit (source, destination, material);
	}
}
