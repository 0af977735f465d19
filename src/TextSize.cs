/*
 * Sets each listed text to Screen.width / 40 using integer division, so 1080 px gives 27.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSize : MonoBehaviour {
	public Text[] TextMass;

	void Start () {
		foreach (var v in TextMass) {
			v.fontSize = Screen.width / 40;
		}
	}
	
}
