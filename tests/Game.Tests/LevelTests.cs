/*
 * Plays levels from their start through inherited helpers and checks what the player would see and
 * what is saved. Each test loads a level and gives input through Host (stick, swipes), Input
 * (axes, presses) or Send (button messages). It advances simulated time with Engine.Run or single
 * Engine.Frame calls, then reads scene objects, HUD labels, shown popups, Time's scale and the
 * saved level keys. Within a test the steps build on each other, so each assertion depends on the
 * state the earlier runs left.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A level played from the start: J6 start, J7 move and look, J8 weapons, J13 win, J14 fail, J15 pause, J16 next level,
// J19 time, J23 labels and popups.
public class LevelTests : World {
	/// <summary>
	/// Resolved by name on every use, so it finds the player of whatever scene is loaded at that
	/// moment.
	/// </summary>
	GameObject Player { get { return GameObject.Find("Player"); } }
	static LevelParams Level(int number) { return new LevelParams(PrefsKeys.LevelType.FirstChapter, number); }

	/// <summary>The elapsed time the HUD's timer shows, in seconds.</summary>
	static float ShownTime() {
		// Each of the six labels holds one digit. For example 0,1,2,3,4,5 gives 1*60 + 23 + 45/100
		// = 83.45 seconds, because the last pair is divided by 100.
		string[] digits = System.Array.ConvertAll(new[] { "Minutes1", "Minutes2", "Seconds1", "Seconds2", "Milliseconds1", "Milliseconds2" }, d => Find<UILabel>(d).text);
		return int.Parse(digits[0] + digits[1]) * 60 + int.Parse(digits[2] + digits[3]) + int.Parse(digits[4] + digits[5]) / 100f;
	}

	[Fact]
	public void TheLevelStartsWithItsIntroThenItsObjectiveHudAndRunningTimerAndCountsThePlay() {
		PlayLevel(2, true, 0.6f);
		// The intro is still playing here, so the shoot button and joystick stay off until it
		// ends.
		Assert.True(Find<Animation>("IntroController").IsPlaying("intro"));
		Assert.False(Scenes.Shown(Find<Transform>("ShootButton")));
		Assert.False(Find<EasyJoystick>("Joystick").enabled);
		Engine.Run(1f);
		Assert.Null(IntroController.Instance);
		Assert.Equal("Kill 2 enemies", Find<UILabel>("CenterLabel").text);
		Assert.Equal("0/2", Find<UILabel>("KillObjectiveLabel").text);
		Assert.True(Scenes.Shown(Find<Transform>("ShootButton")));
		Assert.True(Scenes.Shown(Find<Transform>("EnemyRadarPanel")));
		Assert.True(Find<EasyJoystick>("Joystick").enabled);
		Assert.False(Scenes.Shown(Find<Transform>("LoadingPanel")));
		// One start counts one play in the saved keys.
		Assert.Equal(1, PrefsKeys.getLevelKeyInt(Level(2), PrefsKeys.LevelKey.TotalPlayedCnt, 0));
		RealTime();
		float shown = ShownTime();
		Engine.Run(2f);
		// Compared to one decimal place, so small rounding between the two readings does not fail
		// the check.
		Assert.Equal(shown + 2f, ShownTime(), 1);
	}

	[Fact]
	public void TheJoystickAndKeysMoveAndJumpThePlayerAndSwipesTurnTheCameraThatFollows() {
		PlayLevel(1);
		Vector3 start = Player.transform.position;
		// A 2x1x2 box whose top sits 1 unit below the player's start gives it ground to land and
		// walk on.
		LevelScene.Box("Mat", start + new Vector3(0f, -1.5f, 0f), new Vector3(2f, 1f, 2f));
		Host.Swipe(new Vector2(0f, -150f));
		float pitch = GameObject.Find("CameraPivot").transform.eulerAngles.x;
		// A downward swipe of 150 tilts the camera pivot's pitch to between 5 and 31 degrees.
		Assert.InRange(pitch, 5f, 31f);
		Host.Joystick(new Vector2(0f, 1f));
		Engine.Run(0.1f);
		Assert.InRange(Player.GetComponent<Rigidbody>().velocity.magnitude, 0.5f, 4f);
		RealTime();
		Engine.Run(1f);
		Assert.True(MoveState.Instance.IsGrounded);
		// After a second with no swipe, the pitch has fallen below half, so the camera eases back
		// on its own.
		Assert.True(GameObject.Find("CameraPivot").transform.eulerAngles.x < pitch / 2f);
		start = Player.transform.position;
		Host.Joystick(new Vector2(0.5f, 1f));
		Engine.Run(0.3f);
		Host.Joystick(Vector2.zero);
		Assert.True(Player.transform.position.z > start.z + 0.5f);
		// The diagonal stick (0.5, 1) both advances the player and turns its heading by 10 to 90
		// degrees.
		Assert.InRange(Player.transform.eulerAngles.y, 10f, 90f);

		Vector3 moved = Player.transform.position;
		// The keyboard axes take the stick's place; each is reset to 0 so it does not act on later
		// steps.
		Input.SetAxis("VerticalMain", 1f);
		Engine.Run(1f);
		Input.SetAxis("VerticalMain", 0f);
		Assert.True(Player.transform.position.z > moved.z + 0.05f);
		float heading = Player.transform.eulerAngles.y;
		Input.SetAxis("HorizontalMain", 1f);
		Engine.Run(1f);
		Input.SetAxis("HorizontalMain", 0f);
		Assert.NotEqual(heading, Player.transform.eulerAngles.y);
		Engine.Run(0.5f);
		Input.Press("Jump");
		Engine.Run(0.2f);
		Assert.True(Player.transform.position.y > start.y + 0.2f);
		// Three seconds is enough to come down: the player ends within 0.1 of the height it had on
		// the mat.
		Engine.Run(3f);
		Assert.InRange(Player.transform.position.y, start.y - 0.1f, start.y + 0.1f);
		// With double jump off, a jump from the ground still lifts the player, so the flag leaves
		// the first jump alone.
		Object.FindObjectOfType<KeyboardInputReceiver>().doubleJumpEnabled = false;
		Input.Press("Jump");
		Engine.Run(0.2f);
		Assert.True(Player.transform.position.y > start.y + 0.2f);

		float yaw = GameObject.Find("CameraPivot").transform.eulerAngles.y;
		Host.Swipe(new Vector2(200f, 0f));
		Assert.NotEqual(yaw, GameObject.Find("CameraPivot").transform.eulerAngles.y);
		// After the turn, FollowPoint stays within a unit of the player.
		Assert.True((GameObject.Find("FollowPoint").transform.position - Player.transform.position).magnitude < 1f);
	}

	[Fact]
	public void ShotsTakeAmmoAndHurtEnemiesAnEmptyWeaponIsThrownAwayAndALyingOneIsPickedUp() {
		PlayLevel(2);
		RealTime();
		PlayerWeapon gun = Find<PlayerWeapon>("Gun");
		NPCCombatStats enemy = Find<NPCCombatStats>("Enemy1");
		Aim("Enemy1");
		Shoot();
		// The first shot leaves 2 rounds, shows them on the HUD, hurts Enemy1 and puts it in
		// combat mode.
		Assert.Equal(2, gun.currentAmmo);
		Assert.Equal("2", Find<UILabel>("AmmoLabel").text);
		Assert.True(enemy.currentLife < enemy.maxLife);
		Assert.True(GameObject.Find("Enemy1").GetComponent<NPC_AI>().isCombatModeOn);

		Shoot();
		Shoot();
		Shoot();
		WeaponController weapons = Player.GetComponent<WeaponController>();
		// Three more shots empty the gun: the hand is selected, and the gun, no longer parented,
		// has been thrown away.
		Assert.True(weapons.inventory.currentWeapon.isHand);
		Assert.Null(gun.transform.parent);

		NPCCombatStats second = Find<NPCCombatStats>("Enemy2");
		int life = second.currentLife;
		// Standing 1.2 units along Enemy2's forward puts it within reach of the bare hand, whose
		// blow takes exactly 50 life.
		Player.transform.position = second.transform.position + second.transform.forward * 1.2f;
		Aim("Enemy2");
		Shoot();
		Assert.Equal(life - 50, second.currentLife);

		// Half a unit above the lying gun. The 0.3 s wait lets the pick-up button appear before it
		// is pressed, and the new weapon arrives with 3 rounds.
		Player.transform.position = GameObject.Find("LyingGun").transform.position + Vector3.up * 0.5f;
		Engine.Run(0.3f);
		Assert.True(Scenes.Shown(Find<Transform>("PickUpWeaponButton")));
		Send("LevelGUIController", "pickUpWeaponPressed");
		Assert.Equal("LyingGun", weapons.inventory.currentWeapon.name);
		Assert.Equal(3, weapons.inventory.currentWeapon.currentAmmo);
	}

	/// <summary>Level 1 played to its end: the weapon found is picked up with the gun still loaded, then both enemies are shot from behind
	/// the cover; the last kill is a gun's. The enemies' shots do not kill the player.</summary>
	void ShootBothEnemiesOfLevelOne() {
		PlayerCombatStats stats = Player.GetComponent<PlayerCombatStats>();
		// A huge life keeps the enemies' return fire from ending the level before both are down.
		stats.maxLife = stats.currentLife = 100000;
		Player.transform.position = GameObject.Find("WeaponToFind").transform.position + Vector3.up * 0.5f;
		Engine.Run(0.3f);
		Assert.True(Scenes.Shown(Find<Transform>("PickUpWeaponButton")));
		Send("LevelGUIController", "pickUpWeaponPressed");
		Engine.Run(0.5f);
		Player.transform.position = new Vector3(0f, 1f, 26f);
		foreach (string enemy in new[] { "Enemy1", "Enemy2" }) {
			NPCCombatStats target = Find<NPCCombatStats>(enemy);
			// At most six shots per enemy; the loop moves on as soon as that enemy's life reaches
			// 0.
			for (int i = 0; i < 6 && target.currentLife > 0; i++) {
				Aim(enemy);
				Shoot();
			}
		}
	}

	[Fact]
	public void KillingTheObjectiveShowsTheLastKillInSlowMotionWinsUnlocksAndSavesTheNextLevelWhichLoadsThroughTheLoadingScene() {
		PlayLevel(1);
		RealTime();
		ShootBothEnemiesOfLevelOne();
		Assert.Equal("2/2", Find<UILabel>("KillObjectiveLabel").text);
		// The final kill switches to slow motion at 1/100 speed, and the physics step scales with
		// it: 0.02 x 0.01 = 0.0002.
		Assert.Equal(0.01f, Time.timeScale, 4);
		Assert.Equal(0.0002f, Time.fixedDeltaTime, 6);
		Engine.Run(1.8f);
		Transform head = GameObject.Find("Enemy2").GetComponent<NPC_AI>().headTransform;
		// After 1.8 s, the camera sits about a unit from the last enemy's head.
		Assert.InRange((Camera.main.transform.position - head.position).magnitude, 0.9f, 1.1f);
		Engine.Run(6f);
		Assert.True(Scenes.Shown(Find<Transform>("LevelFinishedPopup")));
		// Winning level 1 unlocks level 2 and marks level 1 completed in the saved keys.
		Assert.True(PrefsKeys.getLevelKeyBool(Level(2), PrefsKeys.LevelKey.Unlocked, false));
		Assert.True(PrefsKeys.getLevelKeyBool(Level(1), PrefsKeys.LevelKey.Completed, false));

		Send("GuiBindings", "gameFinishedNextLevelPressed");
		// Level numbers start at 1 and scene indices at 0, so level 2 is LevelScenes[1] and
		// activeLevelIndex 1.
		Assert.Equal(Scenes.LevelScenes[1], Application.loadedLevelName);
		Assert.Equal(1, Levels.Instance.activeLevelIndex);
	}

	[Fact]
	public void EnemyShotsTakeTheShieldThenLifeAndAtZeroTheLevelFails() {
		PlayLevel(2);
		RealTime();
		PlayerCombatStats player = Player.GetComponent<PlayerCombatStats>();
		// Runs frame by frame, at most 1800 frames, until enemy fire has taken all life. The
		// shield is spent first, so both end at 0.
		for (int i = 0; i < 1800 && player.currentLife > 0; i++) Engine.Frame();
		Assert.Equal(0, player.currentShield);
		Assert.Equal(0, player.currentLife);
		// One more frame lets the death cinematic take the camera; the parent names are checked as
		// they stand in the scene.
		Engine.Frame();
		Transform deathCamera = Camera.main.transform.parent;
		Assert.Equal("PlayerDeathCamera", deathCamera.name);
		Assert.Equal("CinematicContrroller", deathCamera.parent.name);
		Engine.Run(3f);
		Assert.True(Scenes.Shown(Find<Transform>("LevelFailedPopup")));
		Assert.Equal(1, PrefsKeys.getLevelKeyInt(Level(2), PrefsKeys.LevelKey.TotalFailedCount, 0));
	}

	[Fact]
	public void PauseStopsTimeItsSettingsSaveResumeRestoresItRestartAndQuitAskFirst() {
		PlayLevel(2);
		// A shot just before pausing. Under the pause popup the kill count still reads 0/2, time
		// is stopped and the grey effect is on.
		Send("LevelGUIController", "shootPressed");
		Send("LevelGUIController", "pausePressed");
		Engine.Run(0.3f);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Scenes.Shown(Find<Transform>("ShootButton")));
		Assert.True(Scenes.Shown(Find<Transform>("PausePopup")));
		Assert.True(TimeEffectsController.Instance.greyOn);
		Assert.Equal("0/2", Find<UILabel>("KillObjectiveLabel").text);
		Send("GuiBindings", "settingsPressed");
		Assert.True(Scenes.Shown(Find<Transform>("SettingsPopup")));
		Assert.True(Find<UIToggle>("SoundControl").value);
		Send("SoundControl", "OnClick");
		Send("SettingsCloseButton", "OnClick");
		Engine.Run(0.3f);
		Assert.False(Scenes.Shown(Find<Transform>("SettingsPopup")));
		// Clicking the sound toggle turns it off and saves a volume of 0, read back here with a
		// fallback of 1.
		Assert.Equal(0f, PrefsKeysMain.getSoundVolume(1f));

		Send("GuiBindings", "resumePressed");
		Engine.Run(0.5f);
		Assert.True(Time.timeScale > 0f);
		Assert.False(Scenes.Shown(Find<Transform>("PausePopup")));
		Assert.True(Scenes.Shown(Find<Transform>("ShootButton")));
		RealTime();
		Host.Joystick(new Vector2(0f, 1f));
		// With the sound off, a second of walking logs no grass step sound.
		Assert.DoesNotContain("[Sound] grassStep ", Logged(() => Engine.Run(1f)));
		Host.Joystick(Vector2.zero);
		int ammo = Find<PlayerWeapon>("Gun").currentAmmo;
		Shoot();
		// After resuming, shooting works again and takes one round.
		Assert.Equal(ammo - 1, Find<PlayerWeapon>("Gun").currentAmmo);

		Send("GuiBindings", "restartPressed");
		Assert.True(Scenes.Shown(Find<Transform>("RestartConfirmationPopup")));
		Send("GuiBindings", "confirmationPopupYesPressed");
		Engine.Run(1f);
		Assert.Equal(Scenes.LevelScenes[1], Application.loadedLevelName);
		// Confirming the restart reloads the same scene and counts a second play.
		Assert.Equal(2, PrefsKeys.getLevelKeyInt(Level(2), PrefsKeys.LevelKey.TotalPlayedCnt, 0));

		Send("GuiBindings", "mainMenuPressed");
		Assert.True(Scenes.Shown(Find<Transform>("QuitConfirmationPopup")));
		// Declining keeps the level; confirming the second request loads the main menu scene.
		Send("GuiBindings", "confirmationPopupNoPressed");
		Engine.Run(0.3f);
		Assert.False(Scenes.Shown(Find<Transform>("QuitConfirmationPopup")));
		Send("GuiBindings", "mainMenuPressed");
		Send("GuiBindings", "confirmationPopupYesPressed");
		Assert.Equal(SceneManager.mainMenu, Application.loadedLevelName);
	}

	[Fact]
	public void TimeFollowsTheMovementWhenEnabled() {
		PlayLevel(1);
		// With adjustTime on, time runs at its minimum scale while the player stands still, goes
		// above 0.3 while moving and drops back after the stick is released.
		Assert.Equal(TimeController.Instance.minTimeScale, Time.timeScale, 3);
		Host.Joystick(new Vector2(0f, 1f));
		Engine.Run(1f);
		Assert.True(Time.timeScale > 0.3f);
		Host.Joystick(Vector2.zero);
		Engine.Run(1f);
		Assert.Equal(TimeController.Instance.minTimeScale, Time.timeScale, 3);
		// With adjustTime off, moving no longer raises the scale.
		TimeController.Instance.adjustTime = false;
		Host.Joystick(new Vector2(0f, 1f));
		Engine.Run(1f);
		Host.Joystick(Vector2.zero);
		Assert.Equal(TimeController.Instance.minTimeScale, Time.timeScale, 3);
	}

	[Fact]
	public void LabelsQueueByPriorityPerAnchorAndPopupsQueueWithOneConfirmationSlot() {
		PlayLevel(1);
		GuiController gui = GuiController.Instance;
		gui.showLabel("low", 40, Color.white, 1f, false, LabelController.LabelAnchors.TopLeft, LabelController.LOW_PRIORITY);
		gui.showLabel("later", 40, Color.white, 1f, false, LabelController.LabelAnchors.TopLeft, LabelController.LOW_PRIORITY);
		gui.showLabel("high", 40, Color.white, 1f, false, LabelController.LabelAnchors.TopLeft, LabelController.HIGH_PRIORITY);
		// Each anchor has its own queue, so the TopRight label shows at once beside the TopLeft
		// one.
		gui.showLabel("elsewhere", 40, Color.white, 1f, false, LabelController.LabelAnchors.TopRight);
		Engine.Run(0.2f);
		Assert.Equal("low", Find<UILabel>("TopLeftLabel").text);
		Assert.Equal("elsewhere", Find<UILabel>("TopRightLabel").text);
		List<string> shown = new List<string>();
		// Records each change of the TopLeft text over 150 frames. The high-priority label, queued
		// last, goes ahead of the earlier low one but does not cut short the label already shown.
		for (int i = 0; i < 150; i++) {
			Engine.Frame();
			string text = Find<UILabel>("TopLeftLabel").text;
			if (shown.Count == 0 || shown[shown.Count - 1] != text) shown.Add(text);
		}
		Assert.Equal(new[] { "low", "high", "later" }, shown);
		gui.showLabel("shown", 40, Color.white, 3f, false, LabelController.LabelAnchors.TopLeft, LabelController.LOW_PRIORITY);
		Engine.Run(0.2f);
		// A high-priority label without the flag waits behind the 3 s label already shown.
		gui.showLabel("waits", 40, Color.white, 1f, false, LabelController.LabelAnchors.TopLeft, LabelController.HIGH_PRIORITY);
		Engine.Run(0.2f);
		Assert.Equal("shown", Find<UILabel>("TopLeftLabel").text);
		// The true flag cuts the current label short, and the freed slot goes to "waits", which
		// was queued before it.
		gui.showLabel("urgent", 40, Color.white, 1f, true, LabelController.LabelAnchors.TopLeft, LabelController.HIGH_PRIORITY);
		Engine.Run(0.2f);
		Assert.Equal("waits", Find<UILabel>("TopLeftLabel").text);

		// Ordinary popups show one at a time, so RateUs waits behind Pause, while the confirmation
		// popup has its own slot and shows alongside.
		gui.showPausePopup();
		gui.showRateUsPopup();
		gui.showRestartGameConfirmationPopup();
		Engine.Run(0.5f);
		Assert.True(Scenes.Shown(Find<Transform>("PausePopup")));
		Assert.False(Scenes.Shown(Find<Transform>("RateUsPopup")));
		Assert.True(Scenes.Shown(Find<Transform>("RestartConfirmationPopup")));
		// Hiding the confirmation leaves the pause popup up; hiding that brings up the queued
		// RateUs.
		gui.hideCurrentConfirmationPopup();
		Engine.Run(0.5f);
		Assert.False(Scenes.Shown(Find<Transform>("RestartConfirmationPopup")));
		Assert.True(Scenes.Shown(Find<Transform>("PausePopup")));
		gui.hideCurrentPopup();
		Engine.Run(0.5f);
		Assert.False(Scenes.Shown(Find<Transform>("PausePopup")));
		Assert.True(Scenes.Shown(Find<Transform>("RateUsPopup")));
		// Hiding the current popup first does not stop the next call from hiding the confirmation
		// popup.
		gui.showRestartGameConfirmationPopup();
		gui.hideCurrentPopup();
		gui.hideCurrentConfirmationPopup();
		Engine.Run(0.5f);
		Assert.False(Scenes.Shown(Find<Transform>("RestartConfirmationPopup")));
	}
}
