// The host's part of the engine: it builds in code the scenes and prefabs that the Unity project
// held, wires the inspector fields with plain values, and sets the collision matrix. Objects are
// created in the order in which each Start finds what it reads. Art and sound are blank.
using UnityEngine;
using UnityEngine.UI;

namespace GameHost
{
	public static class Scenes
	{
		public const int PlayerLayer = 8;
		public const int SensorLayer = 9;

		/// <summary>Resets the engine stand-in and registers every scene and prefab.</summary>
		public static void Setup(int seed, string prefsPath)
		{
			// Reset comes first because it clears the scene and prefab tables that the Register
			// calls below fill. It also opens the prefs file and seeds Random before any object
			// exists.
			Engine.Reset(seed, prefsPath);
			// Sensors and pearls only meet the pilot.
			Physics2D.IgnoreLayerCollision(SensorLayer, 0);
			Physics2D.IgnoreLayerCollision(SensorLayer, SensorLayer);
			RegisterPrefabs();
			// Each builder is only stored here. Engine.LoadScene runs it after destroying the
			// previous scene's root objects that are not kept, so every load builds fresh objects.
			Engine.RegisterScene("CreditScene", CreditScene);
			Engine.RegisterScene("TitleScene", TitleScene);
			Engine.RegisterScene("InfoScene", InfoScene);
			Engine.RegisterScene("MainScene", MainScene);
			Engine.RegisterScene("ResultScene", ResultScene);
		}

		// ---------- helpers

		static GameObject Obj(string name, float x = 0f, float y = 0f, GameObject parent = null)
		{
			GameObject go = new GameObject(name);
			// The parent is set before the position. Following Unity's world-space
			// Transform.position, the x and y given to Obj are scene coordinates even for a child,
			// not offsets from its parent.
			if (parent != null) go.transform.parent = parent.transform;
			go.transform.position = new Vector3(x, y, 0f);
			return go;
		}

		/// <summary>
		/// Alpha defaults to 1. Passing 0 creates the sprite fully transparent, as MainScene does
		/// for the message labels and the life icons.
		/// </summary>
		static SpriteRenderer Sprite(GameObject go, float w, float h, float alpha = 1f)
		{
			SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
			sr.sprite = new Sprite(w, h);
			sr.color = new Color(1f, 1f, 1f, alpha);
			return sr;
		}

		static Text Label(string name, float x, float y)
		{
			return Obj(name, x, y).AddComponent<Text>();
		}

		static AudioClip Clip(string name) { return new AudioClip(name); }

		static void Camera()
		{
			GameObject go = Obj("Main Camera");
			// Engine.MainCamera finds the camera by this tag, so a camera without it is not found.
			go.tag = "MainCamera";
			// A z of -10 keeps the camera in front of the built objects, which all sit at z 0.
			go.transform.position = new Vector3(0f, 0f, -10f);
			Camera cam = go.AddComponent<Camera>();
			// This is half the view height in world units. With the 1136-pixel-high screen that
			// gives 100 pixels per unit, so the 640-pixel width spans 6.4 units: x runs from -3.2
			// to 3.2 and y from -5.68 to 5.68.
			cam.orthographicSize = 5.68f;
		}

		static GameObject Fader()
		{
			GameObject go = Obj("FrontFader");
			// 6.4 by 11.36 is the whole view worked out at the camera, so the fader sprite covers
			// the full screen.
			Sprite(go, 6.4f, 11.36f);
			FrontFader ff = go.AddComponent<FrontFader>();
			ff._state = 0;
			ff._drnFadeIn = 0.5f;
			ff._drnFadeOut = 0.5f;
			return go;
		}

		// ---------- scenes

