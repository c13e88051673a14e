/*
 * Static wrappers that keep the game's settings, scores and profile values in Unity PlayerPrefs
 * under fixed keys. Getters without an explicit default return 0 for unset ints. Gravity, velocity
 * and high score fall back to 10, 500 and 0.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour {

    public static void setVolume(int vol)
    {
        PlayerPrefs.SetInt("Volume", vol);
    }

    public static int getVolume()
    {
        return PlayerPrefs.GetInt("Volume");
    }

    public static void setMusic(int vol)
    {
        PlayerPrefs.SetInt("Music", vol);
    }

    public static int getMusic()
    {
        return PlayerPrefs.GetInt("Music");
    }

    public static void setHighscore(int score)
    {
        PlayerPrefs.SetInt("Highscore", score);
    }
    /// <summary>
    /// Falls back to 0, so the menu shows 0 before any run is saved.
    /// </summary>
    public static int getHighscore()
    {
        return PlayerPrefs.GetInt("Highscore", 0);
    }
    
    public static void setLastscore(int score)
    {
        PlayerPrefs.SetInt("Lastscore", score);
    }

    public static int getLastscore()
    {
        return PlayerPrefs.GetInt("Lastscore");
    }

    public static void setCulture(string cult)
    {
        PlayerPrefs.SetString("Culture", cult);
    }

    public static string getCulture()
    {
        return PlayerPrefs.GetString("Culture");
    }

    public static void setLanguage(int lang)
    {
        PlayerPrefs.SetInt("Language", lang);
    }

    public static int getLanguage()
    {
        return PlayerPrefs.GetInt("Language");
    }


    public static void SetNickname(string nick)
    {
        PlayerPrefs.SetString("nick", nick);
    }

    public static string GetNickname()
    {
        return PlayerPrefs.GetString("nick");
    }

    
    public static int getDifficulty()
    {
        return PlayerPrefs.GetInt("difficulty");
    }

    public static void setDifficulty(int diff)
    {
        PlayerPrefs.SetInt("difficulty", diff);
    }

    /// <summary>
    /// Read by the menu, the player and falling platforms, so changing this default affects all
    /// three.
    /// </summary>
    public static float getGravity()
    {
        return PlayerPrefs.GetFloat("gravity", 10);
    }

    public static void setGravity(float gravity)
    {
        PlayerPrefs.SetFloat("gravity", gravity);
    }

    public static int getVelocity()
    {
        return PlayerPrefs.GetInt("velocity", 500);
    }

    public static void setVelocity(int velocity)
    {
        PlayerPrefs.SetInt("velocity", velocity);
    }

    public static void setBallType(int type)
    {
        PlayerPrefs.SetInt("balltype", type);
    }

    public static int getBallType()
    {
        return PlayerPrefs.GetInt("balltype");
    }

    public static void setDate()
    {
        // Only the day of the month is kept. An unset key reads 0, which no day equals, so the
        // first call always resets; a later month with the same day number does not.
        if (getDate() != System.DateTime.Today.Day)
        {
            PlayerPrefs.SetInt("date", System.DateTime.Today.Day);
            // Clearing both scores when the day changes makes the high score a best for that day.
            setLastscore(0);
            setHighscore(0);
        }
    }

    public static int getDate()
    {
        return PlayerPrefs.GetInt("date");
    }

    public static string getUserID()
    {
        return PlayerPrefs.GetString("userid");
    }

    public static void setUserID(string id)
    {
        PlayerPrefs.SetString("userid", id);
    }

    public static void setPopupShown(int val)
    {
        PlayerPrefs.SetInt("popup", val);
    }

    public static int getPopupShown()
    {
        return PlayerPrefs.GetInt("popup");
    }

    
}
