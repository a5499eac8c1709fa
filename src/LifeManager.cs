/*
 * Keeps a play counter in PlayerPrefs that can be decremented, never below zero, or reset to
 * _defaultCount, and flushes each change with PlayerPrefs.Save.
 */
using UnityEngine;

public class LifeManager : MonoBehaviour {

	private const string KEY_play_enable_count = "KEY_PLAY_ENABLE_COUNT";

	
	public int _defaultCount = 3;
	

	public void downPlayEnableCount_setSave(){
		int count = get_play_enable_count();
		count --;
		// Clamps at zero, so decrementing 0 stores 0 again.
		if(count < 0){
			count = 0;
		}
		Debug.Log ("__________life manager count:"+count);
		set_play_enable_count(count);
		save ();
	}
	
	public void defaultPlayEnableCount_setSave(){
		int count = _defaultCount;
		set_play_enable_count(count);
		Debug.Log ("__________life manager count:"+count);
		save ();
	}

	
	private void set_play_enable_count(int n_){
		UnityEngine.PlayerPrefs.SetInt(KEY_play_enable_count,n_);
	}
	
	public int get_play_enable_count(){
		
		// Until a value is stored, reads fall back to _defaultCount, which is 3 unless changed in
		// the inspector.
		int r = UnityEngine.PlayerPrefs.GetInt(KEY_play_enable_count,_defaultCount);
	
		Debug.Log ("__________life manager count:"+r);
		
		return  r;
	}
	
	
	private void save(){
		UnityEngine.PlayerPrefs.Save();
		Debug.Log("__________life manager: prefs data saved");
	}
	

	
	
	

}
