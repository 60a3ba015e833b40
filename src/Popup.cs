/*
 * Closes a popup by destroying the whole object it sits on.
 */
using UnityEngine;

public class Popup : MonoBehaviour {
	public void Close () {
		Destroy (gameObject);
	}
}
