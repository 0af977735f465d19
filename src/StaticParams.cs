using UnityEngine; 

/// <summary>
/// Game state shared through statics; it lasts for the app's lifetime and is not reset by scene
/// loads.
/// </summary>
public class StaticParams : MonoBehaviour {
	public static int targetCountZombiesOnTerrain = 50;
	public static bool isSound = true;

	public static int counterZombiesKilled;
	public static int counterZombiesOnTerrainNow;

	public static int score;

	public static bool isGameOver;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
