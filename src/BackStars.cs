/*
 * Spawns a field of blinking background stars scattered across the camera view, and tints them all
 * one colour chosen from the stage level. kickStart must run before setColor, because it creates
 * the list that setColor walks.
 */
using UnityEngine;
using System.Collections;

public class BackStars : MonoBehaviour {
	//-----------
	// public
	//-----------
	public int _intervalBlink;
	public int _countOfStars;

	//-----------
	// instance
	//-----------
	System.Collections.ArrayList _GOInstances;

	//-----------
	// Method
	//-----------
	// Use this for initialization
	void Start () {
	}

	public void kickStart()
	{
		Debug.Log ("BackStars start");
		this._GOInstances = new System.Collections.ArrayList();
		
		//画面切り替わってないとだめ
		Vector2 edgeUpper = (Vector2)Camera.main.ViewportToWorldPoint (new Vector2(1f, 1f));
		Vector2 edgeLower = (Vector2)Camera.main.ViewportToWorldPoint (new Vector2(0f, 0f));
		
		for (int i = 0; i < _countOfStars; i++)
		{
			// Each star gets a uniform random point inside the visible rectangle. A _countOfStars
			// of zero creates no stars.
			Vector2 loc = new Vector2( Random.Range(edgeLower.x, edgeUpper.x), Random.Range(edgeLower.y, edgeUpper.y)  );
			GameObject go = (GameObject)Resources.Load("StarBack");
			GameObject goInstance = (GameObject)Instantiate(go, transform.position, Quaternion.identity);
			StarBack star = goInstance.GetComponent<StarBack>();
			star.init(_intervalBlink, loc);
			star.transform.parent = transform;
			_GOInstances.Add(goInstance);
		}
	}

	public void setColor(int stageLv_)
	{
		Color colorToSet = Color.white;

		// The checks run in order and a later one overwrites an earlier one, so the highest
		// threshold reached wins. For example, level 12 ends up cyan and level 5 stays white.
		if(stageLv_ >= 6)		colorToSet = Color.blue;
		if(stageLv_ >= 11)		colorToSet = Color.cyan;
		if(stageLv_ >= 17)		colorToSet = Color.magenta;
		if(stageLv_ >= 22)		colorToSet = Color.yellow;
		if(stageLv_ >= 26)		colorToSet = Color.red;

		// From level 31 up, every call picks one of five colours at random, and all stars share
		// it.
		if(stageLv_ >= 31){		
			int i = UnityEngine.Random.Range(0, 5);
			if(i == 0)	colorToSet = Color.blue;
			if(i == 1)	colorToSet = Color.cyan;
			if(i == 2)	colorToSet = Color.magenta;
			if(i == 3)	colorToSet = Color.yellow;
			if(i == 4)	colorToSet = Color.red;
		}
	
		for (int i = 0; i < _GOInstances.Count; i++)
		{
			GameObject go = (GameObject)_GOInstances[i];
			StarBack starBack = go.GetComponent<StarBack>();
			starBack.setColor(colorToSet);
		}
	}
}
