/*
 * Plays one-shot effects through one static AudioSource. Awake caches every clip under
 * Resources/Sounds except music. Play looks for clips whose names contain the AuType name: it
 * picks randomly among the matches for hit and takes the first match otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundEffectsController : MonoBehaviour {
	/// <summary>
	/// Static, and assigned by the Start of whichever instance runs it last. Play needs that Start
	/// to have run.
	/// </summary>
	public static AudioSource audioSource;
	
	public static List<AudioClip> list_sound_effects = new List<AudioClip>();
	
	void Awake(){
		if (list_sound_effects.Count == 0) {
			List<AudioClip> templist_sound_effects = new List<AudioClip> ();
			var audioClipsFromResources = Resources.LoadAll<AudioClip> ("Sounds/");
			for (int i = 0; i < audioClipsFromResources.Length; i++) {

				if (audioClipsFromResources [i].name.Contains ("music")) {
					continue;
				}

				templist_sound_effects.Add (audioClipsFromResources [i]);
			}

			list_sound_effects = templist_sound_effects;
		}
	}
	
	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();

	}
	
	public static void Play(AuType _auT){
		AudioClip audioclip;
		switch (_auT) {
		case AuType.hit:
			audioclip = SelectRandom(_auT.ToString());
			break;
		case AuType.life:
			audioclip = SelectSingle(_auT.ToString());
			break;
		default:
			 audioclip = SelectSingle(_auT.ToString());
			break;
		}

	

		if (StaticParams.isSound && audioclip) {
			audioSource.PlayOneShot(audioclip);
		}

	}


	/// <summary>
	/// Needs at least one clip name containing _name, for example "hit" matching several hit clips.
	/// Range(0, Count) excludes Count, so the index stays inside the list.
	/// </summary>
	public static AudioClip SelectRandom(string _name){
		
		List<AudioClip> temp = new List<AudioClip>();
		
		foreach(AudioClip item in list_sound_effects) {
			if (item.name.Contains (_name)){
				temp.Add(item);
			}
		}
		return temp[UnityEngine.Random.Range(0, temp.Count)];
	}

	public static AudioClip SelectSingle(string _name){
		
		foreach(AudioClip item in list_sound_effects) {
			if (item.name.Contains (_name)){
				Debug.Log ("11111111111111111");
				return item;
			}
		}
		return null;
	}

}
