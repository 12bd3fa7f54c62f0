/*
 * Holds two inspector settings, dontDestroy and showOnTop, with no behavior.
 */
using UnityEngine;

public class iAd : MonoBehaviour {
	public bool dontDestroy;
	public bool showOnTop = true;
}
