// The result screen, the rewarded ad and the power-up button.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResultScreenTests
{
	/// <summary>
	/// Uses the machine's local date in the yyyy.MM.dd form of the score table, so LabelDate1 can
	/// be matched against the current run.
	/// </summary>
	static string Today { get { return DateTime.Now.ToString("yyyy.MM.dd"); } }
	static string Text(string name) { return Play.Get<Text>(name).text; }

	[Fact]
	public void Result_RanksAndSavesScore_NewEntryBlinks_RetryAndInfo()
	{
		// The saved table holds 500 in first place. 800 outranks it, takes first with today's
		// date, and pushes 500 with its date to second.
		Play.Result(800, 2, () => {
			PlayerPrefs.SetInt("KEY_SCORE_1ST", 500);
			PlayerPrefs.SetString("KEY_DATE_1ST", "2020.01.01");
		});
		Assert.Equal("00000800", Text("LabelScore"));
		Assert.Equal("stage: 02", Text("LabelStage"));
		Assert.Equal("00000800", Text("LabelScore1"));
		Assert.Equal(Today, Text("LabelDate1"));
		Assert.Equal("00000500", Text("LabelScore2"));
		Assert.Equal("2020.01.01", Text("LabelDate2"));
		Assert.Contains("KEY_SCORE_1ST\ti:800", Play.Saved());
		// Only the new entry blinks: at 60 frames its alpha is 0 while the old one stays 1, and by
		// 120 it is back to 1.
		Play.Frames(60);
		Assert.Equal(0f, Play.Get<Text>("LabelScore1").color.a);
		Assert.Equal(1f, Play.Get<Text>("LabelScore2").color.a);
		Play.Frames(60);
		Assert.Equal(1f, Play.Get<Text>("LabelScore1").color.a);
		Play.Tap(0f, -2.2f);
		Play.Frames(10);
		Assert.Equal(2, PlayerPrefs.GetInt("KEY_PLAY_ENABLE_COUNT", -1));
		Assert.Equal(":02", Text("LabelRemain"));
		Play.Until("MainScene", 60);

		Play.Result(0, 1);
		Vector3 info = GameObject.Find("ButtonSpInfo").transform.position;
		Assert.Equal(2.7f, info.x, 3);
		Assert.Equal(5.18f, info.y, 3);
		Play.Tap(2.7f, 5.18f);
		Play.Until("InfoScene", 60);
	}

	[Fact]
	public void RewardedAd_SavesPowerUp_TintsPilot_NextGameFiresFastShots()
	{
		Play.Start("CreditScene");
		Play.Until("TitleScene");
		Engine.LoadScene("ResultScene");
		Play.Frames(1);
		// The reward button saves the power-up, tints the pilot magenta and turns the indicator
		// green. Four frames later the overlay's alpha has dropped, but not below 0.55.
		Play.Tap(1.6f, -3.6f);
		Play.Frames(10);
		Assert.Contains("KEY_MODE_POWER_UP\ti:1", Play.Saved());
		Assert.Equal(new Color(1f, 0f, 1f), Play.Get<SpriteRenderer>("body").color);
		Assert.Equal(0.659f, Play.Get<AudioSource>("ResultController").volume);
		Assert.Equal(Color.green, Play.Get<SpriteRenderer>("ButtonSpReward_indicator").color);
		float overlay = Play.Get<SpriteRenderer>("powerUp").color.a;
		Play.Frames(4);
		Assert.InRange(Play.Get<SpriteRenderer>("powerUp").color.a, 0.55f, overlay - 0.05f);
		Play.Tap(0f, -2.2f);
		Play.Until("MainScene", 60);
		// Starting the next game saves the flag back as 0 while the pilot keeps its tint. A shot
		// fired after 300 frames has speed 0.4 and is gone within 40 frames.
		Assert.Contains("KEY_MODE_POWER_UP\ti:0", Play.Saved());
		Assert.Equal(new Color(1f, 0f, 1f), Play.Get<SpriteRenderer>("body").color);
		Play.Frames(300);
		Play.Tap(0f, 3f);
		Play.Frames(2);
		BulletP shot = GameObject.Find("BulletP(Clone)").GetComponent<BulletP>();
		Assert.Equal(0.4f, shot.getVelocity().magnitude, 4);
		Play.Frames(40);
		Assert.Null(GameObject.Find("BulletP(Clone)"));
	}

	[Fact]
	public void PowerUpButton_SavesPowerUpOnce_AndTintsPilot()
	{
		Play.Result(0, 1);
		Play.Tap(-1.6f, -3.6f);
		Assert.Contains("KEY_MODE_POWER_UP\ti:1", Play.Saved());
		Assert.Equal(new Color(1f, 0f, 1f), Play.Get<SpriteRenderer>("body").color);
		Play.Tap(-1.6f, -3.6f);
		// Splitting into two parts means the log holds the text exactly once, so the second tap is
		// not counted again.
		Assert.Equal(2, Play.Log.ToString().Split("power up pushed").Length);
	}
}
