/*
 * setColor tints the body and turret, then shows the power-up sprite and starts an endless iTween
 * ping-pong of its alpha between full and 0.55, 0.12 seconds each way. Start hides the power-up
 * first.
 */
using UnityEngine;

public class ImageTako : MonoBehaviour
{
	public GameObject _body;

	public GameObject _turret;

	public GameObject _powerUp;

	private SpriteRenderer _srPower;

	private void Start()
	{
		this._srPower = this._powerUp.GetComponent<SpriteRenderer>();
		this._srPower.color = new Color(1f, 1f, 1f, 0f);
		iTween.Init(this._powerUp);
	}

	public void setColor(Color color_)
	{
		this._body.GetComponent<SpriteRenderer>().color = color_;
		this._turret.GetComponent<SpriteRenderer>().color = color_;
		this._srPower.color = new Color(1f, 1f, 1f, 1f);
		this.powerUp_anim01();
	}

	private void powerUp_anim01()
	{
		iTween.ColorTo(this._powerUp, iTween.Hash(
			"alpha", 0.55,
			"time", 0.12f,
			"looptype", "pingpong"));
	}
}
