/*
 * Computer paddle that eases its local height toward the ball's and slows as skill drops. Once
 * skill falls below 1, it replaces itself with the DeadNPC prefab.
 */
using GameNetcodeStuff;
using UnityEngine;
using UnityEngine.UI;

public class NPC : MonoBehaviour
{
    public int skill = 34;
    Transform myTransform;
    public Transform parent;
    public GameObject Ball;
    float vert;
    public CanvasScaler scaler;
    public GameObject DeadNPC;
    private void Start()
    {
        myTransform = transform;
        myTransform.position = new Vector3(8, vert, 0) + parent.transform.position;
    }
    void Update()
    {
        float scaleFactor = scaler.scaleFactor / 20f;
        vert = Ball.transform.position.y;
        // The Lerp weight is deltaTime times scaleFactor/20 times skill/10 times 4. At 60 fps,
        // factor 20 and skill 34, the paddle closes about 0.23 of the gap each frame.
        myTransform.localPosition = new Vector3(8f,Mathf.Lerp(myTransform.localPosition.y, Ball.transform.localPosition.y, Time.deltaTime * scaleFactor * (skill / 10f) * 4f),0f );
        Vector3 position = new Vector3(myTransform.localPosition.x, myTransform.localPosition.y, myTransform.localPosition.z);
        if (skill < 1) {
            Instantiate(DeadNPC, position, Quaternion.identity);
            Destroy(this.gameObject);
        }
    }
    private void OnTriggerEnter(Collider collider)
    {
        if (collider.CompareTag("Ball"))
            {
            // Ball returns also take 3 off skill, so the starting 34 drops below 1 on the twelfth
            // return.
            skill -= 3;
            }
    }
}
