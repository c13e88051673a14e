/*
 * Runs the player ball. Each frame it sets horizontal speed from settings, combo and score, keeps
 * the vertical speed, and jumps on a tap when allowed. Platform scripts write canJump and isCombo
 * into it, while collisions and triggers track the ground, walls and scoring height. maxPosY, the
 * best scored height, also decides when platforms fall and ends the run after a 28-unit drop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{

    public bool canJump = false;
    public bool canDive = false;

    public bool isCombo;
    public Text scoreText, comboTimeText;
    
    public bool touchedPlatform = false, touchedGround = false;
    public bool onPlatform;

    public GameObject gameOverText;
    public static int score = 0;

    char nextWall = 'r';
    int comboMultiplier = 1;
    float dir = -1f, aimedHeight = 50;
    public float maxPosY = -100;
    TrailRenderer trail;
    bool isGameOver = false;
    private static Rigidbody2D rigid;
    int speedx;
    float tapTime, jumpTime, jumpDir;
    float jumpVelocity;
    Vector2 vel;
    GameController gameController;

    void Start()
    {
        gameController = GameObject.Find("GameController").GetComponent<GameController>();
        rigid = GetComponent<Rigidbody2D>();
        rigid.gravityScale = PlayerPrefsManager.getGravity();
        trail = GetComponent<TrailRenderer>();
        speedx = PlayerPrefsManager.getVelocity();
        // Follows v = √(2gh) with gravityScale as g, so defaults of 10 and 50 give about 31.6.
        jumpVelocity = Mathf.Sqrt(2 * rigid.gravityScale * aimedHeight);
    }

    void Update()
    {

        if (rigid != null)
        {
            // dir starts at -1, so the ball first moves right. With a speed of 500 and a 0.02
            // step, base speed is 10; a combo of 3 multiplies it by 1.25 and a score of 300
            // doubles it.
            vel = Vector2.left * speedx * dir * Time.fixedDeltaTime * ((comboMultiplier + 7) / 8.0f) * (((score + 300.0f) / 300));
            vel += Vector2.up * rigid.velocity.y;
            rigid.velocity = vel;
            // Shows 1.5 s minus the time since the last jump.
            comboTimeText.text = (1.5 - Time.fixedTime + tapTime).ToString("0.000");
            ManageCombo();
            if (Input.GetMouseButtonDown(0))
            {
                OnTap();
            }

            // A combo lapses when no jump follows within √(10.6/gravityScale) seconds, about 1.03
            // s at gravity 10.
            if (comboMultiplier > 1 && (Time.fixedTime - tapTime) > (Mathf.Sqrt(10.6f / rigid.gravityScale)))
            {
                comboMultiplier = 1;
                trail.material.SetColor("_TintColor", new Color(0.25f, 0.675f, 1f, 0.3755f));
            }
            if ((maxPosY - rigid.position.y) > 28)
            {
                StartCoroutine(GameOver());
            }
        }
    }

    void ChangeDir(char direction)
    {
        dir = dir * -1;
        nextWall = direction;
    }

    /// <summary>
    /// Shows the game-over text for two seconds, then GameController resets the counter and score
    /// and loads the menu.
    /// </summary>
    IEnumerator GameOver()
    {
        if (!isGameOver)
        {
            gameOverText.SetActive(true);
        }
        yield return new WaitForSeconds(2);
        gameOverText.SetActive(false);
        isGameOver = true;
        gameController.GameOver();
    }

    void ManageCombo()
    {
        if (isCombo)
        {
            // The target is 88 for the first combo jump, 124 for later ones and 50 otherwise. The
            // ±2 test recomputes only when the target changes, and 88 lies within 2 of 87.
            if (Mathf.Abs(aimedHeight - 87) > 2 && comboMultiplier == 1)
            {
                aimedHeight = 88;
                jumpVelocity = Mathf.Sqrt(2 * rigid.gravityScale * aimedHeight);
            }
            else if (Mathf.Abs(aimedHeight - 124) > 2 && comboMultiplier > 1)
            {
                aimedHeight = 124;
                jumpVelocity = Mathf.Sqrt(2 * rigid.gravityScale * aimedHeight);
            }
        }
        else if (!isCombo && Mathf.Abs(aimedHeight - 50) > 2)
        {
            aimedHeight = 50;
            jumpVelocity = Mathf.Sqrt(2 * rigid.gravityScale * aimedHeight);
        }

    }

    void OnTap()
    {
        if (canJump)
        {
            tapTime = Time.fixedTime;
            rigid.velocity = new Vector2(vel.x, jumpVelocity);
            // isCombo reflects the platform under the ball at tap time, so each jump from the
            // strip grows the multiplier and any other jump resets it.
            if (isCombo)
            {
                comboMultiplier++;
                trail.material.SetColor("_TintColor", Color.red);
            }
            else
            {
                comboMultiplier = 1;
                trail.material.SetColor("_TintColor", new Color(0.25f, 0.675f, 1f, 0.375f));
            }
        }
        
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.gameObject!=null)
        {
            if (collision.gameObject.tag == "Ground")
            {
                touchedGround = true;
                onPlatform = true;
            }
            else if (collision.gameObject.tag == "Platform")
            {
                // A contact counts as landing only when the ball rises slower than 2, so passing
                // up through a platform leaves onPlatform unset.
                if (rigid.velocity.y < 2)
                {
                    onPlatform = true;
                }
            }
            else if (collision.gameObject.tag == "Right Wall")
            {
                // Turning only at the wall named in nextWall stops repeated contacts with one wall
                // from flipping direction twice.
                if (nextWall == 'r')
                {
                    ChangeDir('l');
                }
            }
            else if (collision.gameObject.tag == "Left Wall")
            {
                if (nextWall == 'l')
                {
                    ChangeDir('r');
                }
            }

        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject != null)
        {
            if (collision.gameObject.tag == "Ground")
            {
                canJump = false;
                touchedGround = false;
                onPlatform = false;
            } else if (collision.gameObject.tag == "Platform")
            {
                onPlatform = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject != null)
        {
            if (collision.gameObject.tag == "LowerTrigger")
            {
                // Platform.FixedUpdate grants a jump only while this is set.
                touchedPlatform = true;
            } else if (collision.gameObject.tag == "UpperTrigger")
            {
                canDive = true;
            } else if (collision.gameObject.tag == "Score")
            {
                // A point scores only at least 1 unit above the last scoring height. maxPosY
                // starts at -100, so the first Score trigger always counts, and the high score is
                // saved at once.
                if (rigid.position.y > maxPosY + 1)
                {
                    score++;
                    maxPosY = rigid.position.y;
                    scoreText.text = score.ToString();
                    if (PlayerPrefsManager.getHighscore() < score)
                    {
                        PlayerPrefsManager.setHighscore(score);
                    }
                }
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject != null)
        {
            if (collision.gameObject.tag == "LowerTrigger")
            {
                touchedPlatform = false;
                canJump = false;
            } else if (collision.gameObject.tag == "UpperTrigger")
            {
                canDive = false;
            }
        }
    }
}
