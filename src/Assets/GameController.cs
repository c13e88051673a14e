/*
 * Holds the static state for a run: the platform counter, the three divisors that mark special
 * platforms, and the reset done before returning to the menu.
 */
using UnityEngine;

public class GameController : MonoBehaviour
{
    public static int platformCounter=0;
    public static int[] platformTypeCode;
    public static int movingCombo, fullCombo, noCombo;

    GeneralController generalController;

    void Start()
    {
        generalController = GameObject.Find("GeneralController").GetComponent<GeneralController>();
    }

    public static void RandomizeComboTypes()
    {
        fullCombo = 0;
        noCombo = 0;
        movingCombo = Random.Range(4, 11);
        // Both start at 0, so the loop runs at least once and ends only when all three divisors
        // differ.
        while(movingCombo == fullCombo || movingCombo == noCombo || noCombo == fullCombo)
        {
             fullCombo = Random.Range(4, 13);
             noCombo = Random.Range(5, 15);
        }
        
        // Platform reads index 0 as no combo, index 1 as full and index 2 as moving, so the order
        // matters.
        platformTypeCode = new int[] { noCombo, fullCombo, movingCombo };
    }

    public void GameOver()
    {
        platformCounter = 0;
        PlayerController.score = 0;
        generalController.LoadScene("MenuScene");
    }

    
}
