/*
 * Checks small behaviours from outside: the FPS counter and the joystick in level 2, the helpers
 * and inventory scenes started by name, and prefab helpers used on plain objects. Host.Show
 * returns what a component drew as text, so the counter's visibility is tested by searching that
 * text.
 */
using PrefabEvolution;
using UnityEngine;
using Xunit;

// J24 small helpers, J25 the inventory sample, J26 the prefab helpers.
public class SmallJobsTests : World {
	/// <summary>
	/// The counter counts as shown only while its drawn text holds the FPS prefix.
	/// </summary>
	static bool FpsShown() { return Host.Show("FpsCounter").Contains("drew \"FPS : "); }

	[Fact]
	public void TheFpsCounterToggleWithF1AndTheJoystickScalesFadesAndFollowsDesktopAxes() {
		PlayLevel(2);
		Engine.Run(1.2f);
		string shown = Host.Show("FpsCounter");
		// 12 is the length of the prefix drew "FPS : , so at points to the first digit, and the
		// value runs up to the next quote.
		int at = shown.IndexOf("drew \"FPS : ") + 12;
		// The value is parsed with the invariant culture so the dot reads as a decimal point, and
		// the 29 to 32 range expects about 30 frames per second.
		Assert.InRange(float.Parse(shown.Substring(at, shown.IndexOf('"', at) - at), System.Globalization.CultureInfo.InvariantCulture), 29f, 32f);
		Input.Press("F1");
		Engine.Frame();
		Assert.False(FpsShown());
		Input.Press("F1");
		Engine.Frame();
		Assert.True(FpsShown());

		EasyJoystick joystick = Find<EasyJoystick>("Joystick");
		Assert.Equal(140f, joystick.ZoneRadius);
		Assert.Equal(1f, joystick.areaColor.a);
		// Fading out takes the area alpha to 0 and disables the joystick within half a second, and
		// fading in brings the alpha back to 1.
		Find<JoyStickAlphaTween>("Joystick").fade(true);
		Engine.Run(0.5f);
		Assert.Equal(0f, joystick.areaColor.a);
		Assert.False(joystick.enabled);
		Find<JoyStickAlphaTween>("Joystick").fade(false);
		Engine.Run(0.5f);
		Assert.Equal(1f, joystick.areaColor.a);

		RuntimePlatform platform = Application.platform;
		try {
			// On a desktop platform the vertical axis moves the player forward along z and the
			// joystick stays hidden. The platform is restored even if an assertion fails.
			Application.platform = RuntimePlatform.WindowsPlayer;
			Vector3 start = GameObject.Find("Player").transform.position;
			Input.SetAxis("Vertical", 1f);
			Engine.Run(1f);
			Input.SetAxis("Vertical", 0f);
			Assert.False(joystick.visible);
			Assert.True(GameObject.Find("Player").transform.position.z > start.z + 0.05f);
		} finally {
			Application.platform = platform;
		}
	}

	[Fact]
	public void TheWorldMapSpinsTheBillboardFacesTheCameraTheAnimationTestPlaysAndTheExitButtonLeaves() {
		Engine.StartScene("helpers");
		Engine.Run(1f);
		// One second is enough for the map to turn more than 2 degrees about y.
		Assert.True(GameObject.Find("Worldmap").transform.eulerAngles.y > 2f);
		Vector3 toCamera = GameObject.Find("HelpersCamera").transform.position - GameObject.Find("Billboard").transform.position;
		// The height is removed so only the horizontal facing is compared, within 1 degree.
		toCamera.y = 0f;
		Assert.True(Vector3.Angle(GameObject.Find("Billboard").transform.forward, toCamera) < 1f);
		Find<AnimationTest>("AnimationTest").play = true;
		Engine.Frame();
		Assert.True(GameObject.Find("AnimationTest").GetComponent<Animation>().IsPlaying("wave"));
		// The exit button is raised by name, and one frame later the start menu scene is loaded.
		EasyButton.RaiseButtonUp("Exit");
		Engine.Frame();
		Assert.Equal("StartMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheInventoryEquipsItsItemsAddsARandomOneAndSlotsSwapThem() {
		Engine.StartScene("inventory");
		Engine.Frame();
		Engine.Frame();
		InvEquipment equipment = Find<InvEquipment>("Equipment");
		Assert.Equal("Sword", equipment.GetItem(InvBaseItem.Slot.Weapon).baseItem.name);
		Assert.Equal("Shield", equipment.GetItem(InvBaseItem.Slot.Shield).baseItem.name);
		Assert.Null(GameObject.Find("Equipment").GetComponent<EquipItems>());
		Assert.EndsWith("Sword", Find<UILabel>("WeaponSlot").text);

		// Clicking the weapon slot takes the sword out of the equipment, clicking the empty
		// storage slot puts it there, and one frame later both labels show the move.
		GameObject.Find("WeaponSlot").SendMessage("OnClick");
		Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
		GameObject.Find("StorageSlot0").SendMessage("OnClick");
		Assert.Equal("Sword", Find<UIItemStorage>("Storage").GetItem(0).baseItem.name);
		Engine.Frame();
		Assert.Equal("", Find<UILabel>("WeaponSlot").text);
		Assert.EndsWith("Sword", Find<UILabel>("StorageSlot0").text);

		// The item is random, so the button is clicked up to 20 times until the body slot fills.
		// With the seed of 7 set in World, the run repeats the same way each time.
		for (int i = 0; i < 20 && equipment.GetItem(InvBaseItem.Slot.Body) == null; i++) GameObject.Find("RandomItemButton").SendMessage("OnClick");
		InvGameItem body = equipment.GetItem(InvBaseItem.Slot.Body);
		Assert.Equal("Armor", body.baseItem.name);
		Assert.InRange(body.itemLevel, 1, 10);
	}

	[Fact]
	public void ExposedGroupsShareTheirExpandedFlagByIdAndTheWrapperAndHideFlagHelpersChangeOnlyTheirOwnState() {
		// Groups with the same Id share one expanded flag: they start expanded, and collapsing one
		// shows as collapsed on a new group with Id 41.
		ExposedPropertyGroup first = new ExposedPropertyGroup { Id = 41 };
		Assert.True(first.Expanded);
		first.Expanded = false;
		Assert.False(new ExposedPropertyGroup { Id = 41 }.Expanded);

		GameObject go = new GameObject("Wrapped");
		GameObjectWrapper wrapper = new GameObjectWrapper(go);
		wrapper.m_IsActive = false;
		Assert.False(go.activeSelf);

		go.hideFlags = HideFlags.DontSave;
		// Setting a flag adds it to those already present, and removing one clears only its bits,
		// so the result is the earlier value masked with that flag's complement.
		go.HideFlagsSet(HideFlags.HideInHierarchy, true);
		Assert.Equal(HideFlags.DontSave | HideFlags.HideInHierarchy, go.hideFlags);
		go.RemoveHideFlags(HideFlags.DontSaveInEditor);
		Assert.Equal((HideFlags.DontSave | HideFlags.HideInHierarchy) & ~HideFlags.DontSaveInEditor, go.hideFlags);
	}
}
