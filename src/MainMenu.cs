/*
 * Runs a world-space menu by moving this object to a fixed local position for each menu state.
 * Clicks on named colliders set presentState in MouseUp. Update plays a tween only when
 * presentState differs from lastState. Picking a mode or level stores a scene name in levelName
 * and enters loadingDisplay, whose coroutine loads that scene.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainMenu : MonoBehaviour {
	//--- Menu states//
	public enum menuStates {
		lanneNorlogo,
		playmenu,
		gameModeSelection,
		levelSelection1,
		levelSelection2,
		credits,
		loadingDisplay,
		none
	}
	public menuStates presentState;
	private menuStates lastState;
	
	private Ray ray;
	public GameObject effect;
	private string collidedName;
	private string levelName;
	//--- stars showing //
	public Texture[] starGroup;
	//---

	private void ChangeStarsBasedOnPlayerPrefs(){
		// Ranks are read under each button parent's name, while the end of a level saves them
		// under the scene name, so the two names must match.
		GameObject[] levelParents=GameObject.FindGameObjectsWithTag("LevelButtonParent");
		foreach(GameObject levelParent in levelParents){
			Transform[] allTransform=levelParent.GetComponentsInChildren<Transform>();
			foreach(Transform lts in allTransform){
				//--------------------------------- our stuffs
				int currentStarCount=PlayerPrefs.GetInt(levelParent.name,0);
				// A rank of 2 selects starGroup[2] and hides the lock. A rank of 0, a missing rank
				// or a negative rank selects starGroup[0] and shows the lock, so starGroup needs
				// four textures.
				currentStarCount=Mathf.Clamp(currentStarCount,0,3);

				if(lts.name.Contains("stars")){
					lts.GetComponent<Renderer>().material.mainTexture=starGroup[currentStarCount];
				}else if(lts.name.Contains("lock")){
					if(currentStarCount>0){
						lts.gameObject.SetActive(false);
					}else{
						lts.gameObject.SetActive(true);
					}
				}
			}
		}
	}
	private void OnEnable(){
		ChangeStarsBasedOnPlayerPrefs();
		// With lastState set to none, Update sees a change on its next frame and plays the intro
		// tween, also when the menu is enabled again.
		lastState = menuStates.none;
		presentState = menuStates.lanneNorlogo;
	}

	//--- initial Statements Must Be here//

	void Start () {
		// Pausing sets timeScale to 0, and the value carries over scene loads. It is reset here
		// before the Invoke, which counts scaled time.
		Time.timeScale = 1;

		Invoke ("moveToMainMenu", 2f);
	}

	void moveToMainMenu () {
		presentState = menuStates.playmenu;
	}

	void Update () {
		if(Input.GetKeyUp(KeyCode.Mouse0)){
			Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,100f)){
				Debug.DrawLine(ray.origin,hit.point);
				//--- touch effect//
				GameObject temp =Instantiate(effect,hit.point,Quaternion.identity);
				temp.transform.Translate(0,0,-4);
				Destroy(temp,0.6f);
				collidedName = hit.collider.name;
				//--- some Edit here // dont pass collider pass name only //
				MouseUp(hit.collider.name);
			}
		}
		//--- Back button
		if(Input.GetKeyUp(KeyCode.Escape)){
			// Escape from any other state goes straight back to the intro state, not one step
			// back.
			if(presentState != menuStates.lanneNorlogo){
				presentState = menuStates.lanneNorlogo;
			}
			else{
				Application.Quit();
			}
		}
		//---

		//----- Tween handling // 
		if(presentState != lastState){
			// levelSelection2 and none have no case, so entering them updates lastState but moves
			// nothing.
			switch(presentState){
				case menuStates.lanneNorlogo:
					iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(0,15,-10),"ignoretimescale",true,"time",0.1f,"easetype",iTween.EaseType.easeInBack,"islocal",true,"delay",0.3f));
					break;
				//----//
				case menuStates.playmenu:
					transform.position = new Vector3(0,1,-10);
					iTween.ShakePosition(gameObject,new Vector3(0.2f,0.22f,0),0.7f);
					iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(0,1,-10),"ignoretimescale",true,"time",0.1f,"easetype",iTween.EaseType.easeInBack,"islocal",true,"delay",0.3f));
					break;
				//---//
				case menuStates.loadingDisplay:
					StartCoroutine("lateLoadLevel");
					break;
				//----//
				case menuStates.credits:
					iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(-10,1,-10),"ignoretimescale",true,"time",0.1f,"easetype",iTween.EaseType.easeOutSine,"islocal",true,"delay",0.4f));
					break;
				//----//
				case menuStates.levelSelection1:
					iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(10,1,-10),"ignoretimescale",true,"time",0.1f,"easetype",iTween.EaseType.easeOutSine,"islocal",true,"delay",0.4f));
					break;
				//---//
				case menuStates.gameModeSelection:
					iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(-10,15,-10),"ignoretimescale",true,"time",0.1f,"easetype",iTween.EaseType.easeOutSine,"islocal",true,"delay",0.4f));
					break;
			}
			lastState = presentState;
		}
		//---// handling tween animation 
	}

	//---- Button Handing 
	private void MouseUp (string buttonName) {
		switch(buttonName){
			case "Play":
				presentState = menuStates.gameModeSelection;
				break;
			case "casualMode":
				levelName = "casualMode";
				presentState = menuStates.loadingDisplay;
				break;
			// This name does not contain "level", so it opens level selection without tripping the
			// scene-load test below.
			case "l-e-v-e-l-Mode":
				presentState = menuStates.levelSelection1;
				break;
			case "Credits":
				presentState = menuStates.credits;
				break;
			case "BackToMainMenu":
				presentState = menuStates.playmenu;
				break;
			case "More":
				Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
				break;
			case "Review":
				Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.striking.can");
				break;
		}

		// Any hit collider whose name contains "level" is taken as a scene name and overrides the
		// state set above. GameController starts such scenes in levelMode, and the casualMode
		// scene in casualMode.
		if (collidedName.Contains ("level")) {
			presentState=menuStates.loadingDisplay;
			levelName = collidedName;
		}
	}
	//---// buton Handling done

	//---- loading
	IEnumerator lateLoadLevel () {
		//--- loading pattern 
		iTween.MoveTo(gameObject,iTween.Hash("position",new Vector3(10,15,-10),"ignoretimescale",true,"time",0.01f,"easetype",iTween.EaseType.linear,"islocal",true,"delay",0.3f));
		// This wait counts scaled time, which Start reset to 1.
		yield return new WaitForSeconds(1f);
		//---//
		try{
			Application.LoadLevelAsync(levelName);
		}catch (UnityException e){
			Debug.Log("such level not exists"+e.Message);
		}
	}
}
