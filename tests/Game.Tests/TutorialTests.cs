/*
 * Plays level 1 with the tutorial not yet done and follows its steps by reading the centre label.
 * Each step is answered with a swipe, a shoot press or joystick input, then given the time it
 * needs. A restart afterwards shows what was saved.
 */
using UnityEngine;
using Xunit;

// J17: the tutorial on the first play of level 1.
public class TutorialTests : World {
	[Fact]
	public void TheTutorialRunsToItsEndIsSavedAndTheNextPlayStartsAtTheCheckpoint() {
		TutorialSingleton.tutorialFinished = false;
		PlayLevel(1, false);
		// The first label carries colour markup, which is stripped before the text is compared.
		Assert.Equal("Welcome to the tutorial", Find<UILabel>("CenterLabel").text.Replace("[FC42ff]", "").Replace("[-]", ""));
		Engine.Run(3f);
		Assert.Equal("Swipe to look around", Find<UILabel>("CenterLabel").text);
		Host.Swipe(new Vector2(600f, 0f));
		Engine.Run(2.5f);
		Assert.True(GameObject.Find("TutorialLaser") != null);
		Assert.Equal("Press the shoot button to use your weapon", Find<UILabel>("CenterLabel").text);
		Send("LevelGUIController", "shootPressed");
		Send("LevelGUIController", "shootReleased");
		Engine.Run(2.5f);
		Assert.Equal("Press the shoot button to use your hand weapon", Find<UILabel>("CenterLabel").text);
		Send("LevelGUIController", "shootPressed");
		Assert.True(Find<Animation>("HandWeapon").IsPlaying("shoot"));
		Send("LevelGUIController", "shootReleased");
		Engine.Run(2.5f);
		Assert.Equal("Use the joystick to move around", Find<UILabel>("CenterLabel").text);
		Host.Joystick(new Vector2(0f, 1f));
		Engine.Run(3f);
		Host.Joystick(Vector2.zero);
		Engine.Run(2.5f);
		Assert.True(GameObject.Find("NavigationArrow") != null);
		Assert.False(PrefsKeysMain.getTutorialFinished());
		// Nine more seconds end the tutorial: it is saved as finished, the shoot button is shown
		// and the game is not paused.
		Engine.Run(9f);
		Assert.True(PrefsKeysMain.getTutorialFinished());
		Assert.True(Scenes.Shown(Find<Transform>("ShootButton")));
		Assert.False(GameState.Instance.pausedGame);

		Restart();
		PlayLevel(1);
		// After the restart the player starts at (0, 1, -5), the checkpoint reached once the
		// tutorial is finished.
		Assert.Equal(new Vector3(0f, 1f, -5f), GameObject.Find("Player").transform.position);
	}
}
