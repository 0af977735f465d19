using UnityEngine;

/// <summary>
/// The arrow to the heart: keeps the target that Controller hands it and turns to face it each
/// frame; RawModel is its visible part.
/// </summary>
public class RawController : MonoBehaviour {
	GameObject goTarget;

	public void SetRawTarget(GameObject _goTarget){
		goTarget = _goTarget;
	}

	// Update is called once per frame
	void Update () {
		if (goTarget) {
			transform.LookAt (goTarget.transform);
		}
	}
}
