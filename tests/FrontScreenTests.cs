// The front screens: boot, title, cooldown, long absence, info, delete, banners, own ad.
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test starts a scene through Play, steps whole frames, and checks scene objects, saved
/// values and the SDK's banner flags.
/// </summary>
public class FrontScreenTests
{
	[Fact]
	public void Boot_ShowsCreditsBannersAndVideo_ThenFadesToTitle()
	{
		Play.Start("CreditScene");
		// The first dot under Indicators must move within one frame of the boot scene.
		Transform dot = GameObject.Find("Indicators").transform.GetChild(0);
		Vector3 before = dot.position;
		Play.Frames(1);
		Assert.NotEqual(before.x, dot.position.x);
		AdfurikunUtility sdk = Play.Get<AdfurikunUtility>("AdfurikunUtility");
		// Both banner slots are shown on the first frame and hidden again on the next.
		Assert.True(sdk.bannerAd[0].visible && sdk.bannerAd[1].visible);
		Assert.True(sdk.bannerAd[0].shown && sdk.bannerAd[1].shown);
		Play.Frames(1);
		Assert.False(sdk.bannerAd[0].shown || sdk.bannerAd[1].shown);
		Assert.True(Play.Get<AdManager>("AdManager").isPreparedMovieReward());
		// The SDK may report a status before any screen has set a handler for it.
		Play.Get<AdManager>("AdManager").MovieRewardCallback(new System.Collections.ArrayList { (int)AdfurikunMovieRewardUtility.ADF_MovieStatus.PREPARE_SUCCESS });
		// After 100 more frames the scene is still CreditScene, but Indicators is no longer found,
		// so it is destroyed or inactive.
		Play.Frames(100);
		Assert.Equal("CreditScene", Engine.SceneName);
		Assert.False(GameObject.Find("Indicators") != null);
		Play.Until("TitleScene", 200);
		// AdManager is still found once the title has loaded, so it outlives the scene change.
		Assert.NotNull(GameObject.Find("AdManager"));
	}

	[Fact]
	public void TitleStart_UsesAPlay_StampsWatchedDate_ThenFadesToMain()
	{
		Play.Start("TitleScene");
		// The tap at world point (0, -1.5) starts play. The count falls to 2, a watched date is
		// stamped, and no hold date is stamped, since plays remain.
		Play.Tap(0f, -1.5f);
		Assert.Equal(2, PlayerPrefs.GetInt("KEY_PLAY_ENABLE_COUNT", -1));
		Assert.Contains("KEY_WATCHED_DATE", Play.Saved());
		Assert.DoesNotContain("KEY_HOLD_DATE", Play.Saved());
		Assert.Equal("selected01", Play.Get<AudioSource>("SoundTitleController").oneShots[0].name);
		Play.Frames(110);
		Assert.NotEqual(2, Play.Get<FrontFader>("FrontFader")._state);
		Play.Until("MainScene", 60);
	}

	[Fact]
	public void Cooldown_DisablesStart_CountsDown_ThenRefills()
	{
		// Zero plays and a hold stamped 298 seconds ago are saved at setup. Start is therefore
		// disabled, and the clock must read 00:01 or 00:02.
		Play.Start("CreditScene", () => {
			PlayerPrefs.SetInt("KEY_PLAY_ENABLE_COUNT", 0);
			PlayerPrefs.SetString("KEY_HOLD_DATE", Play.Stamp(DateTime.Now.AddSeconds(-298)));
		});
		Play.Until("TitleScene");
		Play.Frames(2);
		Button start = Play.Get<Button>("ButtonStart");
		Assert.False(start.interactable);
		Assert.Matches("^00:0[12]$", Play.Get<Text>("LabelTime").text);
		Play.Frames(180);
		Assert.True(Play.Get<AdfurikunUtility>("AdfurikunUtility").bannerAd[0].shown);
		Play.Frames(150);
		// Once the hold runs out, start is enabled again, the label becomes a single space, and
		// the count is back to 3.
		Assert.True(start.interactable);
		Assert.Equal(" ", Play.Get<Text>("LabelTime").text);
		Assert.Equal(3, PlayerPrefs.GetInt("KEY_PLAY_ENABLE_COUNT", -1));
	}

