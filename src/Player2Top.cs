/*
 * Upper right paddle that moves with the arrow keys in world space, starting at x 8 and height
 * 1.5.
 */
using UnityEngine;

public class Player2Top : MonoBehaviour {
    public int playerSpeed = 10;
    Transform myTransform;

    void Start() {
        myTransform = transform;
        myTransform.position = new Vector3(8, 1.5f, 0f);
    }
    void Update() {
        if (Input.GetKey(KeyCode.UpArrow)) {
            myTransform.Translate(Vector3.up * playerSpeed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.DownArrow)) {
            myTransform.Translate(Vector3.down * playerSpeed * Time.deltaTime);
        }
        // Keeps world height within -3 to 7, forcing x to 8 and z to 0.
        if (myTransform.position.y > 7) {
            myTransform.position = new Vector3(8f, 7, 0);
        }
        if (myTransform.position.y < -3) {
            myTransform.position = new Vector3(8f, -3, 0);
        }
    }
}
