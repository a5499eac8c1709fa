/*
 * Blinks a pearl's two child sprites with iTween, and kickStart must run first to find them by
 * name. After 3 seconds the body fades to alpha 0.2 over 1.66 seconds and then back to 1 over 0.8
 * seconds, with each tween's oncomplete starting the other. Meanwhile the light pingpongs its
 * alpha without end.
 */
using UnityEngine;

public class Pearl : MonoBehaviour {
	GameObject _light;
	GameObject _body;

	public void kickStart()
	{
		string s1 = "sheetMain02-01_5";
		this._body = transform.FindChild(s1).gameObject;

		string s2 = "sheetMain02-01_6";
		this._light = transform.FindChild(s2).gameObject;

		iTween.Init (this._body);
		iTween.Init (this._light);
	}
	public void startAnimation_blink()
	{
		body_anim01 ();
		light_anim01 ();
	}
	void body_anim01()
	{
		iTween.ColorTo (this._body, iTween.Hash (
			"delay", 3f,
			"alpha", 0.2f,
			"time", 1.66f,
			"oncompletetarget", gameObject,
			"oncomplete", "body_anim02"));
	}
	void body_anim02()
	{
		iTween.ColorTo (this._body, iTween.Hash (
			"delay", 0.1f,
			"alpha", 1f,
			"time", 0.8f,
			"oncompletetarget", gameObject,
			"oncomplete", "body_anim01"));
	}
	void light_anim01()
	{
		iTween.ColorTo (this._light, iTween.Hash (
			"alpha", 0.95,
			"time", 0.22f,
			"looptype", "pingpong"));
	}
}
