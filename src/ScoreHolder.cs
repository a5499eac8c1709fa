/*
 * Carries the last run's score, stage and pearl number across a scene load. Start calls
 * DontDestroyOnLoad to keep the object alive, the setters fill it, and ResultController reads it
 * back through the getters and destroys it.
 */
using UnityEngine;


public class ScoreHolder : MonoBehaviour {

	// --------------------------------------------------

	private int _holdScore;
	private int _holdStage;
	private int _holdPearlNum;


	// Use this for initialization
	void Start () {
		DontDestroyOnLoad (this);
		Debug.Log ("ScoreHolder: holding " + _holdScore);
	}


	// =============================================
	// =============================================


	public void setScore(int score_) {
		_holdScore = score_;
	}
	public void setStage(int stage_) {
		_holdStage = stage_;
	}
	public void setPearlNum (int num_) {
		_holdPearlNum = num_;
	}



	public int getScore() {
		return _holdScore;
	}
	public int getStage() {
		return _holdStage;
	}
	public int getPearlNum() {
		return _holdPearlNum;
	}




	/// <summary>
	/// Destroys the whole GameObject, not only this component.
	/// </summary>
	public void destroy () {
		Destroy (this.gameObject);
	}


}
