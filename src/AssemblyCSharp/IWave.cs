/*
 * Two wave contracts: global emits and stops; namespaced only emits.
 */
using UnityEngine;

public interface IWave {
	void emitWave();
	void stopEmission();
}

namespace AssemblyCSharp{
	public interface IWave {
		void emitWave();
	}
}
