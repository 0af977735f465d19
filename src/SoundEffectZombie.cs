/*
 * Loops random zombie sounds on each zombie's AudioSource. An Awake that finds the static list
 * empty loads every clip under Resources/Sounds whose name contains "zombie", and all instances
 * share that list. Update starts a new random clip whenever the source falls silent while sound is
 * on, and stops it otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffectZombie : MonoBehaviour {
	AudioSource audioSource;
	
	public static List<AudioClip> list_zombie_sounds = new List<AudioClip>();
	
	void Awake(){
		if (list_zombie_sounds.Count == 0) { 
			List<AudioClip> templist_zombie_sounds = new List<AudioClip> ();
			var audioClipsFromResources = Resources.LoadAll<AudioClip> ("Sounds/");
			for (int i = 0; i < audioClipsFromResources.Length; i++) {
				if (audioClipsFromResources [i].name.Contains ("zombie")) {
					templist_zombie_sounds.Add (audioClipsFromResources [i]);
				}
			}
			
			list_zombie_sounds = templist_zombie_sounds;
		}
	}
	
	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
	}
	
	// Update is called once per frame
	void Update () {
		if (StaticParams.isSound) {
			
			if (!audioSource.isPlaying) {
				audioSource.clip = list_zombie_sounds[UnityEngine.Random.Range(0, list_zombie_sounds.Count)];
				audioSource.Play();
			}
			
		}else{
			audioSource.Stop();
		}
	}	
	
}
