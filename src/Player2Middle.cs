/*
 * Middle right paddle that moves with the arrow keys in world space, starting at x 8 and height
 * 0.5.
 */
using UnityEngine;

public class Player2Middle : MonoBehaviour {
    public int playerSpeed = 10;
    Transform myTransform;
    void Start() {
        myTransform = transform;
        myTransform.position = new Vector3(8, 0.5f, 0f);
    }
    void Update() {
        if (Input.GetKey(KeyCode.UpArrow))
        {
            myTransform.Translate(Vector3.up * playerSpeed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.DownArrow))
        {
            myTransform.Translate(Vector3.down * playerSpeed * Time.deltaTime);
        }
        // Past a bound it snaps to a point inside: above 7 it goes to height 6 and below -5 to -4.
        // X is forced to 8 and z to 0.
        if (myTransform.position.y > 7)
        {
            myTransform.position = new Vector3(8f, 6, 0);
        }
        if (myTransform.position.y < -5)
        {
            myTransform.position = new Vector3(8f, -4, 0);
        }
    }
}
