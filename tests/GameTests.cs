/*
 * Checks the game's rules by driving frames and reading the scene, the static counters in
 * StaticParams and PlayerController, the HUD texts and the sounds the stub recorded. Because xUnit
 * creates a new instance per test, the fields rebuild the scene for every test and pick out the
 * player and the three end-of-round texts. Run steps the engine and Tap starts a round. Crowd puts
 * live zombies on the player, and EndRound uses both to finish a round with a known number of
 * hits.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test builds the example's scene and plays it through the engine stand-in's frame loop; the
/// engine's state is static, so they run one at a time.
/// </summary>
public class GameTests {
	/// <summary>
	/// Field initializers run in order, so the lookups below see this fresh scene.
	/// </summary>
	Controller controller = Program.BuildScene ();
	GameObject player = GameObject.FindGameObjectWithTag ("Player");
	GameObject goTextStart = GameObject.Find ("TextStart");
	GameObject goTextBest = GameObject.Find ("TextBest");
	GameObject goTextYouRes = GameObject.Find ("TextYouRes");

	static void Run (float seconds) {
		for (float t = 0f; t < seconds - 0.001f; t += 0.05f) {
			Engine.Step (0.05f);
		}
	}

	/// <summary>Then drops the player out of the hearts' reach, so only a test's own moves score.</summary>
	void Tap () {
		Engine.Tap ();
		// One frame lets OnGUI take the tap before the player is moved.
		Run (0.05f);
		player.transform.position = player.transform.position + new Vector3 (0f, -10f, 0f);
	}

	void Crowd (int zombies) {
		// The list keeps destroyed zombies, so the implicit bool filters them out before the first
		// live ones are taken.
		foreach (GameObject zombie in controller.list_ZombiesOnTerrain.Where (z => z).Take (zombies)) {
			zombie.transform.position = player.transform.position;
		}
	}

	/// <summary>Spawner checks life every 0.1 s, whatever the zombie count.</summary>
	void EndRound (int hits) {
		// A contact costs one life and scores one, as the contact test shows, so life reaches 0
		// and the result equals hits.
		PlayerController.life = hits;
		Crowd (hits);
		Run (1f);
	}

	static string Text (string name) {
		return GameObject.Find (name).GetComponent<Text> ().text;
	}

	bool OnRoad (Vector3 position) {
		return controller.list_RoadParts.Any (road => Math.Abs (position.x - road.transform.position.x) <= 5f && Math.Abs (position.z - road.transform.position.z) <= 10f);
	}

	[Fact]
	public void TapStartsARound () {
		Run (0.5f);
		Assert.False (GameObject.FindGameObjectWithTag ("Heart"));
		Tap ();
		// The crowd of 50 and Spawner's first tick, which runs as it starts.
		Assert.Equal (51, StaticParams.counterZombiesOnTerrainNow);
		Vector3 point = GameObject.Find ("ZombiePoint").transform.position;
		// Every zombie is live, at exactly y 20.16 and within 30 units of ZombiePoint in x and z.
		Assert.All (controller.list_ZombiesOnTerrain, z => Assert.True (z && z.transform.position.y == 20.16f && Math.Abs (z.transform.position.x - point.x) <= 30f && Math.Abs (z.transform.position.z - point.z) <= 30f));
		Assert.True (OnRoad (GameObject.FindGameObjectWithTag ("Heart").transform.position) && OnRoad (player.transform.position));
		Assert.False (goTextStart.activeSelf || goTextBest.activeSelf || goTextYouRes.activeSelf);
		Assert.True (GameObject.Find ("RawModel"));
	}

	[Fact]
	public void ZombiesRunAtThePlayerAndFarOnesAreReplaced () {
		Tap ();
		// near is left alone; indexes 0 and 1 are sent far for good, and 3 only until it comes
		// back.
		GameObject near = controller.list_ZombiesOnTerrain [2], back = controller.list_ZombiesOnTerrain [3];
		GameObject[] far = controller.list_ZombiesOnTerrain.Take (2).Append (back).ToArray ();
		float distance = Vector3.Distance (near.transform.position, player.transform.position);
		foreach (GameObject zombie in far) {
			zombie.transform.position = player.transform.position + new Vector3 (0f, 0f, 80f);
		}
		Run (1f);
		// One second of running closes the gap by about 3 units.
		Assert.InRange (Vector3.Distance (near.transform.position, player.transform.position), distance - 3.2f, distance - 2.8f);
		// Coming back within 50 units resets the 4 s timer.
		back.transform.position = player.transform.position + new Vector3 (0f, 0f, 40f);
		Run (0.15f);
		back.transform.position = player.transform.position + new Vector3 (0f, 0f, 80f);
		// far[0] and far[1] have now been beyond 50 units for 4.65 s, past 4; back has been beyond
		// only 3.5 s since its return.
		Run (3.5f);
		Assert.False (far [0] || far [1]);
		Assert.True (back);
		// Two slots freed from 51: Spawner refills one, up to 50.
		Assert.Equal (50, StaticParams.counterZombiesOnTerrainNow);
		// 51 entries plus the refill; the destroyed pair stays in the list.
		Assert.Equal (52, controller.list_ZombiesOnTerrain.Count);
	}

	[Fact]
	public void ContactScoresCostsLifeAndBreaksTheZombie () {
		Tap ();
		GameObject zombie = controller.list_ZombiesOnTerrain [0];
		ZombieController zombieController = zombie.GetComponent<ZombieController> ();
		AudioSource.played.Clear ();
		Crowd (1);
		Run (0.3f);
		Assert.Equal (99, PlayerController.life);
		Assert.Equal (50, StaticParams.counterZombiesOnTerrainNow);
		Assert.Contains (AudioSource.played, clip => clip.name.Contains ("hit"));
		Assert.False (zombieController.skin.activeSelf);
		Assert.All (zombieController.zombieParts, part => Assert.True (part.activeSelf));
		Run (2.5f);
		// Once only, though the pieces stay on the player.
		Assert.Equal (1, StaticParams.score);
		Assert.True (zombie);
		// The zombie outlasts 2.8 s after contact and is gone by 3.8 s.
		Run (1f);
		Assert.False (zombie);
	}

	[Fact]
	public void HeartGivesScoreFullLifeAndANewHeartForTheArrow () {
		Tap ();
		PlayerController.life = 50;
		GameObject heart = GameObject.FindGameObjectWithTag ("Heart");
		AudioSource.played.Clear ();
		// One frame on the heart is enough to score 20 and refill life from 50 to 100.
		player.transform.position = heart.transform.position;
		Run (0.05f);
		Assert.Equal (20, StaticParams.score);
		Assert.Equal (100, PlayerController.life);
		Assert.Contains (AudioSource.played, clip => clip.name.Contains ("life"));
		Transform next = GameObject.FindGameObjectWithTag ("Heart").transform, raw = GameObject.Find ("Raw").transform;
		Assert.False (heart);
		Assert.True (OnRoad (next.position));
		player.transform.position = new Vector3 (0f, -10f, 0f);
		Run (0.05f);
		// This is the unit vector from Raw to the new heart, which Raw's forward must match.
		Vector3 way = (next.position - raw.position) * (1f / Vector3.Distance (next.position, raw.position));
		Assert.True (Vector3.Distance (raw.forward, way) < 0.001f);
	}

	[Fact]
	public void LifeZeroEndsTheRoundAndATapAfterTwoSecondsStartsTheNext () {
		// PlayerPrefs is static in memory, so a best score from an earlier test would otherwise
		// show.
		PlayerPrefs.SetInt ("score", 0);
		AdmobVNTIS_Interstitial interstitial = GameObject.Find ("AdmobVNTISInterstitialObject").GetComponent<AdmobVNTIS_Interstitial> ();
		Tap ();
		EndRound (3);
		Assert.True (StaticParams.isGameOver && goTextStart.activeSelf);
		Assert.False (GameObject.Find ("RawModel"));
		Assert.Equal ("Best\n3", Text ("TextBest"));
		Assert.Equal ("Your Result\n3", Text ("TextYouRes"));
		Assert.Equal (1, interstitial.shownCount);
		// A tap right after game over leaves the round over; after 2 s more, a tap starts the next
		// round.
		Tap ();
		Assert.True (StaticParams.isGameOver);
		Run (2f);
		Tap ();
		Assert.False (StaticParams.isGameOver || goTextStart.activeSelf);
		// One hit leaves 50 zombies of the 51, so Spawner adds none.
		EndRound (1);
		Assert.True (StaticParams.isGameOver);
		// Best stays 3 since 1 is lower; each game over shows one more interstitial.
		Assert.Equal ("Best\n3", Text ("TextBest"));
		Assert.Equal ("Your Result\n1", Text ("TextYouRes"));
		Assert.Equal (2, interstitial.shownCount);
	}

	[Fact]
	public void HudFollowsLifeAndScore () {
		Tap ();
		Crowd (1);
		Run (0.3f);
		Assert.Equal ("99", Text ("TextH"));
		Assert.Equal ("1", Text ("TextS"));
		// 1080 / 40 is 27 in integer division.
		Assert.All (GameObject.Find ("Canvas").GetComponent<TextSize> ().TextMass, text => Assert.Equal (1080 / 40, text.fontSize));
	}

	[Fact]
	public void CameraFollowsThePlayerUntilGameOver () {
		Transform goCamera = GameObject.Find ("Main Camera").transform;
		Tap ();
		Run (2f);
		// distanceUp 3 above and distanceAway 6 behind the player, who faces +z.
		Assert.True (Vector3.Distance (goCamera.position, player.transform.position + new Vector3 (0f, 3f, -6f)) < 0.01f);
		EndRound (2);
		Vector3 stopped = goCamera.position;
		player.transform.position = player.transform.position + new Vector3 (10f, 0f, 0f);
		Run (1f);
		// After game over the camera stays exactly where it stopped while the player moves 10
		// units.
		Assert.Equal (0f, Vector3.Distance (goCamera.position, stopped));
	}

	[Fact]
	public void SoundPlaysUntilItIsTurnedOff () {
		Tap ();
		Run (0.05f);
		AudioSource music = GameObject.Find ("Music").GetComponent<AudioSource> ();
		AudioSource groan = controller.list_ZombiesOnTerrain [0].GetComponent<AudioSource> ();
		Assert.True (music.isPlaying && music.clip.name.Contains ("music") && groan.isPlaying && groan.clip.name.Contains ("zombie"));
		StaticParams.isSound = false;
		// isSound is static, so finally restores it for later tests even when an assert fails.
		try {
			AudioSource.played.Clear ();
			Crowd (1);
			Run (0.3f);
			Assert.Equal (1, StaticParams.score);
			Assert.False (music.isPlaying || groan.isPlaying);
			Assert.Empty (AudioSource.played);
		} finally {
			StaticParams.isSound = true;
		}
	}
}
