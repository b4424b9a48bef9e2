// Places the effect components where the game uses them. Game scene: the props of the arena prefabs
// (ice and a puck on the ice-hockey arenas, a fire by the city park's water, a windmill spinner on the
// farm field, a planet turning at the moon base) and the sudden death water prefab, whose collider puts
// the fire out; the camera, crowd, big screen, goal texts and star spinners are built by GameScene.
// Menu scene: the main menu's sliding panels, zooming logo, pulsing play button and shaking missions
// button, the black layer filling the canvas, and in debug builds PlayFab's UUnit test runner.
using PlayFab.UUnit;
using UnityEngine;

public static class Effects
{
	/// <summary>
	/// Registers the water prefab, and adds the props to the arena templates once (they are prefabs,
	/// kept across scenes).
	/// </summary>
	public static void Arenas ()
	{
		GameObject water = EngineLoop.NewPrefab ("Water");
		water.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/water");
		water.AddComponent<BoxCollider2D> ();
		EngineLoop.RegisterResource ("SuddenDeath/Water", water);
		foreach (Arena arena in StaticDataObjects.Levels) {
			if (arena.transform.Find ("Props") != null)
				continue;
			Transform props = Prop (arena.transform, "Props", 0f, 0f).transform;
			if (arena.theme == Utils.LevelTheme.Icehockey) {
				IceCollider ice = Prop (props, "Ice", 0f, -140f).AddComponent<IceCollider> ();
				ice.gameObject.AddComponent<BoxCollider2D> ();
				ice.iceRubber = new PhysicsMaterial2D { name = "IceRubber" };
				ice.icePuck = new PhysicsMaterial2D { name = "IcePuck" };
				ice.snowPuck = new PhysicsMaterial2D { name = "SnowPuck" };
				Puck (props);
			}
			if (arena.id == 113) {
				Fire fire = Prop (props, "Fire", 120f, -130f).AddComponent<Fire> ();
				fire.gameObject.AddComponent<BoxCollider2D> ();
				fire.gameObject.AddComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite> ("Sprites/fire");
				fire.distinquished = Resources.Load<Sprite> ("Sprites/fire_out");
				fire.fireParticleSystem = Prop (fire.transform, "Flames", 0f, 10f).AddComponent<ParticleSystem> ();
			}
			if (arena.id == 130)
				Prop (props, "Windmill", -180f, 60f).AddComponent<Spinner> ().angularVelocity = 90f;
			if (arena.id == 88)
				Prop (props, "Planet", 150f, 110f).AddComponent<RotateAroundSelfMovement> ().randomizeDirection = true;
		}
	}

	/// <summary>A puck lying on the ice: frames of its turn, and a trigger on each face.</summary>
	static void Puck (Transform props)
	{
		GameObject puck = Prop (props, "Puck", 60f, -125f);
		puck.AddComponent<Rigidbody2D> ();
		puck.AddComponent<CircleCollider2D> ();
		SimpleFrameAnimation anim = puck.AddComponent<SimpleFrameAnimation> ();
		anim.frames = new Sprite[4];
		for (int i = 0; i < anim.frames.Length; i++)
			anim.frames [i] = Resources.Load<Sprite> ("Sprites/puck_" + i);
		puck.AddComponent<PuckAnimation> ().anim = anim;
		PuckTrigger top = Prop (puck.transform, "Top", 0f, 8f).AddComponent<PuckTrigger> ();
		PuckTrigger bottom = Prop (puck.transform, "Bottom", 0f, -8f).AddComponent<PuckTrigger> ();
		top.frameToShow = 0;
		bottom.frameToShow = 2;
		foreach (PuckTrigger side in new[] { top, bottom }) {
			side.gameObject.AddComponent<BoxCollider2D> ();
			side.anim = anim;
			side.otherSide = (side == top ? bottom : top).gameObject;
		}
	}

	static GameObject Prop (Transform parent, string name, float x, float y)
	{
		GameObject go = EngineLoop.NewPrefab (name);
		go.transform.SetParent (parent, false);
		go.transform.localPosition = new Vector3 (x, y, 0f);
		return go;
	}

	/// <summary>The Menu scene's effects, on objects MenuScene built (before the menu handler goes live).</summary>
	public static void Menu (Transform canvas)
	{
		Transform main = canvas.Find ("MenuHandler/Main");
		Slide (main.Find ("AnimatedFromBottom"), SlideInEffect.FromDirection.Bottom);
		Slide (main.Find ("AnimatedFromRight"), SlideInEffect.FromDirection.Right);
		ZoomInEffect zoom = main.Find ("Logo").gameObject.AddComponent<ZoomInEffect> ();
		zoom.startScale = 0.2f;
		zoom.zoomSpeed = 0.05f;
		main.Find ("PlayButton").gameObject.AddComponent<PulseButton> ();
		ShakeEffect shake = main.Find ("MissionsButton").gameObject.AddComponent<ShakeEffect> ();
		shake.horizontalDistance = 6f;
		shake.horizontalSpeed = 1f;
		UIScaler scaler = canvas.Find ("BlackLayer").gameObject.AddComponent<UIScaler> ();
		scaler.fillWidth = true;
		scaler.fillHeight = true;
		if (Debug.isDebugBuild)
			Ui.Add<UnityIncrementalTestRunner> (null, "UUnitTestRunner");
	}

	static void Slide (Transform panel, SlideInEffect.FromDirection from)
	{
		SlideInEffect slide = panel.gameObject.AddComponent<SlideInEffect> ();
		slide.from = from;
		slide.slideSpeed = 3000f;
	}
}
