/*
 * Builds every prefab once under a single root and exposes them through static fields that the
 * scene builders read: language tables for Logo, cargo for the places, trucks for the map and the
 * skydiver for roads. The four cargo arrays are parallel, with entry i of each describing the same
 * cargo, and Make builds one cargo prefab per entry of cargo_name. Trailers are made before trucks
 * because each truck's ControlScript takes the trailer array as it stands when Truck runs.
 */
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The prefabs, under one inactive root kept across loads so that they never wake: two language
/// tables, ten trucks, four trailers, the cargo and the skydiver.
/// </summary>
static class Prefabs
{
	public static GameObject[] language, truck, trailer, cargo;
	public static GameObject skydiver;

	// Cargo: name, cargo index, price, size (x, y) and the height factor that stacking reads.
	public static readonly string[] cargo_name = { "Logs", "Stone", "Hay", "Boards" };
	public static readonly int[] cargo_index = { 0, 1, 3, 4 };
	public static readonly int[] cargo_price = { 40, 60, 30, 90 };
	/// <summary>
	/// The map shows these sizes as x × 10, y × 10 and area × 100, so Logs at (2, 0.6) read 20, 6
	/// and 120.
	/// </summary>
	public static readonly Vector3[] cargo_size = { new Vector3(2f, 0.6f, 1f), new Vector3(1f, 1f, 1f), new Vector3(1.5f, 1.2f, 1f), new Vector3(3f, 0.4f, 1f) };

	public static void Make()
	{
		GameObject root = Obj("Prefabs", null, false);
		// Host.Find skips every object whose root is named Prefabs, so this root's name must stay
		// as it is.
		Object.DontDestroyOnLoad(root);
		// English is index 0 and Espanol index 1, the same order as the flag pictures in Logo.
		// Both txt tables keep their entries at matching positions.
		language = new[]
		{
			Language(root, "English", new[] { "Forest", "Quarry", "Fuel station", "Farm", "Sawmill" }, new[] { "Logs", "Stone", "Hay", "Boards" }, new[]
			{
				"Welcome, driver! Carry cargo between places and keep the economy running.", "Garage", "Map", "Trucks", "Trailers",
				"Engine: +20% power", "Muffler: +20% power", "Transmission: a fast gear", "All-wheel drive: front wheels too, twice the fuel",
				"Economy: less fuel", "Long frame: tows the big trailers", "Not enough money", "No connection", "Full version",
				"Import", "Export", "Load", "Unload"
			}),
			Language(root, "Espanol", new[] { "Bosque", "Cantera", "Gasolinera", "Granja", "Aserradero" }, new[] { "Troncos", "Piedra", "Heno", "Tablas" }, new[]
			{
				"Bienvenido, conductor! Lleva carga entre lugares y mantiene la economia.", "Garaje", "Mapa", "Camiones", "Remolques",
				"Motor: +20% de fuerza", "Silenciador: +20% de fuerza", "Caja: una marcha rapida", "Traccion total: tambien delante, doble combustible",
				"Economia: menos combustible", "Chasis largo: remolques grandes", "No hay dinero", "Sin conexion", "Version completa",
				"Importar", "Exportar", "Cargar", "Descargar"
			})
		};
		// Each cargo takes its index and price from the arrays above at the same position; Hay,
		// for example, gets index 3 and price 30.
		cargo = Many(cargo_name.Length, i =>
		{
			GameObject go = Sprite(cargo_name[i], root);
			CargoScript script = go.AddComponent<CargoScript>();
			script.cargo_index = cargo_index[i];
			script.cargo_price = cargo_price[i];
			Body(go);
			go.AddComponent<Rigidbody2D>();
			return go;
		});
		skydiver = Sprite("Skydiver", root);
		skydiver.AddComponent<SkydiverScript>();
		trailer = Many(4, i => Trailer(root, i));
		truck = Many(10, i => Truck(root, i));
	}

	static GameObject Language(GameObject root, string name, string[] factory, string[] cargo_names, string[] txt)
	{
		GameObject go = Obj(name, root);
		LanguageBase table = go.AddComponent<LanguageBase>();
		table.factory = factory;
		table.cargo = cargo_names;
		table.txt = txt;
		return go;
	}

	// A frame that tips: TrailerScript with its sound, and a platform on a hinge and a lock.
	static TrailerScript Frame(string name, GameObject parent, bool active = true)
	{
		// The frame sits 0.5 above its parent and holds the platform as a child tagged
		// platform_tag.
		GameObject frame = Sprite(name, parent, null, 0f, 0.5f, active);
		GameObject platform = Sprite(name + "Platform", frame, "platform_tag");
		platform.AddComponent<HingeJoint2D>().useMotor = true;
		platform.AddComponent<FixedJoint2D>();
		Body(platform, true);
		platform.AddComponent<PlatformScript>();
		Sound(frame, "hydraulics", 3f);
		TrailerScript script = frame.AddComponent<TrailerScript>();
		script.platform = platform.transform;
		script.rotation_platform = 0.25f;
		return script;
	}

	static GameObject Trailer(GameObject root, int i)
	{
		GameObject go = Sprite("Trailer" + i, root);
		go.AddComponent<HingeJoint2D>();
		go.AddComponent<Rigidbody2D>();
		Body(go);
		// Each trailer carries its own tipping frame.
		Frame("TrailerFrame", go);
		return go;
	}

