/*
 * Runs the game's rounds. A screen-wide invisible button starts a round: it clears the old
 * zombies, spawns a full crowd, drops a heart on a random road part and starts a spawner that
 * keeps the zombie count topped up. The spawner also polls the player's life and ends the round
 * when it falls below 1. Ending a round saves the best score, shows the result texts and an ad,
 * and reopens restart after two seconds. Round state is kept in static fields of StaticParams and
 * PlayerController, which the zombie and player scripts also use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Controller : MonoBehaviour {
	public List<GameObject> list_ZombiesSource = new List<GameObject>();
	public List<GameObject> list_ZombiesOnTerrain = new List<GameObject> ();
	public List<GameObject> list_RoadParts = new List<GameObject> ();
	public int OnTerrain;
	public GameObject ZombiesParent;
	public GameObject goHeart;
	Transform zombiePoint;
	GameObject player;
	GameObject goRawModel;
	PlayerController playerController;
	RawController raw;
	GameObject goTextStart;
	GameObject goTextBest;
	GameObject goTextYouRes;

	private Text TextH;
	private Text TextS;

	private AdmobVNTIS_Interstitial interstitial;
	private AdmobVNTIS banner;

	/// <summary>
	/// Gates the button in OnGUI. It is true from Start, false during a round, and true again two
	/// seconds after GameOver.
	/// </summary>
	bool isAllowRestart;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");
		playerController = player.GetComponent<PlayerController> ();
		zombiePoint = GameObject.Find ("ZombiePoint").transform;
		raw = GameObject.Find ("Raw").GetComponent<RawController> ();

		goTextStart = GameObject.Find ("TextStart");

		goTextBest = GameObject.Find ("TextBest");
		goTextYouRes = GameObject.Find ("TextYouRes");

		goRawModel = GameObject.Find ("RawModel");

		TextH = GameObject.Find ("TextH").GetComponent<Text> ();
		TextS = GameObject.Find ("TextS").GetComponent<Text> ();

		ThirdPersonCamera.isFollowEnabled = false;
		StaticParams.score = 0;
		isAllowRestart = true;
		goRawModel.SetActive (false);
		goTextBest.SetActive (false);
		goTextYouRes.SetActive (false);


		interstitial = (AdmobVNTIS_Interstitial)GameObject.Find ("AdmobVNTISInterstitialObject").GetComponent ("AdmobVNTIS_Interstitial");
		interstitial.prepareInterstitial ();

		banner = (AdmobVNTIS)GameObject.Find ("AdmobVNTISObject").GetComponent ("AdmobVNTIS");
	}

	/// <summary>
	/// Every 0.1 s this adds at most one zombie while the count is under the target, so a killed or
	/// far-removed zombie is replaced within a tick. It also ends the round once life is below 1.
	/// </summary>
	IEnumerator Spawner(){
		while (true) {
			if (StaticParams.counterZombiesOnTerrainNow < StaticParams.targetCountZombiesOnTerrain && StaticParams.isGameOver == false) {
					SpawnZombie ();
			}

			if (PlayerController.life < 1) {
				StaticParams.isGameOver = true;
				GameOver ();
			}
			yield return new WaitForSeconds (0.1f);
		}
	}

	void Restart(){
		StaticParams.isGameOver = false;


		ThirdPersonCamera.isFollowEnabled = true;
		isAllowRestart = false;


		GameObject.Find ("Main Camera").GetComponent<Animator> ().enabled = false;
		goTextBest.GetComponent<Animator> ().Play ("BestTextAnimHide");
		goTextYouRes.GetComponent<Animator> ().Play ("YourScorHide");
		goTextStart.SetActive (false);
		goRawModel.SetActive (true);


		PlayerController.life = 100;
		StaticParams.score = 0;

		// Destroys last round's zombies. The counter is zeroed afterwards because these removals
		// skip the decrements that ZombieController makes itself.
		foreach (var v in list_ZombiesOnTerrain) {
			Destroy (v);
		}

		list_ZombiesOnTerrain.Clear ();
		StaticParams.counterZombiesOnTerrainNow = 0;

		StartCoroutine (Spawner ());

		// The initial crowd appears at once instead of one per 0.1 s tick.
		for (int i = 0; i < StaticParams.targetCountZombiesOnTerrain; i++) {
			SpawnZombie ();
		}

		// Removes a heart left from the last round before dropping a new one, so restarts do not
		// pile up hearts.
		GameObject goOldHeart = GameObject.FindGameObjectWithTag ("Heart");
		if (goOldHeart) {
			Destroy (goOldHeart);
		}
		SpawnHeart ();

		player.transform.position = list_RoadParts [UnityEngine.Random.Range (0, list_RoadParts.Count)].transform.position;
		player.transform.rotation = Quaternion.identity;
	}

	void GameOver(){
		StaticParams.isGameOver = true;


		GameObject.Find ("Main Camera").GetComponent<Animator> ().enabled = true;
		goTextBest.SetActive (true);
		goTextYouRes.SetActive (true);
		goTextBest.GetComponent<Animator> ().Play ("BestTextAnim");
		goTextYouRes.GetComponent<Animator> ().Play ("YourScor");
		goTextStart.SetActive (true);

		goRawModel.SetActive (false);


		// The PlayerPrefs key "score" holds the best score. GetInt returns 0 when the key is
		// absent, so the first finished round with a positive score sets it.
		if (StaticParams.score > PlayerPrefs.GetInt ("score")) {
			PlayerPrefs.SetInt ("score", StaticParams.score);
		}

		goTextBest.GetComponent<Text> ().text = "Best\n" + PlayerPrefs.GetInt ("score");
		goTextYouRes.GetComponent<Text> ().text = "Your Result\n" + StaticParams.score;

		// This ends the Spawner, which is the caller of this method, so it can no longer spawn or
		// call GameOver again. AllowRestart is started after this line so that it is not stopped
		// too.
		StopAllCoroutines ();

		ThirdPersonCamera.isFollowEnabled = false;

		StartCoroutine (AllowRestart ());


		interstitial.showInterstitial ();
		interstitial.prepareInterstitial ();

	}

	void Pause(){
	}

	void SpawnZombie(){

		GameObject goLastSpawned = (GameObject)Instantiate (list_ZombiesSource[UnityEngine.Random.Range(0, list_ZombiesSource.Count)], GetRandomPos (), Quaternion.identity);
		goLastSpawned.transform.parent = ZombiesParent.transform;

		StaticParams.counterZombiesOnTerrainNow++;

		list_ZombiesOnTerrain.Add (goLastSpawned);
	}

	public void SpawnHeart(){
		raw.SetRawTarget (GenerateAndDropGameobjectOnTerrain (goHeart));
	}

	
	/// <summary>
	/// Picks a point up to 30 units from ZombiePoint on x and z, at the fixed height 20.16. For
	/// example, ZombiePoint (10, 0, -5) with offsets 12 and -30 gives (22, 20.16, -35).
	/// </summary>
	private Vector3 GetRandomPos(){
		Vector3 vec3Return;

		float randomX = UnityEngine.Random.RandomRange (-30f, +30f);
		float randomZ = UnityEngine.Random.RandomRange (-30f, +30f);


		vec3Return.x = zombiePoint.position.x + randomX;
		vec3Return.y = 20.16f;
		vec3Return.z = zombiePoint.position.z + randomZ;

		return vec3Return;
	}

	// Update is called once per frame
	void Update () {
		// HUD text is frozen after game over, so the last life and score stay on screen.
		if (StaticParams.isGameOver == false) {
			TextH.text = PlayerController.life.ToString ();
			TextS.text = StaticParams.score.ToString ();
		}
		OnTerrain = StaticParams.counterZombiesOnTerrainNow;
	}


	/// <summary>
	/// Instantiates the prefab at a random x and z inside the collider bounds of a random road
	/// part, at the road's pivot height, with a whole-degree yaw from 0 to 359. For example, a
	/// bounds center x of 4 with extent 2 gives an x between 2 and 6. The copy is activated, so an
	/// inactive template still yields a visible object.
	/// </summary>
	private GameObject GenerateAndDropGameobjectOnTerrain(GameObject _goWhichWillBeDropped){

		GameObject go = list_RoadParts [UnityEngine.Random.Range (0, list_RoadParts.Count)];

		GameObject goLastSpawned = (GameObject)Instantiate (_goWhichWillBeDropped, new Vector3(
			go.GetComponent<Collider>().bounds.center.x + UnityEngine.Random.Range(-go.GetComponent<Collider>().bounds.extents.x,go.GetComponent<Collider>().bounds.extents.x),
			go.transform.position.y,
			go.GetComponent<Collider>().bounds.center.z + UnityEngine.Random.Range(-go.GetComponent<Collider>().bounds.extents.z,go.GetComponent<Collider>().bounds.extents.z)
		), Quaternion.Euler(0f, UnityEngine.Random.Range(0,360), 0f));
		
		goLastSpawned.transform.parent = ZombiesParent.transform;

		goLastSpawned.SetActive (true);


		return goLastSpawned;
	}

	IEnumerator AllowRestart(){
		yield return new WaitForSeconds (2f);
		isAllowRestart = true;
	}


	void OnGUI() {
    	// GUIStyle.none makes the screen-sized button invisible, so a tap anywhere starts a round
    	// whenever restart is allowed.
    	if (isAllowRestart && GUI.Button(new Rect(0f,0f,Screen.width,Screen.height), "", GUIStyle.none)) {
			Debug.Log ("Restart();");
			Restart ();
    	}
	}
}
