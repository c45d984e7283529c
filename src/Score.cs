/*
 * Empty Unity callbacks; the component adds no behavior or drawing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Score : MonoBehaviour {
    void Start() {
    }
    void Update() {
    }
    void OnGUI() {
    }
}
