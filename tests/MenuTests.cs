using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	// Clicks a button and waits until the screen it leads to is up
	void Go(string button, int state) {
		Click(button);
		To(state);
		Wait(0.5f);
	}

	/// <summary>
	/// Counts the shown items named list[0] to list[3], so the result is four at most.
	/// </summary>
	static int ShownCount(string list) { return Enumerable.Range(0, 4).Count(i => Shown(list + "[" + i + "]")); }
	/// <summary>
	/// Enumerable.Last throws when nothing has been played yet.
	/// </summary>
	static string LastSound() { return Get<AudioSource>("ASSounds").played.Last().name; }
	static AudioSource Music() { return Get<AudioSource>("ASMusic"); }

	// Job 2: Escape on the editor only presses Quit (the game goes on); Settings opens settings, its Back returns; Start opens the hub
	[Fact]
	public void MainMenuEscapePressesQuitSettingsOpensSettingsAndStartOpensTheGameHub() {
		ToMain();
		Wait(0.5f);
		Host.Key(KeyCode.Escape);
		// A pressed button shrinks, so a scale below 1 shows that Escape pressed Quit.
		Assert.True(Host.Find("buttonQuitRenderer").transform.localScale.x < 1);
		Assert.Equal("ui_button_pressed", LastSound());
		Wait(1);
		Assert.Equal(LoopHandler.MAIN_STATE, LoopHandler.loopMainState);
		Assert.False(Application.quitRequested);
		Go("buttonSettingsRenderer", LoopHandler.SETTINGS_STATE);
		Assert.True(Shown("settingsScreenTransitionScript"));
		Go("buttonBack01Renderer", LoopHandler.MAIN_STATE);
		Assert.True(Shown("buttonStartRenderer"));
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		Assert.True(Shown("gameHubScreenTransitionScript"));
		Assert.False(Shown("MainPanel"));
		NoErrors();
	}

	// Job 3 (and 17's silence): off marks show, music stops and starts again, sound off silences buttons; the choices outlive a restart
	[Fact]
	public void SettingsToggleMusicSoundAndTipsShowOffMarksAndAreKeptAfterARestart() {
		ToMain();
		Assert.True(Music().isPlaying);
		Go("buttonSettingsRenderer", LoopHandler.SETTINGS_STATE);
		Assert.False(Shown("buttonMusicOffRenderer") || Shown("buttonSoundOffRenderer") || Shown("buttonHowToOffRenderer"));
		Click("buttonMusicOnRenderer");
		Wait(1);
		Assert.True(Shown("buttonMusicOffRenderer"));
		Assert.False(Music().isPlaying);
		Click("buttonMusicOnRenderer");
		Wait(1);
		Assert.False(Shown("buttonMusicOffRenderer"));
		Assert.True(Music().isPlaying);
		Click("buttonMusicOnRenderer");
		// Sound is turned off before Back, so Back's press must add no sound to the count.
		Click("buttonSoundOnRenderer");
		Click("buttonHowToOnRenderer");
		int sounds = Get<AudioSource>("ASSounds").played.Count;
		Go("buttonBack01Renderer", LoopHandler.MAIN_STATE);
		Assert.Equal(sounds, Get<AudioSource>("ASSounds").played.Count);
		// Sent so the settings are saved as on a real quit before the restart reads them back.
		Engine.Send("OnApplicationQuit");
		ToMain();
		Assert.False(Music().isPlaying);
		Go("buttonSettingsRenderer", LoopHandler.SETTINGS_STATE);
		Assert.True(Shown("buttonMusicOffRenderer") && Shown("buttonSoundOffRenderer") && Shown("buttonHowToOffRenderer"));
		Assert.Empty(Get<AudioSource>("ASSounds").played);
		NoErrors();
	}

	// Job 4: Share adds 200 coins to the count shown; Shop opens the shop items, Race the player select; Back returns to the main menu
	[Fact]
	public void GameHubShareAddsTwoHundredCoinsShopOpensShopItemsRaceOpensPlayerSelectAndBackReturnsToMain() {
		ToMain();
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		Assert.Equal("0", Text("textCoinsAvailable01"));
		Click("buttonShareRenderer");
		Assert.Equal("200", Text("textCoinsAvailable01"));
		Go("buttonShop01Renderer", LoopHandler.SHOP_ITEMS_STATE);
		Assert.True(Shown("shopItemsScreenTransitionScript"));
		Go("buttonBack06Renderer", LoopHandler.GAME_HUB_STATE);
		Go("buttonRaceRenderer", LoopHandler.PLAYER_SELECT_STATE);
		Assert.True(Shown("playerSelectScreenTransitionScript"));
		Go("buttonBack03Renderer", LoopHandler.GAME_HUB_STATE);
		Go("buttonBack02Renderer", LoopHandler.MAIN_STATE);
		Assert.True(Shown("MainPanel"));
		Assert.False(Shown("gameHubScreenTransitionScript"));
		NoErrors();
	}

	// The share reward comes once a day (the code keeps the day of the month as "lastDay"), again on another day, and is saved at once
	[Fact]
	public void ShareRewardComesOnceADayAgainOnTheNextDayAndIsSavedAtOnce() {
		ToMain();
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		Click("buttonShareRenderer");
		// A second share on the same day adds nothing, so the count is still 200.
		Click("buttonShareRenderer");
		Assert.Equal("200", Text("textCoinsAvailable01"));
		// a day passes: the last share was yesterday
		PlayerPrefs.SetInt("lastDay", DateTime.Now.AddDays(-1).Day);
		Click("buttonShareRenderer");
		Assert.Equal("400", Text("textCoinsAvailable01"));
		// No quit message is sent this time, so the 400 shown after the restart proves the share
		// was saved at once.
		Start();
		ToMain();
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		Assert.Equal("400", Text("textCoinsAvailable01"));
		NoErrors();
	}

	// Job 5: the arrows switch Fox Rock / Sheena Ramone with their stat bars; Next goes to the world select with the racer's voice
	[Fact]
	public void PlayerSelectArrowsSwitchRacersWithNameAndStatBarsAndNextGoesToWorldSelectWithTheRacersVoice() {
		ToMain();
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		Go("buttonRaceRenderer", LoopHandler.PLAYER_SELECT_STATE);
		// Gives the name plus the number of shown Speed, Acc and Grip bars, for example "Fox Rock
		// 333".
		Func<string> racer = () => Text("textPlayerName") + " " + string.Join("", new[] { "Speed", "Acc", "Grip" }.Select(b => ShownCount("buttonPlayer" + b + "Renderer")));
		Assert.Equal("Fox Rock 333", racer());
		Click("buttonPlayerArrowRightRenderer");
		Assert.Equal("Sheena Ramone 234", racer());
		Click("buttonPlayerArrowRightRenderer");
		Assert.Equal("Fox Rock 333", racer());
		Click("buttonPlayerArrowLeftRenderer");
		Assert.Equal("Sheena Ramone 234", racer());
		Click("buttonPlayerArrowLeftRenderer");
		Assert.Equal("Fox Rock 333", racer());
		// This third left press leaves Sheena Ramone chosen, as the voice and selectedPlayer
		// checks show.
		Click("buttonPlayerArrowLeftRenderer");
		Go("buttonNext01Renderer", LoopHandler.WORLD_SELECT_STATE);
		Assert.Equal("player_select_sheena", LastSound());
		Assert.Equal(RacerHandler.SHEENA_PUNK, StageHandler.selectedPlayer);
		Assert.True(Shown("worldSelectScreenTransitionScript"));
		NoErrors();
	}

	// Job 6: the arrows cycle Beach / Mountain / City, each with its name and the stars won in its 9 tracks; Next opens the stage select
	[Fact]
	public void WorldSelectArrowsCycleTheCupsWithNameAndStarsWonAndNextOpensStageSelect() {
		ToMain();
		// stars won on two Beach tracks (each a won race)
		LoopHandler.stagesStatus[0] = 3;
		LoopHandler.stagesStatus[1] = 2;
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		Go("buttonRaceRenderer", LoopHandler.PLAYER_SELECT_STATE);
		Go("buttonNext01Renderer", LoopHandler.WORLD_SELECT_STATE);
		Assert.Equal("Beach Cup 5/27", Text("textWorldName") + " " + Text("textWorldStarCount"));
		Click("buttonWorldArrowRightRenderer");
		Assert.Equal("Mountain Cup 0/27", Text("textWorldName") + " " + Text("textWorldStarCount"));
		Click("buttonWorldArrowRightRenderer");
		// Only the name is checked for the City cup.
		Assert.Equal("City Cup", Text("textWorldName"));
		Click("buttonWorldArrowRightRenderer");
		Assert.Equal("Beach Cup 5/27", Text("textWorldName") + " " + Text("textWorldStarCount"));
		// Left from Beach wraps round to City.
		Click("buttonWorldArrowLeftRenderer");
		Assert.Equal("City Cup", Text("textWorldName"));
		Assert.Equal(StageHandler.CITY_CUP, StageHandler.raceCup);
		Go("buttonNext02Renderer", LoopHandler.STAGE_SELECT_STATE);
		Assert.True(Shown("stageSelectScreenTransitionScript"));
		NoErrors();
	}

	// Job 7 (and 15's stars and times read back at start): the stars of each track, a locked track refuses, a chosen one shows Next;
	// Next shows the loading screen with cup, track, length and best time, then the race starts
	[Fact]
	public void StageSelectShowsStarsRefusesLockedTracksAndNextLoadsTheChosenTrackIntoTheRace() {
		Start();
		// a saved win on track 1 (2 stars, 75.5 s, track 2 opened), as the results screen saves it
		PlayerPrefs.SetInt("stagesStatus-1", 2);
		PlayerPrefs.SetInt("stagesStatus-2", 0);
		PlayerPrefs.SetFloat("stagesTimes-1", 75.5f);
		PlayerPrefs.Save();
		ToMain();
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		Go("buttonRaceRenderer", LoopHandler.PLAYER_SELECT_STATE);
		Go("buttonNext01Renderer", LoopHandler.WORLD_SELECT_STATE);
		Go("buttonNext02Renderer", LoopHandler.STAGE_SELECT_STATE);
		// Two of track 1's three stars are lit (white); the third is greyed.
		Assert.Equal(new[] { Color.white, Color.white, new Color(0.3f, 0.3f, 0.3f) }, Enumerable.Range(0, 3).Select(i => Get<SpriteRenderer>("buttonStage01StarsRenderer[" + i + "]").color));
		Assert.False(Shown("buttonNext03Renderer"));
		Click("buttonStage03SelectRenderer");
		Assert.False(Shown("buttonNext03Renderer"));
		Assert.Equal(StageHandler.NONE, StageHandler.stageId);
		Click("buttonStage02SelectRenderer");
		Assert.True(Shown("buttonNext03Renderer"));
		Click("buttonStage01SelectRenderer");
		Assert.Equal(1, StageHandler.stageId);
		Click("buttonNext03Renderer");
		Until(() => Shown("eInGameLoadingTransform"), 5);
		// 75.5 s shows as 01:15:50, that is minutes, seconds and hundredths.
		Assert.Equal("Beach Cup|Track 01|Length: 2000m|Best Time: 01:15:50", string.Join("|", new[] { "CupName", "TrackName", "TrackLength", "TrackTime" }.Select(n => Text("textLoading" + n))));
		Until(() => LoopHandler.loopMainState == LoopHandler.PLAY_STATE, 10);
		NoErrors();
	}

	// Clear data (editor: at once) drops the settings, tips and best times, keeps coins, item levels, stage stars and the share day
	[Fact]
	public void ClearDataResetsSettingsAndBestTimesButKeepsCoinsLevelsStarsAndTheShareDay() {
		ToMain();
		// progress of many races and purchases, and a best time as the results screen saves it
		LoopHandler.availableCoins = 700;
		LoopHandler.coinsLevel = 3;
		LoopHandler.stagesStatus[0] = 3;
		PlayerPrefs.SetFloat("stagesTimes-1", 75.5f);
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		// The share adds 200, so 700 becomes the 900 checked after the restart.
		Click("buttonShareRenderer");
		Go("buttonBack02Renderer", LoopHandler.MAIN_STATE);
		Go("buttonSettingsRenderer", LoopHandler.SETTINGS_STATE);
		Click("buttonMusicOnRenderer");
		Click("buttonSoundOnRenderer");
		Click("buttonHowToOnRenderer");
		Wait(1);
		Click("buttonClearDataRenderer");
		Wait(1);
		Assert.False(Shown("buttonMusicOffRenderer") || Shown("buttonSoundOffRenderer") || Shown("buttonHowToOffRenderer"));
		Assert.True(Music().isPlaying);
		Assert.Equal("ui_clear_data", LastSound());
		Start();
		Assert.Equal(new[] { 900, 3, 3 }, new[] { "availableCoins", "coinsLevel", "stagesStatus-1" }.Select(k => PlayerPrefs.GetInt(k)));
		// Cleared keys are removed, not set to defaults.
		Assert.False(PlayerPrefs.HasKey("stagesTimes-1") || PlayerPrefs.HasKey("musicOn"));
		ToMain();
		Assert.True(Music().isPlaying);
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		// The share day survived, so this second share adds nothing and 900 stays.
		Click("buttonShareRenderer");
		Assert.Equal("900", Text("textCoinsAvailable01"));
		NoErrors();
	}

	// Job 16 and issue 3: a pad name makes the game see a gamepad; arrow keys and pad axes move the selector over the buttons, A and X press it
	[Fact]
	public void GamepadIsSeenByNameAndArrowKeysAndPadAxesMoveTheSelectorWhileAAndXPressTheSelectedButton() {
		ToMain();
		// The game needs a few seconds to notice a pad name, hence the waits before each check.
		Wait(3);
		Assert.False(LoopHandler.isGamepadConnected);
		Input.joystickNames = new[] { "Xbox Wireless Controller" };
		Wait(3);
		Assert.True(LoopHandler.isGamepadConnected);
		// From the default selection, down then right twice reaches Settings.
		Host.Key(KeyCode.DownArrow);
		Host.Key(KeyCode.RightArrow);
		Host.Key(KeyCode.RightArrow);
		Assert.Equal("buttonSettingsRenderer", Host.Find("selectorUITransform").transform.parent.name);
		Host.Button("HID-ButtonA");
		To(LoopHandler.SETTINGS_STATE);
		Wait(1);
		Assert.True(Shown("selectorUITransform"));
		Assert.Equal("buttonBack01Renderer", Host.Find("selectorUITransform").transform.parent.name);
		// The axis goes back to 0 after one frame so the selector moves a single step.
		Input.SetAxis("HID-Horizontal", 1);
		Engine.Frame();
		Input.SetAxis("HID-Horizontal", 0);
		Engine.Frame();
		Assert.Equal("buttonMusicOnRenderer", Host.Find("selectorUITransform").transform.parent.name);
		Host.Button("HID-ButtonX");
		Wait(0.5f);
		Assert.True(Shown("buttonMusicOffRenderer"));
		NoErrors();
	}

	// Job 17: menu music, a sound for each button, and the cup's own music in the race
	[Fact]
	public void MenuMusicPlaysButtonsSoundAndTheRacePlaysTheMusicOfItsCup() {
		ToMain();
		Assert.True(Music().isPlaying);
		Assert.Contains(Music().clip.name, new[] { "away_we_go_full_loop", "riding_along_full_loop", "run_the_course_60_loop" });
		AudioClip menuMusic = Music().clip;
		// the Mountain cup's first track opens after the Beach cup's
		LoopHandler.stagesStatus[9] = 0;
		Go("buttonStartRenderer", LoopHandler.GAME_HUB_STATE);
		Assert.Equal("ui_button_pressed", LastSound());
		Go("buttonRaceRenderer", LoopHandler.PLAYER_SELECT_STATE);
		Go("buttonNext01Renderer", LoopHandler.WORLD_SELECT_STATE);
		Click("buttonWorldArrowRightRenderer");
		Go("buttonNext02Renderer", LoopHandler.STAGE_SELECT_STATE);
		Click("buttonStage01SelectRenderer");
		Click("buttonNext03Renderer");
		Until(() => LoopHandler.loopMainState == LoopHandler.PLAY_STATE, 10);
		// Allows two seconds for the race music to replace the menu music.
		Wait(2);
		Assert.True(Music().isPlaying);
		Assert.NotSame(menuMusic, Music().clip);
		Assert.Equal("riding_along_full_loop", Music().clip.name);
		NoErrors();
	}
}
