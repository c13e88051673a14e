/*
 * Lays out ten randomly placed platforms for one level piece, then rerolls the combo divisors.
 */
using UnityEngine;

public class LevelCreator : MonoBehaviour
{
    float startY = -2.28029f, step = 3.65f, platformLimitsX;

    public Platform platformPref;
    public SpriteRenderer backgroundObject1, backgroundObject2;

    void Start()
    {
        CreatePlatforms();

        GameController.RandomizeComboTypes();
    }

    public void CreatePlatforms()
    {
        for (int i = 0; i < 10; i++)
        {
            Platform platform = Instantiate(platformPref, transform);
            // Width shrinks as platformCounter grows, about 0.55 at 0 and 0.30 at 100. The counter
            // rises in Platform.Start, after this loop, so all ten platforms of a piece use one
            // value.
            platform.transform.localScale = new Vector3((Random.Range(220f, 225f) - GameController.platformCounter)/400f, platform.transform.localScale.y);
            platformLimitsX = 5.4f - 7.24f * platform.transform.localScale.x;
            // Rows sit 3.65 apart, so ten rows span the 36.5 the camera uses between pieces.
            platform.transform.localPosition = new Vector2(
                Random.Range(-platformLimitsX, platformLimitsX),
                startY + step * i + Random.Range(-0.2f, 0.5f));
        }
    }
}
