using UnityEngine; 

public class PlayerController : MonoBehaviour {
	Controller controller;

	/// <summary>
	/// Static, so zombies and Controller change it without a reference; Restart sets it back to
	/// 100.
	/// </summary>
	public static int life = 100;

	// Use this for initialization
	void Start () {
		controller = FindObjectOfType<Controller> ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// Heart pickup: +20 score, life back to a full 100, and a new heart spawns right away.
	/// </summary>
	void OnTriggerEnter(Collider coll){
		
		if (coll.gameObject.tag == "Heart") {

			SoundEffectsController.Play(AuType.life);


			Debug.Log (coll.name);

			StaticParams.score += 20;
			life = 100;

			Destroy (coll.gameObject);
			controller.SpawnHeart ();
		}
	}
}
