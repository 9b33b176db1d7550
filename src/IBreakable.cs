/*
 * Contract for objects that can be told to break themselves.
 */
using UnityEngine;

public interface IBreakable {
	void breakMe();
}
