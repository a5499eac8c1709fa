/*
 * Shows or hides sixteen child pearls from a string of flags and starts each one blinking.
 */
using UnityEngine;

public class Pearls : MonoBehaviour {
	public void showPearls(string bin_)
	{
		for (int i = 1; i <= 16; i++) {
			// Pearl
			string s1 = "Pearl" + i.ToString ();
			GameObject go = transform.FindChild(s1).gameObject;

			// Character 0 is skipped, so bin_ needs at least 17 characters.
			string s2 = bin_.Substring (i, 1);
			if (s2 == "1") {
				go.SetActive (true);
			} else {
				go.SetActive (false);
			}
			Pearl p = go.GetComponent<Pearl>();
			p.kickStart();
			p.startAnimation_blink();
		}
	}
}
