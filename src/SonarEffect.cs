using UnityEngine;

public class SonarEffect : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 scale = new Vector3(1f,1f,1f);
		// Grows 50 units per second on every axis, independent of frame rate.
		transform.localScale += scale * Time.deltaTime * 50f;
	}
}
