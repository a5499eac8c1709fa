// The main game, from the start message to game over, and the debug lines.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainGameTests
{
	/// <summary>
	/// Each accessor looks its object up by name on every read. It therefore follows whichever
	/// scene is current at the time of the call, so helpers keep working after a scene reload.
	/// </summary>
	static MainController Mc { get { return Play.Get<MainController>("MainController"); } }
	static Meteors Ms { get { return Play.Get<Meteors>("Meteors"); } }
	static Player Pl { get { return Play.Get<Player>("Player"); } }
	/// <summary>
	/// This is the label text with its prefix, e.g. "score:00000010". Tests that need the number
	/// take Substring(6), which drops the six characters of "score:".
	/// </summary>
	static string Score { get { return Play.Get<Text>("LabelScore").text; } }

	/// <summary>MainScene up to the moment play is permitted.</summary>
	static void StartMain()
	{
		Play.Start("MainScene");
		// Steps one frame at a time, for at most 400 frames, until MainController's private
		// _permitPlay turns true. The assertion below fails the test if the start sequence never
		// finishes within that limit.
		for (int i = 0; i < 400 && !Play.Field<bool>(Mc, "_permitPlay"); i++) Play.Frames(1);
		Assert.True(Play.Field<bool>(Mc, "_permitPlay"));
	}

	/// <summary>A player bullet fired into the meteor's centre.</summary>
	static void Shoot(GameObject target)
	{
		// The bullet is placed on the target's position with angle 0. Callers assert on score,
		// meteor count or enemy count right after, and those checks are read only after these two
		// frames have run.
		Play.Get<BulletPs>("BulletPs").addBullet(target.transform.position, 0f);
		Play.Frames(2);
	}

	/// <summary>Breaks every meteor of the stage, failing if it takes too long.</summary>
	static void ClearStage()
	{
		// Shoots whatever meteor GameObject.Find returns, up to 60 shots, until the stage number
		// changes. Broken meteors leave pieces, so each pass may pick a different target until
		// none is left.
		int stage = Mc.getStageLv();
		for (int i = 0; i < 60 && Mc.getStageLv() == stage; i++) Shoot(GameObject.Find("Meteor(Clone)"));
		// Requires exactly one stage advance, so overshooting into a further stage also fails.
		Assert.Equal(stage + 1, Mc.getStageLv());
	}

	[Fact]
	public void MainStart_RunsStartMessage_SpawnsMeteors_PermitsPlay()
	{
		// Play.Start is used instead of StartMain so the state can be checked before play is
		// permitted.
		Play.Start("MainScene");
		Assert.Equal("score:00000000", Score);
		Assert.Equal("stage:01", Play.Get<Text>("LabelStage").text);
		Assert.Equal(20, GameObject.Find("BackStars").transform.childCount);
		Assert.Equal(1f, Play.Get<SpriteRenderer>("LS01_you").color.a);
		// After 160 frames the meteors and lives are in, but play is still not permitted. The
		// further 110 and 20 frames pin down when the break label shows and when play opens.
		Play.Frames(160);
		Assert.True(GameObject.Find("BackStars").transform.GetChild(0).GetComponent<Animator>().GetBool("blinkFlag"));
		Assert.Equal(3, Ms.getMeteorsCount());
		Assert.Equal(1f, Play.Get<SpriteRenderer>("LS02_life").color.a);
		Assert.Equal(1f, Play.Get<SpriteRenderer>("LS03_ready").color.a);
		// Life3 shown and Life4 hidden match the starting count of three lives that the damage
		// test counts down from.
		Assert.Equal(1f, Play.Get<SpriteRenderer>("Life3").color.a);
		Assert.Equal(0f, Play.Get<SpriteRenderer>("Life4").color.a);
		Assert.False(Play.Field<bool>(Mc, "_permitPlay"));
		Play.Frames(110);
		Assert.True(Play.Get<SpriteRenderer>("LS04_break").color.a > 0.5f);
		Play.Frames(20);
		Assert.True(Play.Field<bool>(Mc, "_permitPlay"));
	}

	[Fact]
	public void Player_TurnsTurretToTap_Fires_RecoilsAndBouncesOffEdge()
	{
		StartMain();
		Transform turret = GameObject.Find("turret").transform;
		Transform body = GameObject.Find("body").transform;
		// Play turns these world coordinates into screen pixels. A turret angle of 0 degrees after
		// the tap means it faces the tap to its right, and the body has the same angle 10 frames
		// later.
		Play.Tap(3f, 0f);
		Play.Frames(2);
		Assert.Equal(1, Play.Get<BulletPs>("BulletPs").getBulletPsCount());
		Assert.Equal(0f, Mathf.DeltaAngle(0f, turret.rotation.eulerAngles.z), 3);
		Play.Frames(10);
		Assert.Equal(0f, Mathf.DeltaAngle(0f, body.rotation.eulerAngles.z), 3);
		// Firing to the right pushes the pilot left past x -0.1.
		Assert.True(Pl.getLocation().x < -0.1f);
		// minX starts at 0 and records the leftmost x over 12 taps of 10 frames each. Every tap is
		// 3 units right of the pilot, so each recoil pushes further left, and a minimum of exactly
		// -3.0 shows the left edge stops it there.
		float minX = 0f;
		for (int i = 0; i < 12; i++) {
			Play.Tap(Pl.getLocation().x + 3f, Pl.getLocation().y);
			for (int k = 0; k < 10; k++) {
				Play.Frames(1);
				minX = System.Math.Min(minX, Pl.getLocation().x);
			}
		}
		Assert.Equal(-3.0f, minX, 3);
	}

	[Fact]
	public void Meteors_HitThenBreakIntoTwo_WithParticlesSoundShakeAndScore()
	{
		StartMain();
		GameObject m = GameObject.Find("Meteor(Clone)");
		// The first hit only damages the meteor: the score becomes 10, MainNode is shaken off the
		// origin, and the second AudioSource records a hit01 one-shot.
		Shoot(m);
		Assert.Equal("score:00000010", Score);
		Assert.NotEqual(Vector3.zero, GameObject.Find("MainNode").transform.position);
		Assert.Equal("hit01", Play.Get<SoundController>("SoundController").GetComponents<AudioSource>()[1].oneShots[0].name);
		// Two bullets on its last life in one frame break it once.
		Play.Get<BulletPs>("BulletPs").addBullet(m.transform.position, 0f);
		// The meteor now breaks. Three meteors become four, one removed and two pieces added, and
		// the score moves from 10 to 120, so the break adds 110.
		Shoot(m);
		Assert.Equal(4, Ms.getMeteorsCount());
		Assert.Equal("score:00000120", Score);
		GameObject explode = GameObject.Find("Particles02explode(Clone)");
		Assert.NotNull(explode);
		Transform spark = explode.transform.GetChild(0);
		float scale = spark.localScale.x;
		Play.Frames(20);
		// The spark's scale is expected to shrink by 0.7 per 30 frames. After 20 frames that is 20
		// × 0.7 / 30 ≈ 0.467 below the value read at the break.
		Assert.Equal(scale - 20 * 0.7f / 30f, spark.localScale.x, 3);
		Assert.Contains(Play.Get<SoundController>("SoundController").GetComponents<AudioSource>()[0].oneShots, c => c.name == "explosion01");
		// Sixty frames after the break the shake is over and MainNode sits at the origin again.
		Play.Frames(40);
		Assert.Equal(Vector3.zero, GameObject.Find("MainNode").transform.position);
	}

	[Fact]
	public void StageClear_GivesBonuses_NextWave_ShortInvincibility()
	{
		StartMain();
		int lives = Pl.getLifeCount();
		ClearStage();
		// Clearing stage 1 gives one extra life, a wave of 5 meteors and a score of 1720. The
		// invincibility still holds 140 frames later, when play opens again, and is gone 160
		// frames after that.
		Assert.Equal("stage:02", Play.Get<Text>("LabelStage").text);
		Assert.Equal(lives + 1, Pl.getLifeCount());
		Assert.Equal(5, Ms.getMeteorsCount());
		Assert.True(Pl._invincible);
		Assert.Equal("score:00001720", Score);
		Play.Frames(140);
		Assert.True(Play.Field<bool>(Mc, "_permitPlay"));
		Assert.True(Pl._invincible);
		Play.Frames(160);
		Assert.False(Pl._invincible);
	}

	[Fact]
	public void Enemies_EachTypeShoots_PlayerBulletScoresNice()
	{
		// Each type gets its own fresh game. The public parameterless addEnemy method is reached
		// by reflection, and the enemy has up to 400 frames to fire at least one bullet.
		foreach (string type in new[] { "A", "B", "C", "D" }) {
			StartMain();
			Enemies ens = Play.Get<Enemies>("Enemies");
			typeof(Enemies).GetMethod("addEnemy" + type, new System.Type[0]).Invoke(ens, null);
			BulletEs bes = Play.Get<BulletEs>("BulletEs");
			for (int i = 0; i < 400 && bes.getBulletPsCount() == 0; i++) Play.Frames(1);
			Assert.True(bes.getBulletPsCount() > 0, type + " never shot");
		}
		// The scene left after the loop is the game started for type D, so EnemyD is the target.
		// Hitting it must add exactly 300, show the nice label and leave no enemy.
		int before = int.Parse(Score.Substring(6));
		Shoot(GameObject.Find("EnemyD(Clone)"));
		Assert.Equal(before + 300, int.Parse(Score.Substring(6)));
		Assert.True(Play.Get<SpriteRenderer>("LS05_nice").color.a > 0f);
		Assert.Equal(0, Play.Get<Enemies>("Enemies").getEnemyCount());
	}

	[Fact]
	public void CornerSensor_PilotStayingInACorner_SpawnsEnemyAThere()
	{
		StartMain();
		ClearStage();
		Enemies ens = Play.Get<Enemies>("Enemies");
		// Waits up to 400 frames for the enemy that follows a stage clear, then shoots it so the
		// field is empty before the corner check.
		for (int i = 0; i < 400 && ens.getEnemyCount() == 0; i++) Play.Frames(1);
		Shoot(GameObject.Find("EnemyA(Clone)"));
		Assert.Equal(0, ens.getEnemyCount());
		// The pilot is parked near the lower-left corner. No enemy may appear within 170 frames,
		// but one must by 185, spawned further out than the pilot at x below -3.2 and y below
		// -5.6.
		GameObject.Find("Player").transform.position = new Vector3(-2.9f, -5.3f, 0f);
		Play.Frames(170);
		Assert.Equal(0, ens.getEnemyCount());
		Play.Frames(15);
		Assert.Equal(1, ens.getEnemyCount());
		Vector3 spawned = GameObject.Find("EnemyA(Clone)").transform.position;
		Assert.True(spawned.x < -3.2f && spawned.y < -5.6f);
	}

	[Fact]
	public void Damage_CostsLivesWithKickbackAndBlink_GameOverThenResult()
	{
		StartMain();
		Transform pilot = GameObject.Find("Player").transform;
		for (int life = 3; life > 0; life--) {
			Vector3 at = pilot.position;
			// Each pass drops a meteor 0.3 units right of the pilot, and two frames later a life
			// is gone.
			GameObject.Find("Meteor(Clone)").transform.position = at + new Vector3(0.3f, 0f, 0f);
			Play.Frames(2);
			Assert.Equal(life - 1, Pl.getLifeCount());
			if (life == 1) break;
			// Until the last life, the pilot is knocked over 0.5 units left and its body blinks
			// from alpha 0. The lost life icon is hidden by 60 frames, and the body is solid again
			// 125 frames later.
			Assert.True(pilot.position.x < at.x - 0.5f);
			Assert.Equal(0f, Play.Get<SpriteRenderer>("body").color.a);
			Play.Frames(60);
			Assert.Equal(0f, Play.Get<SpriteRenderer>("Life" + life).color.a);
			Play.Frames(125);
			Assert.Equal(1f, Play.Get<SpriteRenderer>("body").color.a);
		}
		// On the last life the kickback and blink checks are skipped; instead the body renderer is
		// turned off.
		Assert.False(Play.Get<SpriteRenderer>("body").enabled);
		Play.Frames(125);
		Assert.Equal(1f, Play.Get<SpriteRenderer>("LS17_drawn").color.a);
		Play.Frames(60);
		Assert.Equal(0.66f, Play.Get<SpriteRenderer>("FrontFader").color.a, 3);
		// This first tap, made with the fader at 0.66, must not leave MainScene. Only the tap 120
		// frames later leads to ResultScene within 60 steps.
		Play.Tap(0f, 0f);
		Assert.Equal("MainScene", Engine.SceneName);
		Play.Frames(120);
		string score = Score.Substring(6);
		Play.Tap(0f, 0f);
		Play.Until("ResultScene", 60);
		Assert.Equal(score, Play.Get<Text>("LabelScore").text);
		// The result screen writes the stage with a space, "stage: 01", unlike the game's
		// "stage:01".
		Assert.Equal("stage: 01", Play.Get<Text>("LabelStage").text);
	}

	[Fact]
	public void Pearls_SmallMeteorDropsPearl_PilotFindsIt_ResultStoresIt()
	{
		StartMain();
		GameObject m = GameObject.Find("Meteor(Clone)");
		Shoot(m);
		// Two hits break the first meteor. The loop then shoots the first child whose size is 1.
		Shoot(m);
		Transform meteors = GameObject.Find("Meteors").transform;
		for (int i = 0; i < meteors.childCount; i++) {
			if (meteors.GetChild(i).GetComponent<Meteor>().getSize() == 1) {
				Shoot(meteors.GetChild(i).gameObject);
				break;
			}
		}
		Transform pearl = GameObject.Find("Pearl1").transform;
		// Pearl1 below x 10 shows it came into play, while Pearl2 left at x 20 shows only one
		// pearl dropped.
		Assert.True(pearl.position.x < 10f);
		Assert.Equal(20f, GameObject.Find("Pearl2").transform.position.x);
		int before = int.Parse(Score.Substring(6));
		// Moving the pilot onto the pearl collects it: 3000 points, the find label, and the pearl
		// object removed.
		GameObject.Find("Player").transform.position = pearl.position;
		Play.Frames(2);
		Assert.Equal(before + 3000, int.Parse(Score.Substring(6)));
		Assert.True(Play.Get<SpriteRenderer>("LS10_find").color.a > 0f);
		Assert.Null(GameObject.Find("Pearl1"));
		Engine.LoadScene("ResultScene");
		Play.Frames(1);
		// The found pearl is stored as the first of 16 flags between dashes.
		Assert.Equal("-1000000000000000-", PlayerPrefs.GetString("KEY_PEARLS", ""));
		Transform shown = GameObject.Find("Pearls").transform;
		Assert.True(shown.FindChild("Pearl1").gameObject.activeSelf);
		Assert.False(shown.FindChild("Pearl2").gameObject.activeSelf);
		SpriteRenderer body = shown.FindChild("Pearl1").FindChild("sheetMain02-01_5").GetComponent<SpriteRenderer>();
		Play.Frames(240);
		// After 240 frames the shown pearl's body has faded below alpha 0.9.
		Assert.True(body.color.a < 0.9f);
	}

	[Fact]
	public void DebugLines_AddDrawKeepsTheLine_DeleteRemovesThem()
	{
		Play.Start("MainScene");
		DebugDrawers dd = Play.Get<DebugDrawers>("DebugDrawers");
		dd.addDraw(new Vector2(1f, 2f), new Vector2(3f, 4f));
		// The one-point call is expected to start its line at the origin.
		dd.addDraw(new Vector2(-1f, -1f));
		Transform lines = dd.transform;
		Assert.Equal(2, lines.childCount);
		LineRenderer first = lines.GetChild(0).GetComponent<LineRenderer>();
		Assert.Equal(new Vector3(1f, 2f, 0f), first.GetPosition(0));
		Assert.Equal(new Vector3(3f, 4f, 0f), first.GetPosition(1));
		Assert.Equal(Vector3.zero, lines.GetChild(1).GetComponent<LineRenderer>().GetPosition(0));
		dd.deleteDebugDrawers();
		// The child count is read only after one frame has run.
		Play.Frames(1);
		Assert.Equal(0, lines.childCount);
	}
}
