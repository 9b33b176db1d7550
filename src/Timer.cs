/*
 * Runs a race clock and its on-screen texts, all found by child index in Start, so Start must run
 * before any other call. tick starts counting, add applies bonuses or penalties only while
 * running, and tock stops, shows the final time, then after three seconds swaps in the high-scores
 * canvas.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Timer : MonoBehaviour {
	bool running;
	float time;
	Text[] texts;

	float adds;
	float subs;

	public GameObject highScoresCanvas;
	public string outputtime;

	public void tick(){
		running = true;
		Text bannerText = texts[3];
		bannerText.gameObject.SetActive(true);
		bannerText.enabled = true;
		bannerText.text = "GO GO GO!";
		bannerText.GetComponent<Disappear>().disappearAfter(1f);
	}

	public void tock(){
		running = false;

		Text bannerText = texts[3];
		bannerText.gameObject.SetActive(true);
		bannerText.enabled = true;
		bannerText.text = "FINISH";

		Text finalTimeText = texts[7];
		finalTimeText.gameObject.SetActive(true);
		finalTimeText.enabled = true;
		outputtime = formatTime (time);
		finalTimeText.text = "your time is: " + outputtime;

		StartCoroutine(waitAndShow());

	}

	// Use this for initialization
	void Start () {
		// The indices below depend on the order of the child Text components in the hierarchy; at
		// least eight are needed.
		texts = gameObject.GetComponentsInChildren<Text> ();
		texts [1].enabled = false;
		texts[2].enabled = false;
		texts[3].enabled = false;
		texts [7].enabled = false;

		running = false;
		time = 0;

		adds = 0;
		subs = 0;
	}
	
	// Update is called once per frame
	void Update () {
		if (running) {
			time += Time.deltaTime;
		}
		//display
		texts[0].text = formatTime(time);
		texts[4].text = formatTime(adds);
		texts [5].text = formatTime(subs);
	}

	/// <summary>
	/// Truncates rather than rounds to two decimals: 3.257 gives whole 3 and decimal 325 - 300 =
	/// 25, so "3.25"; -1.5 becomes "-1.50".
	/// </summary>
	private string formatTime(float t){
		// A negative time takes its sign in front of the formatted amount.
		if (t < 0) return "-" + formatTime (-t);
		int wholePart = (int) t;
		int decimalPart = ((int) (t * 100)) - (wholePart*100);
		return wholePart + "." + decimalPart.ToString("00");
	}

	public void add(float a){
		if (!running) {
			return;
		}
		// Zero takes the penalty branch. The adds and subs totals are untouched by reset.
		if (a > 0) {
			Text text = texts [2];
			text.gameObject.SetActive (true);
			text.enabled = true;
			text.text = "+" + a;
			text.GetComponent<Disappear> ().disappearAfter (1f);
			adds += a;
		} else {
			Text text = texts [1];
			text.gameObject.SetActive (true);
			text.enabled = true;
			text.text = a.ToString ();
			text.GetComponent<Disappear> ().disappearAfter (1f);
			subs += a;
		}
		time += a;
	}

	public void reset(){
		running = false;
		time = 0;
	}

	public float getTime(){
		return time;
	}

	IEnumerator waitAndShow(){
		yield return new WaitForSeconds (3);
		// Hides this object's first child and spawns a new instance of the assigned high-scores
		// canvas.
		GameObject oldCanvas = transform.GetChild(0).gameObject;
		oldCanvas.SetActive (false);
		Instantiate (highScoresCanvas);


	}

}
