/*
 * Loads the scene named in the scene field when called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneTransition : MonoBehaviour {
	public string scene;

	public void PerformTransition () {
		SceneManager.LoadScene (scene);
	}
}
