/*
 * Deactivates its own game object once a coroutine has waited the given seconds.
 */
using UnityEngine;
using System.Collections;

public class Disappear : MonoBehaviour {
	public void disappearAfter(float seconds){
		StartCoroutine(waitAndHide(seconds));
	}

	IEnumerator waitAndHide(float seconds){
		yield return new WaitForSeconds (seconds);
		gameObject.SetActive (false);
	}
}
