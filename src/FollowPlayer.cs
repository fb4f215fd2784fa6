/*
 * Each frame, eases this object toward the player's x and y with SmoothDamp while keeping its own
 * z.
 */
using UnityEngine;

public class FollowPlayer : MonoBehaviour {

    public float followSpeed;
    public Transform player;
    private Vector3 velocity;

    void Update() {
        // Velocity is reset to the raw offset before every SmoothDamp call; smoothing time is
        // Time.deltaTime * followSpeed.
        velocity = (player.position - transform.position);
        Vector3 cameraPosition = Vector3.SmoothDamp(transform.position, player.position, ref velocity, Time.deltaTime * followSpeed);
        transform.position = new Vector3(cameraPosition.x, cameraPosition.y, transform.position.z);
    }

}
