using UnityEngine;

public class Wave : MonoBehaviour, IWave {
	public GameObject sonar;
	GameObject emitted;

	public void emitWave(){
		// A copy of the sonar, grown by its SonarEffect from this child's position.
		emitted = Instantiate (sonar);
		emitted.transform.position = transform.position;
	}

	public void stopEmission(){
		if (emitted != null) {
			emitted.SetActive (false);
		}
	}
}
