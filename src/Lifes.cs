/*
 * Animates four life icons with iTween, and kickStart must run first: it lists _go_l01 to _go_l04
 * in index order, then hides and shrinks them. startAnimation and hide act on the first
 * _playerLifeCount icons. countUp and countDown redraw the current lives, grow or shrink the icon
 * gained or lost, fade everything out after a delay and pass matching messages to MessageLabels.
 */
using UnityEngine;
using System.Collections;

public class Lifes : MonoBehaviour {
    
    
	public GameObject _go_l01;
	public GameObject _go_l02;
	public GameObject _go_l03;
	public GameObject _go_l04;
	
	
	
	private ArrayList _GOInstances;
	
	private int _playerLifeCount;
	
	public GameObject _go_mls;
	private MessageLabels _mls;

	
	// Use this for initialization
	void Start () {
		
	}
	
	public void kickStart(){
		
		_GOInstances = new ArrayList ();
		
		_mls = _go_mls .GetComponent<MessageLabels>();
		
		iTween.Init(_go_l01);
		iTween.Init(_go_l02);
		iTween.Init(_go_l03);
		iTween.Init(_go_l04);
		
		
		
		_GOInstances.Add(_go_l01);
		_GOInstances.Add(_go_l02);
		_GOInstances.Add(_go_l03);
		_GOInstances.Add(_go_l04);
		
		
		
		
		for (int i=0;i < _GOInstances.Count ;i ++){
			// Alpha 0 hides each icon at once, and the 0.001 s tweens then take it to scale 0.1
			// and alpha 0, so later scale-ups start small.
			setAlpha ((GameObject)_GOInstances[i],0);
			init_iTweenProperty((GameObject)_GOInstances[i]);
		}
		
	}
	
	public void setPlayerLifeCount(int n_){
		_playerLifeCount = n_;
	}
	
	public void startAnimation() {
		
		
		for (int i=0;i < _playerLifeCount ;i ++){
			
			
			scaleUp((GameObject)_GOInstances[i]);
			fadeIn((GameObject)_GOInstances[i]);
			
		}
		
		
		
		
		
	}
	
	public void hide(){
		
		for (int i=0;i < _playerLifeCount ;i ++){
			fadeOut((GameObject)_GOInstances[i]);
		}		
		
	}
		
	/// <summary>
	/// Fades the counted icons after delay_ and hands the same delay to MessageLabels.
	/// </summary>
	private void hide2(float delay_){
		
		for (int i=0;i < _playerLifeCount ;i ++){
			fadeOut2((GameObject)_GOInstances[i],delay_);
		}	
		_mls.runMessage03_lifeHide(delay_);
	}
	
	public void countUp(int countLife_){
		
		_playerLifeCount = countLife_;

		
		
		
		// Stopping tweens on all four icons cancels delayed fade-outs left by an earlier hide2
		// before new ones start.
		for (int k=0;k < _GOInstances.Count ;k ++){
			
			iTween.Stop((GameObject)_GOInstances[k]);
		}

		
		for (int i=0;i < _playerLifeCount ;i ++){
			fadeIn((GameObject)_GOInstances[i]);
			
		}
		
		// Example: countUp(2) fades in icons 0 and 1, raises the count to 3 and grows icon 2 after
		// 0.2 s, so countLife_ must be 0 to 3.
		_playerLifeCount ++;
		

		
		scaleUp2((GameObject)_GOInstances[_playerLifeCount - 1],0.2f);
		fadeIn((GameObject)_GOInstances[_playerLifeCount - 1]);
		
		//補正
		hide2 (1.7f);
		
		_mls.runMessage03_lifeShow(true);

	}
	
	public void countDown(int countLife_){
		
		_playerLifeCount = countLife_;
		
		
		
		
		for (int k=0;k < _GOInstances.Count ;k ++){
			
			iTween.Stop((GameObject)_GOInstances[k]);
		}

		
		for (int i=0;i < _playerLifeCount ;i ++){
			fadeIn((GameObject)_GOInstances[i]);
			
		}
		
		// Example: countDown(3) fades in icons 0 to 2, lowers the count to 2 and shrinks icon 2,
		// so countLife_ must be 1 to 4.
		_playerLifeCount --;
		

		
		float delay1 = 0.4f;
		float delay2 = 0.6f;
		
		// On the last life the shrink waits 1.4 s instead of 0.4, and the fade waits 1.4 s instead
		// of 0.6.
		if(_playerLifeCount == 0){
			delay1 ++;
			delay2 += 0.8f;
		}
		
		scaleDown((GameObject)_GOInstances[_playerLifeCount],delay1);
		fadeOut2((GameObject)_GOInstances[_playerLifeCount],delay2);
		
		//補正
		hide2 (1.7f);
		
		_mls.runMessage03_lifeShow(false);

	}
	
	
	//---private
	
	
	
	
	private void init_iTweenProperty(GameObject go_){
		
		iTween.ScaleTo(go_,iTween.Hash("x",0.1f,"y",0.1f,
	                                    "time",0.001f));

		iTween.FadeTo(go_,iTween.Hash("alpha",0f,"time", 0.001f));	
	}
	
	
	private void scaleUp(GameObject go_){
		
		setAlpha(go_,1);
		
		iTween.ScaleTo(go_,iTween.Hash("x",1f,"y",1f,
	    	                                    "time",0.3f));
	}
	
	private void scaleUp2(GameObject go_,float delay_){
		
		setAlpha(go_,1);
		
		iTween.ScaleTo(go_,iTween.Hash("delay",delay_,"x",1f,"y",1f,
	    	                                    "time",0.3f));
	}
	
	private void scaleDown(GameObject go_,float delay_){
		setAlpha(go_,1);
		
		iTween.ScaleTo(go_,iTween.Hash("delay",delay_,"x",0.1f,"y",0.1f,
	    	                                    "time",0.3f));
	}
	
	private void fadeOut(GameObject go_){
		
		iTween.FadeTo(go_,iTween.Hash("alpha",0f,
	                                   "time", 0.3f));

	}
	
	private void fadeOut2(GameObject go_,float delay_){
		
		iTween.FadeTo(go_,iTween.Hash("alpha",0f,
	                                   "time", 0.3f,"delay",delay_));

	}
	
	
	private void fadeIn(GameObject go_){
		
		iTween.FadeTo(go_,iTween.Hash("alpha",1f,
	                                   "time", 0.1f));
	}
	private void setAlpha(GameObject go_,float a_){
		
		SpriteRenderer sp = go_.GetComponent<SpriteRenderer>();
		
		// Sets the colour to white with alpha a_, replacing any tint.
		sp.color = new Color(1,1,1,a_);
		
		
	}
	

	
	
	// Update is called once per frame
	void Update () {
	
	}
}