		static void CreditScene()
		{
			Camera();
			// These two objects call DontDestroyOnLoad in their Start, so later LoadScene calls
			// keep them. CreditScene is the only builder that creates them.
			Obj("AdfurikunUtility").AddComponent<AdfurikunUtility>();
			// The app ID is written at creation, before the first Step runs any Start.
			Obj("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>().config.androidAppID = "host-android-app";
			Obj("AdManager").AddComponent<AdManager>();
			GameObject ff = Fader();
			GameObject indicators = Obj("Indicators");
			Indicators ind = indicators.AddComponent<Indicators>();
			ind._radius = 0.4f;
			ind._speed = 6f;
			ind._delayInterval = 0.08f;
			ind._countOfIndicator = 5;
			CreditController2 cc = Obj("CreditController2").AddComponent<CreditController2>();
			cc._drnShowing = 2f;
			cc._frontFader = ff;
			cc._indicators = indicators;
		}

		static void TitleScene()
		{
			Camera();
			Obj("TimeManager").AddComponent<TimeManager>();
			Obj("LifeManager").AddComponent<LifeManager>();
			GameObject ff = Fader();
			GameObject sound = Obj("SoundTitleController");
			// The AudioSource goes on the same object as SoundTitleController rather than being
			// wired through a field.
			sound.AddComponent<AudioSource>();
			sound.AddComponent<SoundTitleController>()._effectSelected01 = Clip("selected01");
			GameObject start = Obj("ButtonStart", 0f, -1.5f);
			Button button = start.AddComponent<Button>();
			button.size = new Vector2(3f, 1f);
			Text time = Label("LabelTime", 0f, -2.5f);
			TitleController tc = Obj("TitleController").AddComponent<TitleController>();
			tc._go_ff = ff;
			tc._go_sc = sound;
			tc._go_startButton = start;
			tc._labelTime = time;
			// The listener can only be added once the TitleController instance exists, because the
			// button calls that instance's method.
			button.onClick.AddListener(tc.pressedStartButton);
			// At (2.6, 5.0), this 0.8-unit button sits near the top right corner of the 6.4 by
			// 11.36 view.
			GameObject info = Obj("ButtonSpInfo", 2.6f, 5.0f);
			Sprite(info, 0.8f, 0.8f);
			ButtonSpTransition bst = info.AddComponent<ButtonSpTransition>();
			bst._go_ff = ff;
			bst._delayFC = 10;
			bst._nextSceneName = "InfoScene";
			bst._sound = true;
			bst._soundEffect = Clip("selected01");
			GameObject bar = Obj("MyAdBar");
			Sprite(bar, 6.4f, 1f);
			bar.AddComponent<MyAdBar>();
			// The ad button is a child of the bar and sits at the bar's own position.
			GameObject ad = Obj("MyAdButton", 0f, 0f, bar);
			Sprite(ad, 6f, 0.9f);
			ad.AddComponent<MyAdButton>()._id_iosapp = "1000000000";
		}

		static void InfoScene()
		{
			Camera();
			GameObject ff = Fader();
			Obj("InfoController").AddComponent<InfoController>()._go_ff = ff;
			GameObject wheel = Obj("InfoKazaguruma", 0f, 1f);
			Sprite(wheel, 2f, 2f);
			wheel.AddComponent<InfoKazaguruma>();
		}

		static void MainScene()
		{
			Camera();
			Obj("DataManager").AddComponent<DataManager>();
			GameObject mainNode = Obj("MainNode");
			GameObject meteors = Obj("Meteors", 0f, 0f, mainNode);
			meteors.AddComponent<Meteors>()._maxSpawnSpeed = 0.02f;
			GameObject enemies = Obj("Enemies", 0f, 0f, mainNode);
			enemies.AddComponent<Enemies>();
			GameObject sound = Obj("SoundController");
			// Three AudioSource components go on the sound object before SoundController is added
			// to it.
			for (int i = 0; i < 3; i++) sound.AddComponent<AudioSource>();
			SoundController sc = sound.AddComponent<SoundController>();
			sc._effectExplosion01 = Clip("explosion01");
			sc._effectExplosion02 = Clip("explosion02");
			sc._effectHit01 = Clip("hit01");
			sc._effectEnemySpawn01 = Clip("enemySpawn01");
			sc._effectEnemyShoot01 = Clip("enemyShoot01");
			sc._effectEnemyHit01 = Clip("enemyHit01");
			sc._bgmMain01 = Clip("bgmMain01");
			sc._effectBonus01 = Clip("bonus01");
			sc._effectBonus02 = Clip("bonus02");
			sc._effectFire01 = Clip("fire01");
			sc._effectPlayerHit01 = Clip("playerHit01");
			sc._effectPlayerExp01 = Clip("playerExp01");
			GameObject bps = Obj("BulletPs", 0f, 0f, mainNode);
			BulletPs bulletPs = bps.AddComponent<BulletPs>();
			bulletPs._speed = 0.15f;
			bulletPs._lifeTime = 60;
			GameObject bes = Obj("BulletEs", 0f, 0f, mainNode);
			bes.AddComponent<BulletEs>();

			GameObject labels = Obj("MessageLabels");
			MessageLabels mls = labels.AddComponent<MessageLabels>();
			// Order matters here: the MessageLabels fields below are filled by index, so ls[i]
			// must match the name at position i.
			string[] names = { "LS01_you", "LS02_life", "LS03_ready", "LS04_break", "LS05_nice", "LS06_combo1st",
				"LS07_combo2nd", "LS08_combo3rd", "LS09_comboMax", "LS10_find", "LS11", "LS12", "LS13", "LS14",
				"LS15_stage", "LS16_lucky", "LS17_drawn", "LS18_over" };
			GameObject[] ls = new GameObject[names.Length];
			for (int i = 0; i < names.Length; i++) {
				// The first four labels stack downwards 0.8 apart, at y 1.5, 0.7, -0.1 and -0.9
				// for i from 0 to 3. Every later label shares y 2.5.
				ls[i] = Obj(names[i], 0f, i < 4 ? 1.5f - 0.8f * i : 2.5f, labels);
				Sprite(ls[i], 3f, 0.7f, 0f);
			}
			mls._go_LS01_you = ls[0];
			mls._go_LS02_life = ls[1];
			mls._go_LS03_ready = ls[2];
			mls._go_LS04_break = ls[3];
			mls._go_LS05_nice = ls[4];
			mls._go_LS06_combo1st = ls[5];
			mls._go_LS07_combo2nd = ls[6];
			mls._go_LS08_combo3rd = ls[7];
			mls._go_LS09_comboMax = ls[8];
			mls._go_LS10_find = ls[9];
			mls._go_LS11 = ls[10];
			mls._go_LS12 = ls[11];
			mls._go_LS13 = ls[12];
			mls._go_LS14 = ls[13];
			mls._go_LS15_stage = ls[14];
			mls._go_LS16_lucky = ls[15];
			mls._go_LS17_drawn = ls[16];
			mls._go_LS18_over = ls[17];

			GameObject player = Obj("Player", 0f, 0f, mainNode);
			player.tag = "Player";
			player.layer = PlayerLayer;
			// A radius of 0.3 matches the 0.6-unit body sprite.
			player.AddComponent<CircleCollider2D>().radius = 0.3f;
			GameObject body = Obj("body", 0f, 0f, player);
			Sprite(body, 0.6f, 0.6f);
			GameObject turret = Obj("turret", 0f, 0f, player);
			Sprite(turret, 0.6f, 0.2f);
			Player pl = player.AddComponent<Player>();
			pl._body = body;
			pl._turret = turret;
			pl._bulletPs = bps;
			pl._speedTurretRot = 20f;
			pl._speedFireReaction = 0.1f;
			pl._maxSpeed = 0.15f;
			pl._minSpeed = 0.005f;
			pl._magFriction = 0.001f;
			pl._coefficientDecVel = 0.98f;

			GameObject lifes = Obj("Lifes");
			Lifes lf = lifes.AddComponent<Lifes>();
			GameObject[] icons = new GameObject[4];
			for (int i = 0; i < 4; i++) {
				// x is -0.9, -0.3, 0.3 and 0.9 for i from 0 to 3, which makes a row centred on x 0
				// at y 0.7.
				icons[i] = Obj("Life" + (i + 1), -0.9f + 0.6f * i, 0.7f, lifes);
				Sprite(icons[i], 0.5f, 0.5f, 0f);
			}
			lf._go_l01 = icons[0];
			lf._go_l02 = icons[1];
			lf._go_l03 = icons[2];
			lf._go_l04 = icons[3];
			// Lifes and MessageLabels refer to each other, so these two links are set only after
			// both objects exist.
			lf._go_mls = labels;
			mls._go_ls = lifes;

			GameObject ff = Fader();
			GameObject holder = Obj("ScoreHolder");
			holder.AddComponent<ScoreHolder>();
			GameObject ld = Obj("LvDesigner");
			ld.AddComponent<LvDesigner>();
			GameObject stars = Obj("BackStars", 0f, 0f, mainNode);
			BackStars bss = stars.AddComponent<BackStars>();
			bss._intervalBlink = 3;
			bss._countOfStars = 20;
			Obj("ParticlesController", 0f, 0f, mainNode).AddComponent<ParticlesController>();
			for (int i = 0; i < 4; i++) {
				// i % 2 picks x and i < 2 picks y. That places Sensor1 at (1, 1), Sensor2 at (-1,
				// 1), Sensor3 at (1, -1) and Sensor4 at (-1, -1), one per quadrant.
				GameObject sensor = Obj("Sensor" + (i + 1), i % 2 == 0 ? 1f : -1f, i < 2 ? 1f : -1f);
				sensor.layer = SensorLayer;
				// With a half-size of 0.6, each box spans 0.4 to 1.6 from the origin on both axes.
				// The four sensors therefore leave an uncovered band 0.8 wide along each axis.
				sensor.AddComponent<BoxCollider2D>().size = new Vector2(1.2f, 1.2f);
				sensor.AddComponent<Sensor>();
			}
			for (int i = 1; i <= 16; i++) {
				// (20, 20) lies far outside the view, whose x stays within ±3.2 and y within
				// ±5.68, so the pearls start unseen.
				GameObject pearl = Obj("Pearl" + i, 20f, 20f);
				pearl.tag = "Pearl";
				// Sharing the sensor layer means a pearl never collides with a sensor or another
				// pearl.
				pearl.layer = SensorLayer;
				pearl.AddComponent<CircleCollider2D>().radius = 0.25f;
				Sprite(pearl, 0.4f, 0.4f);
			}
			Obj("DebugDrawers").AddComponent<DebugDrawers>();
			Text score = Label("LabelScore", -1.6f, 5.3f);
			Text stage = Label("LabelStage", 1.6f, 5.3f);

			MainController mc = Obj("MainController").AddComponent<MainController>();
			mc._go_ms = meteors;
			mc._go_ens = enemies;
			mc._go_sc = sound;
			mc._go_bps = bps;
			mc._go_bes = bes;
			mc._go_mls = labels;
			mc._go_pl = player;
			mc._go_ls = lifes;
			mc._go_ff = ff;
			mc._go_sh = holder;
			mc._go_ld = ld;
			mc._go_bss = stars;
			mc._comboLv_1st = 3;
			mc._comboLv_2nd = 5;
			mc._comboLv_3rd = 8;
			mc._comboLv_Max = 12;
			mc._scoreMeteorHit = 10;
			mc._scoreMeteorBreak1 = 50;
			mc._scoreMeteorBreak2 = 100;
			mc._scoreMeteorBreak3 = 200;
			mc._scoreMeteorBreak4 = 400;
			mc._scoreCombo1st = 500;
			mc._scoreCombo2nd = 1000;
			mc._scoreCombo3rd = 2000;
			mc._scoreComboMax = 5000;
			mc._scoreEnemyHit = 300;
			mc._scoreLucky = 100;
			mc._scoreStageBonus = 1000;
			mc._scoreFindBonus = 3000;
			mc._scoreLabel = score;
			mc._stageNumLabel = stage;
		}

		static void ResultScene()
		{
			Camera();
			// LoadScene has destroyed the earlier scene's root objects unless they were kept by
			// DontDestroyOnLoad, so this scene builds its own managers.
			Obj("DataManager").AddComponent<DataManager>();
			Obj("TimeManager").AddComponent<TimeManager>();
			Obj("LifeManager").AddComponent<LifeManager>();
			GameObject ff = Fader();

			GameObject tako = Obj("ImageTako", 0f, 2f);
			ImageTako it = tako.AddComponent<ImageTako>();
			// Each part is created at the tako's y of 2, so with world coordinates the parts sit
			// on top of their parent.
			it._body = Obj("body", 0f, 2f, tako);
			Sprite(it._body, 1.2f, 1.2f);
			it._turret = Obj("turret", 0f, 2f, tako);
			Sprite(it._turret, 1.2f, 0.4f);
			it._powerUp = Obj("powerUp", 0f, 2f, tako);
			Sprite(it._powerUp, 1.4f, 1.4f);

			GameObject pearls = Obj("Pearls", 0f, 0.3f);
			pearls.AddComponent<Pearls>();
			for (int i = 1; i <= 16; i++) {
				// x runs from -2.25 for Pearl1 to 2.25 for Pearl16 in steps of 0.3, a row 4.5
				// units wide centred on 0.
				GameObject pearl = Obj("Pearl" + i, -2.25f + 0.3f * (i - 1), 0.3f, pearls);
				pearl.AddComponent<Pearl>();
				// The two child sprites read the pearl's x after Obj has placed it, so both sit on
				// the pearl itself.
				Sprite(Obj("sheetMain02-01_5", pearl.transform.position.x, 0.3f, pearl), 0.25f, 0.25f);
				Sprite(Obj("sheetMain02-01_6", pearl.transform.position.x, 0.3f, pearl), 0.25f, 0.25f);
			}

			GameObject retry = Obj("ButtonSpRetry", 0f, -2.2f);
			Sprite(retry, 2f, 0.8f);
			ButtonSpWildCard bswc = retry.AddComponent<ButtonSpWildCard>();
			bswc._go_ff = ff;
			bswc._delayFC = 10;
			bswc._sound = true;
			bswc._soundEffect = Clip("selected01");
			GameObject info = Obj("ButtonSpInfo", 2.7f, 5.18f);
			Sprite(info, 0.8f, 0.8f);
			// Both buttons use ButtonSpWildCard. Only this one sets _transition and a scene name,
			// and only the retry button gets the sound fields.
			ButtonSpWildCard bsInfo = info.AddComponent<ButtonSpWildCard>();
			bsInfo._go_ff = ff;
			bsInfo._delayFC = 10;
			bsInfo._transition = true;
			bsInfo._nextSceneName = "InfoScene";

			GameObject power = Obj("ButtonPowerUp", -1.6f, -3.6f);
			ButtonPowerUp bpu = power.AddComponent<ButtonPowerUp>();
			// The image and the label are children of the button at its x, with the label 0.6
			// below the image.
			bpu._go_imageButtonSp = Obj("ButtonPowerUp_image", -1.6f, -3.6f, power);
			Sprite(bpu._go_imageButtonSp, 1.6f, 0.8f);
			bpu._go_LabelSp = Obj("ButtonPowerUp_label", -1.6f, -4.2f, power);
			Sprite(bpu._go_LabelSp, 1.6f, 0.3f);
			bpu._go_ImageTako = tako;

			GameObject reward = Obj("ButtonSpReward", 1.6f, -3.6f);
			ButtonSpAdReward bsar = reward.AddComponent<ButtonSpAdReward>();
			// The reward button receives its three images as Sprite values. The three children
			// created below get no components here.
			bsar._buttonBodyImage = new Sprite(1.6f, 0.8f);
			bsar._messageImage = new Sprite(1.6f, 0.3f);
			bsar._indicatorImage = new Sprite(0.2f, 0.2f);
			bsar._delayFC = 10;
			Obj("ButtonSpReward_body", 0f, 0f, reward);
			Obj("ButtonSpReward_message", 0f, 0f, reward);
			Obj("ButtonSpReward_indicator", 0f, 0f, reward);

			GameObject delete = Obj("DebugButton_Delete");
			Sprite(delete, 1f, 1f);
			delete.AddComponent<DebugButton_Delete>();

			ResultController rc;
			GameObject rcObject = Obj("ResultController");
			// The volume is set on this AudioSource before ResultController is added to the same
			// object.
			rcObject.AddComponent<AudioSource>().volume = 0.659f;
			rc = rcObject.AddComponent<ResultController>();
			rc._scoreLabel = Label("LabelScore", 0f, 4.2f);
			rc._stageLabel = Label("LabelStage", 0f, 3.7f);
			rc._score1Label = Label("LabelScore1", 0.8f, -0.6f);
			rc._score2Label = Label("LabelScore2", 0.8f, -1.0f);
			rc._score3Label = Label("LabelScore3", 0.8f, -1.4f);
			rc._date1Label = Label("LabelDate1", -1.2f, -0.6f);
			rc._date2Label = Label("LabelDate2", -1.2f, -1.0f);
			rc._date3Label = Label("LabelDate3", -1.2f, -1.4f);
			rc._labelTime = Label("LabelTime", 0f, -2.9f);
			rc._labelRemain = Label("LabelRemain", 1.4f, -2.2f);
			rc._go_pearls = pearls;
			rc._go_ff = ff;
			rc._go_bswc_retry = retry;
			rc._go_ImageTako = tako;
			rc._go_bsar = reward;
		}

		// ---------- prefabs for Resources.Load

		static void RegisterPrefabs()
		{
			// Each builder runs once, inside Engine.RegisterPrefab, which marks what it creates as
			// prefab. Those objects stay out of the scene list and their behaviours are never
			// tracked, so they get no Start or Update.
			Engine.RegisterPrefab("Meteor", () => {
				GameObject go = Obj("Meteor");
				go.tag = "Meteor";
				Sprite(go, 1f, 1f);
				go.AddComponent<CircleCollider2D>().radius = 0.5f;
				go.AddComponent<Meteor>();
				return go;
			});
			Engine.RegisterPrefab("EnemyA", () => Enemy<EnemyA>("EnemyA"));
			Engine.RegisterPrefab("EnemyB", () => {
				GameObject go = Enemy<EnemyB>("EnemyB");
				// Subtype fields are set after Enemy<T> has filled the fields shared by every
				// enemy.
				EnemyB b = go.GetComponent<EnemyB>();
				b._distSnipePlayer = 6f;
				b._distMinSnipePlayer = 1.5f;
				b._reloadTimeShootPlayerFps = 30;
				b._reloadMagazineTimeFps = 180;
				b._bulletCountMaxInMagazine = 3;
				// The magazine starts full: the remaining count equals the maximum of 3.
				b._bulletRemainCountInMagazine = 3;
				return go;
			});
			Engine.RegisterPrefab("EnemyC", () => {
				GameObject go = Enemy<EnemyC>("EnemyC");
				EnemyC c = go.GetComponent<EnemyC>();
				c._staminaAvoidFps = 120;
				c._reloadTimeShootMeteorFps = 60;
				c._aimDegShootMeteor = 10f;
				c._distFromMeteor = 6f;
				c._distMinShootMeteor = 1f;
				return go;
			});
			Engine.RegisterPrefab("EnemyD", () => {
				GameObject go = Enemy<EnemyD>("EnemyD");
				go.GetComponent<EnemyD>()._staminaAvoidFps = 120;
				return go;
			});
			// Bullet<T> tags each bullet with its prefab name, so the tags are BulletP and
			// BulletE.
			Engine.RegisterPrefab("BulletP", () => Bullet<BulletP>("BulletP"));
			Engine.RegisterPrefab("BulletE", () => Bullet<BulletE>("BulletE"));
			Engine.RegisterPrefab("Particle", () => {
				GameObject go = Obj("Particle");
				Sprite(go, 0.2f, 0.2f);
				go.AddComponent<Particle>();
				return go;
			});
			// The numbers are, in order, the count per emit, the emit time, the rate and the
			// particle life.
			Engine.RegisterPrefab("Particles", () => Emitter<Particles>("Particles", 3, 3f, 3f, 20f));
			Engine.RegisterPrefab("Particles02explode", () => Emitter<Particles02explode>("Particles02explode", 8, 2f, 2f, 30f));
			// Prefabs 03 to 05 reuse the Particles02explode component and differ only in those
			// four numbers.
			Engine.RegisterPrefab("Particles03smallExplode", () => Emitter<Particles02explode>("Particles03smallExplode", 5, 1f, 1f, 20f));
			Engine.RegisterPrefab("Particles04smallExplode", () => Emitter<Particles02explode>("Particles04smallExplode", 6, 1f, 1f, 20f));
			Engine.RegisterPrefab("Particles05smallExplode", () => Emitter<Particles02explode>("Particles05smallExplode", 12, 2f, 2f, 40f));
			Engine.RegisterPrefab("StarBack", () => {
				GameObject go = Obj("StarBack");
				Sprite(go, 0.05f, 0.05f);
				go.AddComponent<Animator>();
				go.AddComponent<StarBack>();
				return go;
			});
			Engine.RegisterPrefab("Indicator", () => {
				GameObject go = Obj("Indicator");
				Sprite(go, 0.15f, 0.15f);
				go.AddComponent<Indicator>();
				return go;
			});
			Engine.RegisterPrefab("DebugDrawer", () => {
				GameObject go = Obj("DebugDrawer");
				go.AddComponent<LineRenderer>();
				go.AddComponent<DebugDrawer>();
				return go;
			});
		}

		/// <summary>
		/// The constraint makes T derive from EnemyA, so EnemyB, EnemyC and EnemyD all carry the
		/// fields set here.
		/// </summary>
		static GameObject Enemy<T>(string name) where T : EnemyA, new()
		{
			GameObject go = Obj(name);
			go.tag = "Enemy";
			Sprite(go, 0.6f, 0.6f);
			go.AddComponent<CircleCollider2D>().radius = 0.3f;
			T e = go.AddComponent<T>();
			e._bulletLifeTimeFps = 90;
			e._bulletSpeed = 0.08f;
			e._distMinShootPlayer = 1.5f;
			e._aimDegShootPlayer = 10f;
			return go;
		}

		static GameObject Bullet<T>(string name) where T : Component, new()
		{
			GameObject go = Obj(name);
			go.tag = name;
			Sprite(go, 0.2f, 0.2f);
			go.AddComponent<CircleCollider2D>().radius = 0.1f;
			go.AddComponent<T>();
			return go;
		}

		static GameObject Emitter<T>(string name, int count, float emitTime, float rate, float life) where T : Particles, new()
		{
			GameObject go = Obj(name);
			T p = go.AddComponent<T>();
			p._particleCountPerOneEmit = count;
			p._emitTimeFps = emitTime;
			p._emitRate = rate;
			p._particleLifeTimeFps = life;
			// Only alpha changes between the two colours, so particles fade from opaque white to
			// transparent white.
			p._startColor = new Color(1f, 1f, 1f, 1f);
			p._endColor = new Color(1f, 1f, 1f, 0f);
			return go;
		}
	}
}
