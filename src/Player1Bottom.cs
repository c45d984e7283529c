/*
 * Lower left paddle that moves with the W and S keys at playerSpeed units per second in its own
 * space, starting 8 left of and 0.5 below the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player1Bottom : MonoBehaviour {
    public int playerSpeed = 10;
    Transform myTransform;
    public Transform parent;
    void Start() {
        myTransform = transform;
        myTransform.position = parent.transform.position + new Vector3(-8, -0.5f, 0f);
    }
    void Update() {
        if (Input.GetKey(KeyCode.W))
        {
            myTransform.Translate(Vector3.up * playerSpeed * Time.deltaTime);
        }

        if (Input.GetKey(KeyCode.S))
        {
            myTransform.Translate(Vector3.down * playerSpeed * Time.deltaTime);
        }
        // Clamps local height to the range -5 to 5 and also resets x to -8 and z to 0.
        if (myTransform.localPosition.y > 5)
        {
            myTransform.localPosition = new Vector3(-8f, 5, 0);
        }
        if (myTransform.localPosition.y < -5)
        {
            myTransform.localPosition = new Vector3(-8f, -5, 0);
        }
    }
}
