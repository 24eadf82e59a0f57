/*
 * Creates GameObjects and fits them with the components that the scene and prefab builders need.
 * Obj does the parenting, local placement, active flag and tag, and Label, Picture, Panel and
 * Sprite each start from it before adding their own component. Art keeps one Sprite per name in a
 * static cache that lasts the whole run, so every caller asking for the same name gets the same
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small makers of scene objects: every one is placed under its parent before a script is added,
/// so that nothing wakes while a scene or a prefab is being built. Art is a blank, named sprite.
/// </summary>
static class Build
{
	static readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

	public static GameObject Obj(string name, GameObject parent, bool active = true, string tag = null, float x = 0f, float y = 0f)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Parenting comes before localPosition, so x and y are offsets from the parent.
			go.transform.parent = parent.transform;
		}
		go.transform.localPosition = new Vector3(x, y, 0f);
		go.SetActive(active);
		if (tag != null)
		{
			go.tag = tag;
		}
		return go;
	}

	public static Sprite Art(string name)
	{
		if (!sprites.TryGetValue(name, out Sprite sprite))
		{
			sprites[name] = sprite = new Sprite { name = name };
		}
		return sprite;
	}

	public static Text Label(string name, GameObject parent, string text = "", bool active = true)
	{
		Text label = Obj(name, parent, active).AddComponent<Text>();
		label.text = text;
		return label;
	}

	public static Image Picture(string name, GameObject parent, string sprite = null, bool active = true)
	{
		Image image = Obj(name, parent, active).AddComponent<Image>();
		// A null name leaves the Image without a sprite and adds nothing to the cache.
		image.sprite = sprite == null ? null : Art(sprite);
		return image;
	}

	public static GameObject Panel(string name, GameObject parent)
	{
		return Obj(name, parent, false, "Finish");
	}

	public static AudioSource Sound(GameObject go, string clip, float seconds = 1f)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		// The clip has seconds × 1000 samples at 1000 Hz, truncated to an int: 0.8 seconds gives
		// 800 samples.
		source.clip = AudioClip.Create(clip, (int)(seconds * 1000), 1, 1000, false);
		return source;
	}

	public static Collider2D Body(GameObject go, bool trigger = false)
	{
		Collider2D collider = go.AddComponent<Collider2D>();
		collider.isTrigger = trigger;
		return collider;
	}

	public static GameObject Sprite(string name, GameObject parent, string tag = null, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject go = Obj(name, parent, active, tag, x, y);
		go.AddComponent<SpriteRenderer>().sprite = Art(name);
		return go;
	}

	public static T[] Many<T>(int count, System.Func<int, T> make)
	{
		T[] all = new T[count];
		for (int i = 0; i < count; i++)
		{
			all[i] = make(i);
		}
		return all;
	}
}