	static GameObject Truck(GameObject root, int i)
	{
		GameObject go = Obj("Truck" + i, root);
		GameObject body = Sprite("Truck", go);
		// The camera is a sibling of the body, not its child. CameraScript is given the body
		// through _target, and the HUD with every button hangs under the camera.
		GameObject camera = Obj("Camera", go, true, "MainCamera", 2f, 0f);
		GameObject hud = Obj("HUD", camera);
		camera.AddComponent<Camera>();
		Sound(camera, "gear_shift");

		ControlScript control = body.AddComponent<ControlScript>();
		body.AddComponent<Rigidbody2D>();
		Body(body);
		Sound(body, "engine", 4f);
		// The key Wheel_i is the same one Scenes gives the FeatureScript of garage panel i, so
		// truck i and that panel share it.
		control.save = "Wheel_" + i;
		// Speed and power grow with the index: truck 0 gets 600 and 1000, and truck 9 gets 960 and
		// 2350.
		control.speed = 600f + 40f * i;
		control.power = 1000f + 150f * i;
		control.eat = 1.6f;
		control.factor_speed = 1.1f;
		control.dummy_factor = 8f;
		// The rear wheels sit at x -1.5 and -2.5 and the front wheel at 1.5, all 0.8 below the
		// body's origin.
		control.wheel_rear = Many(2, k => Wheel(body, "RearWheel" + k, -1.5f - k));
		control.wheel_front = new[] { Wheel(body, "FrontWheel", 1.5f) };
		control.frame_1 = Frame("Frame1", body).gameObject;
		control.frame_2 = Frame("Frame2", body).gameObject;
		control.muffler_1 = Sprite("Muffler1", body);
		control.muffler_2 = Sprite("Muffler2", body);
		control.male = Sprite("Male", body);
		control.female = Sprite("Female", body);
		control.fix_1 = Obj("Fix1", body, true, null, -3f, 0f).transform;
		control.fix_2 = Obj("Fix2", body, true, null, -4f, 0f).transform;
		// Every truck holds a reference to the same trailer array.
		control.trailer = trailer;
		GameObject smoke = Sprite("Smoke", body);
		smoke.AddComponent<ParticleSystem>();
		smoke.AddComponent<SmokeScript>();
		Sprite("Spring", body, null, 0f, -0.3f).AddComponent<SpringScript>();

		control.reverse_sound = Sound(Obj("ReverseSound", hud), "reverse");
		control.brake_sound = Sound(Obj("BrakeSound", hud), "brake");
		control.fuel_txt = Label("FuelText", hud);
		control.arrow = Obj("Needle", hud).transform;
		control.fuel_null = Picture("FuelLight", hud, "fuel_null");
		control.fuel_null.enabled = false;
		// Art returns the cached sprite, so the picture starts on the very instance stored in
		// full_off. The same holds for unload_on and for the crane sprites.
		control.full_button = Picture("AllWheel", hud, "full_off");
		control.full_on = Art("full_on");
		control.full_off = Art("full_off");
		control.unload_button = Picture("Unload", hud, "unload_on").gameObject;
		control.unload_on = Art("unload_on");
		control.unload_off = Art("unload_off");
		control.fuel_button = Picture("FuelButton", hud, "fuel").gameObject;
		control.transmission_slow = Picture("SlowGear", hud, "gear_slow").gameObject;
		control.transmission_fast = Picture("FastGear", hud, "gear_fast").gameObject;
		Obj("Gears", hud).AddComponent<Slider>();
		Label("TruckCash", hud).gameObject.AddComponent<CashScript>().score = Label("TruckScore", hud);

		CameraScript view = camera.AddComponent<CameraScript>();
		view.sound_1 = Sound(Obj("CraneSound1", camera), "crane_move", 2f);
		view.sound_2 = Sound(Obj("CraneSound2", camera), "crane_lift", 2f);
		view.sound_3 = Sound(Obj("CraneSound3", camera), "crane_hook", 2f);
		view.crane_on = Art("crane_on");
		view.crane_off = Art("crane_off");
		view.fix_on = Art("fix_on");
		view.fix_off = Art("fix_off");
		view.crane_target = Picture("CraneButton", hud, "crane_off").gameObject;
		view.trailer_target = Picture("TrailerView", hud, "trailer_view").gameObject;
		// The crane buttons start inactive, and the fix button inside them starts hidden with
		// them.
		view.crane_buttons = Obj("CraneButtons", hud, false);
		view.fix_button = Picture("FixButton", view.crane_buttons, "fix_off").gameObject;
		view.transport_buttons = Obj("DriveButtons", hud);
		view._target = body.transform;
		view.start_position = 2f;
		view.position_trailer = -3f;
		return go;
	}

	static HingeJoint2D Wheel(GameObject body, string name, float x)
	{
		GameObject wheel = Sprite(name, body, null, x, -0.8f);
		HingeJoint2D hinge = wheel.AddComponent<HingeJoint2D>();
		wheel.AddComponent<Rigidbody2D>();
		Body(wheel);
		Sound(wheel, "skid", 0.8f);
		MotorScript motor = wheel.AddComponent<MotorScript>();
		// Each wheel gets two particle systems as children, one named Dust and one named Mud.
		motor.solid = Dust(name + "Dust", wheel);
		motor.soft = Dust(name + "Mud", wheel);
		return hinge;
	}

	static ParticleSystem Dust(string name, GameObject wheel)
	{
		GameObject go = Obj(name, wheel);
		go.AddComponent<ParticleSystemRenderer>();
		return go.AddComponent<ParticleSystem>();
	}
}
