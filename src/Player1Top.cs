/*
 * Upper left paddle that moves with the W and S keys at playerSpeed units per second in its own
 * space, starting 8 left of and 1.5 above the parent.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player1Top : MonoBehaviour {
    public int playerSpeed = 10;
    Transform myTransform;

    public Transform parent;
    void Start() {
        myTransform = transform;
        myTransform.position = parent.transform.position + new Vector3(-8, 1.5f, 0f);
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
        // Clamps local height to the range -3 to 7, resetting x to -8 and z to 0.
        if (myTransform.localPosition.y > 7)
        {
            myTransform.localPosition = new Vector3(-8f, 7, 0);
        }
        if (myTransform.localPosition.y < -3)
        {
            myTransform.localPosition = new Vector3(-8f, -3, 0);
        }
    }
}
