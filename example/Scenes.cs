// The scenes, set up in code as the engine's scene files would hold them: the objects and the field values the game
// needs. Art is blank placeholders.
using System.Collections.Generic;
using IxreVex.Shared.SoundManager;
using UnityEngine;

/// <summary>
/// Each builder below creates its scene's objects in code, and RegisterAll hands every scene name
/// with its builder to Engine.RegisterScene; Program.Main calls RegisterAll before starting First,
/// so every name a load command uses must be registered here first.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The scene Program.Main starts with, built by BackendConnector.
	/// </summary>
	public const string First = "backendConnector";
	/// <summary>
	/// Level names in order: index i is level i + 1 here, in LevelList and in ChooseLevel, so this
	/// array's length sets how many levels and level entries exist.
	/// </summary>
	public static readonly string[] LevelScenes = { "level1", "level2", "level3" };

	public static void RegisterAll() {
		Engine.RegisterScene(First, BackendConnector);
		Engine.RegisterScene(SceneManager.mainMenu, MainMenu);
		Engine.RegisterScene(SceneManager.chooseLevel, ChooseLevel);
		Engine.RegisterScene(SceneManager.settings, Settings);
		// The loading scene holds only a LevelLoader on its own object.
		Engine.RegisterScene(SceneManager.loading, () => new GameObject("LevelLoader").AddComponent<LevelLoader>());
		// A second name for the same MainMenu builder.
		Engine.RegisterScene("StartMenu", MainMenu);
		Engine.RegisterScene("helpers", Helpers);
		Engine.RegisterScene("inventory", Inventory);
		for (int i = 0; i < LevelScenes.Length; i++) {
			// Copies i into a per-iteration local so each lambda keeps its own level; capturing i
			// itself would leave every builder seeing i == 3 after the loop and calling Level(4).
			int number = i + 1;
			Engine.RegisterScene(LevelScenes[i], () => Level(number));
		}
	}

	/// <summary>An object set up while inactive, so that its fields are in place before its scripts wake,
	/// as a scene file's are.</summary>
	public static GameObject Inactive(string name, Transform parent = null) {
		GameObject go = new GameObject(name);
		// Callers add components and set fields next, then activate the object themselves; without
		// that last SetActive(true) the object and its scripts stay inactive.
		go.SetActive(false);
		// Without a parent the object stays at the scene root.
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	/// <summary>A GUI panel that fades: its first child is the content shown while it is on screen.</summary>
	public static PanelAnimationInfo Panel(string name, Transform parent = null, bool shown = false) {
		GameObject go = Inactive(name, parent);
		// The content child is created active and is child 0, which Shown reads as whether the
		// panel is on screen.
		new GameObject(name + "Content").transform.parent = go.transform;
		PanelAnimationInfo panel = go.AddComponent<PanelAnimationInfo>();
		panel.Fade = true;
		// The chained assignment gives fade, slide and scale the same 0.2 seconds.
		panel.FadeDuration = panel.SlideDuration = panel.ScaleDuration = 0.2f;
		panel.startWithAnimation = shown;
		// One 0.3-second clip serves all five shake slots.
		AnimationClip shake = new AnimationClip("shake", 0.3f);
		panel.animations = new animationList { shakeTop = shake, shakeDown = shake, shakeLeft = shake, shakeRight = shake, shakeScale = shake };
		go.SetActive(true);
		return panel;
	}

	public static PopupDisplayer Popup(string name, int priority, bool confirmation = false) {
		PanelAnimationInfo panel = Panel(name);
		// Panel returns the object already active, so it is deactivated again so that
		// PopupDisplayer gets its data and popupAnimations before it wakes, then activated at the
		// end.
		panel.gameObject.SetActive(false);
		PopupDisplayer popup = panel.gameObject.AddComponent<PopupDisplayer>();
		popup.data = new PopupData { priority = priority, confirmationPopup = confirmation };
		popup.popupAnimations = new[] { panel };
		panel.gameObject.SetActive(true);
		return popup;
	}

	/// <summary>Is the popup or panel on screen?</summary>
	public static bool Shown(Component panel) { return panel.transform.GetChild(0).gameObject.activeSelf; }

	/// <summary>
	/// The fade panel is optional: MainMenu passes its fade panel, ChooseLevel passes none, so
	/// fadePanel stays null there.
	/// </summary>
	static GuiController Gui(PanelAnimationInfo fade = null) {
		GameObject go = Inactive("GuiController");
		GuiController gui = go.AddComponent<GuiController>();
		// The PopupController sits on the same object as the GuiController that references it.
		gui.popupController = go.AddComponent<PopupController>();
		gui.fadePanel = fade;
		go.SetActive(true);
		return gui;
	}

	/// <summary>
	/// Unlike Inactive, the object is already active when T is added, so fields the caller sets on
	/// the result come after T is attached.
	/// </summary>
	static T Add<T>(string name) where T : Component { return new GameObject(name).AddComponent<T>(); }

	/// <summary>
	/// Every level here belongs to FirstChapter; number counts from 1.
	/// </summary>
	static LevelParams Params(int number) { return new LevelParams(PrefsKeys.LevelType.FirstChapter, number); }

	/// <summary>Three levels of chapter one, each unlocking the next; the first is open from the start.</summary>
	static List<LevelData> LevelList() {
		List<LevelData> levels = new List<LevelData>();
		for (int i = 0; i < LevelScenes.Length; i++) {
			// For i = 0 and 1 the one-star objective is Kill with value 2; for i = 2 it is Boss
			// with value 1; only i = 0 is unlocked by default.
			LevelData data = new LevelData {
				displayName = "Level " + (i + 1), sceneName = LevelScenes[i], unlockedByDefault = i == 0,
				levelParams = Params(i + 1), levelPrefs = new LevelPrefs(), rewards = new List<RewardData>(),
				objective1Star = new LevelRequirements { type = i == 2 ? LevelRequirements.Objective.Boss : LevelRequirements.Objective.Kill, value = i == 2 ? 1 : 2 },
				objective2Star = new LevelRequirements(), objective3Star = new LevelRequirements(),
			};
			// Level i + 1 rewards the unlock of level i + 2 only while one exists: level 1 unlocks
			// level 2, level 2 unlocks level 3, level 3 has no reward.
			if (i + 1 < LevelScenes.Length) data.rewards.Add(new RewardData { type = RewardData.RewardType.Level, levelParams = Params(i + 2) });
			levels.Add(data);
		}
		return levels;
	}

	/// <summary>The small helpers that no level holds: a spinning world map, a billboard facing the camera, an
	/// animation test and the exit button; and the FPS counter that the levels hold too.</summary>
	static void Helpers() {
		GameObject cameraObject = new GameObject("HelpersCamera");
		// The MainCamera tag lets Camera.main find this camera.
		cameraObject.tag = "MainCamera";
		cameraObject.AddComponent<Camera>();
		cameraObject.transform.position = new Vector3(0f, 5f, -10f);
		Add<Worldmap>("Worldmap");
		Add<BillboardLaub>("Billboard").transform.position = new Vector3(3f, 0f, 0f);
		GameObject test = Inactive("AnimationTest");
		Animation clips = test.AddComponent<Animation>();
		// The clip is not played on activation; it plays only when a script starts it.
		clips.playAutomatically = false;
		clips.clip = new AnimationClip("wave", 1f);
		// The clip is also added under the name "wave" so it can be played by that name.
		clips.AddClip(clips.clip, "wave");
		// AnimationTest is added after the Animation it sits beside, and both wake together when
		// the object is activated.
		test.AddComponent<AnimationTest>();
		test.SetActive(true);
		Add<ExitButton>("ExitButton");
		Add<FpsCounter>("FpsCounter");
	}

	/// <summary>NGUI's inventory sample: an item database, equipment with its items equipped at start, a button that
	/// equips a random item, an equipment slot and a storage slot.</summary>
	static void Inventory() {
		InvDatabase database = Add<InvDatabase>("ItemDatabase");
		string[] names = { "Sword", "Shield", "Armor", "Boots" };
		InvBaseItem.Slot[] slots = { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield, InvBaseItem.Slot.Body, InvBaseItem.Slot.Boots };
		// Items get ids 1 to 4 and names[i] pairs with slots[i], so id 1 is the Sword in the
		// Weapon slot.
		for (int i = 0; i < names.Length; i++) database.items.Add(new InvBaseItem { id16 = i + 1, name = names[i], slot = slots[i], iconName = names[i] + "Icon", minItemLevel = 1, maxItemLevel = 10 });
		GameObject equipment = Inactive("Equipment");
		InvEquipment equip = equipment.AddComponent<InvEquipment>();
		// Ids 1 and 2 are the Sword and Shield added above.
		equipment.AddComponent<EquipItems>().itemIDs = new[] { 1, 2 };
		equipment.SetActive(true);
		Add<EquipRandomItem>("RandomItemButton").equipment = equip;
		GameObject weaponSlot = Inactive("WeaponSlot");
		UIEquipmentSlot slot = weaponSlot.AddComponent<UIEquipmentSlot>();
		slot.equipment = equip;
		slot.slot = InvBaseItem.Slot.Weapon;
		// The slot's icon sprite and label live on the slot's own object.
		slot.icon = weaponSlot.AddComponent<UISprite>();
		slot.label = weaponSlot.AddComponent<UILabel>();
		weaponSlot.SetActive(true);
		UIItemStorage storage = Add<UIItemStorage>("Storage");
		GameObject storageSlot = Inactive("StorageSlot0");
		UIStorageSlot stored = storageSlot.AddComponent<UIStorageSlot>();
		stored.storage = storage;
		// This storage slot shows index 0 of the storage.
		stored.slot = 0;
		stored.label = storageSlot.AddComponent<UILabel>();
		storageSlot.SetActive(true);
	}

	/// <summary>A level scene.</summary>
	static void Level(int number) {
		LevelScene.Build(number);
	}

	static void BackendConnector() {
		SoundManager sounds = Add<SoundManager>("SoundManager");
		sounds.sfxGroups.Add(new SFXGroup { groupName = GAMESounds.footstepsFloorGroup, clips = new List<AudioClip> { new AudioClip("step", 0.3f) } });
		sounds.sfxGroups.Add(new SFXGroup { groupName = GAMESounds.footstepsGrassGroup, clips = new List<AudioClip> { new AudioClip("grassStep", 0.3f) } });
		// Levels receives the three LevelData built by LevelList.
		Add<Levels>("Levels").levels = LevelList();
		MusicPlayer music = Add<MusicPlayer>("MusicPlayer");
		music.loops = new[] { new AudioClip("menuLoop", 60f), new AudioClip("levelLoop", 90f) };
		GameObject startUp = new GameObject("StartUp");
		// The same inactive-first order as Inactive, written out here.
		startUp.SetActive(false);
		// The components all sit on StartUp and reference each other: StartUpInitializer holds
		// PrefsInitializer, which holds MainPrefsInitializer, which holds QualityInitializer and
		// its QualityAndroidSettings.
		PrefsInitializer prefs = startUp.AddComponent<PrefsInitializer>();
		prefs.mainPrefsInitializer = startUp.AddComponent<MainPrefsInitializer>();
		// Music and sound start on at full volume 1.
		prefs.mainPrefsInitializer.musicOn = prefs.mainPrefsInitializer.soundOn = true;
		prefs.mainPrefsInitializer.musicVolume = prefs.mainPrefsInitializer.soundVolume = 1f;
		prefs.mainPrefsInitializer.qualityInit = startUp.AddComponent<QualityInitializer>();
		prefs.mainPrefsInitializer.qualityInit.androidSettings = startUp.AddComponent<QualityAndroidSettings>();
		startUp.AddComponent<StartUpInitializer>().prefsInitializer = prefs;
		startUp.SetActive(true);
		Add<BrainCloudStats>("BrainCloudStats");
		Add<BrainCloudConnect>("BrainCloudConnect");
	}

	static void MainMenu() {
		// The fade panel is created with startWithAnimation on.
		Gui(Panel("FadePanel", null, true));
		MainMenuController menu = Add<MainMenuController>("MainMenuController");
		// Each button calls the named MainMenuController method when clicked.
		Button("ChooseLevelButton", menu, "mainMenuChooseLevelPressed");
		Button("SettingsButton", menu, "mainMenuSettingsPressed");
		Button("MoreGamesButton", menu, "moreGamesPressed");
		UnpitchedSounds();
	}

	/// <summary>An NGUI button: a click runs the receiver's method and plays the UI click.</summary>
	public static UIButton Button(string name, MonoBehaviour receiver, string method, Transform parent = null) {
		GameObject go = Inactive(name, parent);
		UIButton button = go.AddComponent<UIButton>();
		// The method is named by a string, so a renamed receiver method is not caught at compile
		// time.
		button.onClick.Add(new EventDelegate(receiver, method));
		go.AddComponent<UIPlayUnpitchedSound>().soundType = UnpitchedSoundPlayer.SoundTypes.guiClick;
		go.SetActive(true);
		return button;
	}

	/// <summary>The announcer and UI sounds, played when the sound is on.</summary>
	public static void UnpitchedSounds() {
		GameObject go = Inactive("UnpitchedSoundPlayer");
		UnpitchedSoundPlayer sounds = go.AddComponent<UnpitchedSoundPlayer>();
		go.AddComponent<AudioSource>();
		sounds.levelCompletedSounds = new List<AudioClip> { new AudioClip("levelCompleted", 2f) };
		sounds.afterKillEncouragementSounds = new List<AudioClip> { new AudioClip("niceShot", 1f) };
		// GetFields with no flags returns public fields; only those typed AudioClip get a
		// one-second clip named after the field, so the List<AudioClip> fields set above are left
		// as they are.
		foreach (System.Reflection.FieldInfo f in typeof(UnpitchedSoundPlayer).GetFields()) {
			if (f.FieldType == typeof(AudioClip)) f.SetValue(sounds, new AudioClip(f.Name, 1f));
		}
		go.SetActive(true);
	}

	/// <summary>One entry per level, each with its lock and completed symbols.</summary>
	static void ChooseLevel() {
		Gui();
		UnpitchedSounds();
		GameObject go = Inactive("ChooseLevelController");
		ChooseLevelController chooser = go.AddComponent<ChooseLevelController>();
		chooser.levelLockedPopup = Popup("LevelLockedPopup", 10);
		// The entry array is sized from LevelScenes, and entry i gets level i + 1's params,
		// matching LevelList.
		chooser.levelEntries = new LevelGUIComponents[LevelScenes.Length];
		for (int i = 0; i < LevelScenes.Length; i++) {
			LevelGUIComponents entry = Add<LevelGUIComponents>("Level" + (i + 1) + "Entry");
			entry.levelParams = Params(i + 1);
			// The lock and completed symbols are separate root objects, not children of the entry.
			entry.levelLockSymbol = new GameObject("Level" + (i + 1) + "Lock");
			entry.levelCompletedSymbol = new GameObject("Level" + (i + 1) + "Completed");
			chooser.levelEntries[i] = entry;
		}
		// The controller is activated last, after its popup and every entry are in place.
		go.SetActive(true);
	}

	static void Settings() {
		UnpitchedSounds();
		// A null parent puts the controls at the scene root; the pause menu's settings popup
		// passes its own parent.
		SettingsControls(null);
	}

	/// <summary>The settings controls, on the settings screen or in the pause menu's settings popup: sound and
	/// replays as checkboxes, music and sensitivity as sliders, quality as a text field.</summary>
	public static SettingsController SettingsControls(Transform parent) {
		GameObject go = Inactive("SettingsController", parent);
		SettingsController settings = go.AddComponent<SettingsController>();
		settings.GameSound = Setting("Sound", typeof(UIToggle), parent);
		settings.GameMusic = Setting("Music", typeof(UISlider), parent);
		// A null control type selects the text field branch in Setting.
		settings.GameQuality = Setting("Quality", null, parent);
		settings.GameSensitivity = Setting("Sensitivity", typeof(UISlider), parent);
		settings.GameEveryplay = Setting("Replays", typeof(UIToggle), parent);
		go.SetActive(true);
		return settings;
	}

	static SettingsGUIReceiverParent Setting(string name, System.Type control, Transform content) {
		GameObject parent = Inactive(name, content);
		// The control child is created active, under a parent that stays inactive until its
		// receiver is added.
		GameObject child = new GameObject(name + "Control");
		child.transform.parent = parent.transform;
		// UIToggle gets a checkbox receiver called through onChange's toggleCheckBox, UISlider a
		// slider receiver called through setSliderValueTouch; any other type, null included, gets
		// a text field with a label.
		if (control == typeof(UIToggle)) {
			UIToggle toggle = child.AddComponent<UIToggle>();
			toggle.onChange.Add(new EventDelegate(child.AddComponent<SettingsGUIReceiverCheckbox>(), "toggleCheckBox"));
		} else if (control == typeof(UISlider)) {
			UISlider slider = child.AddComponent<UISlider>();
			slider.onChange.Add(new EventDelegate(child.AddComponent<SettingsGUIReceiverSlider>(), "setSliderValueTouch"));
		} else {
			SettingsGUIReceiverTextField field = child.AddComponent<SettingsGUIReceiverTextField>();
			field.label = child.AddComponent<UILabel>();
			// Each of the four localization keys becomes one TextFieldData entry, all white.
			field.Data = System.Array.ConvertAll(new[] { "Fastest", "Fast", "Simple", "Good" }, key => new SettingsGUIReceiverTextField.TextFieldData { LocalizationKey = key, color = Color.white });
		}
		// The parent's receiver is added after its control child exists, then the parent is
		// activated.
		SettingsGUIReceiverParent receiver = parent.AddComponent<SettingsGUIReceiverParent>();
		parent.SetActive(true);
		return receiver;
	}
}
