/*
 * Empty Unity callbacks; the component does nothing per frame or GUI pass.
 */
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.UI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class myGUI : MonoBehaviour {
    void Start() {
    }
    void Update() {
    }
    void OnGUI() {
    }
}
