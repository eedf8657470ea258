/*
 * Checks the menu and level decorations over time through the Play helpers: staggered menu
 * buttons, a spinner and sign in level 1, a moving platform and a wall that returns after a hit in
 * level 2, a scrolling casual background, a single DontDestroy object after going home, and the
 * chain of camera image effects.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class DecorationTests {
	[Fact]
	public void DecorationsMove () {
		Start ();
		var rest = new Vector3 (-2.5f, -2.5f, 0.01f);
		var casual = GameObject.Find ("casualMode").transform;
		var level = GameObject.Find ("l-e-v-e-l-Mode").transform;
		// At 0.4 seconds only the casual button has left its rest scale; the level button must
		// follow by one second.
		Wait (0.4f);
		Assert.NotEqual (rest, casual.localScale);
		Assert.Equal (rest, level.localScale);
		Wait (0.6f);
		Assert.NotEqual (rest, level.localScale);

		Enter ("level1");
		var spinner = GameObject.Find ("spinner").transform;
		Assert.False (spinner.GetComponent<Collider> ().enabled);
		Wait (0.25f);
		Assert.True (spinner.GetComponent<Collider> ().enabled);
		Assert.NotEqual (Quaternion.identity, spinner.rotation);
		// A rotation of angle a has w = cos (a / 2), so 2 acos (w) converted to degrees gives the
		// sign's turn; w near 0.7071 gives 90.
		var turn = 2 * Math.Acos (GameObject.Find ("sign").transform.rotation.w) * 180 / Math.PI;
		Assert.Contains (Math.Round (turn), new[] { 45.0, 90, 135, 180 });

		Enter ("level2");
		var platform = GameObject.Find ("platfrom").transform;
		var mover = platform.GetComponent<lineMover> ();
		Assert.All (mover.targets, t => Assert.False (t.GetComponent<Renderer> ().enabled));
		// The platform must reach target 0, then 1, then 0 again.
		foreach (var target in new[] { 0, 1, 0 }.Select (i => mover.targets[i])) {
			WaitFor (() => platform.position.Equals (target.position), 3);
			Assert.Equal (target.position, platform.position);
		}
		var wall = GameObject.Find ("wall").transform;
		Throw (wall.gameObject);
		WaitFor (() => !wall.position.Equals (new Vector3 (-13, 6, 2)), 2);
		Assert.NotEqual (new Vector3 (-13, 6, 2), wall.position);
		Wait (1);
		Assert.Equal (new Vector3 (-13, 6, 2), wall.position);

		Enter ("casualMode");
		var offset = GameObject.Find ("background").GetComponent<Renderer> ().material.GetTextureOffset ("_MainTex");
		Wait (0.5f);
		Assert.True (GameObject.Find ("background").GetComponent<Renderer> ().material.GetTextureOffset ("_MainTex").x > offset.x);
		Do ("key Escape", "wait 1.5");
		Click ("Home", UiCam);
		Wait (0.1f);
		Assert.Single (UnityEngine.Object.FindObjectsOfType<DontDestroy> ());
	}

	[Fact]
	public void ImageEffectsPassEachFrameThroughTheirMaterials () {
		Start ();
		Wait (0.1f);
		Assert.Equal ("Sepia", Camera.main.activeTexture.passes.Single ().shader.name);
		Enter ("casualMode");
		var passes = Camera.main.activeTexture.passes;
		// The passes come in the order RenderAll visits the camera's behaviours, and disabling one
		// drops its pass because RenderAll skips disabled behaviours.
		Assert.Equal (new[] { "Twirl", "Vortex" }, passes.Select (m => m.shader.name));
		Assert.All (passes, m => Assert.Equal (50, m.GetFloat ("_Angle")));
		Assert.Equal (new Vector4 (0.5f, 0.5f, 0.3f, 0.3f), passes[0].GetVector ("_CenterRadius"));
		Assert.Equal (new Vector4 (0.5f, 0.5f, 0.4f, 0.4f), passes[1].GetVector ("_CenterRadius"));
		Camera.main.GetComponent<TwirlEffect> ().enabled = false;
		Wait (0.1f);
		Assert.Equal ("Vortex", Camera.main.activeTexture.passes.Single ().shader.name);
	}
}
