/*
 * Lower right paddle that moves with the arrow keys. It is placed and clamped in world space with
 * no parent, starting at x 8 and height -0.5.
 */
using UnityEngine;

public class Player2Bottom : MonoBehaviour {
    public int playerSpeed = 10;
    Transform myTransform;

    void Start() {
        myTransform = transform;
        myTransform.position = new Vector3(8, -0.5f, 0f);
    }
    void Update() {
        if(Input.GetKey(KeyCode.UpArrow)) {
            myTransform.Translate(Vector3.up * playerSpeed * Time.deltaTime);
        }

        if(Input.GetKey(KeyCode.DownArrow)) {
            myTransform.Translate(Vector3.down * playerSpeed * Time.deltaTime);
        }
        // Keeps world height within -5 to 5, forcing x to 8 and z to 0.
        if(myTransform.position.y > 5) {
            myTransform.position = new Vector3(8f, 5, 0);
        }
        if (myTransform.position.y < -5) {
            myTransform.position = new Vector3(8f, -5, 0);
        }
    }
}
