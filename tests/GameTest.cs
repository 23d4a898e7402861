// Shared test base: each test starts the game through the host with its own PlayerPrefs file, one test at a time
// (the engine and the game keep statics), and begins behind the licence check by putting the game in MAIN_STATE itself.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	/// <summary>
	/// A fresh file per test instance keeps saved data from leaking between tests; Dispose deletes
	/// it.
	/// </summary>
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "rocketracer-test-" + Guid.NewGuid().ToString("N") + ".prefs");

	public void Dispose() {
		File.Delete(prefsPath);
	}

	// Starts (or restarts) the game and waits at the splash for the licence
	protected void Start(RuntimePlatform? platform = null) {
		Host.Start(prefsPath, platform);
		// Runs at most 600 frames; the assert then checks that the game is still held at the
		// splash.
		for (int i = 0; i < 600 && LoopHandler.loopSubState != LoopHandler.EXIT_STATE; i++) Engine.Frame();
		Assert.Equal(LoopHandler.SPLASH_STATE, LoopHandler.loopMainState);
	}

	// Behind the licence check: what the licensed SPLASH exit does (black layer on, logo cleared), then the main menu
	protected void ToMain(RuntimePlatform? platform = null) {
		Start(platform);
		LoopHandler loop = Get<LoopHandler>("LoopHandler");
		Color c = loop.bgFadeToBlackRenderer.color;
		c.a = 1;
		loop.bgFadeToBlackRenderer.color = c;
		loop.logoEffectScript.Clear();
		LoopHandler.loopMainState = LoopHandler.MAIN_STATE;
		LoopHandler.loopSubState = LoopHandler.ENTER_STATE;
		LoopHandler.loopPrevState = LoopHandler.SPLASH_STATE;
		To(LoopHandler.MAIN_STATE);
		Wait(1);
	}

	// Runs frames until the condition holds (at most the given game seconds)
	protected static void Until(Func<bool> condition, float seconds = 120) {
		// Time counts game seconds through Engine.frameTime, not wall time, so the default 120
		// means 120 simulated seconds.
		for (float t = 0; !condition(); t += Engine.frameTime) {
			Assert.True(t < seconds, "timed out in " + Host.Show());
			Engine.Frame();
		}
	}

	// The screen of that state is up (its ENTER work done)
	protected static bool In(int state) { return LoopHandler.loopMainState == state && LoopHandler.loopSubState == LoopHandler.UPDATE_STATE; }
	protected static void To(int state) { Until(() => In(state)); }

	// A click on a button once its screen has settled
	protected static void Click(string name) {
		Wait(0.5f);
		Host.Click(name);
	}

	protected static void Wait(float seconds) { Host.Wait(seconds); }
	protected static T Get<T>(string name) where T : Component { return Host.Find(name).GetComponent<T>(); }
	protected static string Text(string name) { return Get<TextMesh>(name).text; }
	protected static bool Shown(string name) { return Host.Find(name).activeInHierarchy; }
	protected static void NoErrors() { Assert.Empty(Engine.errors); }
}
