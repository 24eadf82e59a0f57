using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: an empty engine world, no prefs, and every static field of the game's own
/// types back at its default, as at a fresh start.
/// </summary>
public abstract class World
{
	protected World()
	{
		Engine.Reset();
		Engine.Prefs(null);
		ResetStatics();
	}

	/// <summary>Starts the game again on what the last run saved, as a second launch.</summary>
	protected static void Relaunch()
	{
		Engine.Reset();
		ResetStatics();
		Host.Start();
	}

	/// <summary>Typed commands, each of which the host must follow without a word.</summary>
	protected static void Run(params string[] lines)
	{
		foreach (string line in lines)
		{
			Assert.Equal("", Host.Run(line));
		}
	}

	/// <summary>From the start to the garage, in English.</summary>
	protected static void Garage()
	{
		Host.Start();
		Wait(3.1f);
		Run("press Logo Language 0", "press Logo Next", "wait 0.1");
	}

	protected static string Text(string name)
	{
		return Host.Find(name).GetComponent<UnityEngine.UI.Text>().text;
	}

	protected static bool Shown(string name)
	{
		return Host.Find(name).activeInHierarchy;
	}

	protected static int Scene()
	{
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex;
	}

	protected static void ResetStatics()
	{
		foreach (Type type in typeof(Manager).Assembly.GetTypes())
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!field.IsLiteral && !field.IsInitOnly)
				{
					field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
				}
			}
		}
	}

	/// <summary>Runs frames of 1/60 s for the given time.</summary>
	protected static void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds * 60f); i++)
		{
			Engine.Frame();
		}
	}
}
