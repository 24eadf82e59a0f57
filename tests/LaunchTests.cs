/*
 * Checks the first launch. Host.Start writes a fresh save and sets Manager's starting cargo, cash
 * 1800 and fast 4. The developer logo then gives way to the title and language choice after three
 * seconds, and the chosen language carries into the garage and is picked again on a relaunch.
 */
using UnityEngine;
using Xunit;

public class LaunchTests : World
{
	[Fact]
	public void NewGameIsSavedAndShowsTitleAndLanguagesAfterThreeSeconds()
	{
		Host.Start();
		Assert.Equal(new[] { 20, 20, 20, 12, 8, 0, 12, 0, 0, 0, 5, 6 }, Manager.cargo[0..12]);
		Assert.Equal(100, Manager.cargo[50]);
		Assert.Equal(1800, Manager.cash);
		Assert.Equal(4, Manager.fast);
		Assert.True(PlayerPrefs.HasKey("firewood"));
		// 2.9 s falls just before the three-second switch and a further 0.2 s falls just after it.
		Wait(2.9f);
		Assert.True(Shown("Developer"));
		Assert.False(Shown("Languages"));
		Wait(0.2f);
		Assert.False(Shown("Developer"));
		Assert.True(Shown("Title"));
		Assert.True(Shown("Languages"));
	}

	[Fact]
	public void ChosenLanguageGreetsOnFirstLaunchAndLaterLaunchesGoStraightToTheGarage()
	{
		Host.Start();
		Wait(3.1f);
		Host.Run("press Logo Language 1");
		// Language 1 shows a Spanish greeting and stays on scene 0 until Next. The garage then
		// shows 600 for the stored 1800.
		Assert.StartsWith("Bienvenido", Text("Greeting"));
		Assert.False(Shown("Languages"));
		Assert.Equal(0, Scene());
		Host.Run("press Logo Next");
		Host.Run("wait 0.1");
		Assert.Equal(2, Scene());
		Assert.Equal("Garaje", Text("GarageTitle"));
		Assert.Equal("600", Text("Cash"));

		// On relaunch a language press leads straight to the garage and sets its language anew.
		Relaunch();
		Wait(3.1f);
		Host.Run("press Logo Language 0");
		Host.Run("wait 0.1");
		Assert.Equal(2, Scene());
		Assert.Equal("Garage", Text("GarageTitle"));
	}

	[Fact]
	public void EverySceneLoadsWithoutAScriptException()
	{
		Host.Start();
		Wait(3.1f);
		foreach (string line in new[] { "press Logo Language 0", "press Logo Next", "press Garage Finish", "press Final Scene", "press Garage LoadScene", "wait 0.1" })
		{
			Host.Run(line);
		}
		// NewScene(n) loads build index n + 4. Two seconds per scene let each start before
		// Engine.log is searched for "Exception".
		for (int scene = 0; scene < 22; scene++)
		{
			Manager.NewScene(scene);
			Wait(2f);
			Assert.Equal(scene + 4, Scene());
		}
		Assert.DoesNotContain(Engine.log, line => line.Contains("Exception"));
	}
}
