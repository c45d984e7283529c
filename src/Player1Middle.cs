/*
 * Main player paddle, driven by the bound pong actions at playerSpeed scaled by the canvas scale
 * factor over 20. It starts 8 left of and 0.5 above the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player1Middle : MonoBehaviour {
    Transform myTransform;
    public Transform parent;
    public CanvasScaler scaler;
    public int playerSpeed;

    void Start() {
        myTransform = transform;
        myTransform.position = parent.transform.position + new Vector3(-8, 0.5f, 0f);
    }
    void Update() {
        float scaleFactor = scaler.scaleFactor / 20f;
        if (LethalChaos.Plugin.controls.pongUp.IsPressed() || LethalChaos.Plugin.controls.pongUpAlt.IsPressed()) {
            myTransform.Translate(Vector3.up * playerSpeed * scaleFactor * Time.deltaTime);
        }

        if (LethalChaos.Plugin.controls.pongDown.IsPressed() || LethalChaos.Plugin.controls.pongDownAlt.IsPressed()) {
            myTransform.Translate(Vector3.down * playerSpeed * scaleFactor * Time.deltaTime);
        }
        // Past either bound the paddle snaps to a point inside it, not onto it: a height of 7.2
        // jumps to 6 and -8.3 jumps to -6. X and z are kept.
        if (myTransform.localPosition.y > 7) {
            myTransform.localPosition = new Vector3(myTransform.localPosition.x, 6, myTransform.localPosition.z);
        }
        if (myTransform.localPosition.y < -8) {
            myTransform.localPosition = new Vector3(myTransform.localPosition.x, -6, myTransform.localPosition.z);
        }
    }
}