	[Fact]
	public void LongAbsence_RefillsPlaysOnResume_OnTitleAndResult()
	{
		Play.Start("TitleScene", () => PlayerPrefs.SetInt("KEY_PLAY_ENABLE_COUNT", 1));
		// The watched date, 67 minutes old, is written after the scene has started. The pause and
		// resume that follow are what make the scene refill the plays to 3.
		PlayerPrefs.SetString("KEY_WATCHED_DATE", Play.Stamp(DateTime.Now.AddMinutes(-67)));
		Engine.Pause(true);
		Engine.Pause(false);
		Assert.Equal(3, PlayerPrefs.GetInt("KEY_PLAY_ENABLE_COUNT", -1));

		Play.Start("ResultScene", () => PlayerPrefs.SetInt("KEY_PLAY_ENABLE_COUNT", 2));
		PlayerPrefs.SetString("KEY_WATCHED_DATE", Play.Stamp(DateTime.Now.AddMinutes(-67)));
		Engine.Pause(true);
		Engine.Pause(false);
		Assert.Equal(":03", Play.Get<Text>("LabelRemain").text);
	}

	[Fact]
	public void Info_FadesToInfoScene_PinwheelTurns_TapReturnsToTitle()
	{
		Play.Start("TitleScene");
		Play.Tap(2.6f, 5.0f);
		Play.Until("InfoScene", 100);
		Transform wheel = GameObject.Find("InfoKazaguruma").transform;
		Play.Frames(2);
		float angle = wheel.rotation.eulerAngles.z;
		Play.Frames(1);
		// Mathf.DeltaAngle(new, old) gives old minus new. A value of 1 therefore means the wheel's
		// angle drops by one degree each frame.
		Assert.Equal(1f, Mathf.DeltaAngle(wheel.rotation.eulerAngles.z, angle), 3);
		Play.Tap(0f, 0f);
		Play.Until("TitleScene", 100);
	}

	[Fact]
	public void DeleteButton_HeldFor300Frames_WipesSaveAndReloadsResult()
	{
		Play.Result(700, 1, () => PlayerPrefs.SetInt("KEY_PLAY_ENABLE_COUNT", 1));
		Assert.Equal("00000700", Play.Get<Text>("LabelScore1").text);
		// The delete button is held down. At 200 frames it is fully opaque, and by 300 the save is
		// wiped and ResultScene is reloaded.
		Play.Down(-2.7f, 5.18f);
		Play.Frames(200);
		Assert.Equal(1f, Play.Get<SpriteRenderer>("DebugButton_Delete").color.a);
		Play.Frames(100);
		Assert.Equal("ResultScene", Engine.SceneName);
		Play.Frames(2);
		Play.Up(-2.7f, 5.18f);
		Play.Frames(1);
		// After release, the reloaded scene shows a zero score and the refilled count. No saved
		// int of 700 remains.
		Assert.Equal("00000000", Play.Get<Text>("LabelScore1").text);
		Assert.Equal(":03", Play.Get<Text>("LabelRemain").text);
		Assert.DoesNotContain("i:700", Play.Saved());
	}

	[Fact]
	public void Banners_ResultShowsSlot1_LeavingHidesIt_MainHidesSlot0()
	{
		Play.Start("CreditScene");
		Play.Until("TitleScene");
		AdfurikunUtility sdk = Play.Get<AdfurikunUtility>("AdfurikunUtility");
		sdk.showBannerAd(0);
		Engine.LoadScene("ResultScene");
		Play.Frames(1);
		Assert.True(sdk.bannerAd[1].shown);
		Assert.False(sdk.bannerAd[0].shown);
		sdk.showBannerAd(0);
		Engine.LoadScene("MainScene");
		// Loading MainScene hides both slots at once, before any frame runs.
		Assert.False(sdk.bannerAd[0].shown || sdk.bannerAd[1].shown);
		sdk.showBannerAd(0);
		Play.Frames(179);
		// Slot 0, shown again, stays up through 179 frames and is hidden by frame 181.
		Assert.True(sdk.bannerAd[0].shown);
		Play.Frames(2);
		Assert.False(sdk.bannerAd[0].shown);
	}

	[Fact]
	public void OwnAd_BarSlidesUpIntoView_TapOpensTheAppPage()
	{
		Play.Start("TitleScene");
		Transform bar = GameObject.Find("MyAdBar").transform;
		// The bar waits at -7.68 for 178 frames, then within 40 more rises to just under -5.0.
		Assert.Equal(-7.68f, bar.position.y, 3);
		Play.Frames(178);
		Assert.Equal(-7.68f, bar.position.y, 3);
		Play.Frames(40);
		Assert.True(bar.position.y >= -5.18f && bar.position.y < -5.0f);
		Play.Tap(0f, bar.position.y);
		Assert.Equal("https://apps.apple.com/app/id1000000000", Application.openedURL);
	}
}
