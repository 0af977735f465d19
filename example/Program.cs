using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: builds the scene's objects in code, runs frames and taps, and prints what the
/// screen and speakers show.
/// </summary>
public static class Program {
	/// <summary>
	/// Every frame lasts 0.05 s, so Frames(1f) runs 20 frames and Frames(step) exactly one.
	/// </summary>
	const float step = 0.05f;
	static float time;
	static string hud = "";
	static Text textH, textS;

	public static Controller BuildScene () {
		Engine.scene.Clear ();

		GameObject player = new GameObject ("Player");
		player.tag = "Player";
		player.AddComponent<PlayerController> ();
		AddCollider<Collider> (player, new Vector3 (1f, 2f, 1f));

		new GameObject ("ZombiePoint").transform.position = new Vector3 (0f, 0f, 10f);
		GameObject raw = new GameObject ("Raw");
		raw.transform.position = new Vector3 (0f, 3f, 0f);
		raw.AddComponent<RawController> ();
		Child (raw, "RawModel");

		// Indexes 1 and 2 are TextBest and TextYouRes, the two that get an Animator; TextSize
		// receives all five.
		Text[] texts = new [] { "TextStart", "TextBest", "TextYouRes", "TextH", "TextS" }.Select (name => new GameObject (name).AddComponent<Text> ()).ToArray ();
		texts [1].gameObject.AddComponent<Animator> ();
		texts [2].gameObject.AddComponent<Animator> ();
		new GameObject ("Canvas").AddComponent<TextSize> ().TextMass = texts;

		GameObject goCamera = new GameObject ("Main Camera");
		goCamera.AddComponent<Animator> ();
		ThirdPersonCamera thirdPersonCamera = goCamera.AddComponent<ThirdPersonCamera> ();
		thirdPersonCamera.follow = player.transform;
		thirdPersonCamera.distanceAway = 6f;
		thirdPersonCamera.distanceUp = 3f;
		thirdPersonCamera.smooth = 5f;

		new GameObject ("AdmobVNTISInterstitialObject").AddComponent<AdmobVNTIS_Interstitial> ();
		new GameObject ("AdmobVNTISObject").AddComponent<AdmobVNTIS> ();

		GameObject goSound = new GameObject ("Sound");
		goSound.AddComponent<AudioSource> ();
		goSound.AddComponent<SoundEffectsController> ();
		GameObject goMusic = new GameObject ("Music");
		goMusic.AddComponent<AudioSource> ();
		goMusic.AddComponent<SoundMusicController> ();

		// Prefabs, held outside the scene.
		GameObject zombie = new GameObject ("Zombie");
		// Out of Engine.scene the template isn't live, so frames, Find and contacts skip it.
		// Components added below get no Awake until Instantiate copies the template into the
		// scene.
		Engine.scene.Remove (zombie);
		// Off until DistanceChecker turns it on, with a Rigidbody, within 5 units.
		AddCollider<CapsuleCollider> (zombie, new Vector3 (0.6f, 1.8f, 0.6f)).enabled = false;
		zombie.AddComponent<Animation> ();
		zombie.AddComponent<AudioSource> ();
		zombie.AddComponent<SoundEffectZombie> ();
		ZombieController zombieController = zombie.AddComponent<ZombieController> ();
		zombieController.skin = Child (zombie, "skin");
		for (int i = 0; i < 3; i++) {
			GameObject part = Child (zombie, "part" + i);
			part.SetActive (false);
			zombieController.zombieParts.Add (part);
		}
		GameObject heart = new GameObject ("Heart");
		Engine.scene.Remove (heart);
		heart.tag = "Heart";
		AddCollider<Collider> (heart, new Vector3 (1f, 1f, 1f)).isTrigger = true;

		// Fields set after AddComponent are in place before Start, which runs on the next
		// Engine.Step.
		Controller controller = new GameObject ("Controller").AddComponent<Controller> ();
		controller.list_ZombiesSource.Add (zombie);
		for (int i = 0; i < 2; i++) {
			GameObject road = new GameObject ("Road" + i);
			// Two 10 by 20 roads at z 0 and 20 cover x from -5 to 5 and z from -10 to 30.
			road.transform.position = new Vector3 (0f, 0f, 20f * i);
			AddCollider<Collider> (road, new Vector3 (10f, 0.2f, 20f));
			controller.list_RoadParts.Add (road);
		}
		controller.ZombiesParent = new GameObject ("Zombies");
		controller.goHeart = heart;
		return controller;
	}

	static T AddCollider<T> (GameObject go, Vector3 size) where T : Collider, new () {
		T collider = go.AddComponent<T> ();
		collider.size = size;
		return collider;
	}

	static GameObject Child (GameObject parent, string name) {
		GameObject child = new GameObject (name);
		child.transform.parent = parent.transform;
		return child;
	}

	static void Main () {
		BuildScene ();
		textH = GameObject.Find ("TextH").GetComponent<Text> ();
		textS = GameObject.Find ("TextS").GetComponent<Text> ();
		Text textBest = GameObject.Find ("TextBest").GetComponent<Text> ();
		Text textYouRes = GameObject.Find ("TextYouRes").GetComponent<Text> ();
		Transform player = GameObject.FindGameObjectWithTag ("Player").transform;
		Frames (0.1f);
		for (int round = 1; round <= 2; round++) {
			Console.WriteLine ("-- tap: round " + round);
			Engine.Tap ();
			Frames (step);
			// Steers the player onto the heart once, as a user would, at 6 units per second.
			for (GameObject heart = GameObject.FindGameObjectWithTag ("Heart"); round == 1 && heart; Frames (step)) {
				float distance = Vector3.Distance (heart.transform.position, player.position);
				player.position = player.position + (heart.transform.position - player.position) * Math.Min (1f, 6f * step / distance);
			}
			Console.WriteLine ("-- standing still");
			// At most 3000 frames, 150 s of game time.
			for (int i = 0; i < 3000 && !StaticParams.isGameOver; i++) {
				Frames (step);
			}
			Console.WriteLine ("-- game over: " + textBest.text.Replace ('\n', ' ') + ", " + textYouRes.text.Replace ('\n', ' '));
			if (round == 1) {
				// This tap comes about 1 s after game over, and round 2's tap about 2.5 s after
				// it.
				Frames (1f);
				Console.WriteLine ("-- tap 1 s after game over");
				Engine.Tap ();
				Frames (1.5f);
			}
		}
	}

	/// <summary>Runs frames; prints the HUD when it changes and the sounds played.</summary>
	static void Frames (float seconds) {
		// The 0.001 margin stops float drift from adding a frame, so 0.1 s gives two frames.
		for (float t = 0f; t < seconds - 0.001f; t += step) {
			Engine.Step (step);
			time += step;
			string now = "life " + textH.text + "  score " + textS.text;
			// A clip played twice in one frame prints once, as its name followed by x2.
			string sounds = string.Join (", ", AudioSource.played.GroupBy (clip => clip.name).Select (g => g.Key + (g.Count () > 1 ? " x" + g.Count () : "")));
			AudioSource.played.Clear ();
			if (now != hud || sounds != "") {
				Console.WriteLine (time.ToString ("F2").PadLeft (6) + " s  " + now + (sounds == "" ? "" : "  sound: " + sounds));
			}
			hud = now;
		}
	}
}
