// The rules the game rests on: level tables, cooldown dates, play count, pearls, score table,
// combos, enemy hits and the power modes.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RulesTests
{
	/// <summary>
	/// The label text without its six-character prefix, parsed as a number.
	/// </summary>
	static int Score { get { return int.Parse(Play.Get<Text>("LabelScore").text.Substring(6)); } }

	[Fact]
	public void LvDesigner_TablesWrapPast30_TuneByLives_SplitCounts()
	{
		Play.Start("MainScene");
		LvDesigner ld = Play.Get<LvDesigner>("LvDesigner");
		// The expected values show the tables repeating past stage 30: stages 15 and 45 give the
		// same pair, as do 16 and 46 for get_capa_typeTotype.
		Assert.Equal(new Vector2(3f, 2f), ld.get_count_size(1, 3));
		Assert.Equal(new Vector2(4f, 3f), ld.get_count_size(3, 4));
		Assert.Equal(new Vector2(4f, 2f), ld.get_count_size(21, 3));
		Assert.Equal(ld.get_count_size(15, 3), ld.get_count_size(45, 3));
		Assert.Equal(new Vector2(5f, 3f), ld.get_count_size(60, 3));
		Assert.Equal(new Vector4(5f, 4f, 4f, 60f), ld.get_capa_typeTotype(60));
		Assert.Equal(ld.get_capa_typeTotype(16), ld.get_capa_typeTotype(46));
		Assert.Equal(19, ld.get_life(1, 4));
		Assert.Equal(2 + 1 + 15, ld.get_life(45, 2));
		// The second argument changes the result. Stage 22 with 2 gives 1, while stage 45 with 2
		// gives 18.
		Assert.Equal(1, ld.get_life(22, 2));
		Assert.Equal(5, ld.get_devideCount(20, 3));
		Assert.Equal(1, ld.get_devideCount(10, 2));
		Assert.Equal(4, ld.get_devideCount(3, 2));
		Assert.Equal(1, ld.get_devideCount(27, 4));
		Assert.Equal("Pearl1", ld.get_pearlName_byMeteor(1));
		ld.setPermitPearlAppear(false);
		// With pearl appearance switched off, the same size-1 meteor yields "none" instead of
		// "Pearl1".
		Assert.Equal("none", ld.get_pearlName_byMeteor(1));
	}

	[Fact]
	public void TimeManager_StampsDates_RemainingTime_CapAndLongAbsence()
	{
		Play.Start("TitleScene", () => PlayerPrefs.SetString("KEY_HOLD_DATE", Play.Stamp(DateTime.Now.AddSeconds(-100))));
		TimeManager tm = Play.Get<TimeManager>("TimeManager");
		// A hold date 100 seconds back leaves 198 to 200 seconds; the range allows for the time
		// the scene start takes. That is why the seconds may read 18 to 20.
		Assert.InRange(tm.getRemainSec(), 198, 200);
		Assert.Equal("03", tm.getRemainSec_mm());
		Assert.Matches("^(1[89]|20)$", tm.getRemainSec_ss());
		tm.addRemainSec(1000);
		tm.check();
		// Adding 1000 seconds still leaves at most 300, so check caps the remainder.
		Assert.InRange(tm.getRemainSec(), 299, 300);
		Assert.False(tm.isManyManyTimes());
		// A watched date 65 minutes back does not count as a long absence, but 67 minutes does.
		// Saving the date now clears it again.
		PlayerPrefs.SetString("KEY_WATCHED_DATE", Play.Stamp(DateTime.Now.AddMinutes(-65)));
		Assert.False(tm.isManyManyTimes());
		PlayerPrefs.SetString("KEY_WATCHED_DATE", Play.Stamp(DateTime.Now.AddMinutes(-67)));
		Assert.True(tm.isManyManyTimes());
		tm.setSave_watched_date_now();
		Assert.Matches(@"KEY_WATCHED_DATE\ts:\d{4}\.\d\d\.\d\d_\d\d:\d\d:\d\d", Play.Saved());
		Assert.False(tm.isManyManyTimes());
	}

	[Fact]
	public void Plays_LastPlayStampsHoldDate_CountStopsAtZero()
	{
		Play.Start("TitleScene", () => PlayerPrefs.SetInt("KEY_PLAY_ENABLE_COUNT", 1));
		// With one play left, the title tap uses it and stamps the hold date. A further decrement
		// keeps the count at 0 rather than going below.
		Play.Tap(0f, -1.5f);
		Assert.Equal(0, PlayerPrefs.GetInt("KEY_PLAY_ENABLE_COUNT", -1));
		Assert.Contains("KEY_HOLD_DATE", Play.Saved());
		Play.Get<LifeManager>("LifeManager").downPlayEnableCount_setSave();
		Assert.Equal(0, PlayerPrefs.GetInt("KEY_PLAY_ENABLE_COUNT", -1));
	}

	[Fact]
	public void ResultCooldown_ZeroPlaysDisableRetry_StagesPast3Add20sEach()
	{
		Play.Result(0, 6, () => {
			PlayerPrefs.SetInt("KEY_PLAY_ENABLE_COUNT", 0);
			PlayerPrefs.SetString("KEY_HOLD_DATE", Play.Stamp(DateTime.Now.AddSeconds(-200)));
		});
		// Stage 6 is three stages past 3, adding 3 × 20 = 60 seconds. With 200 seconds gone, 300 +
		// 60 − 200 = 160 remain.
		Assert.InRange(Play.Get<TimeManager>("TimeManager").getRemainSec(), 158, 160);
		// With no plays left, Retry is half transparent and tapping it stays on ResultScene.
		Assert.Equal(0.5f, Play.Get<SpriteRenderer>("ButtonSpRetry").color.a);
		Play.Tap(0f, -2.2f);
		Play.Frames(20);
		Assert.Equal("ResultScene", Engine.SceneName);
		Play.Frames(50);
		// After 70 frames in all, the label shows the countdown between 02:37 and 02:39.
		Assert.Matches("^02:3[7-9]$", Play.Get<Text>("LabelTime").text);
	}

	[Fact]
	public void ScoreTable_TiesKeepTheirPlace_LowerEntriesShiftDown()
	{
		// The saved table is 500, 300 and 100, with a date set only for second place.
		Action table = () => {
			PlayerPrefs.SetInt("KEY_SCORE_1ST", 500);
			PlayerPrefs.SetInt("KEY_SCORE_2ND", 300);
			PlayerPrefs.SetInt("KEY_SCORE_3RD", 100);
			PlayerPrefs.SetString("KEY_DATE_2ND", "2020.02.02");
		};
		// A tied 500 goes below the saved 500. 400 lands between 500 and 300, moving the
		// second-place date down to third, and a tied 100 drops out of the three shown.
		Play.Result(500, 1, table);
		Assert.Equal("00000500|00000500|00000300", Table());
		Play.Result(400, 1, table);
		Assert.Equal("00000500|00000400|00000300", Table());
		Assert.Equal("2020.02.02", Play.Get<Text>("LabelDate3").text);
		Play.Result(100, 1, table);
		Assert.Equal("00000500|00000300|00000100", Table());
	}

	static string Table()
	{
		return Play.Get<Text>("LabelScore1").text + "|" + Play.Get<Text>("LabelScore2").text + "|" + Play.Get<Text>("LabelScore3").text;
	}

	[Fact]
	public void Pearls_FlagStringUpdated_All16SwitchOnPerfectMode_BouncingYellowShots()
	{
		// With 15 of 16 flags set, a result carrying pearl number 16 sets the last flag, switches
		// on perfect mode and tints the pilot yellow.
		Play.Start("MainScene", () => PlayerPrefs.SetString("KEY_PEARLS", "-1111111111111110-"));
		Play.Get<ScoreHolder>("ScoreHolder").setPearlNum(16);
		Engine.LoadScene("ResultScene");
		Play.Frames(1);
		Assert.Equal("-1111111111111111-", PlayerPrefs.GetString("KEY_PEARLS", ""));
		Assert.Contains("KEY_MODE_PERFECT\ti:1", Play.Saved());
		Assert.Equal(new Color(1f, 1f, 0f), Play.Get<SpriteRenderer>("body").color);
		Engine.LoadScene("MainScene");
		Play.Frames(300);
		Assert.Equal(new Color(1f, 1f, 0f), Play.Get<SpriteRenderer>("body").color);
		Play.Tap(3f, 0f);
		Play.Frames(3);
		BulletP shot = GameObject.Find("BulletP(Clone)").GetComponent<BulletP>();
		// The perfect-mode shot is yellow with speed 0.2. Its x velocity turning negative after 30
		// frames shows it bounced back from the right.
		Assert.Equal(0.2f, shot.getVelocity().magnitude, 4);
		Assert.Equal(new Color(1f, 1f, 0f), shot.GetComponent<SpriteRenderer>().color);
		Play.Frames(30);
		Assert.True(shot.getVelocity().x < 0f);
	}

	[Fact]
	public void Combo_OnlyTheBestTierScores_WhenABulletExpires()
	{
		Play.Start("MainScene");
		MainController mc = Play.Get<MainController>("MainController");
		int start = Score;
		// Two counts score nothing, five give 1000, and twelve give 5000, not 1000 plus 5000. A
		// further comboEnd with no counts adds nothing.
		mc.comboCountUp();
		mc.comboCountUp();
		mc.comboEnd();
		Assert.Equal(start, Score);
		for (int i = 0; i < 5; i++) mc.comboCountUp();
		mc.comboEnd();
		Assert.Equal(start + 1000, Score);
		for (int i = 0; i < 12; i++) mc.comboCountUp();
		mc.comboEnd();
		Assert.Equal(start + 6000, Score);
		mc.comboEnd();
		Assert.Equal(start + 6000, Score);
		Play.Frames(300);
		// With a live bullet, the three counts score 500 only once that bullet expires within 62
		// frames.
		Play.Get<BulletPs>("BulletPs").addBullet(new Vector2(0f, 0.6f), 90f);
		for (int i = 0; i < 3; i++) mc.comboCountUp();
		Play.Frames(62);
		Assert.Equal(start + 6500, Score);
	}

	[Fact]
	public void EnemyHits_EnemyBulletOrMeteorScoreLucky_OnlyWhileThePilotLives()
	{
		Play.Start("MainScene");
		Play.Frames(300);
		Enemies ens = Play.Get<Enemies>("Enemies");
		int start = Score;
		ens.addEnemyA();
		// An enemy bullet placed on EnemyA hits it for 100 and shows the lucky label. A meteor
		// moved onto the second EnemyA adds another 100 and leaves no enemy.
		Play.Get<BulletEs>("BulletEs").addBullet(GameObject.Find("EnemyA(Clone)").transform.position, 0f, 60, 0.01f);
		Play.Frames(2);
		Assert.Equal(start + 100, Score);
		Assert.True(Play.Get<SpriteRenderer>("LS16_lucky").color.a > 0f);
		ens.addEnemyA();
		GameObject.Find("Meteor(Clone)").transform.position = GameObject.Find("EnemyA(Clone)").transform.position;
		Play.Frames(2);
		Assert.Equal(start + 200, Score);
		Assert.Equal(0, ens.getEnemyCount());
	}
}
