// A level scene, set up in code as the engine's scene file would hold it: the game's singletons, the GUI, the input
// receivers, the player with its weapons, the camera rig, a floor and walls. Level 2 adds its enemies and a weapon to
// pick up. Art is blank placeholders: clips with a length and the events the scripts wait for.
using System.Collections.Generic;
using UnityEngine;
using pmjo.FastSpawn;

/// <summary>
/// Builds a playable level entirely in code. LevelScene.Build lays down a walled floor and creates
/// the shared controllers, GUI, player and camera rig, wires them to each other, and then hands off
/// to the level-specific part chosen by number. Objects whose components must be set up before they
/// run are made asleep, filled in and woken afterwards, often several together, so that
/// cross-references are complete when each wakes. LevelTwo and LevelThree reuse LevelScene's
/// helpers for boxes, clips, prefabs, weapons and triggers, and LevelOne borrows LevelTwo's enemy
/// builders. Some objects are later looked up by name, so Build's order of steps and the names it
/// gives matter.
/// </summary>
public static class LevelScene {
	/// <summary>
	/// Each value serves both as go.layer and, shifted, as a mask bit: 1 &lt;&lt; GroundLayer is
	/// 256 and 1 &lt;&lt; EnemyLayer is 1024. Layer 2 is Unity's built-in Ignore Raycast layer.
	/// </summary>
	public const int IgnoreRaycastLayer = 2, GroundLayer = 8, PlayerLayer = 9, EnemyLayer = 10, PickupLayer = 11;

