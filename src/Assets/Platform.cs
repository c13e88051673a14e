/*
 * Drives one platform. On start it takes the next global platform number and uses the
 * GameController divisors to choose a hidden, full-width, moving or random-width combo strip. Each
 * physics step it tells the shared PlayerController whether it may jump and whether it is over the
 * strip. Once the player's best height is 6 units above it, the platform turns dynamic and falls.
 */
using UnityEngine;

public class Platform : MonoBehaviour
{
    public GameObject platform, comboBox;
    Rigidbody2D rigid, player;
    PlayerController playerController;
    bool isMovingPlatform, movingToRight = false; 
    float movingComboBoxSpeed = 12, comboLimit, realCenter, realLength;
    Vector3 comboBoxLocWhileMoving;
    
    void Start()
    {
        player = GameObject.Find("Player").GetComponent<Rigidbody2D>();
        rigid = platform.GetComponent<Rigidbody2D>();
        playerController = player.GetComponent<PlayerController>();
        RandomizeCombobox();


    }
    void FixedUpdate()
    {
        if (isMovingPlatform)
        {
            MovingPlatform();
        }
        // The player counts as standing here when 0.35 to 1.05 units above the body, rising at
        // most 10 faster, and inside some LowerTrigger.
        bool platformClose = player.position.y - rigid.position.y > .35f && player.position.y - rigid.position.y < 1.05f;
        if (platformClose && (player.velocity.y - rigid.velocity.y) < 10 && playerController.touchedPlatform)
        {
            playerController.canJump = true;
            // The strip spans realCenter ± realLength/2, shifted by -vx/30, so vx = 6 moves the
            // zone 0.2 toward negative x.
            float center = realCenter + realLength / 2 + player.velocity.x / -30;
            if (player.position.x < center && player.position.x > (center - realLength))
            {
                playerController.isCombo = true;
            }
            else
            {
                playerController.isCombo = false;
            }
        }
        else if(playerController.touchedGround)
            playerController.canJump = true;
        

    }
    void LateUpdate()
    {
        if (rigid.bodyType == RigidbodyType2D.Kinematic)
        {
            // maxPosY only changes on scoring, so this fires once the player has scored 6 units
            // above this platform.
            if ((playerController.maxPosY - rigid.position.y) >= 6f)
            {
                MakeDynamic();
            }
        }
    }

    void RandomizeCombobox()
    {
        GameController.platformCounter++;
        float r = Random.Range(1.5f, 5f);
        // Divisors are tested in order, so a number divisible by several gets no combo first, then
        // full, then moving.
        if (GameController.platformCounter % GameController.platformTypeCode[0] == 0)
        {
            // No combo
            r = 0; // Show no combo
        }
        else if (GameController.platformCounter % GameController.platformTypeCode[1] == 0)
        {
            // Whole combo
            r = 8.68f;
        }
        else if (GameController.platformCounter % GameController.platformTypeCode[2] == 0)
        {
            // Moving
            isMovingPlatform = true;
        }
        comboBox.transform.localScale = Vector3.right * r + Vector3.up * .14f;
        // Keeps the strip on the platform: a width of 5 gives ±5.47, while 8.68 gives about 0,
        // which centres the full strip.
        comboLimit = -1.48733f * comboBox.transform.localScale.x + 12.91f;
        comboBox.transform.localPosition = (Vector3.right * Random.Range(-comboLimit, comboLimit) + Vector3.up * .387f);
        // Maps the strip's local x and width into the coordinates of the platform's localPosition,
        // which FixedUpdate compares with the player's x.
        realCenter = .279f * comboBox.transform.localPosition.x * (platform.transform.localScale.x / .5f) + platform.transform.localPosition.x;
        realLength = platform.transform.localScale.x * comboBox.transform.localScale.x * 1.768f;
        if (GameController.platformCounter % GameController.platformTypeCode[1] == 0)
        {
            // Whole combo
            realLength *= 2;
        }
    }

    void MovingPlatform()
    {
        // The strip moves 12 × fixedDeltaTime per step, 0.24 at a 0.02 step. It reverses past
        // ±comboLimit, and since that is tested before the move, it can overshoot by one step.
        comboLimit = -1.487f * comboBox.transform.localScale.x + 12.91f;
        if (movingToRight)
        {
            comboBoxLocWhileMoving = Vector3.right * (comboBox.transform.localPosition.x + Time.fixedDeltaTime * movingComboBoxSpeed) + Vector3.up * .387f;
            if (comboBox.transform.localPosition.x > comboLimit)
            {
                movingToRight = false;
            }
        }
        else
        {
            comboBoxLocWhileMoving = Vector3.right * (comboBox.transform.localPosition.x - Time.fixedDeltaTime * movingComboBoxSpeed) + Vector3.up * .387f;
            if (comboBox.transform.localPosition.x < -comboLimit)
            {
                movingToRight = true;
            }
        }
        comboBox.transform.localPosition = comboBoxLocWhileMoving;
        realCenter = .279f * comboBox.transform.localPosition.x * (platform.transform.localScale.x / .5f) + platform.transform.localPosition.x;
        realLength = platform.transform.localScale.x * comboBox.transform.localScale.x * 1.768f;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject != null && collision.gameObject.tag == "Destroyer")
        {
            DestroyObject(platform);
        }
    }

    void MakeDynamic()
    {
        rigid.bodyType = RigidbodyType2D.Dynamic;
        rigid.constraints = RigidbodyConstraints2D.FreezeRotation;
        // A saved gravity of 10 gives a scale of about 0.083, so the platform sinks slowly.
        rigid.gravityScale = PlayerPrefsManager.getGravity() / 120.0f;
        rigid.mass = 100.0f;
    }


}
