/*
 * Drives each zombie. During play it walks straight at the player at 3 units per second. A 0.1 s
 * check gives it a collider and Rigidbody only within 5 units of the player, so only nearby
 * zombies take part in physics. Touching the player kills it, scores a point, costs one life and
 * lowers the on-terrain count so that Controller's spawner replaces it. The body then shows its
 * parts and is destroyed after 3 s. A zombie that stays beyond 50 units for more than 4 s is
 * destroyed and uncounted too.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZombieController : MonoBehaviour {
	GameObject player;
	bool isZombieDead;
	public GameObject skin;
	float distance;
	float timerDistanceDestroy;
	bool isFarAwayDistance;

	public List<GameObject> zombieParts = new List<GameObject>();

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player");

		this.GetComponent<Animation> ().Play ("Run_2");

		StartCoroutine (DistanceChecker ());

		float randomSize = Random.RandomRange (1.1f, 1.4f);
		transform.localScale = new Vector3 (randomSize, randomSize, randomSize);
	}
	
	IEnumerator DistanceChecker(){
		while (!isZombieDead) {
			yield return new WaitForSeconds(0.1f);
			// Rechecks after the wait, since a collision may have killed the zombie and disabled
			// its collider in the meantime.
			if (isZombieDead) break;

			distance = Vector3.Distance(player.transform.position, transform.position);

			if(distance < 5){
				GetComponent<CapsuleCollider>().enabled = true;
				if(!GetComponent<Rigidbody>()){
					gameObject.AddComponent<Rigidbody>();
				}
				
			}else{
				if(GetComponent<Rigidbody>()){
					Destroy(GetComponent<Rigidbody>());
				}
				GetComponent<CapsuleCollider>().enabled = false;
			}


			if(distance>50f){
				isFarAwayDistance = true;
			}else{
				isFarAwayDistance = false;
				// Resetting the timer here means only an unbroken stretch beyond 50 units counts
				// toward the 4 s limit.
				timerDistanceDestroy = 0f;
			}
		}
	}

	// Update is called once per frame
	void Update () {

		if (StaticParams.isGameOver == false) {
			if (!isZombieDead) {
				transform.LookAt (player.transform);
				transform.Translate (Vector3.forward * Time.deltaTime * 3f);
			}
			

			if (isFarAwayDistance) {
				timerDistanceDestroy += Time.deltaTime;
				if(timerDistanceDestroy>4f){
					
					Destroy(gameObject);
					StaticParams.counterZombiesOnTerrainNow--;
					isZombieDead = true;

				}
			}
		}	
	}

	void OnCollisionEnter(Collision coll){
		if (coll.gameObject.tag == "Player") {
			isZombieDead = true;

			skin.SetActive(false);

			if(GetComponent<Rigidbody>()){
				Destroy(GetComponent<Rigidbody>());
			}
			GetComponent<CapsuleCollider>().enabled = false;

			foreach (var go in zombieParts) {
				go.SetActive (true);
			}
			rigidbody.AddForce(-Vector3.forward * 2f );


			StartCoroutine(Dying());

			StaticParams.counterZombiesKilled++;
			StaticParams.counterZombiesOnTerrainNow--;

			StaticParams.score += 1;

			PlayerController.life -= 1;

			SoundEffectsController.Play(AuType.hit);

		}
	}

	IEnumerator Dying(){
		yield return new WaitForSeconds(3f);		

		Destroy(gameObject);
	}


}
