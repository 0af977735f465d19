/*
 * Eases the camera toward a point above and behind the followed transform, or in front of it when
 * lookInFace is set, and aims at it. This happens only while the static flag set by Controller is
 * on.
 */
using UnityEngine;

public class ThirdPersonCamera : MonoBehaviour {
	public float distanceAway;
	public float distanceUp;
	public float smooth;
	public bool lookInFace;
	GameObject hovercraft;
	Vector3 targetPosition;
	public Transform follow;
	public static bool isFollowEnabled;

	void Start () {

	}
	
	void LateUpdate () {
		if (follow && isFollowEnabled){
			if (lookInFace){
				targetPosition = follow.position + Vector3.up * distanceUp + follow.forward * distanceAway;
			}
			else{
				targetPosition = follow.position + Vector3.up * distanceUp - follow.forward * distanceAway;
			}
			
			
			transform.position = Vector3.Lerp (transform.position, targetPosition, Time.deltaTime * smooth);
			
			transform.LookAt (follow);
		}
	}
}
