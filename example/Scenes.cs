/*
 * Builds each scene's objects when it is loaded. Register runs Prefabs.Make and then fills
 * Engine.scenes with a name and a builder for each build index: Logo, Final, Garage, Map, twenty
 * places and one road for each entry of roads. Each builder creates its roots with the Build
 * helpers and hands inspector values to the scripts it adds. The static tables crossing_at,
 * road_at, roads and places are shared: Map lays out crossings, arrows and place buttons from
 * them, Location finds a place's crossing through CrossingOf, and Road takes its exits from roads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The build's scenes, made as Unity would load them: 0 Logo, 1 Final, 2 Garage, 3 Map,
/// 4..23 places (scene_number 0..19) and 24 and up roads. Only the inspector values that the
/// scripts read are set.
/// </summary>
public static class Scenes
{
	// The map: three crossings, places among them, roads between them.
	static readonly Vector2[] crossing_at = { new Vector2(-4f, 1f), new Vector2(1f, -2f), new Vector2(6f, 3f) };
	/// <summary>
	/// Each road point is the midpoint of its road's two crossings: road 0 joins (-4, 1) and (1,
	/// -2), which gives (-1.5, -0.5).
	/// </summary>
	static readonly Vector2[] road_at = { new Vector2(-1.5f, -0.5f), new Vector2(3.5f, 0.5f) };
	// Roads: the crossings at their left and right ends.
	static readonly int[][] roads = { new[] { 0, 1 }, new[] { 1, 2 } };
	// Places on the map: name, crossing, factory area (a negative one is a store), scene number,
	// the stocks that its panel lists with their cargo names, and whether it needs power.
	class Place { public string name; public int crossing, area, scene, factory; public int[] stock, names; public bool power; }
	/// <summary>
	/// Only Station has a negative area, so only Station gets the store labels in Map. Its stock
	/// entries 27 and 28 match the import save slots that Location gives scenes 2 and 3.
	/// </summary>
	static readonly Place[] places =
	{
		new Place { name = "Forest", crossing = 0, area = 0, scene = 0, factory = 0, stock = new[] { 0 }, names = new[] { 0 } },
		new Place { name = "Quarry", crossing = 1, area = 1, scene = 1, factory = 1, stock = new[] { 1 }, names = new[] { 1 }, power = true },
		new Place { name = "Station", crossing = 2, area = -1, scene = 2, factory = 2, stock = new[] { 27, 28 }, names = new[] { 0, 1 } },
		new Place { name = "Farm", crossing = 1, area = 2, scene = 4, factory = 3, stock = new[] { 3 }, names = new[] { 2 } },
	};
	// A place's exits lead to its crossing; places reached from no crossing use crossing 0.
	static int CrossingOf(int scene)
	{
		// Array.Find returns null when no place has that scene: CrossingOf(4) is Farm's crossing
		// 1, and CrossingOf(7) falls back to 0.
		Place place = Array.Find(places, p => p.scene == scene);
		return place == null ? 0 : place.crossing;
	}

	/// <summary>Makes the prefabs and gives the engine the build's scene list.</summary>
	public static void Register()
	{
		// The prefabs come first so that the arrays the builders read, such as Prefabs.truck and
		// Prefabs.cargo, exist before any scene is loaded.
		Prefabs.Make();
		// Clearing first stops a second call to Register from appending a duplicate set of scenes.
		Engine.scenes.Clear();
		Engine.scenes.Add(new KeyValuePair<string, Action>("Logo", Logo));
		Engine.scenes.Add(new KeyValuePair<string, Action>("Final", Final));
		Engine.scenes.Add(new KeyValuePair<string, Action>("Garage", Garage));
		Engine.scenes.Add(new KeyValuePair<string, Action>("Map", Map));
		for (int n = 0; n < 20; n++)
		{
			// The copy gives each lambda its own number; capturing n itself would hand every place
			// builder the loop's final value, 20.
			int scene_number = n;
			Engine.scenes.Add(new KeyValuePair<string, Action>("Place" + n, () => Location(scene_number)));
		}
		for (int r = 0; r < roads.Length; r++)
		{
			int road = r;
			Engine.scenes.Add(new KeyValuePair<string, Action>("Road" + r, () => Road(road)));
		}
	}

	static void Logo()
	{
		GameObject game = Obj("Game", null);
		GameObject music = Obj("Music", game, false);
		music.AddComponent<AudioSource>();
		// At 1000 samples a second, the three tracks last 90, 120 and 75 seconds.
		music.AddComponent<SoundScript>().clip = new[] { AudioClip.Create("track_a", 90000, 2, 1000, false), AudioClip.Create("track_b", 120000, 2, 1000, false), AudioClip.Create("track_c", 75000, 2, 1000, false) };
		game.AddComponent<GameScript>().fond_sound = music;
		game.AddComponent<PurchaseManager>();
		Sound(game, "cash");

		GameObject canvas = Obj("Canvas", null);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasScript>();
		LogoScript logo = Obj("Logo", canvas).AddComponent<LogoScript>();
		logo.logo_developer = Picture("Developer", canvas, "developer_logo").gameObject;
		// Only the developer logo starts active; the title, the full-version icon, the language
		// panel and the greeting are created switched off.
		logo.logo_game = Picture("Title", canvas, "title", false).gameObject;
		logo.full_icon = Picture("FullIcon", canvas, "full_version", false).gameObject;
		logo.language_panel = Obj("Languages", canvas, false);
		Picture("English", logo.language_panel, "flag_en");
		Picture("Espanol", logo.language_panel, "flag_es");
		logo.hello = Obj("Hello", canvas, false);
		// The num values 0 here, 1 in Garage and 2 in Map line up with the greeting, Garage and
		// Map entries at those positions in the txt tables of Prefabs.
		Label("Greeting", logo.hello).gameObject.AddComponent<LanguageScript>().num = 0;
		logo.language = Prefabs.language;
	}

	static void Final()
	{
		Obj("Final", null).AddComponent<FinishScript>();
		Label("TheEnd", null, "The end");
	}

	static void Garage()
	{
		GameObject canvas = Obj("Canvas", null);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasScript>();
		GameObject go = Obj("Garage", canvas);
		GarageScript garage = go.AddComponent<GarageScript>();
		Sound(go, "buy");
		Label("GarageTitle", canvas).gameObject.AddComponent<LanguageScript>().num = 1;
		Label("Cash", canvas).gameObject.AddComponent<CashScript>().score = Label("Score", canvas);
		garage.first_panel = Panel("Welcome", canvas);
		garage.no_money = Panel("NoMoney", canvas);
		// One NoMoney panel is shared by the garage and by every upgrade panel below.
		garage.no_money.AddComponent<ClosePanel>();
		garage.panel_transport = Obj("TruckPanel", canvas);
		garage.buy_transport = Obj("BuyTruck", garage.panel_transport, false);
		garage.show_price_transport = Label("TruckPrice", garage.buy_transport);
		garage.buy_transport_button = Picture("BuyTruckButton", garage.buy_transport, "buy").gameObject;
		garage.full_icon = Picture("TruckLock", garage.buy_transport, "full_version", false).gameObject;
		garage.final_close = Picture("FinalLock", garage.buy_transport, "lock", false).gameObject;
		garage.panel_trailer = Obj("TrailerPanel", canvas, false);
		garage.buy_trailer = Obj("BuyTrailer", garage.panel_trailer, false);
		garage.show_price_trailer = Label("TrailerPrice", garage.buy_trailer);
		garage.set_trailer = Picture("SetTrailer", garage.panel_trailer, "go", false).gameObject;
		garage.no_trailer = Picture("NoTrailer", garage.panel_trailer, "no_trailer", false).gameObject;
		garage.sound_icon = Picture("SoundIcon", canvas, "sound_on");
		garage.fond_sound = Picture("MusicIcon", canvas, "music_on");
		garage.sound_on = Art("sound_on");
		garage.sound_off = Art("sound_off");
		garage.fond_sound_on = Art("music_on");
		garage.fond_sound_off = Art("music_off");
		// There are ten truck prices and four trailer prices, one for each prefab truck and
		// trailer, and the first of each is 0.
		garage.price_transport = new[] { 0, 20000, 45000, 60000, 90000, 120000, 160000, 200000, 260000, 400000 };
		garage.price_trailer = new[] { 0, 8000, 25000, 40000 };
		garage.trailer = Many(4, i => Sprite("TrailerModel" + i, canvas, null, 0f, 0f, false));

		GameObject info = Panel("UpgradeInfo", canvas);
		Image info_image = Picture("InfoImage", info);
		Text info_text = Label("InfoText", info);
		// The models must exist before the panels, because each panel puts its frame and muffler
		// sprites under garage.transport[i].
		garage.transport = Many(10, i => Sprite("Model" + i, canvas, null, 0f, 0f, false));
		garage.panel = Many(10, i =>
		{
			GameObject panel = Obj("Upgrades" + i, canvas, false);
			Sound(panel, "upgrade");
			FeatureScript feature = panel.AddComponent<FeatureScript>();
			// This is the same key as the ControlScript of prefab truck i, so panel i and that
			// truck share it.
			feature.save = "Wheel_" + i;
			feature.info_panel = info;
			feature.info_image = info_image;
			feature.info_txt = info_text;
			feature.no_money = garage.no_money;
			GameObject model = garage.transport[i];
			feature.frame_1 = Sprite("M" + i + "Frame1", model);
			feature.frame_2 = Sprite("M" + i + "Frame2", model);
			feature.muffler_1 = Sprite("M" + i + "Muffler1", model);
			feature.muffler_2 = Sprite("M" + i + "Muffler2", model);
			feature.set_ok = Art("set_ok");
			feature.set_no = Art("set_no");
			// The slots come first because each set and buy picture is placed under its slot; the
			// slot arrays, the images and the price list all keep slot k at index k.
			feature.element = Many(6, k => Obj("U" + i + "Slot" + k, panel));
			feature.set = Many(6, k => Picture("U" + i + "Set" + k, feature.element[k], "set_no"));
			feature.buy = Many(6, k => Picture("U" + i + "Buy" + k, feature.element[k], "buy").gameObject);
			feature.image = Many(6, k => Art("upgrade" + k));
			feature.price = new[] { 300, 150, 400, 500, 350, 450 };
			return panel;
		});

		// The garage's extra panel has no name prefix while Map's uses 'Map', so Host.Find can
		// tell FullButton from MapFullButton.
		GameObject extra = Extra(canvas, "", garage);
		// Driver is active but tagged Finish like the panels, so the state report lists it. Its
		// button is placed on the canvas, outside the Driver object.
		GameObject driver = Obj("Driver", canvas, true, "Finish");
		DriverScript drivers = driver.AddComponent<DriverScript>();
		drivers.male = Art("male");
		drivers.female = Art("female");
		drivers.set_ok = Art("set_ok");
		drivers.set_no = Art("set_no");
		drivers.button = Picture("DriverButton", canvas, "male");
		drivers.set_male = Picture("SetMale", driver, "set_ok");
		drivers.set_female = Picture("SetFemale", driver, "set_no");
		drivers.full_icon = Picture("DriverLock", driver, "full_version").gameObject;
		drivers.addition_panel = extra;
	}

	// The extra panel: ads, purchases and reset.
	static GameObject Extra(GameObject canvas, string prefix, GarageScript garage)
	{
		GameObject extra = Panel(prefix + "Extra", canvas);
		AdditionScript addition = extra.AddComponent<AdditionScript>();
		// Map passes null here, so only the garage's extra panel has its garage field set.
		addition.garage = garage;
		addition.full_button = Picture(prefix + "FullButton", extra, "buy_full").gameObject;
		addition.full_set = Obj(prefix + "FullSet", extra, false);
		// The connection panel goes under the canvas that was passed in, not under the extra
		// panel.
		addition.no_connection = Panel(prefix + "NoConnection", canvas);
		addition.no_connection.AddComponent<ClosePanel>();
		addition.info = Panel(prefix + "ExtraInfo", extra);
		addition.add_txt = Label(prefix + "AdsText", extra);
		addition.ovations = Sound(extra, "ovations", 3f);
		return extra;
	}

	static void Map()
	{
		// As the first visit shows it: centred on crossing 0, whose crossing alone is shown.
		GameObject go = Obj("Map", null, true, null, -crossing_at[0].x, -crossing_at[0].y);
		go.AddComponent<SpawnTransport>().transport = Prefabs.truck;
		MapScripts map = go.AddComponent<MapScripts>();
		map.label = Sprite("Label", go, null, crossing_at[0].x, crossing_at[0].y).transform;
		map.label_area = crossing_at;
		map.label_road = road_at;
		map.area = Many(crossing_at.Length, c =>
		{
			// Only crossing 0 starts active, and every crossing is tagged Respawn.
			GameObject crossing = Obj("Crossing" + c, go, c == 0, "Respawn", crossing_at[c].x, crossing_at[c].y);
			for (int r = 0; r < roads.Length; r++)
			{
				for (int end = 0; end < 2; end++)
				{
					// An arrow is made for each road end at this crossing, named for the crossing
					// at the other end. At crossing 1, road 0 ends here and gives Arrow1To0 at x
					// -1 with side -1, while road 1 starts here and gives Arrow1To2 at x 1 with
					// side 1.
					if (roads[r][end] == c)
					{
						GameObject arrow = Sprite("Arrow" + c + "To" + roads[r][1 - end], crossing, null, end == 0 ? 1f : -1f, 0f);
						Body(arrow, true);
						ArrowScript script = arrow.AddComponent<ArrowScript>();
						script.side = end == 0 ? 1 : -1;
						script.scene = 20 + r;
					}
				}
			}
			return crossing;
		});
		map.addition_panel = Extra(go, "Map", null);
		map.first_panel = Panel("Tutorial", go);
		map.garage_panel = Panel("GaragePanel", go);
		map.toggle_button = Picture("BackButton", go, "back", false).gameObject;
		map.sound_icon = Picture("MapSoundIcon", go, "sound_on");
		map.fond_sound = Picture("MapMusicIcon", go, "music_on");
		map.sound_on = Art("sound_on");
		map.sound_off = Art("sound_off");
		map.fond_sound_on = Art("music_on");
		map.fond_sound_off = Art("music_off");
		Label("MapTitle", go).gameObject.AddComponent<LanguageScript>().num = 2;
		Label("MapCash", go).gameObject.AddComponent<CashScript>().score = Label("MapScore", go);

		GameObject move = Panel("MovePanel", go);
		FastPanel fast = move.AddComponent<FastPanel>();
		fast.price = Label("MovePrice", move);
		fast.full_icon = Picture("MoveLock", move, "full_version").gameObject;
		fast.ok_button = Picture("MoveOk", move, "ok").gameObject;
		map.move_panel = move;

		GameObject info = Panel("CargoInfo", go);
		CargoInfo cargo_info = info.AddComponent<CargoInfo>();
		cargo_info.is_size = Label("CargoSize", info);
		cargo_info.is_mass = Label("CargoMass", info);
		cargo_info.is_price = Label("CargoPrice", info);
		// Size info is x × 10, y × 10 and area × 100, so Stone at (1, 1) reads 10, 10 and 100.
		cargo_info.info = Array.ConvertAll(Prefabs.cargo_size, s => new Vector3(s.x * 10f, s.y * 10f, s.x * s.y * 100f));
		cargo_info.price = Prefabs.cargo_price;

		foreach (Place place in places)
		{
			Vector2 at = crossing_at[place.crossing];
			// Buttons sit 0.5 right of and above their crossing, so Quarry and Farm, both at
			// crossing 1, land on the same spot, (1.5, -1.5).
			GameObject button = Sprite(place.name, go, null, at.x + 0.5f, at.y + 0.5f);
			Body(button, true);
			MapButton map_button = button.AddComponent<MapButton>();
			map_button.electricity = place.power;
			map_button.save_cargo = place.stock;
			map_button.attention = Picture(place.name + "Warning", button, "attention", false).gameObject;
			GameObject panel = Panel(place.name + "Panel", go);
			map_button.part = panel;
			FactoryScript factory = panel.AddComponent<FactoryScript>();
			factory.factory_index = place.factory;
			factory.factory_name = Label(place.name + "Name", panel);
			// Only places that need power get the power picture; for the others the field stays
			// null.
			factory.electricity = place.power ? Picture(place.name + "Power", panel, "power_off") : null;
			// A store gets import and unload labels and no export or load label, and a factory
			// gets the reverse; any field that is not built stays null.
			bool store = place.area < 0;
			factory.export = store ? null : Label(place.name + "Export", panel);
			factory.import = store ? Label(place.name + "Import", panel) : null;
			factory.unload = store ? Label(place.name + "Unload", panel) : null;
			factory.name_index = place.names;
			factory.unit_index = place.stock;
			// Each stock entry gets one name label and one count label, so Station gets two of
			// each.
			factory.cargo_name = Many(place.stock.Length, k => Label(place.name + "Cargo" + k, panel));
			factory.cargo_unit = Many(place.stock.Length, k => Label(place.name + "Count" + k, panel));
			factory.load = store ? null : new[] { Label(place.name + "Load", panel) };
			GameObject enter = Picture(place.name + "Go", panel, "go").gameObject;
			Label(place.name + "GoText", enter, ">");
			AreaScript area = enter.AddComponent<AreaScript>();
			// The Go button carries the place's crossing, its area and its scene number.
			area.map_area = place.crossing;
			area.factory_area = place.area;
			area.scene_count = place.scene;
		}
	}

	// What every place and road has: the root that Manager hides on pause, its layers and exits.
	static GameObject Ground(string name, int left, int right)
	{
		// Every place and road gets exits at x -30 and 30 and a trigger kill zone 20 below its
		// origin.
		GameObject root = Obj(name, null);
		BackgroundScript background = root.AddComponent<BackgroundScript>();
		background.soft = new Material { name = "mud" };
		background.background = new[] { Sprite("Sky", root).transform, Sprite("Hills", root).transform };
		// Sky and Hills are paired with the speeds 0.9 and 0.5 by index.
		background.speed = new[] { 0.9f, 0.5f };
		Exit("ExitLeft", root, left, -30f);
		Exit("ExitRight", root, right, 30f);
		Body(Obj("KillZone", root, true, null, 0f, -20f), true).gameObject.AddComponent<DestroyScript>();
		return root;
	}

	static void Exit(string name, GameObject root, int crossing, float x)
	{
		GameObject exit = Obj(name, root, true, null, x, 0f);
		Body(exit, true);
		exit.AddComponent<SceneScript>().map_area = crossing;
	}

	static void Location(int scene_number)
	{
		// A place has one crossing, so both of its exits lead back to it.
		int crossing = CrossingOf(scene_number);
		GameObject root = Ground("Place", crossing, crossing);
		// Solid ground lies at y -2, with a Soft-tagged mud strip at x 10.
		Body(Sprite("Ground", root, "Solid", 0f, -2f));
		Body(Sprite("Mud", root, "Soft", 10f, -2f));
		GameObject yard = Sprite("Expedient", root, null, -30f, 0f);
		Body(yard);
		ExpedientScript expedient = yard.AddComponent<ExpedientScript>();
		expedient.stop_player = Body(Sprite("Barrier", root, null, -18f, 0f)).gameObject;
		expedient.conveyer = Sprite("Belt", root, null, -16f, -1f);
		expedient.cargo_prefab = Prefabs.cargo;
		expedient.cargo_size = Prefabs.cargo_size;
		// A store buys logs and stone; a factory buys what its chain uses.
		expedient.cargo_import = scene_number == 2 || scene_number == 3 ? new[] { 0, 1 } : new[] { 3 };
		expedient.cargo_import_save = scene_number == 2 || scene_number == 3 ? new[] { 27, 28 } : new[] { 11 };
		// Every place except scenes 4 and 10 gets a crane.
		if (scene_number != 4 && scene_number != 10)
		{
			GameObject crane = Sprite("Crane", root, null, -39f, 6f);
			crane.AddComponent<SliderJoint2D>();
			crane.AddComponent<FixedJoint2D>();
			GameObject boom = Sprite("Boom", crane);
			boom.AddComponent<SliderJoint2D>();
			boom.AddComponent<FixedJoint2D>();
			GameObject hook = Sprite("Hook", boom, "crane_tag", 0f, -2f);
			CraneScript script = hook.AddComponent<CraneScript>();
			// These calls fetch the joints that were added just above on the crane and on the
			// boom.
			script.h_slider = crane.GetComponent<SliderJoint2D>();
			script.h_fix = crane.GetComponent<FixedJoint2D>();
			script.v_slider = boom.GetComponent<SliderJoint2D>();
			script.v_fix = boom.GetComponent<FixedJoint2D>();
			script.fix_hinge = hook.AddComponent<HingeJoint2D>();
			script.fix_rb = hook.AddComponent<Rigidbody2D>();
			script.fix_sprite = hook.GetComponent<SpriteRenderer>();
			script.fix_on = Art("hook_closed");
			script.fix_off = Art("hook_open");
		}
		if (scene_number == 1)
		{
			GameObject conveyor = Sprite("Conveyor", root, null, -8f, 0f);
			Body(conveyor, true);
			conveyor.AddComponent<ConveyerScript>().cargo_prefab = Prefabs.cargo;
		}
	}

	static void Road(int road)
	{
		// The left exit leads to a road's first crossing and the right exit to its second: road 1
		// joins crossings 1 and 2.
		GameObject root = Ground("Road", roads[road][0], roads[road][1]);
		GameObject strip = Obj("Strip", root);
		// The three segments sit at x -20, 0 and 20, and only the middle one is tagged Soft.
		strip.AddComponent<CycleScript>().part = Many(3, k => Body(Sprite("Segment" + k, strip, k == 1 ? "Soft" : "Solid", -20f + 20f * k, -2f)).transform);
		Sprite("Landscape", root).AddComponent<RoadScript>();
		GameObject plane = Sprite("Plane", root, null, -20f, 12f);
		plane.AddComponent<AircraftScript>().pool = Prefabs.skydiver;
		MoveScript cloud = Sprite("Cloud", root, null, 0f, 9f).AddComponent<MoveScript>();
		// The cloud gets a direction of half a unit along x and a destroy value of 60.
		cloud.direction = new Vector3(0.5f, 0f, 0f);
		cloud.destroy = 60f;
		Sprite("Bird", root, null, 5f, 7f).AddComponent<OtherScript>();
	}
}
