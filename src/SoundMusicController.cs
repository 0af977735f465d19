/*
 * Keeps background music playing. An Awake that finds the static list empty caches the clips under
 * Resources/Sounds whose names contain "music". Update then plays a random one each time the
 * source stops while sound is on, and stops the source when sound is off.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundMusicController : MonoBehaviour {
	AudioSource audioSource;
	
	public static List<AudioClip> list_music = new List<AudioClip>();
	
	void Awake(){
		if (list_music.Count == 0) {
			List<AudioClip> templist_music = new List<AudioClip> ();
			var audioClipsFromResources = Resources.LoadAll<AudioClip> ("Sounds/");
			for (int i = 0; i < audioClipsFromResources.Length; i++) {
				if (audioClipsFromResources [i].name.Contains ("music")) {
					templist_music.Add (audioClipsFromResources [i]);
				}
			}

			list_music = templist_music;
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
				audioSource.clip = list_music[UnityEngine.Random.Range(0, list_music.Count)];
				audioSource.Play();
			}

		}else{
			audioSource.Stop();
		}
	}	

}