	/// <summary>
	/// Returns the new component so a caller can set it up in the same expression, as in
	/// Add&lt;KeyboardInputReceiver&gt;(inputObject).inputController = input.
	/// </summary>
	public static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// The new object is active itself and is placed in the parent's local space, or at the root
	/// when parent is null. Under a sleeping parent it stays asleep until that parent wakes, which
	/// the builders below rely on.
	/// </summary>
	public static GameObject Child(string name, Transform parent, Vector3 localPosition = default(Vector3)) {
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>
	/// Events come as flat pairs of time and function name. For example, Clip("walk", 1f, 0.25f,
	/// "playFootstepSound", 0.75f, "playFootstepSound") gives a 1-second clip with two footstep
	/// events. An unpaired trailing value is skipped by the i + 1 check. Each time must be a boxed
	/// float such as 0f, because the cast cannot unbox an int.
	/// </summary>
	public static AnimationClip Clip(string name, float length, params object[] events) {
		AnimationClip clip = new AnimationClip(name, length);
		// Wrap mode is chosen by name alone. Clips called idle, walk, run, chase or attack loop
		// wherever they are used. Every other clip, such as shoot, jump, death or open, keeps the
		// clip's default wrap mode.
		if (name == "idle" || name == "walk" || name == "run" || name == "chase" || name == "attack") clip.wrapMode = WrapMode.Loop;
		for (int i = 0; i + 1 < events.Length; i += 2) clip.AddEvent(new AnimationEvent((float)events[i], (string)events[i + 1]));
		return clip;
	}

	/// <summary>
	/// Uses go's Animation, or adds one only when go has none, and registers each clip under its
	/// own name, the name scripts play it by.
	/// </summary>
	static Animation Clips(GameObject go, params AnimationClip[] clips) {
		Animation animation = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		// No clip starts on its own when the object wakes, so playback is left to the scripts.
		animation.playAutomatically = false;
		foreach (AnimationClip clip in clips) animation.AddClip(clip, clip.name);
		return animation;
	}

	/// <summary>
	/// Gives a UILabel on a new active child of parent. It is used for the ammo text, timer digits,
	/// popup titles and objective labels.
	/// </summary>
	static UILabel Label(string name, Transform parent) { return Child(name, parent).AddComponent<UILabel>(); }

	/// <summary>
	/// Makes an active box at a world position, on the ground layer unless another layer is given.
	/// The floor, walls and cover take the default, so every ground mask below (navigation,
	/// jumping, sight) counts them.
	/// </summary>
	public static BoxCollider Box(string name, Vector3 position, Vector3 size, int layer = GroundLayer) {
		GameObject go = new GameObject(name);
		go.layer = layer;
		go.transform.position = position;
		BoxCollider box = go.AddComponent<BoxCollider>();
		box.size = size;
		return box;
	}

	/// <summary>Builds level number's scene.</summary>
	public static void Build(int number) {
		// The floor's top face is at y = 0 (center -0.5, height 1). The four 4-unit walls close a
		// 60 by 60 area at ±30 on x and z.
		Box("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(60f, 1f, 60f));
		Box("WallNorth", new Vector3(0f, 2f, 30f), new Vector3(60f, 4f, 1f));
		Box("WallSouth", new Vector3(0f, 2f, -30f), new Vector3(60f, 4f, 1f));
		Box("WallEast", new Vector3(30f, 2f, 0f), new Vector3(1f, 4f, 60f));
		Box("WallWest", new Vector3(-30f, 2f, 0f), new Vector3(1f, 4f, 60f));

		// Shared controllers come before the player and the level content, so the NPCController
		// object exists before NPCController.Instance is read further down.
		Quality();
		new GameObject("FpsCounter").AddComponent<FpsCounter>();
		new GameObject("NPCController").AddComponent<NPCController>();
		Effects();
		Scenes.UnpitchedSounds();
		new GameObject("SoundSpreadController").AddComponent<SoundSpreadController>();
		new GameObject("EasyTouch").AddComponent<EasyTouch>();
		GameObject moveStateObject = Scenes.Inactive("MoveState");
		// Every ability flag and the walk state are set while the object sleeps, so MoveState
		// starts with these values when it wakes.
		MoveState moveState = Add<MoveState>(moveStateObject);
		moveState.currentMoveState = MoveState.moveState.Walk;
		moveState.canWalk = moveState.canJump = moveState.canRotate = moveState.canDoubleJump = moveState.canAttack = true;
		moveStateObject.SetActive(true);

		// Objects that point at each other are made inactive first and woken together, as a scene loads.
		GameObject gameflowObject = Scenes.Inactive("GameflowController");
		GameObject inputObject = Scenes.Inactive("InputController");
		GameObject movementObject = Scenes.Inactive("MovementController");
		GameObject guiObject = Scenes.Inactive("GuiController");
		GameObject levelGuiObject = Scenes.Inactive("LevelGUIController");
		GameflowController gameflow = Add<GameflowController>(gameflowObject);
		InputController input = Add<InputController>(inputObject);
		MovementController movement = Add<MovementController>(movementObject);
		input.moveController = movement;
		input.gameflowController = gameflow;
		// The keyboard and touch receivers share the input object and end at the one
		// InputController. The touch receiver reaches it through TouchBindings rather than
		// directly.
		Add<KeyboardInputReceiver>(inputObject).inputController = input;
		TouchBindings touchBindings = Add<TouchBindings>(inputObject);
		touchBindings.inputController = input;
		TouchInputReceiver touch = Add<TouchInputReceiver>(inputObject);
		touch.touchBindings = touchBindings;
		touch.swipeEnabled = touch.simpleTouchEnabled = true;

		// Gui takes the input controller for its GuiBindings and the input object as the
		// joystick's receiver, so it must run after the input wiring above.
		Gui(guiObject, levelGuiObject, input, inputObject);
		// Player hands back its weapon and walking controllers through out parameters, so the
		// movement controller can be wired to them and to the camera controller below.
		GameObject player = Player(movement, out WeaponController weapons, out WalkingController walking);
		// The rig follows the player, so it is built after it. It must also come before
		// Camera.main is read for the time effects.
		CameraController cameras = CameraRig(player);
		movement.walkController = walking;
		movement.camController = cameras;
		movement.wpnController = weapons;
		movement.playerObject = player;
		// The gameflow controller gets its references here but is woken only at the very end of
		// Build.
		gameflow.moveController = movement;
		gameflow.playerObject = player;
		gameflow.npcController = NPCController.Instance;
		gameflow.musicPlayer = MusicPlayer.Instance;

		Add<TimeController>(new GameObject("TimeController"));
		// Camera.main finds the camera that CameraRig created, tagged MainCamera and woke. If this
		// ran before CameraRig, it would get null.
		Add<TimeEffectsController>(new GameObject("TimeEffectsController")).gameCamera = Camera.main;
		GameObject cinematicObject = Scenes.Inactive("CinematicContrroller");
		CinematicContrroller cinematic = Add<CinematicContrroller>(cinematicObject);
		// The player-death clip sits on a child of the cinematic controller. The boss-intro camera
		// is put at the scene root, and LevelThree later adds a component to it and swaps its
		// clip.
		cinematic.playerDeathAnimation = Clips(Child("PlayerDeathCamera", cinematicObject.transform), Clip("PlayerDeath", 2f));
		cinematic.bossChickenAnimation = Clips(Child("BossIntroCamera", null), Clip("BossChickenIntro", 3f));
		cinematicObject.SetActive(true);
		GameObject progressObject = Scenes.Inactive("LevelProgressController");
		// The progress controller gets the gameflow controller while it sleeps and is woken in the
		// batch below.
		Add<LevelProgressController>(progressObject).gameFlowController = gameflow;

		// These sleeping objects wake together, after all their references are filled in. The
		// gameflow object is left out on purpose.
		foreach (GameObject go in new[] { inputObject, movementObject, guiObject, levelGuiObject, progressObject }) go.SetActive(true);
		// The main sound area covers the floor inside the walls, 58 by 58. LevelTwo's doors find
		// it by the name SoundArea, so that name must stay.
		SoundArea("SoundArea", Vector3.zero, new Vector3(58f, 6f, 58f));
		// Only 1, 2 and 3 add level content, and any other number gets the shared scene alone.
		// Each level receives the one object it needs: the player's gun, the player, or the
		// cinematic controller.
		if (number == 1) LevelOne(weapons.inventory.currentWeapon);
		if (number == 2) LevelTwo.Build(player);
		if (number == 3) LevelThree.Build(cinematic);
		// The gameflow object wakes last, after the level's own objects exist and every reference
		// on it is set.
		gameflowObject.SetActive(true);
	}

	/// <summary>Level 1: the tutorial with its checkpoint, the navigation arrow, the laser it shows and a weapon of
	/// another kind to find, and the arrow over the player's head; the gun holds the one round the tutorial's shoot step takes. Behind a wall beyond the weapon, out of
	/// sight while the tutorial runs, the two enemies the objective counts.</summary>
	static void LevelOne(PlayerWeapon gun) {
		// This overrides the 3 rounds WeaponParts gives every gun, so the player's gun holds a
		// single round.
		gun.weaponStats.ammoCapacity = 1;
		// The tutorial object sleeps while its checkpoint child, laser and weapon to find are
		// attached. It wakes with all of them set.
		GameObject go = Scenes.Inactive("TutorialSingleton");
		Child("Checkpoint", go.transform, new Vector3(0f, 1f, -5f));
		TutorialSingleton tutorial = Add<TutorialSingleton>(go);
		tutorial.tutorialLaser = new GameObject("TutorialLaser");
		// The laser starts hidden.
		tutorial.tutorialLaser.SetActive(false);
		// The weapon to find lies at z = 5, ahead of the player's start at z = -10. Lying enables
		// its pick-up trigger and spin and leaves it not ready to shoot.
		PlayerWeapon found = Weapon("WeaponToFind", null, new Vector3(6f, 0.5f, 5f), Bullet("WeaponToFindBullet"), false, true);
		// Six rounds and the LaserRifle id replace the 3 rounds and LaserPistol id that
		// WeaponParts gives, making it another kind than the player's gun.
		found.weaponStats.ammoCapacity = 6;
		found.weaponID = PlayerWeapon.PlayerWeapons.LaserRifle;
		tutorial.weaponToPickUp = found.transform;
		go.SetActive(true);
		// The cover wall at z = 16 runs from x = -15 to 15 and is on the ground layer, which the
		// enemies' sight masks include. The enemies stand behind it at z = 22.
		Box("Cover", new Vector3(0f, 2f, 16f), new Vector3(30f, 4f, 1f));
		// One enemy gun prefab is shared by both enemies.
		FastSpawnObject enemyGun = LevelTwo.EnemyGun("EnemyGun");
		for (int i = 1; i <= 2; i++) {
			// Enemy leaves each one asleep, so its life can be lowered from 100 to 50 before it
			// wakes. The first stands at x = -6 and the second at x = 6.
			NPC_AI enemy = LevelTwo.Enemy("Enemy" + i, new Vector3(i == 1 ? -6f : 6f, 1f, 22f), enemyGun, true);
			NPCCombatStats stats = enemy.GetComponent<NPCCombatStats>();
			stats.startlife = stats.maxLife = 50;
			enemy.gameObject.SetActive(true);
		}
		// The arrow hangs 2 units above the root of the gun's hierarchy. That root is the player
		// object, since the gun sits under the player's weapon mount.
		GameObject arrowObject = Scenes.Inactive("NavigationArrowController", gun.transform.root);
		arrowObject.transform.localPosition = new Vector3(0f, 2f, 0f);
		NavigationArrowController arrow = Add<NavigationArrowController>(arrowObject);
		arrow.arrow = Child("NavigationArrow", arrowObject.transform, Vector3.zero);
		// The arrow itself starts hidden under its controller.
		arrow.arrow.SetActive(false);
		// arrowIntro lasts 2 seconds and plays once, since its name is not in Clip's looping list.
		Clips(arrowObject, Clip("arrowIntro", 2f));
		arrowObject.SetActive(true);
	}

	/// <summary>A trigger box on the Ignore Raycast layer that only the player sets off, calling the method on the
	/// object (the trigger's own object when none); setUp adds the trigger's own parts before it wakes.</summary>
	public static CustomTrigger PlayerTrigger(string name, Vector3 position, Vector3 size, GameObject callObject, string methodName, System.Action<GameObject> setUp = null) {
		// The box goes on the Ignore Raycast layer and is then put to sleep, so the trigger
		// component is fully set up before it runs.
		BoxCollider box = Box(name, position, size, IgnoreRaycastLayer);
		box.isTrigger = true;
		box.gameObject.SetActive(false);
		CustomTrigger trigger = Add<CustomTrigger>(box.gameObject);
		// With the tag required, the trigger answers only to the player object, which Player tags
		// Player.
		trigger.isTagRequired = true;
		// A null callObject falls back to the trigger's own object. There, setUp can add the
		// component that carries methodName, as ScriptedTrigger does.
		trigger.callObject = callObject ?? box.gameObject;
		trigger.methodName = methodName;
		// setUp runs while the object sleeps, so anything it adds is configured before the trigger
		// wakes.
		if (setUp != null) setUp(box.gameObject);
		box.gameObject.SetActive(true);
		return trigger;
	}

	/// <summary>A sound area: a trigger on the Ignore Raycast layer that sight and bullets pass through.</summary>
	public static SoundSpreadArea SoundArea(string name, Vector3 position, Vector3 size) {
		// Unlike PlayerTrigger, the box stays awake while the area component is added.
		BoxCollider box = Box(name, position, size, IgnoreRaycastLayer);
		box.isTrigger = true;
		return Add<SoundSpreadArea>(box.gameObject);
	}

	/// <summary>
	/// The quality controller is filled in while asleep and woken only after its skybox material is
	/// registered.
	/// </summary>
	static void Quality() {
		GameObject go = Scenes.Inactive("QualityController");
		QualityController quality = Add<QualityController>(go);
		quality.androidSettings = Add<QualityPlatformLevel>(go);
		quality.androidSettings.platformSettings = new List<QualityLevelParams>();
		// There are four Android levels, 0 to 3. Each step widens camera distance, fog and culling
		// and turns on more effects. For example, level 2 gets camera distance 50, fog from 25 to
		// 45, culling at 30, enemy muzzle flashes and player lights, but no enemy lights, which
		// need level 3. Level 3 alone has fog off.
		for (int level = 0; level < 4; level++) {
			quality.androidSettings.platformSettings.Add(new QualityLevelParams {
				cameraDistance = 30f + 10f * level, fogEnabled = level < 3, fogStart = 15f + 5f * level, fogEnd = 25f + 10f * level,
				useCubemap = level > 0, blobShadowsEnabled = level > 0, cullingDistances = new List<float> { 10f + 10f * level },
				playerMuzzleFlash = level > 0, decalEnabled = level > 0, particleEnabled = level > 0, playerFlareNotImportant = level > 0,
				enemyMuzzleFlash = level > 1, enemyFlareNotImportant = level > 1, playerFlareImportant = level > 1, playerLightsEnabled = level > 1,
				enemyFlareImportant = level > 2, enemyLightsEnabled = level > 2,
			});
		}
		// One culling mask, for the enemy layer (1 << 10 = 1024), matches the single culling
		// distance each level lists.
		quality.qualityCullingMasks = new List<LayerMask> { 1 << EnemyLayer };
		quality.skyboxName = "Sky";
		// The Sky material is put into the resource table under Skyboxes/Sky before the controller
		// wakes.
		Resources.assets["Skyboxes/Sky"] = new Material { name = "Sky" };
		go.SetActive(true);
	}

	/// <summary>A pooled prefab: an asset that Instantiate copies.</summary>
	public static FastSpawnObject Prefab(string name, System.Action<GameObject> setUp = null) {
		GameObject go = new GameObject(name);
		// The object is made inactive before any component is added, so nothing on it runs as a
		// scene object while it is filled in.
		go.SetActive(false);
		FastSpawnObject prefab = go.AddComponent<FastSpawnObject>();
		// setUp runs before MakeAsset, so the parts it adds are in the asset that copies are made
		// from.
		if (setUp != null) setUp(go);
		Engine.MakeAsset(go);
		return prefab;
	}

	/// <summary>The pool with its effect prefabs, the decal atlas and the effects front.</summary>
	static void Effects() {
		// The pool object sleeps until every prefab slot is filled.
		GameObject go = Scenes.Inactive("MyFastSpawn");
		MyFastSpawn spawn = Add<MyFastSpawn>(go);
		spawn.bloodParticle = Prefab("BloodParticle");
		spawn.concreteParticle = Prefab("ConcreteParticle");
		spawn.metalParticle = Prefab("MetalParticle");
		spawn.shieldParticle = Prefab("ShieldParticle");
		spawn.destroyedTurretParticle = Prefab("DestroyedTurretParticle");
		spawn.muzzleFlashParticle = Prefab("MuzzleFlash");
		// Only the light flare carries parts of its own: a LightController and a Light.
		spawn.lightFlare = Prefab("LightFlare", flare => { Add<LightController>(flare); Add<Light>(flare); });
		go.SetActive(true);
		GameObject effectsObject = Scenes.Inactive("VisualEffectsSingleton");
		VisualEffectsSingleton effects = Add<VisualEffectsSingleton>(effectsObject);
		effects.mAtlasRenderer = Add<FastDecalsAtlasRenderer>(new GameObject("DecalAtlas"));
		// The atlas gets 15 item slots, left at their default values.
		effects.mAtlasRenderer.atlas.atlasItems = new FastDecalsAtlasItem[15];
		effectsObject.SetActive(true);
	}

	/// <summary>A bullet prefab: it flies and hits.</summary>
	public static FastSpawnObject Bullet(string name) {
		// The hit mask is everything but the pickup and Ignore Raycast layers: 1 << 11 | 1 << 2 is
		// 2052, and its complement is -2053. Bullets therefore pass through lying weapons, coins,
		// triggers and sound areas.
		return Prefab(name, go => Add<BulletBase>(go).hitMask = ~(1 << PickupLayer | 1 << IgnoreRaycastLayer));
	}

	/// <summary>A player weapon with its shot and pick-up clips; lying ones wait to be picked up.</summary>
	public static PlayerWeapon Weapon(string name, Transform parent, Vector3 position, FastSpawnObject bullet, bool hand, bool lying) {
		// The weapon sleeps under parent (or at the root when parent is null) while its parts are
		// added. It is put at the world position given, not a local one.
		GameObject go = Scenes.Inactive(name, parent);
		go.transform.position = position;
		PlayerWeapon weapon = WeaponParts(go, bullet, lying, hand);
		// When parent itself sleeps, as the player does while Player runs, the weapon stays asleep
		// until that parent wakes.
		go.SetActive(true);
		return weapon;
	}

	/// <summary>
	/// Gives go every part of a player weapon. hand selects the fist weapon and lying a weapon
	/// waiting on the floor. LevelTwo also calls it on a prefab object to make the gun enemies
	/// drop.
	/// </summary>
	public static PlayerWeapon WeaponParts(GameObject go, FastSpawnObject bullet, bool lying, bool hand = false) {
		string name = go.name;
		go.layer = PickupLayer;
		// The pick-up trigger sits on the pickup layer, which bullets ignore and the player's
		// CollisionHandler lists as collectible. It is enabled only while the weapon lies on the
		// floor.
		BoxCollider pickup = Add<BoxCollider>(go);
		pickup.isTrigger = true;
		pickup.enabled = lying;
		PlayerWeapon weapon = Add<PlayerWeapon>(go);
		// The hand weapon never runs out and is of the HandWeapon kind. Every other weapon starts
		// as a LaserPistol, which callers may overwrite.
		weapon.isHand = hand;
		weapon.infiniteAmmo = hand;
		weapon.weaponID = hand ? PlayerWeapon.PlayerWeapons.HandWeapon : PlayerWeapon.PlayerWeapons.LaserPistol;
		// A lying weapon cannot shoot until it is picked up, and a carried one is ready to shoot
		// and not pickable.
		weapon.readyToShoot = !lying;
		weapon.readyToPickUp = lying;
		// Every weapon starts with 3 rounds, power 60, sound range 15 and no flare. LevelOne
		// changes the rounds afterwards.
		weapon.weaponStats.ammoCapacity = 3;
		weapon.weaponStats.weaponPower = 60f;
		weapon.weaponStats.soundRange = 15f;
		weapon.weaponStats.useFlare = false;
		weapon.weaponStats.useMuzzleFlash = !hand;
		// One barrel, 0.6 units ahead of the weapon.
		weapon.weaponComponents.Barrels = new[] { Child(name + "Barrel", go.transform, new Vector3(0f, 0f, 0.6f)).transform };
		// The hand weapon has no bullet prefab; its hits come from the fist built below.
		weapon.weaponComponents.Bullet = hand ? null : bullet;
		// Gun bullets do 25 damage, half of the fist's 50.
		weapon.weaponComponents.bulletStats = new BulletStats { damage = 25 };
		GameObject visual = Child(name + "Renderer", go.transform);
		weapon.weaponVisuals.weaponRendererTransform = visual.transform;
		weapon.weaponVisuals.weaponRenderer = Add<MeshRenderer>(visual);
		weapon.weaponVisuals.normalMaterial = new Material { name = "Normal" };
		weapon.weaponVisuals.outlineMaterial = new Material { name = "Outline" };
		weapon.weaponVisuals.weaponRotate = Add<SimpleRotate>(go);
		// The spin is on only while the weapon lies, like the pick-up trigger.
		weapon.weaponVisuals.weaponRotate.enabled = lying;
		GameObject physical = Child(name + "Physics", go.transform);
		BoxCollider physicalBox = Add<BoxCollider>(physical);
		// The physical collider is a thin 0.1 by 0.1 by 0.5 box on its own child, and it starts
		// disabled.
		physicalBox.size = new Vector3(0.1f, 0.1f, 0.5f);
		weapon.physicalCollider = physicalBox;
		weapon.physicalCollider.enabled = false;
		// Only droppable weapons get the drop sound, and it starts disabled.
		if (!hand) {
			SoundOnCollision dropSound = Add<SoundOnCollision>(go);
			dropSound.sound.clips = new List<AudioClip> { new AudioClip("weaponDrop", 0.4f) };
			dropSound.enabled = false;
		}
		weapon.animationSettings.shootAnimationName = "shoot";
		weapon.animationSettings.pickUpAnimationName = "pickup";
		// The hand's 0.4-second swing fires at 0.05, turns the fist's bullet on at 0.1 and off at
		// 0.3, and ends at 0.4. A gun's 0.3-second shot fires at 0.05 and ends at 0.3. Neither
		// loops, since shoot is not a looping name.
		AnimationClip shot = hand ? Clip("shoot", 0.4f, 0.05f, "fire", 0.1f, "activateBullet", 0.3f, "desactivateBullet", 0.4f, "shootAnimationEnded") : Clip("shoot", 0.3f, 0.05f, "fire", 0.3f, "shootAnimationEnded");
		// The pick-up clip ends with the same shootAnimationEnded event, at 0.3 seconds.
		weapon.animationSettings._animation = Clips(go, shot, Clip("pickup", 0.3f, 0.3f, "shootAnimationEnded"));
		if (hand) {
			// The fist is a trigger 0.8 units ahead of the weapon. Its kinematic rigidbody lets it
			// report trigger contacts while it moves with the weapon, without being pushed by
			// physics.
			BoxCollider fist = Add<BoxCollider>(Child("Fist", go.transform, new Vector3(0f, 0f, 0.8f)));
			fist.isTrigger = true;
			fist.size = new Vector3(0.6f, 1f, 0.8f);
			Rigidbody fistBody = Add<Rigidbody>(fist.gameObject);
			fistBody.isKinematic = true;
			weapon.handBullet = Add<BulletBase>(fist.gameObject);
			weapon.handBullet.isHandBullet = true;
			weapon.handBullet.stats = new BulletStats { damage = 50 };
		}
		return weapon;
	}

	/// <summary>
	/// Builds the player asleep with its physics, stats, animation, sounds and both weapons, then
	/// wakes it. It returns its weapon and walking controllers through the out parameters.
	/// </summary>
	static GameObject Player(MovementController movement, out WeaponController weapons, out WalkingController walking) {
		GameObject player = Scenes.Inactive("Player");
		player.tag = "Player";
		player.layer = PlayerLayer;
		// The player starts 10 units south of the center and 1 unit up, so the 2-unit capsule
		// rests on the floor top at y = 0.
		player.transform.position = new Vector3(0f, 1f, -10f);
		Rigidbody body = Add<Rigidbody>(player);
		// Rotation is frozen so physics cannot tip the player over.
		body.constraints = RigidbodyConstraints.FreezeRotation;
		CapsuleCollider capsule = Add<CapsuleCollider>(player);
		capsule.radius = 0.4f;
		capsule.height = 2f;
		CharacterStats stats = Add<CharacterStats>(player);
		stats.walkStats = Add<WalkingStats>(player);
		stats.walkStats.data.WALK_SPEED = 3f;
		stats.walkStats.data.RUN_SPEED = 5f;
		stats.walkStats.data.ACCELERATION = 100f;
		stats.walkStats.data.JUMP_SPEED = 5f;
		stats.walkStats.data.DOUBLE_JUMP_SPEED = 5f;
		stats.walkStats.data.ROTATE_SPEED = 10f;
		stats.walkStats.data.canDoubleJump = true;
		// The walking stats, the walking controller and the collision handler all treat the ground
		// layer alone as ground, so only layer-8 boxes count as floor for them.
		stats.walkStats.groundMask = 1 << GroundLayer;
		stats.attackStats = Add<AttackStats>(player);
		stats.attackStats.stats.type = AttackStats.AttackType.Bullet;
		stats.combatStats = Add<PlayerCombatStats>(player);
		// Life starts full at 100, and the shield starts at 20 of a possible 50.
		stats.combatStats.startLife = stats.combatStats.maxLife = 100;
		stats.combatStats.maxShield = 50;
		stats.combatStats.startShield = 20;
		stats.combatStats.removeLifeAfterShieldDefault = true;
		stats.followTransform = player.transform;
		walking = Add<WalkingController>(player);
		walking.jumpableMask = 1 << GroundLayer;
		walking.movementAdjustsTime = true;
		AnimationManager animations = Add<AnimationManager>(player);
		animations.walking = Add<WalkAnimations>(player);
		animations.walking.idle = "idle";
		animations.walking.walk = "walk";
		animations.walking.run = "run";
		animations.walking.jump = "jump";
		// Footsteps fall half a cycle apart in both gaits: at 0.25 and 0.75 of the 1-second walk,
		// and at 0.15 and 0.45 of the 0.6-second run. The jump clip plays once, with its cry at
		// 0.05.
		Clips(player, Clip("idle", 1f), Clip("walk", 1f, 0.25f, "playFootstepSound", 0.75f, "playFootstepSound"), Clip("run", 0.6f, 0.15f, "playFootstepSound", 0.45f, "playFootstepSound"), Clip("jump", 0.5f, 0.05f, "playCrySound"));
		Add<Footsteps>(player);
		CharacterSounds voice = Add<CharacterSounds>(player);
		voice.playRegularSound = true;
		voice.regularSounds.clips = new List<AudioClip> { new AudioClip("breath", 1f) };
		Add<CharacterAnimationSounds>(player).crySound.clips = new List<AudioClip> { new AudioClip("jumpCry", 0.5f) };
		// The shadow projector sits 0.9 below the player's center, just above the capsule's bottom
		// at -1.
		GameObject shadow = Child("BlobShadow", player.transform, new Vector3(0f, -0.9f, 0f));
		Add<Projector>(shadow);
		Add<BlobShadowQuality>(shadow);
		CollisionHandler collisions = Add<CollisionHandler>(player);
		collisions.moveController = movement;
		collisions.groundMask = 1 << GroundLayer;
		collisions.collectibleLayers = 1 << PickupLayer;
		VisibilityPoints points = Add<VisibilityPoints>(player);
		// Two sight targets, 0.5 and 0.8 above the center, are both listed in points.
		points.targetPoint = Child("TargetPoint", player.transform, new Vector3(0f, 0.5f, 0f)).transform;
		points.upperTargetPoint = Child("HeadPoint", player.transform, new Vector3(0f, 0.8f, 0f)).transform;
		points.points = new List<Transform> { points.targetPoint, points.upperTargetPoint };
		SoundSpreadEmitter emitter = Add<SoundSpreadEmitter>(player);
		weapons = Add<WeaponController>(player);
		weapons.soundEmitter = emitter;
		weapons.weaponMount = Child("WeaponMount", player.transform, new Vector3(0.3f, 0.5f, 0.5f)).transform;
		// Weapon wakes the hand weapon and the gun, but they stay asleep with the player until it
		// wakes at the end.
		weapons.inventory.handWeapon = Weapon("HandWeapon", player.transform, player.transform.position, null, true, false);
		// The gun is placed at the mount's world position, which is 0.3 right, 0.5 up and 0.5
		// ahead of the player.
		weapons.inventory.currentWeapon = Weapon("Gun", weapons.weaponMount, weapons.weaponMount.position, Bullet("PlayerBullet"), false, false);
		player.SetActive(true);
		return player;
	}

	/// <summary>
	/// Builds the chain follow point, pivot, holder, camera, plus a sleeping rig object that holds
	/// the camera scripts. Only the third-person camera is enabled.
	/// </summary>
	static CameraController CameraRig(GameObject player) {
		GameObject rig = Scenes.Inactive("CameraRig");
		// The follow point sits at the scene root, not under the player, and gets the player as
		// FollowPoint's target. The camera ends up 2 above and 3 behind it (pivot 1.5 up, holder
		// 0.5 up and 3 back).
		GameObject follow = Child("FollowPoint", null, player.transform.position);
		FollowPoint followPoint = Add<FollowPoint>(follow);
		followPoint.target = player.transform;
		followPoint.shouldFollow = true;
		GameObject pivot = Child("CameraPivot", follow.transform, new Vector3(0f, 1.5f, 0f));
		GameObject holder = Child("CameraHolder", pivot.transform, new Vector3(0f, 0.5f, -3f));
		GameObject cameraObject = Child("MainCamera", holder.transform);
		// This tag is what Camera.main looks for in Build.
		cameraObject.tag = "MainCamera";
		Add<Camera>(cameraObject);
		Add<AudioListener>(cameraObject);
		Add<CameraCullingQuality>(cameraObject);
		MoveCamera3rdPerson third = Add<MoveCamera3rdPerson>(rig);
		third.camTransform = holder.transform;
		third.actualCamera = cameraObject.GetComponent<Camera>();
		third.lookAtPoint = Child("LookAtPoint", pivot.transform).transform;
		third.followingCameraPoint = followPoint;
		third.rotateAroundTransform = pivot.transform;
		MoveCamera1stPerson first = Add<MoveCamera1stPerson>(rig);
		first.camTransform = holder.transform;
		// Both camera scripts drive the same holder and the same camera.
		first.actualCamera = third.actualCamera;
		first.playerTransform = player.transform;
		// First person starts disabled; CameraController holds both scripts.
		first.enabled = false;
		CameraController cameras = Add<CameraController>(rig);
		cameras.camera3Person = third;
		cameras.camera1Person = first;
		rig.SetActive(true);
		return cameras;
	}

	/// <summary>
	/// Fills the sleeping GUI and level-GUI objects from Build, which wakes them later. Everything
	/// below is made before they wake.
	/// </summary>
	static void Gui(GameObject guiObject, GameObject levelGuiObject, InputController input, GameObject touchReceiver) {
		GuiController gui = Add<GuiController>(guiObject);
		gui.popupController = Add<PopupController>(guiObject);
		gui.popupController.globalPopup.settingsPopup = Scenes.Popup("SettingsPopup", 5, true);
		gui.popupController.globalPopup.rateUsPopup = Scenes.Popup("RateUsPopup", 20);
		gui.fadePanel = Scenes.Panel("FadePanel");
		gui.labelController = Add<LabelController>(guiObject);
		LabelController.LabelAnchorTransforms anchors = gui.labelController.anchors;
		// Eight label anchors, each built by Anchor with its own label display.
		anchors.CenterAnchor = Anchor("Center"); anchors.CenterLeftAnchor = Anchor("CenterLeft"); anchors.CenterRightAnchor = Anchor("CenterRight");
		anchors.TopLeftAnchor = Anchor("TopLeft"); anchors.TopRightAnchor = Anchor("TopRight"); anchors.BottomLeftAnchor = Anchor("BottomLeft");
		anchors.BottomRightAnchor = Anchor("BottomRight"); anchors.BottomCenterAnchor = Anchor("BottomCenter");

		LevelGUIController levelGui = Add<LevelGUIController>(levelGuiObject);
		LevelGUIController.LevelGUIElements hud = levelGui.levelGUIElements;
		GameObject joystickObject = Scenes.Inactive("Joystick");
		// The joystick sends to the input object, where the touch receiver lives. It sleeps until
		// its tween, scale and manual-control parts are added.
		EasyJoystick joystick = Add<EasyJoystick>(joystickObject);
		joystick.receiverGameObject = touchReceiver;
		hud.joyStick = Add<JoyStickAlphaTween>(joystickObject);
		hud.joyStick.fadeDuration = 0.2f;
		Add<JoyStickScale>(joystickObject);
		Add<ManualControl>(joystickObject).Joystick = joystick;
		joystickObject.SetActive(true);
		hud.shootButton = Scenes.Panel("ShootButton");
		hud.pauseButton = Scenes.Panel("PauseButton");
		hud.pickUpWeaponButton = Scenes.Panel("PickUpWeaponButton");
		hud.timer = Scenes.Panel("Timer");
		hud.ammo = Scenes.Panel("Ammo");
		hud.crosshair = Scenes.Panel("Crosshair");
		hud.enemyRadar = Scenes.Panel("EnemyRadarPanel");
		// The three crosshair triangles are children of the crosshair panel.
		hud.TopCrosshairTriangle = Child("TopCrosshairTriangle", hud.crosshair.transform).transform;
		hud.LeftCrosshairTriangle = Child("LeftCrosshairTriangle", hud.crosshair.transform).transform;
		hud.RightCrosshairTriangle = Child("RightCrosshairTriangle", hud.crosshair.transform).transform;
		hud.ammoLabel = Label("AmmoLabel", hud.ammo.transform);
		// The timer shows minutes, seconds and milliseconds as two labels each, six in all, under
		// the sleeping digits object.
		TimerDigits digits = Add<TimerDigits>(Scenes.Inactive("TimerDigits"));
		digits.minutesFirstDigit = Label("Minutes1", digits.transform); digits.minutesSecondDigit = Label("Minutes2", digits.transform);
		digits.secondsFirstDigit = Label("Seconds1", digits.transform); digits.secondsSecondDigit = Label("Seconds2", digits.transform);
		digits.millisecondsFirstDigit = Label("Milliseconds1", digits.transform); digits.millisecondsSecondDigit = Label("Milliseconds2", digits.transform);
		digits.gameObject.SetActive(true);
		hud.timerDigits = digits;
		// The shoot button's tutorial arrow starts hidden.
		hud.shootButtonTutorialArrow = new GameObject("ShootButtonTutorialArrow");
		hud.shootButtonTutorialArrow.SetActive(false);
		GameObject objectivesObject = Scenes.Inactive("PausePopupObjectives");
		PausePopupObjectives objectives = Add<PausePopupObjectives>(objectivesObject);
		// There is one entry per objective, named from the enum value, for example KillObjective
		// with KillObjectiveLabel. ConvertAll keeps the order Kill, Boss, Complete.
		objectives.objectives = System.Array.ConvertAll(new[] { LevelRequirements.Objective.Kill, LevelRequirements.Objective.Boss, LevelRequirements.Objective.Complete }, o => {
			GameObject entry = Child(o + "Objective", objectivesObject.transform);
			return new PausePopupObjectives.PauseObjectives { objective = o, objectiveGameObject = entry, objectiveLabel = Label(o + "ObjectiveLabel", entry.transform) };
		});
		objectivesObject.SetActive(true);
		hud.popupObjectives = objectives;
		GameObject radarObject = Scenes.Inactive("EnemyRadar");
		EnemyRadar radar = Add<EnemyRadar>(radarObject);
		// Five radar blips, each made 100 units below the radar object.
		radar.enemies = new UISprite[5];
		for (int i = 0; i < radar.enemies.Length; i++) {
			radar.enemies[i] = Add<UISprite>(Child("RadarEnemy" + i, radarObject.transform, new Vector3(0f, -100f, 0f)));
		}
		radarObject.SetActive(true);

		LevelGUIController.LevelGUIPopups popups = levelGui.levelGUIPopups;
		popups.pausePopup = Scenes.Popup("PausePopup", 10);
		popups.quitGameConfirmationPopup = Scenes.Popup("QuitConfirmationPopup", 5, true);
		popups.restartGameConfirmationPopup = Scenes.Popup("RestartConfirmationPopup", 5, true);
		popups.levelFinishedPopup = Scenes.Popup("LevelFinishedPopup", 1);
		popups.levelFailedPopup = Scenes.Popup("LevelFailedPopup", 1);
		popups.lastLevelFinishedPopup = Scenes.Popup("LastLevelFinishedPopup", 1);
		popups.levelFinishedPopupTitle = Label("LevelFinishedTitle", popups.levelFinishedPopup.transform);
		popups.lastLevelFinishedPopupTitle = Label("LastLevelFinishedTitle", popups.lastLevelFinishedPopup.transform);
		// The 0.3-second shake clip plays once.
		levelGui.shakeAnimation = Clip("shake", 0.3f);
		levelGui.guiBindings = Add<GuiBindings>(new GameObject("GuiBindings"));
		levelGui.guiBindings.inputController = input;
		levelGui.loadingPanel = Scenes.Panel("LoadingPanel", null, true);
		// The settings popup's content is its first child, so Scenes.Popup must give it one. The
		// controls and close button go there.
		Transform settingsContent = gui.popupController.globalPopup.settingsPopup.transform.GetChild(0);
		UIButton close = Scenes.Button("SettingsCloseButton", Scenes.SettingsControls(settingsContent), "closeSettings", settingsContent);
		// Closing the settings also reloads sensitivity from prefs and closes the open
		// confirmation popup. These two delegates are added after the button's own closeSettings
		// target.
		close.onClick.Add(new EventDelegate(levelGui.guiBindings, "updateSensitivityFromPrefs"));
		close.onClick.Add(new EventDelegate(levelGui, "closeCurrentConfirmationPopup"));
	}

	/// <summary>A label anchor with its display: a label on a fading panel.</summary>
	static Transform Anchor(string name) {
		// The anchor is made awake. Only its label display sleeps while the label and its
		// controller are added, so the controller holds its label when it wakes.
		GameObject anchor = new GameObject(name + "Anchor");
		PanelAnimationInfo display = Scenes.Panel(name + "Label", anchor.transform);
		display.gameObject.SetActive(false);
		Add<UILabel>(display.gameObject);
		display.gameObject.AddComponent<LabelDisplayController>().label = display.GetComponent<UILabel>();
		display.gameObject.SetActive(true);
		return anchor.transform;
	}
}

/// <summary>Level 2, on grass: a short intro, a kill objective, an enemy that chases and one that strafes, one
/// that runs away and one that attacks, a weapon lying to be picked up; an activator trigger that starts a spawner
/// and a turret in its silo, an enemy walking a path, doors between two sound areas, a scripted trigger that changes
/// an enemy, and the scripted corner.</summary>
public static class LevelTwo {
	/// <summary>
	/// Relies on the shared scene: the player's Footsteps, NPCController.Instance and, through
	/// Doors, the SoundArea object. Walker must run before ScriptedTrigger, which finds the walker
	/// by name.
	/// </summary>
	public static void Build(GameObject player) {
		player.GetComponent<Footsteps>().groundType = Footsteps.GroundType.Grass;
		// A LaserRifle lies at x = 2, z = -6, 4 units north of the player's start.
		LevelScene.Weapon("LyingGun", null, new Vector3(2f, 0.5f, -6f), LevelScene.Bullet("LyingGunBullet"), false, true).weaponID = PlayerWeapon.PlayerWeapons.LaserRifle;
		FastSpawnObject gun = EnemyGun("EnemyGun");
		NPCController npcs = NPCController.Instance;
		npcs.laser = gun;
		// The gun enemies drop is a prefab with lying weapon parts, so a dropped copy is pickable
		// at once. It gets its own bullet prefab.
		npcs.playerLaser = LevelScene.Prefab("DroppedLaser", go => LevelScene.WeaponParts(go, LevelScene.Bullet("DroppedLaserBullet"), true));
		npcs.whiteMaterial = new Material { name = "White" };
		npcs.whiteDeadMaterial = new Material { name = "WhiteDead" };
		NPC_AI shooter = Enemy("Enemy1", new Vector3(0f, 1f, 10f), gun, true);
		shooter.combatAI.weaponLeftAfterDeath.weaponThorwAwayFastPrefab = npcs.playerLaser;
		// This first shooter always drops that gun (probability 1), with 2 rounds in it.
		shooter.combatAI.weaponLeftAfterDeath.leaveWeaponProbability = 1f;
		shooter.combatAI.weaponLeftAfterDeath.ammoToLeave = 2;
		// It is woken only now, after the drop settings, since Enemy leaves it asleep.
		shooter.gameObject.SetActive(true);
		Strafer(gun);
		Walker();
		RunnerAndAttacker();
		Intro();
		Spawner();
		Doors();
		ScriptedTrigger();
		ScriptedCorner();
	}

	/// <summary>The enemies' weapon: it fires at once, with no ammo to run out of.</summary>
	public static FastSpawnObject EnemyGun(string name) {
		// The bullet prefab is made first and is the one every copy of this gun fires.
		FastSpawnObject bullet = LevelScene.Bullet(name + "Bullet");
		return LevelScene.Prefab(name, go => {
			go.AddComponent<Animation>();
			EnemyWeapon weapon = go.AddComponent<EnemyWeapon>();
			weapon.infiniteAmmo = true;
			weapon.weaponStats.weaponPower = 40f;
			weapon.weaponStats.soundRange = 15f;
			weapon.weaponComponents.Barrels = new[] { LevelScene.Child(name + "Barrel", go.transform, new Vector3(0f, 0f, 0.6f)).transform };
			weapon.weaponComponents.Bullet = bullet;
			// Enemy bullets do 5 damage, against 25 for the player's.
			weapon.weaponComponents.bulletStats = new BulletStats { damage = 5 };
		});
	}

	/// <summary>A robot that strafes beside its place while it shoots at the player it has noticed, and breaks
	/// apart when it dies.</summary>
	static void Strafer(FastSpawnObject gun) {
		NPC_AI strafer = Enemy("Enemy2", new Vector3(8f, 1f, 12f), gun, true);
		NPCDetectionBehaviour detection = strafer.defaultDetectionBehaviour;
		// Found and alert switch it to Strafing instead of chasing. Lost keeps the Chase that
		// EnemyParts set.
		detection.stateToChangeWhenFound = detection.stateToChangeWhenAlert = NPC_AI.AiState.Strafing;
		strafer.strafeStats.speed = 2f;
		strafer.strafeStats.turnSpeed = 4f;
		// It strafes up to 3 units to either side, playing the looping chase clip.
		strafer.strafeStats.strafeMaxDistanceSide = 3f;
		strafer.strafeStats.animationData.STATE_ANIMATION_NAME = "chase";
		RobotDeath parts = strafer.gameObject.AddComponent<RobotDeath>();
		parts.objectsToDetach = new List<GameObject>();
		foreach (string part in new[] { "RobotArmLeft", "RobotArmRight" }) {
			// The part name's ending puts the left arm at x = -0.5 and the right at 0.5.
			GameObject arm = LevelScene.Child(part, strafer.transform, new Vector3(part.EndsWith("Left") ? -0.5f : 0.5f, 0.3f, 0f));
			arm.AddComponent<MeshRenderer>();
			arm.AddComponent<BoxCollider>().size = new Vector3(0.2f, 0.6f, 0.2f);
			// Both arms are listed in objectsToDetach.
			parts.objectsToDetach.Add(arm);
		}
		parts.destroyedMaterial = new Material { name = "RobotDestroyed" };
		parts.playSound = true;
		parts.deathSound.clips = new List<AudioClip> { new AudioClip("robotBreak", 1f) };
		strafer.gameObject.SetActive(true);
	}

	/// <summary>The level's short intro: HUD, radar, joystick and objectives come after its clip.</summary>
	static void Intro() {
		// The intro object sleeps until its controller and 1-second intro clip are in place. The
		// clip plays once, since intro is not a looping name.
		GameObject go = Scenes.Inactive("IntroController");
		go.AddComponent<IntroController>();
		Animation clips = go.AddComponent<Animation>();
		clips.playAutomatically = false;
		clips.AddClip(LevelScene.Clip("intro", 1f), "intro");
		go.SetActive(true);
	}

	/// <summary>An enemy walking a path of three points until it notices the player.</summary>
	static void Walker() {
		GameObject pathObject = Scenes.Inactive("WalkerPath");
		FakeTweenPath path = LevelScene.Add<FakeTweenPath>(pathObject);
		// The looping path runs from (-20, 20) east to (-10, 20), then north to (-10, 25), given
		// as x, z.
		path.tweenPoints = new List<Transform> { LevelScene.Child("PathPoint1", pathObject.transform, new Vector3(-20f, 1f, 20f)).transform, LevelScene.Child("PathPoint2", pathObject.transform, new Vector3(-10f, 1f, 20f)).transform, LevelScene.Child("PathPoint3", pathObject.transform, new Vector3(-10f, 1f, 25f)).transform };
		path.loop = true;
		pathObject.SetActive(true);
		// The walker is unarmed, since its gun is null, and starts on the first path point.
		NPC_AI walker = Enemy("Walker", new Vector3(-20f, 1f, 20f), null, true);
		walker.state = NPC_AI.AiState.Tween;
		walker.tweenStats.fakePath = path;
		walker.tweenStats.speed = 2f;
		walker.tweenStats.turnSpeed = 4f;
		walker.tweenStats.animationData.STATE_ANIMATION_NAME = "chase";
		walker.gameObject.SetActive(true);
	}

	/// <summary>A trigger in front of the player's start that starts a spawner with two spawn points and a turret
	/// that rises from its silo.</summary>
	static void Spawner() {
		// Spawned enemies are pooled copies of an unarmed enemy prefab built by EnemyParts.
		FastSpawnObject enemy = LevelScene.Prefab("SpawnedEnemy", go => EnemyParts(go, null));
		GameObject spawnerObject = Scenes.Inactive("Spawner");
		NPCSpawner spawner = LevelScene.Add<NPCSpawner>(spawnerObject);
		spawner.isRegularSpawner = true;
		// At most 2 come from this spawner, with up to 12 enemies in the scene. It tries every 0.2
		// seconds, with a fixed 0.5 seconds between spawns, because minimum and maximum are equal.
		spawner.maxEnemiesOnTheScene = 12;
		spawner.maxEnemiesToSpawn = 2;
		spawner.timeBetweenSpawnTries = 0.2f;
		spawner.minTimeBetweenSpawns = spawner.maxTimeBetweenSpawn = 0.5f;
		spawner.spawnPoints = new List<NPCSpawnPoint> { SpawnPoint("SpawnPoint1", new Vector3(-12f, 1f, 0f)), SpawnPoint("SpawnPoint2", new Vector3(12f, 1f, 0f)) };
		// One enemy type with 3 left, using the White laser preset that always leaves its weapon
		// with 2 rounds. Copies start in Chase.
		NPCSpawnData data = new NPCSpawnData { usePreset = true, enemiesLeftOfThisType = 3 };
		data.predefinedNPC = new NPCSpawnPreset { type = NPCSpawnPreset.Type.White, weaponType = NPCSpawnPreset.Weapon.Laser, leaveWeaponProbability = 1f, leaveWeaponAmmo = 2 };
		data.spawnObject = new NPCSpawnObject { npcFastSpawnPrefab = enemy, state = NPC_AI.AiState.Chase, weaponLeftAfterDeath = new StuffLeftBehind(), statesToOverride = new List<NPCStateOverrideData>() };
		spawner.npcObjects = new List<NPCSpawnData> { data };
		spawnerObject.SetActive(true);

		// The activator is a trigger wall from x = -10 to 10 at z = -3, which the player crosses
		// walking north from z = -10.
		BoxCollider box = LevelScene.Box("ActivatorTrigger", new Vector3(0f, 1f, -3f), new Vector3(20f, 4f, 1f), LevelScene.IgnoreRaycastLayer);
		box.isTrigger = true;
		box.gameObject.SetActive(false);
		// The trigger sleeps while its lists are filled. Turret builds and wakes the silo and
		// turret in between.
		NPCActivatorTrigger trigger = LevelScene.Add<NPCActivatorTrigger>(box.gameObject);
		trigger.isTagRequired = true;
		trigger.spawnersToActivate = new List<NPCSpawner> { spawner };
		trigger.turretsToActivate = new List<TowerController> { Turret() };
		box.gameObject.SetActive(true);
	}

	/// <summary>
	/// A 2-unit trigger cube whose own transform is the spawn position. It sleeps while its effect
	/// and sound are added.
	/// </summary>
	static NPCSpawnPoint SpawnPoint(string name, Vector3 position) {
		BoxCollider box = LevelScene.Box(name, position, new Vector3(2f, 2f, 2f), LevelScene.IgnoreRaycastLayer);
		box.isTrigger = true;
		box.gameObject.SetActive(false);
		NPCSpawnPoint point = LevelScene.Add<NPCSpawnPoint>(box.gameObject);
		point.spawnPosition = box.transform;
		point.useEffect = true;
		point.spawnEffect = LevelScene.Add<SpawnEffectController>(box.gameObject);
		point.spawnEffect.effect = new GameObject(name + "Effect");
		// The spawn effect object starts hidden.
		point.spawnEffect.effect.SetActive(false);
		point.spawnSound.clips = new List<AudioClip> { new AudioClip("spawn", 1f) };
		point.layersThatDisableSpawnPoint = 1 << LevelScene.EnemyLayer;
		box.gameObject.SetActive(true);
		return point;
	}

	/// <summary>A turret that rises from its silo, turns, sees and shoots.</summary>
	static TowerController Turret() {
		GameObject siloObject = Scenes.Inactive("Silo");
		siloObject.transform.position = new Vector3(-18f, 0f, -2f);
		Silo silo = LevelScene.Add<Silo>(siloObject);
		Animation lift = LevelScene.Add<Animation>(siloObject);
		lift.playAutomatically = false;
		// The 1-second open clip calls lowerCheckpoint at its start and upperCheckpoint at its
		// end. It is both the default clip and registered as open.
		lift.clip = LevelScene.Clip("open", 1f, 0f, "lowerCheckpoint", 1f, "upperCheckpoint");
		lift.AddClip(lift.clip, "open");
		siloObject.SetActive(true);

		// The turret sleeps under the already woken silo, 1 unit above it.
		GameObject go = Scenes.Inactive("Turret", siloObject.transform);
		go.layer = LevelScene.EnemyLayer;
		go.transform.localPosition = new Vector3(0f, 1f, 0f);
		// The kinematic body is not moved by physics.
		go.AddComponent<Rigidbody>().isKinematic = true;
		BoxCollider body = LevelScene.Add<BoxCollider>(go);
		// The body box is 1.2 wide and 2 tall, centered 0.5 up, so it spans from 0.5 below the
		// turret to 1.5 above.
		body.center = new Vector3(0f, 0.5f, 0f);
		body.size = new Vector3(1.2f, 2f, 1.2f);
		TowerController turret = LevelScene.Add<TowerController>(go);
		turret.silo = silo;
		turret.startLife = 30;
		turret.countToKillTotal = true;
		Transform horizontal = LevelScene.Child("TurretYaw", go.transform, Vector3.zero).transform;
		// Yaw holds pitch, and pitch holds both the gun and the eyes, so aiming and looking turn
		// together on either axis.
		Transform vertical = LevelScene.Child("TurretPitch", horizontal, new Vector3(0f, 0.3f, 0f)).transform;
		turret.horizontalTransform = horizontal;
		turret.verticalTransform = vertical;
		FastSpawnObject gun = EnemyGun("TurretGun");
		// The turret's gun prefab, unlike the other enemy guns, has muzzle flash turned on.
		gun.GetComponent<EnemyWeapon>().weaponStats.useMuzzleFlash = true;
		turret.weaponPrefabs = new List<TowerController.WeaponSpawnPoint> { new TowerController.WeaponSpawnPoint { weaponPrefab = gun.gameObject, weaponParent = vertical, isMain = true } };
		turret.soundParameters.rotationAudioSourceX = LevelScene.Add<AudioSource>(go);
		// A fixed 0.5 seconds between shots, since minimum and maximum are equal; both rotation
		// speeds are 200.
		turret.shootingParameters.minTimeBetweenShots = turret.shootingParameters.maxTimeBetweenShots = 0.5f;
		turret.rotationParameters.rotationXspeed = turret.rotationParameters.rotationYspeed = 200f;
		Eyes eyes = LevelScene.Add<Eyes>(vertical.gameObject);
		eyes.sightMask = 1 << LevelScene.GroundLayer | 1 << LevelScene.PlayerLayer;
		eyes.targetMask = 1 << LevelScene.PlayerLayer;
		eyes.sight = 30f;
		// A 360-degree view out to 30 units.
		eyes.visibilityAngle = 360f;
		turret.eyes = eyes;
		LevelScene.Add<SoundSpreadEmitter>(go);
		SoundSpreadDetector ears = LevelScene.Add<SoundSpreadDetector>(go);
		// The ears report to the turret, out to 30 units, the same as its sight.
		ears.towerController = turret;
		ears.range = 30f;
		go.SetActive(true);
		return turret;
	}

	/// <summary>Doors in a wall that splits a side room's sound area from the main one.</summary>
	static void Doors() {
		// The side room's area spans x 16 to 24 and z -24 to -16.
		SoundSpreadArea side = LevelScene.SoundArea("SideRoomArea", new Vector3(20f, 2f, -20f), new Vector3(8f, 4f, 8f));
		GameObject go = Scenes.Inactive("DoorTrigger");
		go.layer = LevelScene.IgnoreRaycastLayer;
		go.transform.position = new Vector3(15f, 1f, -20f);
		BoxCollider box = LevelScene.Add<BoxCollider>(go);
		box.isTrigger = true;
		box.size = new Vector3(4f, 3f, 4f);
		DoorAnimationScript doors = LevelScene.Add<DoorAnimationScript>(go);
		// Both players and enemies set the doors off, while the sound-emitting mask holds the
		// player layer alone.
		doors.activeMask = 1 << LevelScene.PlayerLayer | 1 << LevelScene.EnemyLayer;
		doors.soundEmittingMask = 1 << LevelScene.PlayerLayer;
		doors.closeAfterExitTime = 1f;
		// GameObject.Find returns only active objects, so the main SoundArea from LevelScene.Build
		// must exist awake, under that name, before LevelTwo runs.
		doors.areaToMerge1 = GameObject.Find("SoundArea").GetComponent<SoundSpreadArea>();
		doors.areaToMerge2 = side;
		LevelScene.Add<SoundSpreadEmitter>(go);
		GameObject wing = new GameObject("DoorWing");
		// The wing is active itself but sits under the sleeping door object, so it wakes with it.
		wing.transform.parent = go.transform;
		DoorMovable door = LevelScene.Add<DoorMovable>(wing);
		door.openClip = "doorOpen";
		door.closeClip = "doorClose";
		Animation clips = LevelScene.Add<Animation>(wing);
		clips.playAutomatically = false;
		// Each 0.5-second clip calls its event at its very end: doorsOpened or doorsClosed.
		clips.AddClip(LevelScene.Clip("doorOpen", 0.5f, 0.5f, "doorsOpened"), "doorOpen");
		clips.AddClip(LevelScene.Clip("doorClose", 0.5f, 0.5f, "doorsClosed"), "doorClose");
		doors.doors = new List<DoorMovable> { door };
		go.SetActive(true);
	}

	/// <summary>An unarmed NPC that stands in its clip until the level's scripting changes it, or, given a state
	/// to change to when found, until it sees the player; set on the player, it comes up to it.</summary>
	static NPC_AI Bystander(string name, Vector3 position, NPC_AI.AiState whenFound = NPC_AI.AiState.None) {
		// Enemy leaves the NPC asleep, so the caller must wake it. The catch distance drops from
		// EnemyParts' 36 (6 units squared) to 1 (1 unit squared), so a chase ends only right
		// beside the target.
		NPC_AI ai = Enemy(name, position, null, true);
		ai.chasingStats.requiredSqrDistanceToCatchTarget = 1f;
		NPCDetectionBehaviour detection = ai.defaultDetectionBehaviour;
		// Combat mode is off for every detection event, and alert and lost change nothing. Without
		// whenFound, visibility is not checked, so the NPC keeps the Idle state from EnemyParts
		// until a script changes it.
		detection.combatModeWhenFound = detection.combatModeWhenAlert = detection.combatModeWhenLost = false;
		detection.checkForTargetVisibility = whenFound != NPC_AI.AiState.None;
		detection.stateToChangeWhenAlert = detection.stateToChangeWhenLost = NPC_AI.AiState.None;
		detection.stateToChangeWhenFound = whenFound;
		return ai;
	}

	/// <summary>Two unarmed NPCs by the player's start: one runs away from the player once it sees it, the other
	/// stands facing it and attacks.</summary>
	static void RunnerAndAttacker() {
		// Runner and attacker are both unarmed. Their run and attack clips are added on top of
		// EnemyParts' clips and loop by name.
		NPC_AI runner = Bystander("Runner", new Vector3(-6f, 1f, -2f), NPC_AI.AiState.Run);
		runner.runningStats.runningAwayEnabled = true;
		runner.runningStats.speed = 3f;
		runner.runningStats.turnSpeed = 6f;
		runner.runningStats.animationData.STATE_ANIMATION_NAME = "run";
		runner.GetComponent<Animation>().AddClip(LevelScene.Clip("run", 0.6f), "run");
		runner.gameObject.SetActive(true);
		NPC_AI attacker = Bystander("Attacker", new Vector3(5f, 1f, -4f), NPC_AI.AiState.Attack);
		attacker.attackStats.turnSpeed = 6f;
		attacker.attackStats.animationData.STATE_ANIMATION_NAME = "attack";
		attacker.GetComponent<Animation>().AddClip(LevelScene.Clip("attack", 0.8f), "attack");
		attacker.gameObject.SetActive(true);
	}

	/// <summary>The scripted corner along the east wall, walked into from the south. The first trigger wakes a
	/// sleeping NPC, sets a guard on the player with a wave, drops a crate (whose landing lights a sign) and switches
	/// on a second trigger, which removes a ghost and raises the plasma; then a simple door opens for whoever comes
	/// near, a coin is taken and a drone dies when the player bumps into it.</summary>
	static void ScriptedCorner() {
		// The sleeper's AI is disabled and its body kinematic until the ActivateNPC that the
		// corner script lists. Once it sees the player, it chases to within 1 unit.
		NPC_AI sleeper = Bystander("Sleeper", new Vector3(27f, 1f, 8f), NPC_AI.AiState.Chase);
		sleeper.enabled = false;
		sleeper.GetComponent<Rigidbody>().isKinematic = true;
		ActivateNPC wake = sleeper.gameObject.AddComponent<ActivateNPC>();
		sleeper.gameObject.SetActive(true);
		// Having no whenFound, the guard moves only when the script's state change sends it to
		// Chase. The wave clip is there for the script's animation change.
		NPC_AI guard = Bystander("Guard", new Vector3(21f, 1f, 8f));
		guard.GetComponent<Animation>().AddClip(LevelScene.Clip("wave", 1f), "wave");
		guard.gameObject.SetActive(true);
		NPC_AI ghost = Bystander("Ghost", new Vector3(27f, 1f, 15f));
		ghost.gameObject.SetActive(true);

		// The crate hangs 3 units up on layer 0 and is kinematic, so it stays in the air until the
		// corner script's rigidbody change. Being off the ground layer, it never counts as ground.
		GameObject crate = LevelScene.Box("Crate", new Vector3(21f, 3f, 10f), Vector3.one, 0).gameObject;
		crate.AddComponent<Rigidbody>().isKinematic = true;
		GameObject sign = new GameObject("Sign");
		sign.transform.position = new Vector3(27f, 2f, 10f);
		sign.AddComponent<MeshRenderer>().sharedMaterial = new Material { name = "SignOff" };
		sign.AddComponent<ChangeRendererProperties>().newMaterial = new Material { name = "SignOn" };
		// When the crate touches something on the ground layer, changeRenderers is called on the
		// sign. The sign's ChangeRendererProperties holds the SignOn material meant to replace
		// SignOff.
		CustomCollision landing = crate.AddComponent<CustomCollision>();
		landing.collisionMask = 1 << LevelScene.GroundLayer;
		landing.eventReceiver = sign;
		landing.methodName = "changeRenderers";

		GameObject plasma = new GameObject("Plasma");
		plasma.transform.position = new Vector3(21f, -1f, 15f);
		PlasmaLevel rising = plasma.AddComponent<PlasmaLevel>();
		// The plasma's start marker is at its own position, y = -1, and its end marker 1 unit
		// higher, at the floor top y = 0. Both markers sit at the scene root.
		rising.startLevel = LevelScene.Child("PlasmaLow", null, plasma.transform.position).transform;
		rising.endLevel = LevelScene.Child("PlasmaHigh", null, new Vector3(21f, 0f, 15f)).transform;
		CustomDisappear remover = new GameObject("GhostRemover").AddComponent<CustomDisappear>();
		remover.objectToRemove = ghost;
		remover.npcController = NPCController.Instance;
		// The hidden trigger at z = 13, beyond the corner trigger at z = 4, calls removeNPC on the
		// remover and changePlasmaLevel on the plasma.
		CustomTrigger hidden = LevelScene.PlayerTrigger("HiddenTrigger", new Vector3(24f, 1f, 13f), new Vector3(8f, 3f, 2f), remover.gameObject, "removeNPC");
		hidden.otherObjectsToCall = new List<EventReceiverData> { new EventReceiverData { receiver = plasma, method = "changePlasmaLevel" } };
		// Its collider is switched off after it wakes. The corner script's ToggleTrigger lists
		// that collider, so the corner trigger is what makes the hidden one live.
		hidden.collider.enabled = false;

		// The corner script sleeps while its four change lists and the toggle are added.
		GameObject script = Scenes.Inactive("CornerScript");
		ActivateNpcsAndRigidbodies changes = script.AddComponent<ActivateNpcsAndRigidbodies>();
		changes.activateNpcs = new List<ActivateNPC> { wake };
		InvokeStateChange chase = script.AddComponent<InvokeStateChange>();
		chase.aiToChange = guard;
		chase.newState = NPC_AI.AiState.Chase;
		changes.changeStates = new List<InvokeStateChange> { chase };
		ChangeRigidbodyProperties drop = script.AddComponent<ChangeRigidbodyProperties>();
		drop.rigidbodies = new List<Rigidbody> { crate.GetComponent<Rigidbody>() };
		changes.rigidbodyChangers = new List<ChangeRigidbodyProperties> { drop };
		ChangeNPCAnimation wave = script.AddComponent<ChangeNPCAnimation>();
		wave.thisAI = guard;
		wave.newClip = "wave";
		wave.changeAfterDelayClip = "chase";
		wave.changeBack = true;
		// The guard switches to wave and, with changeBack, goes back after 1 second. chase is the
		// clip given for after the delay.
		wave.timeToChangeBack = 1f;
		changes.animationChanges = new List<ChangeNPCAnimation> { wave };
		script.AddComponent<ToggleTrigger>().collidersToToggle = new List<Collider> { hidden.collider };
		script.SetActive(true);
		// Walking north into this trigger calls both proceedChangeAll and triggerOn on the script.
		CustomTrigger corner = LevelScene.PlayerTrigger("CornerTrigger", new Vector3(24f, 1f, 4f), new Vector3(8f, 3f, 2f), script, "proceedChangeAll");
		corner.otherObjectsToCall = new List<EventReceiverData> { new EventReceiverData { receiver = script, method = "triggerOn" } };

		GameObject door = new GameObject("SimpleDoor");
		door.transform.position = new Vector3(24f, 2f, 20f);
		door.AddComponent<Door>();
		Animation opening = door.AddComponent<Animation>();
		opening.playAutomatically = false;
		opening.AddClip(LevelScene.Clip("open", 1f), "open");
		BoxCollider doorway = LevelScene.Box("SimpleDoorTrigger", new Vector3(24f, 1f, 18f), new Vector3(8f, 3f, 2f), LevelScene.IgnoreRaycastLayer);
		doorway.isTrigger = true;
		// The doorway trigger at z = 18, 2 units south of the door at z = 20, hands the door to
		// its DoorManager. The door's 1-second open clip plays once.
		doorway.gameObject.AddComponent<DoorManager>().door1 = door.GetComponent<Door>();

		// The coin is on the pickup layer, so bullets pass through it and the player's collision
		// handler lists it as collectible.
		BoxCollider coin = LevelScene.Box("Coin", new Vector3(24f, 1f, 22f), new Vector3(0.5f, 0.5f, 0.5f), LevelScene.PickupLayer);
		coin.isTrigger = true;
		coin.gameObject.AddComponent<Collectibles>();
		BoxCollider drone = LevelScene.Box("Drone", new Vector3(24f, 0.5f, 25f), new Vector3(0.6f, 0.6f, 0.6f), 0);
		// The drone has a non-kinematic body on layer 0 and sleeps while DieOnCollision gets the
		// player-layer mask and its break sound.
		drone.gameObject.SetActive(false);
		drone.gameObject.AddComponent<Rigidbody>();
		DieOnCollision dies = drone.gameObject.AddComponent<DieOnCollision>();
		dies.playerLayer = 1 << LevelScene.PlayerLayer;
		dies.dieSound.clips = new List<AudioClip> { new AudioClip("droneBreak", 0.5f) };
		drone.gameObject.SetActive(true);
	}

	/// <summary>A trigger by the side room that stops the walker: ChangeStateParams gives its normal state new
	/// parameters (facing the player, the idle clip) and switches it to that state.</summary>
	static void ScriptedTrigger() {
		// A null callObject makes the trigger call changeStateParams on its own object, where
		// setUp adds ChangeStateParams. Inside setUp, the Find needs the Walker awake, which
		// LevelTwo.Build ensures by calling Walker first.
		LevelScene.PlayerTrigger("ScriptedTrigger", new Vector3(-15f, 1f, -15f), new Vector3(4f, 3f, 4f), null, "changeStateParams", go => {
			ChangeStateParams change = LevelScene.Add<ChangeStateParams>(go);
			change.aiToChange = GameObject.Find("Walker").GetComponent<NPC_AI>();
			change.stateToModify = NPC_AI.AiState.Normal;
			change.stateToSwitchTo = NPC_AI.AiState.Normal;
			change.isFacing = true;
			change.newStateParams.turnSpeed = 6f;
			change.newStateParams.animationData.STATE_ANIMATION_NAME = "idle";
		});
	}

	/// <summary>An enemy that stands until it sees or hears the player, then chases it in combat mode up to six
	/// units and stands facing it, shooting when it has a weapon; it growls while it chases and fades when it
	/// dies.</summary>
	public static NPC_AI Enemy(string name, Vector3 position, FastSpawnObject gun, bool leaveInactive) {
		// The enemy faces -z, toward the player's start. With leaveInactive true it stays asleep,
		// so callers can change its parts before waking it.
		GameObject go = Scenes.Inactive(name);
		go.transform.position = position;
		go.transform.rotation = Quaternion.LookRotation(Vector3.back);
		NPC_AI ai = EnemyParts(go, gun);
		if (!leaveInactive) go.SetActive(true);
		return ai;
	}

	/// <summary>The parts of an enemy, on an object that is not awake yet.</summary>
	public static NPC_AI EnemyParts(GameObject go, FastSpawnObject gun) {
		// Used both on scene objects and on the spawner's prefab object; either way go must still
		// be asleep while these parts go on.
		go.layer = LevelScene.EnemyLayer;
		go.AddComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeRotation;
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		capsule.radius = 0.4f;
		capsule.height = 2f;
		Animation clips = go.AddComponent<Animation>();
		clips.playAutomatically = false;
		// Idle and chase loop by name. The chase clip claps at 0.5 seconds, and the 1-second death
		// clip calls startDeathProcess at its end.
		foreach (AnimationClip clip in new[] { LevelScene.Clip("idle", 1f), LevelScene.Clip("chase", 1f, 0.5f, "playClapSound"), LevelScene.Clip("death", 1f, 1f, "startDeathProcess") }) clips.AddClip(clip, clip.name);
		SkinnedMeshRenderer body = go.AddComponent<SkinnedMeshRenderer>();
		body.sharedMaterial = new Material { name = "EnemyBody" };

		NPC_AI ai = go.AddComponent<NPC_AI>();
		ai._animation = clips;
		ai._renderer = body;
		ai.state = NPC_AI.AiState.Idle;
		ai.sight = 25f;
		ai.headTransform = LevelScene.Child("Head", go.transform, new Vector3(0f, 0.8f, 0f)).transform;
		ai.idleStats.animationData.STATE_ANIMATION_NAME = "idle";
		ai.chasingStats.animationData.STATE_ANIMATION_NAME = "chase";
		ai.chasingStats.chasingEnabled = true;
		ai.chasingStats.speed = 2f;
		ai.chasingStats.turnSpeed = 4f;
		// 36 is a squared distance, so the chase stops within 6 units and switches to Idle, where
		// the enemy faces the player and is kinematic.
		ai.chasingStats.requiredSqrDistanceToCatchTarget = 36f;
		ai.chasingStats.isCatchOnCollision = false;
		ai.chasingStats.stateToChangeAfterCatch = NPC_AI.AiState.Idle;
		ai.idleStats.isFacingPlayer = ai.idleStats.isKinematicDefault = true;
		ai.chasingStats.audio.playAudio = ai.chasingStats.audio.playRepeatedly = true;
		// The growl repeats during a chase, with a default frequency of 3.
		ai.chasingStats.audio.defaultFrequency = 3f;
		ai.chasingStats.audio.audioClips = new[] { new AudioClip("growl", 1f) };
		ai.deadStats.animationData.STATE_ANIMATION_NAME = "death";
		ai.deadStats.isKinematicDefault = true;
		ai.raycastData.navigationMask = 1 << LevelScene.GroundLayer;
		// Navigation uses the ground layer alone. Sight, here and in Eyes, tests the ground and
		// player layers.
		ai.raycastData.sightMask = 1 << LevelScene.GroundLayer | 1 << LevelScene.PlayerLayer;
		NPCDetectionBehaviour detection = ai.defaultDetectionBehaviour;
		detection.checkForTargetVisibility = true;
		detection.combatModeWhenFound = detection.combatModeWhenAlert = detection.combatModeWhenLost = true;
		// Finding, alerting and losing all lead to Chase in combat mode.
		detection.stateToChangeWhenFound = detection.stateToChangeWhenAlert = detection.stateToChangeWhenLost = NPC_AI.AiState.Chase;

		Eyes eyes = go.AddComponent<Eyes>();
		eyes.sightMask = 1 << LevelScene.GroundLayer | 1 << LevelScene.PlayerLayer;
		eyes.targetMask = 1 << LevelScene.PlayerLayer;
		eyes.sight = 25f;
		ai.eyes = eyes;

		NPCCombatStats stats = go.AddComponent<NPCCombatStats>();
		// Life starts full at 100, and shots come 1 to 1.5 seconds apart.
		stats.startlife = stats.maxLife = 100;
		stats.minTimeBetweenShooting = 1f;
		stats.maxTimeBetweenShooting = 1.5f;
		NPCCombatAI combat = go.AddComponent<NPCCombatAI>();
		combat.stats = stats;
		// Callers pass null for an unarmed NPC. The weapon goes on a hand point 0.3 right, 0.5 up
		// and 0.3 ahead.
		combat.weaponFastPrefab = gun;
		combat.weaponParent = LevelScene.Child("WeaponHand", go.transform, new Vector3(0.3f, 0.5f, 0.3f)).transform;
		combat.maxAngleToShoot = 30f;
		ai.combatAI = combat;
		NPCDeath death = go.AddComponent<NPCDeath>();
		death.renderers = new List<Renderer> { body };
		death.deathMaterial = new Material { name = "EnemyDeath" };
		// The death material starts with its _Alphacutoff at 1.
		death.deathMaterial.SetFloat("_Alphacutoff", 1f);
		go.AddComponent<SoundSpreadEmitter>();
		SoundSpreadDetector ears = go.AddComponent<SoundSpreadDetector>();
		ears.AI = ai;
		// Hearing reaches 30 units, beyond the 25 units of sight.
		ears.range = 30f;
		NPCAnimationSound sounds = go.AddComponent<NPCAnimationSound>();
		sounds.clapSound.clips = new List<AudioClip> { new AudioClip("clap", 0.5f) };
		return ai;
	}

}

/// <summary>Level 3, the last: the boss. A trigger opens its silo; the boss, whose AI is off until then, rises with the
/// intro cinematic, its life bar and shield on the HUD, its life from the backend's value; its gun turret starts shooting when the intro says
/// so; its death completes the level.</summary>
public static class LevelThree {
	/// <summary>
	/// Needs the BossIntroCamera that LevelScene.Build made. The silo sleeps while the boss, its
	/// life bar and the open callbacks are added, and wakes after them.
	/// </summary>
	public static void Build(CinematicContrroller cinematic) {
		GameObject siloObject = Scenes.Inactive("BossSilo");
		siloObject.transform.position = new Vector3(0f, 0f, 12f);
		Silo silo = siloObject.AddComponent<Silo>();
		Animation lift = siloObject.AddComponent<Animation>();
		lift.playAutomatically = false;
		// The same 1-second open clip as the level-two turret's silo, with lowerCheckpoint at the
		// start and upperCheckpoint at the end.
		lift.clip = LevelScene.Clip("open", 1f, 0f, "lowerCheckpoint", 1f, "upperCheckpoint");
		lift.AddClip(lift.clip, "open");

		BossLifeDisplayer lifeBar = LifeBar();
		GameObject boss = Scenes.Inactive("Boss");
		boss.transform.parent = siloObject.transform;
		boss.transform.localPosition = new Vector3(0f, 1f, 0f);
		boss.transform.rotation = Quaternion.LookRotation(Vector3.back);
		// The boss is an unarmed enemy body; its shooting comes from the gun turret. Its AI stays
		// disabled and its body kinematic until ActivateAI is called.
		NPC_AI ai = LevelTwo.EnemyParts(boss, null);
		ai.BOSS = true;
		ai.state = NPC_AI.AiState.Normal;
		ai.enabled = false;
		boss.GetComponent<Rigidbody>().isKinematic = true;
		boss.AddComponent<ActivateNPC>();
		boss.AddComponent<ChickenLifeSetter>();
		NPCCombatStats stats = boss.GetComponent<NPCCombatStats>();
		// The boss's combat stats report to the HUD life bar.
		stats.lifeDisplayer = lifeBar;
		NPCCombatAI combat = boss.GetComponent<NPCCombatAI>();
		combat.shield.shieldEnabled = true;
		combat.shield.shield = boss.AddComponent<ShieldController>();
		combat.shield.shield.shieldObject = LevelScene.Child("BossShield", boss.transform, Vector3.zero).transform.gameObject;
		combat.shield.shield.shieldObject.SetActive(false);
		combat.shield.minTimeToActivate = 1f;
		// Shield timing: minTimeToActivate 1, a base time fixed at 2 because minimum and maximum
		// match, and extraTimeForLifeLost 0.
		combat.shield.minBaseShieldTime = combat.shield.maxBaseShieldTime = 2f;
		combat.shield.extraTimeForLifeLost = 0f;
		TowerController gun = BossGun(boss.transform);
		combat.turrets = new List<TowerController> { gun };
		// The intro controller goes on the intro camera's object and holds the boss gun. The
		// 3-second clip is swapped for one that calls enableShooting at 2.5 seconds, an event sent
		// to components on that object.
		IntroChickenController intro = cinematic.bossChickenAnimation.gameObject.AddComponent<IntroChickenController>();
		intro.towerController = gun;
		cinematic.bossChickenAnimation.RemoveClip("BossChickenIntro");
		cinematic.bossChickenAnimation.AddClip(LevelScene.Clip("BossChickenIntro", 3f, 2.5f, "enableShooting"), "BossChickenIntro");
		// The boss wakes with all its parts, its AI still disabled.
		boss.SetActive(true);
		// Opening the silo calls showBossChickenIntro on the cinematic, showProgessBar on the life
		// bar and ActivateAI on the boss.
		silo.objectsToCallOnOpen = new List<EventReceiverData> {
			new EventReceiverData { receiver = cinematic.gameObject, method = "showBossChickenIntro" },
			new EventReceiverData { receiver = lifeBar.gameObject, method = "showProgessBar" },
			new EventReceiverData { receiver = boss, method = "ActivateAI" },
		};
		siloObject.SetActive(true);

		GameObject activatorObject = Scenes.Inactive("BossActivator");
		activatorObject.AddComponent<BossActivator>().siloToActivate = silo;
		activatorObject.SetActive(true);
		// The boss trigger at z = -3, crossed walking north from the start, calls activateBoss on
		// the BossActivator that holds the silo.
		LevelScene.PlayerTrigger("BossTrigger", new Vector3(0f, 1f, -3f), new Vector3(20f, 4f, 1f), activatorObject, "activateBoss");
	}

	/// <summary>The HUD's boss life bar with its shield sign.</summary>
	static BossLifeDisplayer LifeBar() {
		PanelAnimationInfo panel = Scenes.Panel("BossLifeBar");
		// The panel sleeps while the displayer and its progress bar are added. The shield sign
		// starts hidden.
		panel.gameObject.SetActive(false);
		BossLifeDisplayer lifeBar = panel.gameObject.AddComponent<BossLifeDisplayer>();
		lifeBar.progressBar = panel.gameObject.AddComponent<UIProgressBar>();
		lifeBar.shieldObject = new GameObject("BossLifeBarShield");
		lifeBar.shieldObject.SetActive(false);
		panel.gameObject.SetActive(true);
		return lifeBar;
	}

	/// <summary>The boss's gun: a turret that holds fire until the intro enables it.</summary>
	static TowerController BossGun(Transform boss) {
		// The gun sits 1.2 above the boss's center, and its yaw and pitch pivots share that point.
		GameObject go = Scenes.Inactive("BossGun", boss);
		go.transform.localPosition = new Vector3(0f, 1.2f, 0f);
		TowerController turret = go.AddComponent<TowerController>();
		Transform horizontal = LevelScene.Child("BossGunYaw", go.transform, Vector3.zero).transform;
		Transform vertical = LevelScene.Child("BossGunPitch", horizontal, Vector3.zero).transform;
		turret.horizontalTransform = horizontal;
		turret.verticalTransform = vertical;
		turret.weaponPrefabs = new List<TowerController.WeaponSpawnPoint> { new TowerController.WeaponSpawnPoint { weaponPrefab = LevelTwo.EnemyGun("BossGunWeapon").gameObject, weaponParent = vertical, isMain = true } };
		turret.soundParameters.rotationAudioSourceX = go.AddComponent<AudioSource>();
		// Both unarmed-target flags are off for the boss's gun.
		turret.shootingParameters.attackUnarmedTarget = false;
		turret.shootingParameters.unarmedTargetTriggersAttack = false;
		turret.rotationParameters.rotationXspeed = turret.rotationParameters.rotationYspeed = 200f;
		go.SetActive(true);
		return turret;
	}
}
