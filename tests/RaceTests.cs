// Jobs 8-12: the race from stage select, items and weapons, how-to tips, pause, results.
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RaceTests : GameTest
{
	// From the main menu: hub, Fox Rock, Beach Cup, Track 01, into the race
	static void RaceTrackOne() {
		foreach (string b in new[] { "buttonStartRenderer", "buttonRaceRenderer", "buttonNext01Renderer", "buttonNext02Renderer", "buttonStage01SelectRenderer", "buttonNext03Renderer" })
			Click(b);
		Until(() => LoopHandler.loopMainState == LoopHandler.PLAY_STATE);
	}

	static void ToGo() { Until(() => StageHandler.raceCondition == StageHandler.RACE_START); }
	// a screen (results, pause) once its buttons take clicks
	static void Settled(int state) {
		To(state);
		Wait(1);
	}
	static Transform Player { get { return StageHandler.playerObjectTransform; } }
	// the generator's next free element of that type, put at a place of the test's choosing
	static ElementHandler Put(int type, Vector3 at) {
		// GetComponentsInChildren(true) also returns inactive children, so switched-off pool
		// elements are found. With none free, Array.Find gives null and InitElement throws.
		ElementHandler el = Array.Find(Host.Find("elementsGenerator").transform.GetComponentsInChildren<ElementHandler>(true), e => e.type == type && e.isFree);
		el.InitElement(at);
		return el;
	}
	/// <summary>
	/// "1850m" gives 1850. Any other text makes int.Parse throw.
	/// </summary>
	static int Meters(string hud) { return int.Parse(hud.TrimEnd('m')); }

	// Tips pause the race; tests not about them turn them off as Settings would
	void ToMainWithoutTips() {
		ToMain();
		LoopHandler.enableHowToPlay = LoopHandler.SET_TO_OFF;
	}

	[Fact]
	public void RaceCountsDownRacesSixOpponentsToTheFinishAndItsResultIsSavedAcrossARestart() {
		ToMainWithoutTips();
		RaceTrackOne();
		var countdown = new List<string>();
		Until(() => {
			string t = Text("textMsg01");
			// A text is recorded only when it changes, so a digit shown over many frames counts
			// once.
			if (Shown("textMsg01") && (countdown.Count == 0 || countdown[countdown.Count - 1] != t)) countdown.Add(t);
			return StageHandler.raceCondition == StageHandler.RACE_START;
		});
		// Only the last three entries are checked, since earlier messages may come first. With
		// fewer than three, GetRange throws.
		Assert.Equal(new[] { "3", "2", "1" }, countdown.GetRange(countdown.Count - 3, 3));
		Assert.Equal("2000m", Text("textRaceDistance"));
		// Six opponents plus the racer, and the racer starts last.
		Assert.Equal("7/7", Text("textRacePosition"));
		// Taken at RACE_START, so it matches the track time on the results screen.
		float start = Time.time;

		// the left arrow steers to the free outer lane (left is +x)
		Input.SetKey(KeyCode.LeftArrow, true);
		Wait(1);
		Input.SetKey(KeyCode.LeftArrow, false);
		// Precision 1 compares the values rounded to one decimal place.
		Assert.Equal(StageHandler.LANE_LEFT_POS.x, Player.position.x, 1);

		// the fastest half second cruising, then with the button held (obstacles may slow the racer for a while)
		Func<int> fastest = () => {
			int best = 0;
			for (int i = 0; i < 8; i++) {
				int m = Meters(Text("textRaceDistance"));
				Wait(0.5f);
				best = Math.Max(best, m - Meters(Text("textRaceDistance")));
			}
			return best;
		};
		Wait(1);
		int cruise = fastest();
		Input.SetMouseButton(0, true);
		int held = fastest();
		Input.SetMouseButton(0, false);
		// Integer math: a cruise of 20 needs held above 30.
		Assert.True(held > cruise * 3 / 2, "held " + held + " m, cruise " + cruise + " m per half second");

		// the right arrow steers back to the middle, where the coins lie
		Input.SetKey(KeyCode.RightArrow, true);
		Until(() => Player.position.x < StageHandler.LANE_MIDDLE_POS.x, 2);
		Input.SetKey(KeyCode.RightArrow, false);

		EnemyHandler[] opponents = Player.parent.GetComponentsInChildren<EnemyHandler>(false);
		Assert.Equal(6, opponents.Length);
		Assert.All(opponents, e => Assert.True(e.GetComponent<RacerHandler>().distTraveled > 200));
		Transform track = Host.Find("elementsGenerator").transform;
		// The racer drives toward -z, so a smaller z lies ahead of it.
		Assert.Contains(track.GetComponentsInChildren<ElementHandler>(false), e => e.transform.position.z < Player.position.z);
		Assert.Contains(track.GetComponentsInChildren<BonusHandler>(false), b => b.transform.position.z < Player.position.z);

		Until(() => StageHandler.raceCondition == StageHandler.RACE_FINISH);
		float time = Time.time - start;
		Assert.InRange(Meters(Text("textRaceDistance")), 0, 5);
		// Read from the HUD before the results screen replaces it.
		string pos = Text("textRacePosition").Split('/')[0], coins = Text("textCoinsCount");
		Settled(LoopHandler.GAMEOVER_STATE);
		Assert.Equal("Beach", Text("textStatCupName"));
		Assert.Equal("Track 01", Text("textStatTrackId"));
		Assert.Equal(pos + "th", Text("textStatPlayerPosition"));
		// Places 4 to 7 all take "th", which the suffix check above relies on.
		Assert.True(int.Parse(pos) > 3, "a cruising racer ends off the podium");
		string[] t = Text("textStatTrackTime").Split(':');
		// The time reads m:s:cs, e.g. "0:52:37" is 52.37 s, and it must match the measured time to
		// one decimal.
		Assert.Equal(time, int.Parse(t[0]) * 60 + int.Parse(t[1]) + int.Parse(t[2]) / 100f, 1);
		Assert.Equal("+" + coins + " Coins", Text("Text_Stat_Coins_Count"));
		// Off the podium no star is lit. A win lights them white.
		Assert.All(Get<LoopHandler>("LoopHandler").eStarsRewardRenderer, r => Assert.NotEqual(Color.white, r.color));
		Assert.False(Shown("buttonNextStageRenderer"));
		Assert.True(int.Parse(coins) > 0, "coins keep coming once the racer is back in the middle");
		// E.g. "+40 Coins" and a stars count of 15 gives 55 for the hub.
		int earned = int.Parse(coins) + int.Parse(Text("Text_Stat_Stars_Count").Split(' ')[0]);
		NoErrors();

		// restart: coins and best time come back; the next track stays locked
		ToMain();
		Click("buttonStartRenderer");
		To(LoopHandler.GAME_HUB_STATE);
		// This equals the race's earnings only if the test started with no coins.
		Assert.Equal("" + earned, Text("textCoinsAvailable01"));
		foreach (string b in new[] { "buttonRaceRenderer", "buttonNext01Renderer", "buttonNext02Renderer", "buttonStage02SelectRenderer" }) Click(b);
		Wait(0.5f);
		// Stage 02 selected shows no Next button, so it is still locked.
		Assert.False(Shown("buttonNext03Renderer"));
		Click("buttonStage01SelectRenderer");
		Click("buttonNext03Renderer");
		Until(() => Shown("textLoadingTrackTime"));
		// The best time comes back in the same m:s:cs form.
		Assert.Equal("Best Time: " + string.Join(":", t), Text("textLoadingTrackTime"));
		NoErrors();
	}

	// A win needs a 40-s perfect drive past six opponents: the test moves the racer 30 m before the line instead
	static void NearTheLine() {
		// The track runs from z 0 down to -maxTrackLength, e.g. 2000 puts the racer at z -1970.
		Player.position = new Vector3(Player.position.x, Player.position.y, 30 - StageHandler.maxTrackLength);
	}

	[Fact]
	public void AWinEarnsThreeStarsAndUnlocksTheNextStageShopRetryAndNextStageWorkAndASlowerRetryKeepsTheBestTime() {
		ToMainWithoutTips();
		RaceTrackOne();
		ToGo();
		NearTheLine();
		Until(() => StageHandler.raceCondition == StageHandler.RACE_FINISH);
		// One frame so the record text is drawn before it is checked.
		Engine.Frame();
		Assert.True(Shown("textNewTimeRecord"));
		Settled(LoopHandler.GAMEOVER_STATE);
		Assert.Equal("1st", Text("textStatPlayerPosition"));
		Assert.All(Get<LoopHandler>("LoopHandler").eStarsRewardRenderer, r => Assert.Equal(Color.white, r.color));
		Assert.True(Shown("textCoinsReward01") && Shown("textCoinsReward02") && Shown("textCoinsReward03"));
		Assert.True(Shown("buttonNextStageRenderer"));
		string best = Text("textStatTrackTime");

		Click("Button_Shop_02");
		To(LoopHandler.SHOP_ITEMS_STATE);
		Click("buttonBack06Renderer");
		Settled(LoopHandler.GAMEOVER_STATE);
		Assert.Equal("1st", Text("textStatPlayerPosition"));

		Click("buttonRetryRenderer");
		// A retry reenters play with no race condition and counts down again.
		Until(() => In(LoopHandler.PLAY_STATE) && StageHandler.raceCondition == StageHandler.NONE);
		Assert.Equal("2000m", Text("textRaceDistance"));
		Assert.Equal("7/7", Text("textRacePosition"));
		ToGo();
		// The extra 3 s makes the retry slower, so the first time must stay the best.
		Wait(3);
		NearTheLine();
		Until(() => StageHandler.raceCondition == StageHandler.RACE_FINISH);
		Engine.Frame();
		Assert.False(Shown("textNewTimeRecord"));
		Settled(LoopHandler.GAMEOVER_STATE);
		Assert.Equal("1st", Text("textStatPlayerPosition"));
		Assert.Equal(best, Text("textStatTrackTime"));
		// The coin rewards come only with the first win.
		Assert.False(Shown("textCoinsReward01"));

		Click("buttonNextStageRenderer");
		Until(() => Shown("textLoadingTrackName"));
		Assert.Equal("Track 02", Text("textLoadingTrackName"));
		Until(() => In(LoopHandler.PLAY_STATE) && StageHandler.raceCondition == StageHandler.NONE);
		// The next track has the same length.
		Assert.Equal(StageHandler.maxTrackLength + "m", Text("textRaceDistance"));
		ToGo();
		NoErrors();
	}

	[Fact]
	public void ABigFaceKnocksTheRacerOutOfTheRaceAndTheResultsMenuReturnsToTheMainMenu() {
		ToMainWithoutTips();
		RaceTrackOne();
		ToGo();
		Input.SetKey(KeyCode.LeftArrow, true);
		Wait(1);
		Input.SetKey(KeyCode.LeftArrow, false);
		// big faces come at random: the test puts the generator's next free one just ahead in the racer's outer lane
		Put(ElementHandler.TYPE_BIGFACE, Player.position + new Vector3(0, 0, -5));
		Settled(LoopHandler.GAMEOVER_STATE);
		Assert.Equal("Out of Race!", Text("textGameOver"));
		Assert.False(Shown("textStatPlayerPosition") || Shown("textStatTrackTime") || Shown("buttonNextStageRenderer"));
		Assert.True(Shown("Text_Stat_Coins_Count") && Shown("buttonRetryRenderer"));

		Click("buttonMenu02Renderer");
		To(LoopHandler.MAIN_STATE);
		Assert.Equal(StageHandler.NONE, StageHandler.stageState);
		Assert.True(Shown("buttonStartRenderer"));
		// Leaving the race drops the racer's transform.
		Assert.Null(StageHandler.playerObjectTransform);
		NoErrors();
	}

	[Fact]
	public void PauseButtonEscapeAndFocusLossPauseTheRaceResumeGoesOnAndMenuEndsIt() {
		ToMainWithoutTips();
		RaceTrackOne();
		Host.Key(KeyCode.Escape);
		Wait(0.5f);
		// Before Go, Escape is ignored.
		Assert.True(In(LoopHandler.PLAY_STATE) && !LoopHandler.gameInPause, "no pause before Go");
		ToGo();
		Wait(2);
		Transform player = Player;
		Click("buttonPauseRenderer");
		Settled(LoopHandler.PAUSE_STATE);
		Assert.True(Shown("textPause") && Shown("buttonResume01Renderer") && Shown("buttonMenu01Renderer"));
		float z = player.position.z;
		int left = StageHandler.playerDistTraveled;
		Wait(1);
		// Exact equality: the racer does not move at all while paused.
		Assert.Equal(z, player.position.z);

		Click("buttonResume01Renderer");
		Until(() => In(LoopHandler.PLAY_STATE) && !LoopHandler.gameInPause);
		Wait(1);
		// Resume keeps the same racer rather than reloading the stage.
		Assert.Same(player, Player);
		Assert.True(player.position.z < z);
		Assert.True(Meters(Text("textRaceDistance")) < left);

		Wait(0.5f);
		Host.Key(KeyCode.Escape);
		Settled(LoopHandler.PAUSE_STATE);
		Host.Key(KeyCode.Escape);
		Until(() => In(LoopHandler.PLAY_STATE) && !LoopHandler.gameInPause);
		Wait(0.5f);
		// Focus loss arrives as OnApplicationPause(true).
		Engine.Send("OnApplicationPause", true);
		Settled(LoopHandler.PAUSE_STATE);

		Click("buttonMenu01Renderer");
		To(LoopHandler.MAIN_STATE);
		Assert.Equal(StageHandler.NONE, StageHandler.stageState);
		Assert.True(Shown("buttonStartRenderer"));
		NoErrors();
	}

	[Fact]
	public void ABoxGivesAnItemNamedOnItsButtonWhichTheButtonOrRightClickUsesAndMissilesHitOpponents() {
		ToMainWithoutTips();
		RaceTrackOne();
		ToGo();
		Transform track = Host.Find("elementsGenerator").transform;
		EnemyHandler[] opponents = Player.parent.GetComponentsInChildren<EnemyHandler>(false);
		// Counts missiles taken from the pool, inactive ones included.
		Func<int> flying = () => Array.FindAll(Player.parent.GetComponentsInChildren<ShootHandler>(true), m => !m.isFree).Length;
		var effects = new Dictionary<string, Func<bool>> {
			{ "Magnet", () => PlayerHandler.magnetEnabled }, { "Invincibility", () => PlayerHandler.invincibilityEnabled },
			{ "Hyper Barrier", () => PlayerHandler.hyperBarrierEnabled }, { "High Jump", () => PlayerHandler.highJumpEnabled },
			{ "Time Slow", () => PlayerHandler.timeSlowEnabled } };
		bool hit = false, power = false;
		// At least two boxes, so both the button and the right-click paths run. The loop then goes
		// on until both a power item and a missile hit are seen.
		for (int n = 0; n < 2 || !hit || !power; n++) {
			Assert.True(n < 12, "no missile hit or no power item in twelve boxes");
			// boxes come every 150 m at random places: the test puts the generator's next free one just ahead in the racer's lane,
			// once a high jump has landed
			Until(() => !PlayerHandler.highJumpEnabled && Player.position.y < 3, 10);
			BonusHandler box = Array.Find(track.GetComponentsInChildren<BonusHandler>(true), b => b.bonusType == BonusHandler.TYPE_BOX && b.isFree);
			box.InitElement(Player.position + new Vector3(0, 0, -8), Vector3.zero);
			Until(() => Shown("buttonActionItemRenderer"), 2);
			string item = Text("textItemName");
			// a barrier or invincibility also stuns the opponents it touches: a missile is fired once they are over
			if (!effects.ContainsKey(item))
				Until(() => !PlayerHandler.hyperBarrierEnabled && !PlayerHandler.invincibilityEnabled && !Array.Exists(opponents, e => e.onMissle), 20);
			int missiles = flying();
			// Even rounds use the button, odd rounds the right mouse button.
			if (n % 2 == 0) Click("buttonActionItemRenderer");
			else {
				Input.SetMouseButton(1, true);
				// A frame after the press and after the release, so the input is seen down and
				// then up.
				Engine.Frame();
				Input.SetMouseButton(1, false);
				Engine.Frame();
			}
			Assert.False(Shown("buttonActionItemRenderer"));
			if (effects.ContainsKey(item)) {
				Assert.True(effects[item](), item);
				power = true;
				continue;
			}
			// Spelled as in the item names. Any missile kind matches.
			Assert.Contains("Missle", item);
			Assert.True(flying() > missiles, item);
			// Polls frame by frame for up to 2 s of game time.
			for (float t = 0; t < 2 && !hit; t += Engine.frameTime) {
				Engine.Frame();
				hit = Array.Exists(opponents, e => e.onMissle);
			}
		}
		NoErrors();
	}

	[Fact]
	public void TipsPauseTheRaceUntilResumedAShownTipStaysShownAfterARestartAndSettingsTurnThemBackOn() {
		ToMain();
		RaceTrackOne();
		Until(() => Shown("textHowTo"));
		Assert.Equal("Touch and hold to speed up!", Text("textHowTo"));
		// The HUD stays hidden while a tip is up.
		Assert.False(Shown("buttonPauseRenderer") || Shown("textRaceDistance"));
		float z = Player.position.z;
		Wait(1);
		// The race is frozen under a tip.
		Assert.Equal(z, Player.position.z);
		Click("buttonResume02Renderer");
		Until(() => !LoopHandler.gameInPause);
		Wait(0.5f);
		Assert.False(Shown("textHowTo"));
		Assert.True(Shown("buttonPauseRenderer") && Player.position.z < z);

		// restart: the next tip comes, not the one already shown
		ToMain();
		RaceTrackOne();
		Until(() => Shown("textHowTo"));
		// The tip count is kept across a restart.
		Assert.Equal("Tilt or use the arrow keys to steer!", Text("textHowTo"));

		// Settings: tips off, then on again, and the first tip comes back
		ToMain();
		Click("buttonSettingsRenderer");
		// The first click turns tips off and shows the Off button. The second turns them on and
		// starts again from the first tip.
		Click("buttonHowToOnRenderer");
		Wait(0.5f);
		Assert.True(Shown("buttonHowToOffRenderer"));
		Click("buttonHowToOnRenderer");
		Wait(0.5f);
		Assert.False(Shown("buttonHowToOffRenderer"));
		Click("buttonBack01Renderer");
		To(LoopHandler.MAIN_STATE);
		RaceTrackOne();
		Until(() => Shown("textHowTo"));
		Assert.Equal("Touch and hold to speed up!", Text("textHowTo"));
		NoErrors();
	}

	[Fact]
	public void AnOpponentThatHitsARampFromTheSideKeepsToItsLaneAlongsideAndChangesLaneAgainPastIt() {
		ToMainWithoutTips();
		RaceTrackOne();
		ToGo();
		Wait(2);
		// behind the racer the track is clear: the test takes an opponent there and puts elements of the generator's pools in its way
		Transform t = Player.parent.GetComponentsInChildren<EnemyHandler>(false)[0].transform;
		// +80 in z is 80 m behind the racer.
		t.position = new Vector3(0, t.position.y, Player.position.z + 80);
		Vector3 p = t.position;
		// rocks ahead and ahead-right turn it left, into the side of a row of ramps beside it
		Put(ElementHandler.TYPE_OBSTACLE_ROCK02, new Vector3(0, 2, p.z - 14));
		Put(ElementHandler.TYPE_OBSTACLE_ROCK02, new Vector3(2.5f, 2, p.z - 14));
		float rampsEnd = 0;
		// Four ramps 9 m apart at x -3.5, e.g. p.z -500 puts them at -503.5 to -530.5, and
		// rampsEnd is -535.
		for (int i = 0; i < 4; i++) rampsEnd = Put(ElementHandler.TYPE_RAMP, new Vector3(-3.5f, 2, p.z - 3.5f - 9 * i)).transform.position.z - 4.5f;
		Until(() => t.position.z < rampsEnd, 5);
		// Still in the lane alongside the ramps, to two decimals.
		Assert.Equal(-1.1f, t.position.x, 2);

		// past the ramps a rock ahead turns it again
		Put(ElementHandler.TYPE_OBSTACLE_ROCK02, new Vector3(t.position.x, 2, t.position.z - 14));
		// More than 0.5 off -1.1 means it changed lane.
		Until(() => Math.Abs(t.position.x + 1.1f) > 0.5f, 2);
		NoErrors();
	}
}
