/*
 * Stores end-of-game results in PlayerPrefs: the top three scores with their dates, a pearls
 * string and two mode flags, each under its own fixed key. Setters and getters map one-to-one onto
 * those keys, and the getters fall back to defaults for keys never written. Writes sit in
 * PlayerPrefs until save() flushes them, and D_E_L_E_T_E_ALL wipes every stored key.
 */
using UnityEngine;

/**
 * @class	DataManager
 * @brief	data at the game end(score, date, pearls, mode, etc)
 * @date	2019-04-30
 * @detail	saves the top three scores with their dates and loads them
 */
public class DataManager : MonoBehaviour {
    
    /// <summary>
    /// Score and date keys are paired by rank, but nothing here keeps the three scores sorted, so
    /// callers must write them in rank order.
    /// </summary>
    const string KEY_score_1st	= "KEY_SCORE_1ST";
    const string KEY_score_2nd	= "KEY_SCORE_2ND";
    const string KEY_score_3rd	= "KEY_SCORE_3RD";
    const string KEY_date_1st	= "KEY_DATE_1ST";
    const string KEY_date_2nd	= "KEY_DATE_2ND";
    const string KEY_date_3rd	= "KEY_DATE_3RD";

    const string KEY_pearls		= "KEY_PEARLS";
        
    const string KEY_mode_powerUp	= "KEY_MODE_POWER_UP";
    const string KEY_mode_perfect	= "KEY_MODE_PERFECT";


	//save
	public void set_score_1st(int n_) {PlayerPrefs.SetInt(KEY_score_1st, n_);}
	public void set_score_2nd(int n_) {PlayerPrefs.SetInt(KEY_score_2nd, n_);}
	public void set_score_3rd(int n_) {PlayerPrefs.SetInt(KEY_score_3rd, n_);}
    public void set_date_1st(string s_) { PlayerPrefs.SetString(KEY_date_1st, s_); }
    public void set_date_2nd(string s_) { PlayerPrefs.SetString(KEY_date_2nd, s_); }
    public void set_date_3rd(string s_) { PlayerPrefs.SetString(KEY_date_3rd, s_); }

    public void set_pearls(string s_) { PlayerPrefs.SetString(KEY_pearls, s_); }

    public void set_mode_powerUp(int n_) { PlayerPrefs.SetInt(KEY_mode_powerUp, n_); }
    public void set_mode_pefect(int n_) { PlayerPrefs.SetInt(KEY_mode_perfect, n_); }

    //load
    public int get_score_1st() { return PlayerPrefs.GetInt(KEY_score_1st, 0); }
    /// <summary>
    /// An unset score reads as 0, so a fresh install shows three zero scores.
    /// </summary>
    public int get_score_2nd() { return PlayerPrefs.GetInt(KEY_score_2nd, 0); }
    public int get_score_3rd() { return PlayerPrefs.GetInt(KEY_score_3rd, 0); }

    /// <summary>
    /// An unset date reads as a dashed placeholder.
    /// </summary>
    public string get_date_1st() { return PlayerPrefs.GetString(KEY_date_1st, "----.--.--"); }
    public string get_date_2nd() { return PlayerPrefs.GetString(KEY_date_2nd, "----.--.--"); }
    public string get_date_3rd() { return PlayerPrefs.GetString(KEY_date_3rd, "----.--.--"); }

    public string get_pearls() { return PlayerPrefs.GetString(KEY_pearls, "-0000000000000000-"); }

    public int get_mode_powerUp() { return PlayerPrefs.GetInt(KEY_mode_powerUp, 0); }
    public int get_mode_perfect() { return PlayerPrefs.GetInt(KEY_mode_perfect, 0); }

    //command
    public void save()
    {
        PlayerPrefs.Save();
        Debug.Log("data manager: prefs data saved");
    }

    public void D_E_L_E_T_E_ALL()
    {
        // Removes all PlayerPrefs keys of the application, not only the ones declared here.
        PlayerPrefs.DeleteAll();
        Debug.Log("data manager: deleted save data");
    }
}
