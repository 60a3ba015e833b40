/*
 * Creates a copy of the popup prefab under the object named "Canvas".
 */
using UnityEngine;

public class PopupOpener : MonoBehaviour {
	public GameObject popupPrefab;

	public void OpenPopup () {
		GameObject canvas = GameObject.Find ("Canvas");
		Instantiate (popupPrefab, canvas.transform);
	}
}
