/*
 * Fades a sprite's alpha under an integer state. State 0 fades in to transparent, 1 holds it
 * clear, 2 fades to opaque and then loads _nextSceneName, 5 fades to opaque, 6 fades up to a
 * chosen alpha, and 3 or 9 leave it fixed. Each frame adds a fixed step sized for 60 frames per
 * second, so real durations follow the frame rate.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class FrontFader : MonoBehaviour
{
	public int _state;

	public float _drnFadeIn;

	public float _drnFadeOut;

	private Color _color = new Color(1f, 1f, 1f, 0f);

	private SpriteRenderer _sr;

	private string _nextSceneName;

	private float _desiredAlpha = 1f;

	private void Start()
	{
		this._sr = this.GetComponent<SpriteRenderer>();
		if (this._state == 0)
		{
			this._color.a = 1f;
		}
		else if (this._state == 1)
		{
			this._color.a = 0f;
		}
		else
		{
			this._color.a = 1f;
		}
		this._sr.color = this._color;
	}

	private void Update()
	{
		if (this._state == 0)
		{
			// Example: _drnFadeIn 0.5 gives steps of 1/30, so the sprite clears in 30 frames.
			this._color.a -= 1f / (this._drnFadeIn * 60f);
			this._sr.color = this._color;
			if (this._color.a <= 0f)
			{
				this._state = 1;
			}
		}
		else if (this._state == 1)
		{
			this._color.a = 0f;
			this._sr.color = this._color;
		}
		else if (this._state == 2)
		{
			this._color.a += 1f / (this._drnFadeOut * 60f);
			this._sr.color = this._color;
			if (this._color.a >= 1f)
			{
				this._color.a = 1f;
				this._sr.color = this._color;
				this._state = 3;
				this.transitionToNextScene();
			}
		}
		if (this._state == 5)
		{
			this._color.a += 1f / (this._drnFadeOut * 60f);
			this._sr.color = this._color;
			if (this._color.a >= 1f)
			{
				this._color.a = 1f;
				this._sr.color = this._color;
				this._state = 3;
			}
		}
		if (this._state == 6)
		{
			this._color.a += 1f / (this._drnFadeOut * 60f);
			this._sr.color = this._color;
			// If the target is at or below the current alpha, the first frame snaps to it.
			if (this._color.a >= this._desiredAlpha)
			{
				this._color.a = this._desiredAlpha;
				this._sr.color = this._color;
				this._state = 3;
			}
		}
	}

	/// <summary>
	/// Lowercase, so Unity does not call it as a message. It restarts the fade-in and needs _sr,
	/// which Start sets.
	/// </summary>
	public void awake()
	{
		this._state = 0;
		this._color.a = 1f;
		this._sr.color = this._color;
	}

	public void close()
	{
		this._state = 5;
	}

	public void close(float a_)
	{
		this._state = 6;
		this._desiredAlpha = a_;
	}

	public void closeForNextScene(string nextSceneName_)
	{
		this._state = 2;
		this._nextSceneName = nextSceneName_;
	}

	public void setAlpha(float a_)
	{
		this._state = 9;
		this._color.a = a_;
		this._sr.color = this._color;
	}

	private void transitionToNextScene()
	{
		Debug.Log("FrontFader nextScene:" + this._nextSceneName);
		SceneManager.LoadScene(this._nextSceneName);
	}
}
