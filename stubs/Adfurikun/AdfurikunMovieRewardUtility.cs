// Stand-in for the Adfurikun ad SDK's rewarded-video object (not the SDK): it plays no video and
// involves no payment or sign-in. A played video reports its statuses at once to the source
// object's MovieRewardCallback, then the next one is ready. It survives scene loads.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AdfurikunMovieRewardUtility : MonoBehaviour {
	public enum ADF_MovieStatus {
		PREPARE_SUCCESS,
		START_PLAYING,
		FINISH_PLAYING,
		FAILED_PLAYING,
		CLOSED_PLAYING
	}

	public class Config {
		public string androidAppID = "";
	}

	public Config config = new Config ();
	GameObject _srcObject;
	readonly HashSet<string> _prepared = new HashSet<string> ();

	void Start () {
		DontDestroyOnLoad (gameObject);
	}

	public void setMovieRewardSrcObject (GameObject go) {
		_srcObject = go;
	}

	/// <summary>Makes a video ready without a callback.</summary>
	public void initializeMovieReward (string appId) {
		_prepared.Add (appId);
	}

	public bool isPreparedMovieReward (string appId) {
		return _prepared.Contains (appId);
	}

	public void playMovieReward (string appId) {
		if (!_prepared.Remove (appId)) {
			send (ADF_MovieStatus.FAILED_PLAYING);
			return;
		}
		send (ADF_MovieStatus.START_PLAYING);
		send (ADF_MovieStatus.FINISH_PLAYING);
		send (ADF_MovieStatus.CLOSED_PLAYING);
		_prepared.Add (appId);
		send (ADF_MovieStatus.PREPARE_SUCCESS);
	}

	public void disposeResource () {
		_prepared.Clear ();
	}

	void send (ADF_MovieStatus status) {
		_srcObject.SendMessage ("MovieRewardCallback", new ArrayList { (int)status });
	}
}
