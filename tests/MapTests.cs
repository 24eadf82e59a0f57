/*
 * Checks the map overlay of the trip scenes: how it centres and pans, what a tapped place panel
 * shows, when places warn, what travel costs in cash or score, and how pausing hides the place.
 * Map() reaches it from scene 3 with truck 0, and its Pause press closes the tutorial. Label and
 * Map are expected at opposite offsets, and a drag in pixels pans Map within clamped limits.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : World
{
	// From the start to the map with truck 0, the tutorial closed.
	static void Map()
	{
		Garage();
		Run("press Garage LoadScene", "wait 0.1", "press Map Pause");
	}

	static Vector3 Local(string name)
	{
		return Host.Find(name).transform.localPosition;
	}

	static Color Colour(string name)
	{
		return Host.Find(name).GetComponent<Graphic>().color;
	}

	[Fact]
	public void TheMapCentresOnTheCrossingAndADragPansIt()
	{
		Map();
		// At the start crossing, Label at (-4,1) and Map at (4,-1) mirror each other.
		Assert.Equal(new Vector3(-4f, 1f, 0f), Local("Label"));
		Assert.Equal(new Vector3(4f, -1f, 0f), Local("Map"));
		Assert.False(Shown("Crossing1"));
		Assert.False(Shown("Crossing2"));
		// After a fast move to Station, Label reaches (6,3) but Map stops at x -5.74, its limit,
		// instead of -6.
		Run("tap Station", "press StationGo FastMove", "press Map Move true", "enter Truck ExitLeft");
		Assert.Equal(new Vector3(6f, 3f, 0f), Local("Label"));
		Assert.Equal(new Vector3(-5.74f, -3f, 0f), Local("Map"));
		// An 80-pixel vertical drag moves Map by one unit, from y -3 to -2.
		Run("drag 0 80");
		Assert.Equal(-2f, Local("Map").y, 3);
	}

	[Fact]
	public void PanningStopsAtTheLimitsAndADragOver30PixelsIsNoTap()
	{
		Map();
		// A drag far past the limits leaves x within 2.5 below 5.74 and y within 2.5 above -4.34.
		// A further 800 pixels the same way leaves x unchanged.
		Run("drag 1000 -2000");
		Assert.InRange(Local("Map").x, 5.74f - 2.5f, 5.74f);
		Assert.InRange(Local("Map").y, -4.34f, -4.34f + 2.5f);
		float x = Local("Map").x;
		Run("drag 800 0");
		Assert.Equal(x, Local("Map").x);

		// After a 31-pixel drag the next mouse-up is no tap, while after 29 pixels it still opens
		// the panel.
		Run("drag 31 0");
		Engine.Send(Host.Find("Forest").GetComponent<MapButton>(), "OnMouseUp");
		Assert.False(Shown("ForestPanel"));
		Run("drag 29 0");
		Engine.Send(Host.Find("Forest").GetComponent<MapButton>(), "OnMouseUp");
		Assert.True(Shown("ForestPanel"));
	}

	[Fact]
	public void ATappedPlaceShowsItsPanelWithCountsPowerCargoAndAreaColours()
	{
		Map();
		// The Quarry panel lists Stone with stock 20, and its power image is enabled. Station's
		// count shows 0 in another colour than the Quarry's.
		Run("tap Quarry");
		Assert.True(Shown("QuarryPanel"));
		Assert.Equal("Quarry", Text("QuarryName"));
		Assert.Equal("Stone", Text("QuarryCargo0"));
		Assert.Equal("20", Text("QuarryCount0"));
		Assert.Equal(new Color(50 / 255f, 50 / 255f, 50 / 255f, 1f), Colour("QuarryCount0"));
		Assert.True(Host.Find("QuarryPower").GetComponent<Image>().enabled);
		Assert.Equal(new Color(1f, 60 / 255f, 50 / 255f, 220 / 255f), Colour("QuarryGo"));
		Run("press Map Pause", "tap Forest");
		Assert.False(Shown("QuarryPanel"));
		Assert.Equal(new Color(35 / 255f, 70 / 255f, 150 / 255f, 200 / 255f), Colour("ForestGo"));
		Run("press Map Pause", "tap Station");
		Assert.Equal("0", Text("StationCount1"));
		Assert.Equal(new Color(1f, 100 / 255f, 50 / 255f, 1f), Colour("StationCount1"));
		// View 0 fills the size, mass and price texts for cargo 0.
		Run("press CargoInfo View 0");
		Assert.Equal("12.4 x 3.72", Text("CargoSize"));
		Assert.Equal("14.4", Text("CargoMass"));
		Assert.Equal("40", Text("CargoPrice"));
	}

	[Fact]
	public void APlaceWarnsWhileAListedStockIsEmptyOrItsPowerIsOff()
	{
		Map();
		Assert.True(Shown("QuarryWarning"));
		Assert.False(Shown("ForestWarning"));
		// The warnings change only after a wait, so each check follows 4.6 s of frames. Quarry's
		// warning is expected to clear, and Forest warns once cargo[0] is 0.
		Run("wait 4.6");
		Assert.False(Shown("QuarryWarning"));
		Run("tap Quarry");
		Assert.False(Host.Find("QuarryPower").GetComponent<Image>().enabled);
		Manager.cargo[0] = 0;
		Run("wait 4.6");
		Assert.True(Shown("ForestWarning"));
	}

	[Fact]
	public void TravelPaysForTheTruckOrTakesScoreAndTheGarageTripSaves()
	{
		PlayerPrefs.SetString("Button", "1,1");
		PlayerPrefs.SetString("Space", "1");
		Host.Start();
		Wait(3.1f);
		Run("press Logo Language 0", "press Logo Next", "wait 0.1", "press Garage NextTransport 1", "press Garage LoadScene", "wait 0.1", "press Map Pause");
		Manager.cash = 10000;
		// With truck 1 the Quarry move reads -1200. Paying by cash leaves 6400 of 10000, three
		// times that price, and loads scene 5 with crossway 1.
		Run("tap Quarry", "press QuarryGo FastMove");
		Assert.Equal("-1200", Text("MovePrice"));
		Run("press Map Move false");
		Assert.Equal(5, Scene());
		Assert.Equal(6400, Manager.cash);
		Assert.Equal(1, SceneScript.crossway);
		// The move to the garage with Move true uses score: fast drops from 4 to 0, both direction
		// statics are cleared, and the fifth saved field reads 0.
		Run("enter Truck ExitLeft", "press Map GaragePanel");
		Assert.True(Shown("MovePanel"));
		Assert.True(Shown("MoveOk"));
		Run("press Map Move true", "wait 0.1");
		Assert.Equal(2, Scene());
		Assert.Equal(0, Manager.fast);
		Assert.True(Manager.direction_transport == null);
		Assert.True(Manager.direction_map == null);
		Assert.Equal("0", PlayerPrefs.GetString("abolishing").Split(',')[4]);
	}

	[Fact]
	public void AShortMoveLeavesCashAtZeroAFastOneNeedsFourScoreAndHereIsFree()
	{
		Map();
		Manager.cash = 1799;
		// With 1799, the cash move to Station is still made and cash ends at 0, not below.
		Run("tap Station", "press StationGo FastMove", "press Map Move false");
		Assert.Equal(6, Scene());
		Assert.Equal(0, Manager.cash);
		Manager.cash = 900;
		// fast 3 is under the 4 a score move takes, so MapExtra shows instead of the move panel
		// and fast stays 3.
		Manager.fast = 3;
		Run("enter Truck ExitLeft", "tap Quarry", "press QuarryGo FastMove", "press Map Move true");
		Assert.True(Shown("MapExtra"));
		Assert.False(Shown("MovePanel"));
		Assert.Equal(3, Manager.fast);
		// Going to Station while already there costs neither cash nor score.
		Run("press Map Pause", "press Map Pause", "tap Station", "press StationGo FastMove", "wait 0.1");
		Assert.Equal(6, Scene());
		Assert.Equal(900, Manager.cash);
		Assert.Equal(3, Manager.fast);
	}

	[Fact]
	public void AnArrowTakesTheTruckOnItsRoadAndTheMapLabelsThatRoad()
	{
		Map();
		// An arrow loads road scene 24 and sets crossway to -1. The landscape's x scale is 1 on
		// the way from 0 to 1 and -1 on the way back.
		Run("tap Arrow0To1", "wait 0.1");
		Assert.Equal(24, Scene());
		Assert.Equal(-1, SceneScript.crossway);
		Assert.Equal(1f, Host.Find("Landscape").transform.localScale.x);
		Run("press Truck Toggle");
		Assert.Equal(new Vector3(-1.5f, -0.5f, 0f), Local("Label"));
		Assert.Equal(new Vector3(1.5f, 0.5f, 0f), Local("Map"));
		Run("press Map Toggle", "enter Truck ExitRight", "tap Arrow1To0", "wait 0.1");
		Assert.Equal(-1f, Host.Find("Landscape").transform.localScale.x);
	}

	[Fact]
	public void PauseShowsTheMapAndHidesThePlaceAndTruckUntilBack()
	{
		Map();
		Assert.False(Shown("BackButton"));
		// Truck Toggle sets Manager.toggle, shows Map and hides Place and the truck clone, and Map
		// Toggle reverses all of it. After a garage round trip, Map shows with no BackButton.
		Run("tap Forest", "press ForestGo FastMove", "press Truck Toggle");
		Assert.True(Manager.toggle);
		Assert.True(Shown("Map"));
		Assert.False(Shown("Place"));
		Assert.False(Shown("Truck0(Clone)"));
		Run("press Map Toggle");
		Assert.False(Manager.toggle);
		Assert.False(Shown("Map"));
		Assert.True(Shown("Place"));
		Assert.True(Shown("Truck"));
		Run("press Truck Toggle", "press Map GaragePanel", "wait 0.1", "press Garage LoadScene", "wait 0.1");
		Assert.True(Shown("Map"));
		Assert.False(Shown("BackButton"));
	}

	[Fact]
	public void CargoThatLeavesAPlatformWhilePausedIsNotCounted()
	{
		Map();
		// Entering the platform takes a log from stock 20 to 19. The exit while paused is not
		// counted and the re-entry takes nothing more, so only the last exit returns it to 20,
		// with the log under Place.
		Run("tap Forest", "press ForestGo FastMove", "enter Logs(Clone) Frame1Platform");
		Assert.Equal(19, Manager.cargo[0]);
		Run("press Truck Toggle", "exit Logs(Clone) Frame1Platform", "press Map Toggle", "enter Logs(Clone) Frame1Platform");
		Assert.Equal(19, Manager.cargo[0]);
		Run("exit Logs(Clone) Frame1Platform");
		Assert.Equal(20, Manager.cargo[0]);
		Assert.Same(Host.Find("Place").transform, Host.Find("Logs(Clone)").transform.parent);
	}
}
