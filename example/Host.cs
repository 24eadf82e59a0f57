/*
 * Reads text commands, drives the loaded scenes with them and answers with a short text. Start
 * must run first: it has Scenes.Register fill the scene list and make the prefabs, then loads
 * scene 0. Run splits a line into words, and Follow picks the command by its first word. Names are
 * resolved through Find, Active and Part, which throw HostError; Run returns that error's message
 * as the reply. Most commands end with After, which calls Engine.Frame once before replying, and
 * show reports either on Manager's static fields or on one object and its children.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// The host's part of Unity's player: loads scene 0, then turns typed lines into what a player's
/// touch and the physics engine would send, and prints what it is asked to show.
/// </summary>
public static class Host
{
	/// <summary>
	/// The invariant culture makes '1.5' parse the same way on every machine and keeps a dot in the
	/// angle that Show prints.
	/// </summary>
	static readonly CultureInfo number = CultureInfo.InvariantCulture;
	static readonly Vector3 screen_centre = new Vector3(640f, 360f, 0f);

	/// <summary>Builds the scene list and prefabs and loads scene 0, as the player does at launch.</summary>
	public static void Start()
	{
		Scenes.Register();
		SceneManager.LoadScene(0);
		Engine.Frame();
	}

	/// <summary>Follows one command and returns what it has to say (the engine prints its own log).</summary>
	public static string Run(string line)
	{
		string[] word = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (word.Length == 0)
		{
			return "";
		}
		// Only HostError, FormatException and IndexOutOfRangeException become replies. A missing
		// word, as in 'press Truck', reads word[2] and comes back as a can't-follow message.
		try
		{
			return Follow(word);
		}
		catch (HostError e)
		{
			return e.Message;
		}
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
		{
			return "can't follow '" + line.Trim() + "': " + e.Message;
		}
	}

	class HostError : Exception { public HostError(string message) : base(message) { } }

	static string Follow(string[] word)
	{
		switch (word[0])
		{
			case "press": return Press(Find(word[1]), word[2], word.Length > 3 ? word[3] : null);
			case "tap": return Tap(Active(word[1]));
			case "drag":
				// The drag presses at the screen centre, moves in ten equal steps with one frame
				// each and releases at the end. For example, 'drag 100 0' passes x 650, 660 … 740
				// and releases at (740, 360).
				Vector3 end = screen_centre + new Vector3(Number(word[1]), Number(word[2]), 0f);
				Engine.Mouse(screen_centre, true);
				Engine.Frame();
				for (int k = 1; k <= 10; k++)
				{
					Engine.Mouse(screen_centre + (end - screen_centre) * (k / 10f), true);
					Engine.Frame();
				}
				Engine.Mouse(end, false);
				Engine.Frame();
				return "";
			case "slide":
				Part<Slider>(Active(word[1])).value = Number(word[2]);
				return After("");
			case "move":
				Active(word[1]).transform.position += new Vector3(Number(word[2]), Number(word[3]), 0f);
				return After("");
			case "turn":
				Transform t = Active(word[1]).transform;
				t.rotation = Quaternion.Euler(0f, 0f, Number(word[2])) * t.rotation;
				return After("");
			case "spin":
				Part<Rigidbody2D>(Active(word[1])).angularVelocity = Number(word[2]);
				return After("");
			case "enter":
			case "exit":
				// enter needs both objects to be active, while exit also finds inactive ones, so a
				// contact can still end after an object has been switched off.
				Func<string, GameObject> touching = word[0] == "enter" ? Active : Find;
				GameObject a = touching(word[1]), b = touching(word[2]);
				Part<Collider2D>(a);
				Part<Collider2D>(b);
				Engine.Contact(a, b, word[0] == "enter");
				return After("");
			case "wait":
				// Seconds become frames at 60 a second, rounded: 'wait 0.5' runs 30 frames and
				// 'wait 0.01' runs one.
				for (int i = 0; i < Math.Round(Number(word[1]) * 60f); i++)
				{
					Engine.Frame();
				}
				return "";
			case "pause":
				Engine.SendEveryone("OnApplicationPause", true);
				Engine.SendEveryone("OnApplicationPause", false);
				return After("");
			case "show": return word.Length > 1 ? Show(Find(word[1])) : State();
			case "quit":
				Application.Quit();
				return "";
			default: throw new HostError("unknown command '" + word[0] + "'");
		}
	}

	static string After(string said)
	{
		Engine.Frame();
		return said;
	}

	static float Number(string text) { return float.Parse(text, number); }

	/// <summary>A loaded object by name (not a prefab); name#2 is the second of that name.</summary>
	public static GameObject Find(string name)
	{
		// 'Truck#2' gives nth 2 and returns all[1]. A non-number after # throws FormatException,
		// and '#0' indexes all[-1]; Run reports both.
		string[] part = name.Split('#');
		int nth = part.Length > 1 ? int.Parse(part[1]) : 1;
		// Inactive objects are included, but anything whose root is named Prefabs is left out.
		GameObject[] all = Object.FindObjectsOfType<GameObject>(true).Where(o => o.name == part[0] && o.transform.root.name != "Prefabs").ToArray();
		if (all.Length < nth)
		{
			throw new HostError("no object '" + name + "'");
		}
		return all[nth - 1];
	}

	static GameObject Active(string name)
	{
		GameObject go = Find(name);
		if (!go.activeInHierarchy)
		{
			throw new HostError("'" + name + "' is not active");
		}
		return go;
	}

	static T Part<T>(GameObject go) where T : Component
	{
		T part = go.GetComponent<T>();
		if (part == null)
		{
			throw new HostError("'" + go.name + "' has no " + typeof(T).Name);
		}
		return part;
	}

	static string Press(GameObject go, string method, string arg)
	{
		foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
		{
			// The first script that has a public instance method of that name is used, as long as
			// the method takes no parameter, or exactly one when an argument was given.
			MethodInfo m = script.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
			if (m != null)
			{
				object[] args = arg == null ? null : new[] { Argument(m.GetParameters()[0].ParameterType, arg) };
				try
				{
					m.Invoke(script, args);
				}
				catch (TargetInvocationException e)
				{
					// An exception thrown inside the called method goes to Engine.Error instead of
					// into the reply, and the frame still runs.
					Engine.Error(e.InnerException);
				}
				return After("");
			}
		}
		throw new HostError("'" + go.name + "' has no button " + method + (arg == null ? "" : " with an argument"));
	}

	/// <summary>
	/// int, float and bool are parsed from the text. Any other type treats the word as an object
	/// name and returns that GameObject, or the object's first component of that type: an Image
	/// parameter given 'FuelLight' receives that object's Image.
	/// </summary>
	static object Argument(Type type, string arg)
	{
		if (type == typeof(int))
		{
			return int.Parse(arg, number);
		}
		if (type == typeof(float))
		{
			return Number(arg);
		}
		if (type == typeof(bool))
		{
			return bool.Parse(arg);
		}
		GameObject go = Find(arg);
		if (type == typeof(GameObject))
		{
			return go;
		}
		return go.GetComponents<Component>().FirstOrDefault(type.IsInstanceOfType) ?? throw new HostError("'" + arg + "' has no " + type.Name);
	}

	/// <summary>
	/// OnMouseDown and OnMouseUp go straight to the object's own scripts, with one frame between
	/// them. The pointer is set to the screen centre but plays no part in picking the object.
	/// </summary>
	static string Tap(GameObject go)
	{
		Engine.Mouse(screen_centre, true);
		Message(go, "OnMouseDown");
		Engine.Frame();
		Engine.Mouse(screen_centre, false);
		Message(go, "OnMouseUp");
		return After("");
	}

	static void Message(GameObject go, string message)
	{
		foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
		{
			Engine.Send(script, message);
		}
	}

	static string State()
	{
		Scene scene = SceneManager.GetActiveScene();
		StringBuilder text = new StringBuilder();
		text.AppendLine("scene " + scene.buildIndex + " " + scene.name);
		text.AppendLine("cash " + Manager.cash / 3 + " (stored " + Manager.cash + "), score " + Manager.fast / 4 + " (stored " + Manager.fast + "), ads " + Manager.add_count / 2 + ", full version " + (Manager.love ? "yes" : "no"));
		text.AppendLine("truck " + Manager.transport_number + ", trailer " + Manager.trailer_number + ", place " + Manager.scene_number + ", crossing " + SceneScript.crossway + ", paused " + (Manager.toggle ? "yes" : "no") + ", power " + (Manager.electricity ? "on" : "off"));
		text.AppendLine("sound " + (Manager.sound == 0 ? "on" : "off") + ", music " + (Manager.fond_sound == 0 ? "on" : "off"));
		if (Manager.cargo != null)
		{
			// Only non-zero entries are listed, as index:count: a cargo of {0, 5, 0, 2} prints
			// 'stock 1:5 3:2'.
			text.AppendLine("stock " + string.Join(" ", Manager.cargo.Select((n, i) => i + ":" + n).Where((s, i) => Manager.cargo[i] != 0)));
		}
		// Lists the active objects that are scene roots or tagged Finish, which covers the panels
		// made by Build.Panel.
		IEnumerable<GameObject> shown = Object.FindObjectsOfType<GameObject>(false).Where(o => o.transform.parent == null || o.tag == "Finish");
		text.Append("showing " + string.Join(", ", shown.Select(o => o.name)));
		return text.ToString();
	}

	static string Show(GameObject go)
	{
		StringBuilder text = new StringBuilder(Describe(go));
		text.AppendLine();
		text.Append("  position " + go.transform.position + ", turned " + go.transform.rotation.eulerAngles.z.ToString("0.#", number));
		for (int i = 0; i < go.transform.childCount; i++)
		{
			text.AppendLine();
			text.Append("  " + Describe(go.transform.GetChild(i).gameObject));
		}
		return text.ToString();
	}

	static string Describe(GameObject go)
	{
		IEnumerable<string> parts = go.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c is MonoBehaviour ? c.GetType().Name : c.ToString());
		// An object that is switched on itself but sits under an inactive parent reads 'inactive
		// parent'. The tag is shown unless it is Untagged.
		return go.name + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive parent" : "inactive") + (go.tag != "Untagged" ? " [" + go.tag + "]" : "") + "; " + string.Join("; ", parts);
	}
}
