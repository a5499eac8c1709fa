// Jobs 6-13 and 20: the main game, from the start message to game over.
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainJobTests
{
	static MainController Mc { get { return Play.Get<MainController>("MainController"); } }
	static Meteors Ms { get { return Play.Get<Meteors>("Meteors"); } }
	static Player Pl { get { return Play.Get<Player>("Player"); } }
	static string Score { get { return Play.Get<Text>("LabelScore").text; } }

	/// <summary>MainScene up to the moment play is permitted.</summary>
	static void StartMain()
	{
		Play.Start("MainScene");
		for (int i = 0; i < 400 && !Play.Field<bool>(Mc, "_permitPlay"); i++) Play.Frames(1);
		Assert.True(Play.Field<bool>(Mc, "_permitPlay"));
	}

	/// <summary>A player bullet fired into the meteor's centre.</summary>
	static void Shoot(GameObject target)
	{
		Play.Get<BulletPs>("BulletPs").addBullet(target.transform.position, 0f);
		Play.Frames(2);
	}

	/// <summary>Breaks every meteor of the stage, failing if it takes too long.</summary>
	static void ClearStage()
	{
		int stage = Mc.getStageLv();
		for (int i = 0; i < 60 && Mc.getStageLv() == stage; i++) Shoot(GameObject.Find("Meteor(Clone)"));
		Assert.Equal(stage + 1, Mc.getStageLv());
	}

	[Fact]
	public void MainStart_RunsStartMessage_SpawnsMeteors_PermitsPlay()
	{
		Play.Start("MainScene");
		Assert.Equal("score:00000000", Score);
		Assert.Equal("stage:01", Play.Get<Text>("LabelStage").text);
		Assert.Equal(20, GameObject.Find("BackStars").transform.childCount);
		Assert.Equal(1f, Play.Get<SpriteRenderer>("LS01_you").color.a);
		Play.Frames(160);
		Assert.Equal(3, Ms.getMeteorsCount());
		Assert.Equal(1f, Play.Get<SpriteRenderer>("LS02_life").color.a);
		Assert.Equal(1f, Play.Get<SpriteRenderer>("LS03_ready").color.a);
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
		Play.Tap(3f, 0f);
		Play.Frames(2);
		Assert.Equal(1, Play.Get<BulletPs>("BulletPs").getBulletPsCount());
		Assert.Equal(0f, Mathf.DeltaAngle(0f, turret.rotation.eulerAngles.z), 3);
		Play.Frames(10);
		Assert.Equal(0f, Mathf.DeltaAngle(0f, body.rotation.eulerAngles.z), 3);
		Assert.True(Pl.getLocation().x < -0.1f);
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
		Shoot(m);
		Assert.Equal("score:00000010", Score);
		Assert.NotEqual(Vector3.zero, GameObject.Find("MainNode").transform.position);
		Assert.Equal("hit01", Play.Get<SoundController>("SoundController").GetComponents<AudioSource>()[1].oneShots[0].name);
		Shoot(m);
		Assert.Equal(4, Ms.getMeteorsCount());
		Assert.Equal("score:00000120", Score);
		Assert.NotNull(GameObject.Find("Particles02explode(Clone)"));
		Assert.Contains(Play.Get<SoundController>("SoundController").GetComponents<AudioSource>()[0].oneShots, c => c.name == "explosion01");
		Play.Frames(60);
		Assert.Equal(Vector3.zero, GameObject.Find("MainNode").transform.position);
	}

	[Fact]
	public void StageClear_GivesBonuses_NextWave_ShortInvincibility()
	{
		StartMain();
		int lives = Pl.getLifeCount();
		ClearStage();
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
}
