/*
 * Calling Scene loads the scene named Garage.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FinishScript : MonoBehaviour {
    public void Scene() {
        SceneManager.LoadScene("Garage");
    }
}
