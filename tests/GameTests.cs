/*
 * Builds the menu or the level with the example's builders and drives them frame by frame through
 * Host, checking flight, the ring chain, the chase camera, trail choice, scoring, crashes, wing
 * damage, rewarded ads and staged loading. Scene, PlayerPrefs, time scale, volume, the ad stub's
 * switches and the tilt are all static, so the constructor resets them before every test and
 * parallel runs are switched off.
 */
using System.Collections.Generic;
using System.Linq;
using Heyzap;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.CrossPlatformInput;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds its scene through the example's builders and runs it through the engine stand-in.
public class GameTests
{
	public GameTests()
	{
		Host.Clear();
		PlayerPrefs.DeleteAll();
		(Time.timeScale, AudioListener.volume, HZIncentivizedAd.fills, HZIncentivizedAd.watchedToEnd) = (1, 1, true, true);
		Input.acceleration = new Vector3(0, -0.6f, 0);
	}

	static void Frame() => Host.Frame(1 / 60f);
	/// <summary>
	/// Null while the end panel is hidden, so Assert.Null means the round is still on.
	/// </summary>
	static string Message(awakeinst m) => m.endPanel.activeSelf ? m.endPanel.GetComponentInChildren<Text>().text : null;

	static void Near(Vector3 expected, Vector3 actual)
	{
		Assert.Equal(expected.x, actual.x, 2);
		Assert.Equal(expected.y, actual.y, 2);
		Assert.Equal(expected.z, actual.z, 2);
	}

	[Fact]
	public void FlightByTiltMovesAlongForwardTurnsAndStopsWhilePaused()
	{
		var plane = Program.BuildLevel().plane.transform;
		Program.Run(1);
		// One second of level flight carries the plane 4 units along +z, from −150 to −146.
		Near(new Vector3(0, 20, -146), plane.position);
		Input.acceleration = new Vector3(0.5f, -0.6f, 0);
		Program.Run(1);
		// Tilting x by 0.5 for one second is expected to turn the heading 90°, after which the
		// same 4 units per second go along +x.
		Assert.Equal(90, plane.eulerAngles.y, 1);
		Input.acceleration = new Vector3(0, -0.6f, 0);
		var at = plane.position;
		Program.Run(1);
		Near(at + new Vector3(4, 0, 0), plane.position);
		Time.timeScale = 0;
		at = plane.position;
		Program.Run(1);
		// Time scale 0 makes deltaTime 0, and the plane must not move.
		Assert.Equal(at, plane.position);
	}

	[Fact]
	public void FlightByStickTurnsAndLevelsWhenRestoring()
	{
		PlayerPrefs.SetInt("Upravlene", 2);
		var level = Program.BuildLevel();
		CrossPlatformInputManager.SetAxis("Hor", 1);
		CrossPlatformInputManager.SetAxis("Vert", 0);
		Program.Run(1);
		// With the saved "Upravlene" value 2 set before building, full stick right for one second
		// gives a heading of 60°.
		Assert.Equal(60, level.plane.euler.y, 2);
		CrossPlatformInputManager.SetAxis("Hor", 0);
		CrossPlatformInputManager.SetAxis("Vert", 0.5f);
		level.manager.needtorestore = true;
		level.plane.euler = new Vector3(30, 0, 30);
		Program.Run(1);
		// With needtorestore set, pitch and roll of 30° ease to between 10 and 12 within a second
		// rather than snapping to 0.
		Assert.InRange(level.plane.euler.x, 10, 12);
		Assert.InRange(level.plane.euler.z, 10, 12);
	}

	[Fact]
	public void RingChainIsTheSameEachRunAndFacesBack()
	{
		var level = Program.BuildLevel();
		Frame();
		var rings = level.spawner.rings;
		var positions = rings.Select(r => r.transform.position).ToList();
		Assert.Equal(10, rings.Count);
		for (int i = 0; i < rings.Count; i++)
		{
			var ring = rings[i].transform;
			Assert.Equal("Ring" + i, ring.gameObject.name);
			Assert.True(ring.CompareTag("ring"));
			Assert.Equal(level.spawner.transform, ring.parent);
			// Each ring's forward points back at the ring before it, the first at the spawner.
			var back = (i == 0 ? level.spawner.transform : rings[i - 1].transform).position - ring.position;
			Near(back / back.magnitude, ring.forward);
		}

		Host.Clear();
		level = Program.BuildLevel();
		Frame();
		Assert.Equal(positions, level.spawner.rings.Select(r => r.transform.position));

		Host.Clear();
		level = Program.BuildLevel();
		level.water.transform.position = new Vector3(0, 9, 0);
		Frame();
		// Water raised to y 9 has its top at 9 + 50 = 59, and every ring must stay above it.
		Assert.All(level.spawner.rings, r => Assert.True(r.transform.position.y > 59));
	}

