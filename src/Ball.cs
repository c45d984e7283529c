/*
 * Moves the minigame ball each frame and decides the round. Leaving past the left edge scores for
 * the opponent, applies the penalty to playerTarget and ends the game. Leaving past the right edge
 * scores for the player and ends the game without a penalty. Paddle and wall triggers set the
 * direction and vertical speed.
 */
using UnityEngine;
using UnityEngine.UI;
using GameNetcodeStuff;

public class Ball : MonoBehaviour {
    Transform myTransform;
    public Transform parent;
    public GameObject Player1;
    public PlayerControllerB playerTarget;
    public GameObject NPC;
    public GameObject game;
    public CanvasScaler scaler;
    public float ballSpeed;
    /// <summary>
    /// Static, so these tallies are shared by every Ball and outlive the destroyed game.
    /// </summary>
    public static int Player1Score;
    public static int Player2Score;
    public float vertSpeed = 0;
    Vector3 direction = Vector3.left;
    Vector3 directionUp = Vector3.up;
    void Start() {
        myTransform = transform;
        myTransform.position = parent.transform.position + new Vector3(0f, 0.5f, 0f);
    }
    void Update() {
        // Both speeds scale by the canvas scale factor over 20, so at factor 20 and ballSpeed 100
        // the ball moves 100 units per second.
        float scaledSpeed = ballSpeed * (scaler.scaleFactor / 20f);
        float scaledVertSpeed = vertSpeed * (scaler.scaleFactor / 20f);
        myTransform.Translate(direction * scaledSpeed * Time.deltaTime);
        myTransform.Translate(directionUp * scaledVertSpeed * Time.deltaTime);
        if (myTransform.localPosition.x < -10.5) {
            Player2Score++;
            myTransform.localPosition = new Vector3(0f, 0.5f , 0f);
            ballSpeed = 100;
            // Only a loss on this side calls pongExecute, so a win ends the game with no effect on
            // playerTarget.
            TelvoNor.entropyBlaster.pongExecute(playerTarget);
            Destroy(game);
            TelvoNor.entropyBlaster.playingPong = false;
        }
        if (myTransform.localPosition.x > 10.5) {
            Player1Score++;
            myTransform.localPosition = new Vector3(0f, 0.5f, 0f);
            ballSpeed = 100;
            Destroy(game);
            TelvoNor.entropyBlaster.playingPong = false;
        }
    }
    void OnTriggerEnter2D(Collider2D collider) {
        if (collider.name.Equals("Player1Middle")||collider.name.Equals("Player")) {
            direction = Vector3.right;
            // The range is taken before the +25, so at ballSpeed 100 the vertical speed falls
            // between -200 and 200 and the ball then runs at 125.
            vertSpeed = Random.Range(-ballSpeed * 2, ballSpeed * 2);
            ballSpeed += 25;
        }
        if (collider.name.Equals("NPC")) {
            direction = Vector3.left;
            vertSpeed = Random.Range(-ballSpeed * 2, ballSpeed * 2);
            NPC.GetComponent<NPC>().skill -= 3;
            ballSpeed += 25;
        }
        if (collider.name.Equals("TopBoundary")) {
            Debug.Log("TopBoundaryCollide");
            // Abs sets the sign instead of flipping it, so repeated triggers while the ball
            // overlaps a wall cannot send it back into that wall.
            vertSpeed = System.Math.Abs(vertSpeed) * -1;
        }
        if (collider.name.Equals("BottomBoundary")) {
            Debug.Log("BottomBoundaryCollide");
            vertSpeed = System.Math.Abs(vertSpeed);
        }
    }
}
