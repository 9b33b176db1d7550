using UnityEngine;
using AssemblyCSharp;

public class Waves : MonoBehaviour {
	IWave[] waves;

	public int selectedWave;

	// Use this for initialization
	void Start () {
		waves = GetComponentsInChildren<IWave> ();
	}
	
	// Update is called once per frame
	void Update () {

	}

	public void emitWave(int wave){
		// Index follows the child order found at Start; there is no range check here.
		waves [wave].emitWave ();
	}

	public void stopWave(int wave){
		waves [wave].stopEmission ();
	}
}