	[Fact]
	public void ChaseCameraStaysBehindAndBacksOffToMaxDistance()
	{
		var level = Program.BuildLevel();
		Program.Run(2);
		// The distance grows to about 12 after 2 s and reaches maxdistance 15 after 7 s; the plane
		// flies toward +z, so a positive z offset means the camera is behind.
		Assert.Equal(12, level.cam.distance, 1);
		Program.Run(5);
		Assert.Equal(15, level.cam.distance);
		var cam = level.cam.transform;
		var toPlane = level.plane.transform.position - cam.position;
		Assert.Equal(15, new Vector3(toPlane.x, 0, toPlane.z).magnitude, 2);
		Assert.True(toPlane.z > 0);
		Near(toPlane / toPlane.magnitude, cam.forward);
	}

	[Fact]
	public void TrailColourIsTheSelectedOne()
	{
		PlayerPrefs.SetInt("colorselect", 2);
		var trails = Program.BuildLevel().plane.GetComponent<Waper>().particles;
		Frame();
		Assert.Equal(new[] { false, false, true }, trails.Select(t => t.activeSelf));
	}

	[Fact]
	public void RingsPayAndTheLastOneWins()
	{
		var level = Program.BuildLevel();
		var m = level.manager;
		Frame();
		var rings = m.rings;
		Assert.Equal(new[] { rings[0] }, rings.Where(r => r.activeSelf));
		for (int i = 0; i < rings.Count; i++)
		{
			// Each ring is flown into from 3 units short along z, level, for 30 frames.
			level.plane.transform.position = rings[i].transform.position - new Vector3(0, 0, 3);
			(level.plane.transform.rotation, level.plane.euler) = (Quaternion.identity, Vector3.zero);
			Program.Run(0.5f);
			// 20 money per ring: after ring i the total is 20 × (i + 1), 200 after all ten.
			Assert.Equal(20 * (i + 1), m.money);
			Assert.Equal(m.money.ToString(), m.moneyText.text);
			Assert.Equal(i + 1 + " / 10", m.ringgui.GetComponentInChildren<Text>().text);
			Assert.False(rings[i].activeSelf);
			if (i < 9) Assert.True(rings[i + 1].activeSelf);
			// After ring 0 nitro is 50 and balloons 0; after ring 1 nitro is 0 and balloons 1.
			if (i < 2) Assert.Equal((50 * (1 - i), i), (m.nitro, m.numbaloons));
		}
		Assert.Equal("5", m.numbaloonstext.text);
		var sound = m.mus.GetComponent<AudioSource>();
		Assert.Equal((m.mus.sounds[3], 0.7f), (sound.played, sound.playedVolume));
		Assert.Equal("You Win", Message(m));
		Assert.False(m.controllers[2].activeSelf);
		Assert.Equal(200, PlayerPrefs.GetInt("money"));
	}

	[Fact]
	public void GroundAndWaterEndTheRound()
	{
		// Just above the ground's top at y 0, and at x 300 just above the water's top at y 1;
		// Host.Clear does not reset the time scale, hence the reset below.
		foreach (var (x, y, message) in new[] { (0f, 0.6f, "Try Again"), (300f, 1.6f, "You are drowned") })
		{
			Host.Clear();
			Time.timeScale = 1;
			var level = Program.BuildLevel();
			level.plane.transform.position = new Vector3(x, y, 0);
			Input.acceleration = new Vector3(0, 0.4f, 0);
			Program.Run(1);
			Assert.Equal(message, Message(level.manager));
			Assert.Equal(0, Time.timeScale);
		}
	}

	[Fact]
	public void WingsLoseHpBySpeedOnTheGroundAndBreak()
	{
		var level = Program.BuildLevel();
		var (m, plane) = (level.manager, level.plane);
		// Rolled 30 degrees, the left wing dips 1.25 below the body.
		Input.acceleration = new Vector3(-0.6f, -0.6f, 0);
		plane.euler = new Vector3(0, 0, 30);
		void Touch()
		{
			// At y 1 the left wing's centre is 1 − 1.25 = −0.25, so its 0.4-high box dips below
			// the ground's top at 0 while the body's bottom at 0.5 stays clear; the frame at y 10
			// ends the contact so the next touch enters anew.
			plane.transform.position = new Vector3(0, 1, -150);
			Frame();
			plane.transform.position = new Vector3(0, 10, -150);
			Frame();
		}
		m.onground = true;
		Touch();
		Assert.Equal(100, m.hpleftwing);
		m.onground = false;
		Touch();
		// One damaging touch takes 40, and the bar shows 60 / 100 = 0.6.
		Assert.Equal(60, m.hpleftwing, 2);
		Assert.Equal(100, m.hprightwing);
		Assert.Equal(0.6f, m.hpleftwingBar.fillAmount, 2);
		// The tip goes on the first damaging touch, the flap on the second, and the third ends the
		// round with "Broke wings".
		Assert.Equal(new[] { false, true }, plane.left.Select(p => p.activeSelf));
		Touch();
		Assert.Equal(new[] { false, false }, plane.left.Select(p => p.activeSelf));
		Assert.Null(Message(m));
		Touch();
		Assert.Equal("Broke wings", Message(m));
		Assert.Equal(0, Time.timeScale);
	}

