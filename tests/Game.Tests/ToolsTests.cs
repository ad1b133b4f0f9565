/*
 * Tests many small components, each built on a fresh GameObject that is kept inactive while its
 * fields are set, so its Unity start-up callbacks see the finished setup; the Make and Child
 * helpers do this. Network tests start a LoopbackServer on a random port and set GAME_HOSTS to it,
 * clearing it in finally; culture, time scale, quality level and console output are restored the
 * same way. Each test then runs frames through PlayerLoop and checks the component's visible
 * effect.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class ToolsTests
{
	[Fact]
	public void TheCalendarConverterPlacesEachShowThroughTheGeocoder()
	{
		Play.Fresh();
		// Next(20000) gives 0 to 19999, so the port lies between 20000 and 39999.
		int port = 20000 + new System.Random().Next(20000);
		using (System.Net.HttpListener server = LoopbackServer.Start(port, Path.Combine(AppContext.BaseDirectory, "data")))
		{
			// Points every host at the loopback server serving the data folder; the finally block
			// clears it so later tests don't inherit it.
			Environment.SetEnvironmentVariable("GAME_HOSTS", "*=http://127.0.0.1:" + port);
			System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
			try
			{
				// On a device whose numbers take a decimal comma.
				System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("it-IT");
				GameObject go = new GameObject("Converter");
				// Kept inactive so Awake and OnEnable run only at SetActive(true), after import
				// and dates are set.
				go.SetActive(false);
				AirshowConverter converter = go.AddComponent<AirshowConverter>();
				// After the year tag, each show is three lines: date, event name, place. MAY 16-17
				// becomes month 5 and date 16-17, and SEP 12 in 2027 gives uid 2027SEP12.
				converter.import = new TextAsset("<year>2027</year>\nMAY 16-17\nAir Show\nRivolto\nSEP 12\nOpen Day\nAviano\nOCT 3\nFly-in\nAtlantis\n");
				converter.dates = ScriptableObject.CreateInstance<ScheduleDates>();
				go.SetActive(true);
				Assert.True(Play.Until(() => converter.dates.dates != null, 20f));

				// A place the geocoder does not know keeps its show, at no coordinates.
				ScheduleDates.Date[] dates = converter.dates.dates;
				Assert.Equal(3, dates.Length);
				Assert.Equal(0f, dates[2].Latitude);
				Assert.Equal(2027, dates[0].year);
				Assert.Equal(5, dates[0].month);
				Assert.Equal("16-17", dates[0].date);
				Assert.Equal("Air Show", dates[0].eventname);
				Assert.Equal(45.9787f, dates[0].Latitude, 3);
				Assert.Equal(12.5965f, dates[1].Longitude, 3);
				// The capture name comes from the geocoder's answer, not the import's one-word
				// place.
				Assert.Equal("Aviano PN Italy", dates[1].capturename);
				Assert.Equal("2027SEP12", dates[1].uid);
			}
			finally
			{
				Environment.SetEnvironmentVariable("GAME_HOSTS", null);
				System.Globalization.CultureInfo.CurrentCulture = culture;
			}
		}
	}
}

public class ShadowTests
{
	[Fact]
	public void TheShadowFollowsTheAircraftAndNarrowsInABank()
	{
		Level level = Play.Level("REFUEL");
		Transform shadow = level.Shadow.transform;
		Transform aircraft = level.ActiveAircraft.transform;
		// Tilting the device's x reading by -0.3 banks the aircraft; the value is put back to
		// level at the end.
		Input.acceleration = new Vector3(-0.3f, 0, -1);
		PlayerLoop.Run(2f);

		// The last argument is a tolerance: within 1 on x and z.
		Assert.Equal(aircraft.position.x, shadow.position.x, 1f);
		Assert.Equal(aircraft.position.z, shadow.position.z, 1f);
		// The aspect ratio is the absolute cosine of the bank: a 30 degree bank gives 0.87, which
		// passes the under-0.95 check that follows, while level wings give 1.
		Assert.Equal(Mathf.Abs(Mathf.Cos(aircraft.eulerAngles.z * Mathf.Deg2Rad)), shadow.GetComponent<Projector>().aspectRatio, 2);
		Assert.True(shadow.GetComponent<Projector>().aspectRatio < 0.95f);
		CharacterShadow hd = shadow.GetComponent<ShadowFollow>().BlobShadowHD.GetComponent<CharacterShadow>();
		Assert.Same(level.ActiveAircraft.gameObject, hd.target);
		Input.acceleration = new Vector3(0, 0, -1);
	}
}

public class SmallScriptsTests
{
	/// <summary>
	/// Deactivates the object, adds the component, runs setup and activates it again, so Awake,
	/// OnEnable and Start see the configured fields; the object always ends active.
	/// </summary>
	static T Make<T>(GameObject go, System.Action<T> setup) where T : MonoBehaviour
	{
		go.SetActive(false);
		T c = go.AddComponent<T>();
		setup(c);
		go.SetActive(true);
		return c;
	}

	[Fact]
	public void WithoutExternalStorageTheExpansionDownloadSaysSoAndHidesItsButton()
	{
		Play.Fresh();
		GameObject label = new GameObject("Label");
		label.AddComponent<UILabel>();
		GameObject button = new GameObject("Download");
		Make<OOBDownload>(new GameObject("OBB"), o => { o.Label = label.GetComponent<UILabel>(); o.BtnDownload = button; });
		// One frame lets the component's start-up code write the label.
		PlayerLoop.Frame();
		Assert.Equal("External storage is not available!", label.GetComponent<UILabel>().text);
		Assert.False(button.activeSelf);
	}

	[Fact]
	public void TheRemoteBannerDownloadsItsImageOnceAndIsDroppedOnANewVersion()
	{
		Play.Fresh();
		string folder = Path.Combine(Application.persistentDataPath, "served");
		Directory.CreateDirectory(folder);
		byte[] png = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Resources/Map/EmptyElevation.bytes"));
		File.WriteAllBytes(Path.Combine(folder, "banner"), png);
		int port = 20000 + new System.Random().Next(20000);
		// The stored version matches the build, so the saved banner setting is kept on this first
		// pass.
		PlayerPrefs.SetString("Version", DynamicBuildCode.VersionCode);
		// Two URLs separated by a semicolon, the second naming the banner image served from the
		// folder.
		PlayerPrefs.SetString("Remote_Banner", "http://127.0.0.1/game;http://127.0.0.1/banner");
		System.Func<UITexture> show = () =>
		{
			GameObject go = new GameObject("Banner");
			UITexture texture = go.AddComponent<UITexture>();
			Make<RemoteIntroAds>(go, r => r.UrlTarget = "http://127.0.0.1/default");
			Assert.True(Play.Until(() => texture.mainTexture != null, 15f));
			return texture;
		};
		Environment.SetEnvironmentVariable("GAME_HOSTS", "*=http://127.0.0.1:" + port);
		try
		{
			using (LoopbackServer.Start(port, folder))
				Assert.Equal(256, show().mainTexture.width);
		}
		finally
		{
			Environment.SetEnvironmentVariable("GAME_HOSTS", null);
		}
		// The download is stored under persistentDataPath as banner.png, byte for byte.
		Assert.Equal(png, File.ReadAllBytes(Application.persistentDataPath + "//banner.png"));
		// Read back from the saved copy with the server gone.
		Assert.Equal(256, show().mainTexture.width);

		// A stored version unlike the build's makes the next RemoteIntroAds clear Remote_Banner.
		PlayerPrefs.SetString("Version", "older");
		Make<RemoteIntroAds>(new GameObject("Banner"), r => r.UrlTarget = "http://127.0.0.1/default");
		Assert.Equal("", PlayerPrefs.GetString("Remote_Banner", ""));
	}

	[Fact]
	public void FadesSpinsAndRandomMusicDoWhatTheySay()
	{
		Play.Fresh();
		GameObject fading = new GameObject("Fade");
		fading.AddComponent<UIPanel>();
		Make<PanelSimpleFade>(fading, f => f.timeToFade = 2f);
		GameObject spinning = new GameObject("Spin");
		Make<SimpleRotation>(spinning, r => r.angle = new Vector3(0, 90, 0));
		PlayerLoop.Frame();
		// Time scale 0 pauses scaled time; it is restored in finally.
		Time.timeScale = 0;
		try
		{
			PlayerLoop.Run(1f);
			// Both run on real time, paused or not: half faded, and a quarter turn a second.
			Assert.Equal(0.5f, fading.GetComponent<UIPanel>().alpha, 1);
			// 90 degrees a second for 1 second is 90.
			Assert.Equal(90f, spinning.transform.eulerAngles.y, 0);
		}
		finally
		{
			Time.timeScale = 1;
		}

		GameObject music = new GameObject("Music");
		AudioSource source = music.AddComponent<AudioSource>();
		// Resource paths under Sounds; the clip's name is the last part of the path.
		RandomMusic random = Make<RandomMusic>(music, m => m.ClipResources = new[] { "Sounds/MenuIntro", "Sounds/MenuLoop" });
		random.Play();
		Assert.Contains(source.clip.name, new[] { "MenuIntro", "MenuLoop" });
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void CameraCopiesCaptureSpinAndLowQualityDoWhatTheySay()
	{
		Play.Fresh();
		Camera main = new GameObject("Main").AddComponent<Camera>();
		main.fieldOfView = 40;
		main.depth = 2;
		Camera synced = Make<CameraSync>(new GameObject("Synced"), c => { c.gameObject.AddComponent<Camera>(); c.refCamera = main; }).GetComponent<Camera>();

		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(5, 5, 5);
		GameObject holder = new GameObject("Holder");
		holder.transform.position = new Vector3(1, 2, 3);
		// Setting Target reparents it under the holder and moves it onto the holder's position,
		// 1,2,3.
		Make<CaptureGameObject>(holder, c => c.Target = target);
		Assert.Same(holder.transform, target.transform.parent);
		Assert.Equal(new Vector3(1, 2, 3), target.transform.position);

		GameObject spun = new GameObject("Spun");
		// 30 degrees a second around z; checked after the one-second run below.
		Make<RotateAR3>(spun, r => r.Speed = new Vector3(0, 0, 30));

		// An on-screen element follows the flag of the platform it runs on (here standalone).
		GameObject screen = new GameObject("Screen"), notOnAndroid = new GameObject("NotOnAndroid"), notOnDesktop = new GameObject("NotOnDesktop");
		notOnAndroid.transform.parent = notOnDesktop.transform.parent = screen.transform;
		Make<AnElement>(notOnAndroid, e => e.PlatformANDROID = false);
		Make<AnElement>(notOnDesktop, e => e.PlatformSTANDALONE = false);

		// Under the quality level asked for, an object goes, or takes the lower material.
		int quality = QualitySet.GlobalLevel;
		// The global level is lowered to 1 and put back in finally.
		QualitySet.GlobalLevel = 1;
		try
		{
			GameObject hidden = new GameObject("Hidden");
			Make<QualitySetDestroy>(hidden, q => q.disableMode = QualitySetDestroy.QualitySetDisableMode.ActiveFalse);
			Material lower = new Material();
			GameObject plain = new GameObject("Plain");
			plain.AddComponent<MeshRenderer>();
			Make<QualitySetDestroy>(plain, q => { q.disableMode = QualitySetDestroy.QualitySetDisableMode.Material; q.lowerMaterial = lower; });
			PlayerLoop.Run(1f);
			Assert.False(hidden.activeSelf);
			Assert.Same(lower, plain.GetComponent<Renderer>().material);
		}
		finally
		{
			QualitySet.GlobalLevel = quality;
		}
		Assert.Equal(40f, synced.fieldOfView);
		// Depth 3 is the main camera's 2 plus one, so the copy draws after it.
		Assert.Equal(3f, synced.depth);
		Assert.Equal(30f, spun.transform.localEulerAngles.z, 0);
		Assert.True(notOnAndroid.activeSelf);
		// On standalone, only the element barred from desktop is switched off.
		Assert.False(notOnDesktop.activeSelf);
	}

	[Fact]
	public void PoolsTimersAndLinkedObjectsDoWhatTheySay()
	{
		Play.Fresh();
		GameObject poolObject = new GameObject("Pool");
		// Built inactive so the pool starts up after its children exist: a is inactive and free, b
		// is active and counts as in use.
		poolObject.SetActive(false);
		GameObject a = new GameObject("a"), b = new GameObject("b");
		a.transform.parent = poolObject.transform;
		b.transform.parent = poolObject.transform;
		a.SetActive(false);
		GameObjectPool pool = poolObject.AddComponent<GameObjectPool>();
		poolObject.SetActive(true);
		Assert.Same(a, pool.PoolInstantiate(new Vector3(1, 2, 3), Quaternion.identity));
		Assert.Equal(new Vector3(1, 2, 3), a.transform.position);
		// Nothing free is left once a is taken, so the pool returns null.
		Assert.Null(pool.PoolInstantiate(Vector3.zero, Quaternion.identity));
		Assert.False(pool.PoolDestroy(new GameObject("stranger")));
		Assert.True(pool.PoolDestroy(b));
		Assert.Same(b, pool.PoolInstantiate(Vector3.zero, Quaternion.identity));

		bool told = false;
		GameObject doomed = new GameObject("doomed");
		TimeDestroyer timer = Make<TimeDestroyer>(doomed, t => t.Delay = 1f);
		// The callback is set after start-up but before the delay runs out.
		timer.Destroyed = () => told = true;
		PlayerLoop.Run(0.5f);
		// Unity's bool conversion: true while the object is alive, false once destroyed, here at
		// 1.5 seconds against a 1-second delay.
		Assert.True(doomed);
		PlayerLoop.Run(1f);
		Assert.False(doomed);
		Assert.True(told);

		GameObject related = new GameObject("related");
		GameObject owner = new GameObject("owner");
		Make<EnableAlso>(owner, e => e.RelatedGo = related);
		// EnableAlso mirrors its owner's active state onto the related object, off and then on
		// again.
		owner.SetActive(false);
		Assert.False(related.activeSelf);
		owner.SetActive(true);
		Assert.True(related.activeSelf);
	}

	[Fact]
	public void BackReturnsToTheMenuScene()
	{
		Play.Fresh();
		Program.RegisterScenes();
		new GameObject("Back").AddComponent<back>();
		// Half a second is enough for the menu scene to load and MenuMaster to exist.
		PlayerLoop.Run(0.5f);
		Assert.Equal(Master.SceneMenu, UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
		Assert.NotNull(MenuMaster.instance);
	}

	[Fact]
	public void CameraMatrixMoverAndPlayAsListDoWhatTheySay()
	{
		Play.Fresh();
		PlayBox.LoadPlayBoxes();
		// The camera's camera-to-world matrix is published to the shaders after each frame.
		GameObject camera = new GameObject("Camera");
		camera.transform.position = new Vector3(10, 20, 30);
		Make<CameraToWorld>(camera, c => c.gameObject.AddComponent<Camera>());
		// The Doppler test object crosses the world at 100 a second.
		GameObject mover = new GameObject("Mover");
		Make<Doppler>(mover, d => { });
		// The play-as list names each figure mission's pony choices.
		StringWriter log = new StringWriter();
		TextWriter console = Console.Out;
		// Console output is captured for the log checks and restored in finally.
		Console.SetOut(log);
		try
		{
			Make<PlayAsTest>(new GameObject("PlayAsTest"), t => { });
			PlayerLoop.Run(1f);
		}
		finally
		{
			Console.SetOut(console);
		}
		// Unity's camera-to-world matrix looks down negative z, so with no rotation local 0,0,1
		// lands one unit behind the camera at 10,20,30: 10,20,29.
		Assert.Equal(new Vector3(10, 20, 29), Shader.globalMatrices["_Camera2World"].MultiplyPoint3x4(Vector3.forward));
		// 100 a second for 1 second, to the nearest unit.
		Assert.Equal(100f, mover.transform.position.x, 0);
		Assert.Contains("RV_ROLL Play as:1;2;3;", log.ToString());
		Assert.Contains("RV_HALFROLL Play as:10;", log.ToString());
	}
}

public class EffectsTests
{
	static GameObject Child(Transform parent, string name)
	{
		// Inactive so components added afterwards are configured before their start-up; placed at
		// the parent's origin.
		GameObject child = new GameObject(name);
		child.SetActive(false);
		child.transform.parent = parent;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	[Fact]
	public void DustSprayAndEngineSoundFollowTheAircraft()
	{
		Level level = Play.Level("FS4");
		Aircraft aircraft = level.ActiveAircraft;

		// Dust: only a vertical aircraft with power near the ground raises it; with no ground hit
		// below, it sits 30 under the aircraft, large and faint.
		GameObject dust = Child(aircraft.transform, "Dust");
		ParticleSystem dustSystem = dust.AddComponent<ParticleSystem>();
		// A layer mask of 0 matches no layer, so the ground ray never hits.
		dust.AddComponent<VerticalDust>().layermask = 0;
		dust.SetActive(true);
		PlayerLoop.Run(0.2f);
		Assert.False(dustSystem.isPlaying);
		aircraft.Vertical = true;
		InputManager.ActiveInputManager.setPotenza(1);
		PlayerLoop.Frame();
		Assert.True(dustSystem.isPlaying);
		Assert.Equal(-30f, dust.transform.localPosition.y, 3);
		Assert.Equal(5f, dustSystem.startSize);
		Assert.Equal(0.1f, dustSystem.startColor.a, 3);

		// Spray: the ocean's trigger starts the trails, pinned on the water, the side ones only
		// above 10.
		GameObject[] trails = new GameObject[4];
		for (int i = 0; i < 4; i++)
			trails[i] = Child(aircraft.transform, "Trail" + i);
		foreach (GameObject t in trails) { t.AddComponent<ParticleEmitter>(); t.SetActive(true); }
		GameObject sprayHolder = Child(aircraft.transform, "Spray");
		AircraftBoatTrail spray = sprayHolder.AddComponent<AircraftBoatTrail>();
		// The four trail slots; 1 to 3 are the side ones.
		spray.BoatTrail = trails[0]; spray.BoatTrail1 = trails[1]; spray.BoatTrail2 = trails[2]; spray.BoatTrail3 = trails[3];
		sprayHolder.SetActive(true);
		PlayerLoop.Frame();
		Assert.False(trails[0].GetComponent<ParticleEmitter>().emit);
		Collider ocean = new GameObject("Ocean").AddComponent<BoxCollider>();
		// 5 is under 10, so side trail 1 stays off while trail 0 starts.
		aircraft.Velocita = 5;
		// Enter then stay, sent as physics would, with the ocean collider as argument.
		sprayHolder.SendMessage("OnTriggerEnter", ocean);
		sprayHolder.SendMessage("OnTriggerStay", ocean);
		Assert.True(trails[0].GetComponent<ParticleEmitter>().emit);
		Assert.False(trails[1].GetComponent<ParticleEmitter>().emit);
		Assert.Equal(0.2f, trails[0].transform.position.y, 3);

		// Engine sound: a bot closing on the camera sounds higher than one going away. (The clock
		// restarts with each test, so the listener's last jump is marked afresh.)
		DopplerSupport.Reset();
		Transform camera = Camera.main.transform;
		GameObject bot = new GameObject("Bot");
		bot.SetActive(false);
		AudioSource engine = bot.AddComponent<AudioSource>();
		bot.AddComponent<AircraftBotSound>().targets = new[] { new AircraftBotSound.Target { source = engine } };
		bot.transform.position = camera.position + camera.forward * 2000;
		bot.transform.rotation = Quaternion.LookRotation(-camera.forward);
		bot.SetActive(true);
		float closing = 0, leaving = 0;
		for (int i = 0; i < 60; i++)
		{
			// Closes at 300 a second for 60 frames, keeping the pitch of the last frame.
			bot.transform.position = Vector3.MoveTowards(bot.transform.position, camera.position, 300 * PlayerLoop.FrameTime);
			PlayerLoop.Frame();
			closing = engine.pitch;
		}
		bot.transform.rotation = Quaternion.LookRotation(camera.forward);
		for (int i = 0; i < 60; i++)
		{
			bot.transform.position += camera.forward * 300 * PlayerLoop.FrameTime;
			PlayerLoop.Frame();
			leaving = engine.pitch;
		}
		// 0.85 splits the two: approaching raises the pitch, receding lowers it.
		Assert.True(closing > 0.85f);
		Assert.True(leaving < 0.85f);
	}

	[Fact]
	public void TheMenuMapPutsTheShowsPinOnItsPlaceAndNamesIt()
	{
		Play.Fresh();
		GameObject map = new GameObject("Map");
		map.SetActive(false);
		MenuMapManager manager = map.AddComponent<MenuMapManager>();
		manager.texture = new GameObject("Texture").AddComponent<UIWidget>();
		manager.pin = new GameObject("Pin").AddComponent<UIWidget>();
		GameObject title = new GameObject("Title");
		title.AddComponent<UILabel>();
		manager.airportTitle = title.AddComponent<UILabelWriter>();
		manager.pinMargin = 20;
		map.SetActive(true);
		ScheduleDates.Date show = new ScheduleDates.Date { month_string = "JUNE", date = "2", eventname = "Air show", locationname = "Rivolto", Latitude = 0, Longitude = 90 };

		manager.initFromSchedule(show, false);
		PlayerLoop.Run(2f);
		// 90 degrees east is three quarters across; the map pans no further than 30 % of its size.
		Assert.Equal(new Vector3(-360, 0, 0), manager.texture.transform.localPosition);
		// Longitude 90 is 270 of 360 degrees from -180, so 0.75 of a 1200 map is 900; less the 360
		// pan that gives 540, and y is the 20 margin.
		Assert.Equal(new Vector3(0.75f * 1200 - 360, 20, 0), manager.pin.transform.localPosition);
		// Month and date, then event name and place, one to a line.
		Assert.Equal("JUNE 2\nAir show\nRivolto", title.GetComponent<UILabel>().text);
	}
}
