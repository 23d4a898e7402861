using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
	// Job 1: the loader loads level 1, every script wakes, the splash logo plays to its end, then the game waits for the licence
	[Fact]
	public void StartLoadsLevelOnePlaysTheLogoAndWaitsAtTheSplash() {
		Host.Start(prefsPath);
		// The loader scene hands over to level 1.
		Assert.Equal(1, Application.loadedLevel);
		LoopHandler loop = Get<LoopHandler>("LoopHandler");
		Assert.Equal(LoopHandler.PLATFORM_EDITOR, LoopHandler.devicePlatform);
		Until(() => loop.logoEffectScript.state == LogoEffectHandler.DONE, 10);
		// Ten more seconds at the splash show that nothing moves on without the licence.
		Wait(10);
		Assert.Equal(LoopHandler.SPLASH_STATE, LoopHandler.loopMainState);
		Assert.Equal(LoopHandler.EXIT_STATE, LoopHandler.loopSubState);
		Assert.True(Shown("splashScreenTransform"));
		Assert.True(Get<AudioSource>("ASMusic").isPlaying);
		NoErrors();
	}
}