	[Fact]
	public void RewardedAdPaysForAWholeViewAndKeepsAPausedGamePaused()
	{
		PlayerPrefs.SetInt("money", 100);
		var button = Program.BuildMenu();
		button.OnClick();
		Assert.True(button.loading);
		Program.Run(2);
		var menu = Object.FindObjectOfType<menuController>();
		// A full view adds 250: 100 saved becomes 350, both in the menu and in PlayerPrefs.
		Assert.Equal((350, 350), (menu.money, PlayerPrefs.GetInt("money")));
		Assert.False(button.loading);
		Assert.Null(Object.FindObjectOfType<GBNHZshowReward>());
		Assert.Equal((1, 1), (Time.timeScale, AudioListener.volume));

		Time.timeScale = 0;
		button.OnClick();
		Program.Run(2);
		// A paused game stays paused after the ad, and volume is back at 1; an ad closed early
		// then pays nothing.
		Assert.Equal((600, 0, 1), (menu.money, Time.timeScale, AudioListener.volume));

		HZIncentivizedAd.watchedToEnd = false;
		button.OnClick();
		Program.Run(2);
		Assert.Equal((600, 0, 1), (menu.money, Time.timeScale, AudioListener.volume));
	}

	[Fact]
	public void NoAdEndsTheLoadingWithoutPay()
	{
		HZIncentivizedAd.fills = false;
		var button = Program.BuildMenu();
		button.OnClick();
		Program.Run(3.4f);
		// With no fill, loading is still on at 3.4 s and has ended by 3.6 s, without pay.
		Assert.True(button.loading);
		Program.Run(0.2f);
		Assert.False(button.loading);
		Assert.Equal(0, Object.FindObjectOfType<menuController>().money);
	}

	[Fact]
	public void LoadingPlacesEveryPartOverFramesThenRestoresTheCamera()
	{
		var loader = Program.BuildLevel().loader;
		var cam = Object.FindObjectOfType<Camera>();
		var texts = new List<string>();
		for (int frame = 1; frame <= 12; frame++)
		{
			Frame();
			texts.Add(loader.txtLoading.text);
			if (frame == 1) Assert.Equal((0, 0), (cam.nearClipPlane, cam.farClipPlane));
			// After four frames, 100 of the first part's 250 children are placed.
			if (frame == 4) Assert.Equal(100, loader.genericBase.transform.GetChild(0).childCount);
		}
		Assert.Equal(new[] { "LOADING", "LOADING." }, texts.Distinct());
		foreach (Transform part in loader.genericBase.transform)
		{
			var info = part.GetComponent<ParentManager>().childsInfo;
			Assert.Equal(info.Length, part.childCount);
			for (int i = 0; i < info.Length; i++)
				Assert.Equal((info[i].position, info[i].rotation, info[i].scale), (part.GetChild(i).localPosition, part.GetChild(i).localRotation, part.GetChild(i).localScale));
		}
		Assert.True(loader.location.activeInHierarchy);
		// 378 is the number of children over the three parts.
		Assert.Equal(378f / 379, loader.loadingProgress.fillAmount, 5);
		Assert.False(loader.panelLoading.activeSelf || loader.gameObject.activeSelf);
		Assert.Equal((0.3f, 200), (cam.nearClipPlane, cam.farClipPlane));

		Host.Clear();
		loader = Program.BuildLevel().loader;
		new GameObject("NoParentManager").transform.SetParent(loader.genericBase.transform);
		// Debug.LogError writes to Console.Error, so the error stream is swapped for a writer and
		// put back before asserting.
		var (log, error) = (new System.IO.StringWriter(), System.Console.Error);
		System.Console.SetError(log);
		Frame();
		System.Console.SetError(error);
		Assert.Contains("ParentManager expected!", log.ToString());
	}
}
