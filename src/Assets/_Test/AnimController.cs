/*
 * Spins the player's transform to look like rolling. On a platform the spin rises toward 66 times
 * the horizontal speed, and in the air it winds down to a stop.
 */
using UnityEngine;

public class AnimController : MonoBehaviour
{
    public Rigidbody2D player;
    PlayerController playerController;
    float angularVelocity, maxAngularVelocity, angularAcceleration, reverseAngularAcceleration, jumpDir;
    // Start is called before the first frame update
    void Start()
    {
        playerController = player.GetComponent<PlayerController>();
    }

    void FixedUpdate()
    {
        RotatePlayer();
    }

    void RotatePlayer()
    {
        // Dividing by the step here and multiplying by it later means each grounded step adds vx ×
        // 22. The cap of vx × 66 is reached in three steps, so vx = 10 adds 220 per step up to
        // 660.
        angularAcceleration = 1 / Time.fixedDeltaTime * player.velocity.x * 22;
        reverseAngularAcceleration = 1 / Time.fixedDeltaTime * player.velocity.x * 3.0f;
        maxAngularVelocity = player.velocity.x * 66;
        if (playerController.onPlatform)
        {
            if(Mathf.Abs(angularVelocity) < Mathf.Abs(maxAngularVelocity) || ((Mathf.Sign(angularAcceleration) - Mathf.Sign(player.velocity.x)) > Mathf.Epsilon))
            {
                angularVelocity += angularAcceleration * Time.fixedDeltaTime;
                
            }
            else
            {
                angularVelocity = maxAngularVelocity;
            }
            jumpDir = Mathf.Sign(player.velocity.x);
            player.transform.Rotate(Vector3.back * Time.fixedDeltaTime * angularVelocity);
        }
        // Decelerate while AIR
        else
        {
            // jumpDir keeps the direction from the last grounded step. The spin drops by |vx| × 3
            // per step and is set to zero once it has crossed zero.
            if(angularVelocity * jumpDir > 0)
            {
                angularVelocity -= Mathf.Abs(reverseAngularAcceleration) * jumpDir * Time.fixedDeltaTime;
               
            }
            else
            {
                angularVelocity = 0;
            }
            player.transform.Rotate(Vector3.back * Time.fixedDeltaTime * angularVelocity);
        }
    }
}
