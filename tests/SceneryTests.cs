/*
 * Checks the moving scenery of the road scenes: parallax layers, a strip of segments that loops, a
 * pool of skydivers, the HUD texts and the canvas scaling. Road() takes the map arrow from
 * crossing 0 onto road 1. Skydivers counts SkydiverScript objects outside the Prefabs root, with
 * or without inactive ones.
 */
using UnityEngine;
using Xunit;

public class SceneryTests : World
{
	// From the start onto road 0, the truck at its start.
	static void Road()
	{
		Garage();
		Run("press Garage LoadScene", "wait 0.1", "press Map Pause", "tap Arrow0To1", "wait 0.1");
	}

	static float X(string name)
	{
		return Host.Find(name).transform.position.x;
	}

	static int Skydivers(bool includeInactive)
	{
		return System.Array.FindAll(Object.FindObjectsOfType<SkydiverScript>(includeInactive), s => s.transform.root.name != "Prefabs").Length;
	}

	[Fact]
	public void RoadSceneryMovesAndLabelsFollowTheGame()
	{
		Road();
		Assert.Equal(1f, Host.Find("Landscape").transform.localScale.x);
		float cloud = X("Cloud");
		Run("move Truck 6 0", "wait 2");
		// Sky follows the camera at 0.9 of its x and Hills at 0.5, while the cloud drifts about
		// 1.05 in two seconds.
		Assert.Equal(X("Camera") * 0.9f, X("Sky"), 3);
		Assert.Equal(X("Camera") * 0.5f, X("Hills"), 3);
		Assert.Equal(cloud + 1.05f, X("Cloud"), 1);
		Assert.Equal(2, Skydivers(false));
		Run("move Spring 1 1", "press Truck Toggle", "press Map Toggle");
		Assert.Equal(new Vector3(0f, -0.3f, 0f), Host.Find("Spring").transform.localPosition);
		Run("wait 44");
		Assert.Equal("no object 'Bird'", Host.Run("show Bird"));

		// The HUD shows a third of the cash and a quarter of fast: 2999997 reads 999999 and 40
		// reads 10, while 3600000 reads 1200K.
		Manager.cash = 2999997;
		Manager.fast = 40;
		Manager.isCashUpdate();
		Assert.Equal("999999", Text("TruckCash"));
		Assert.Equal("10", Text("TruckScore"));
		Manager.cash = 3600000;
		Manager.isCashUpdate();
		Assert.Equal("1200K", Text("TruckCash"));
	}

	[Fact]
	public void TheCanvasScalesByHeightWhenWideAndByWidthWhenNarrow()
	{
		Host.Start();
		Wait(0.1f);
		// The canvas scale factor is 1.2 at the starting resolution and 1 at 1024×768.
		Assert.Equal(1.2f, Host.Find("Canvas").GetComponent<Canvas>().scaleFactor, 3);
		Relaunch();
		Screen.SetResolution(1024, 768, true);
		Wait(0.1f);
		Assert.Equal(1f, Host.Find("Canvas").GetComponent<Canvas>().scaleFactor, 3);
	}

	[Fact]
	public void TheStripMovesAPartThatFallsBehindToTheOtherEndBothWays()
	{
		Road();
		// Segments sit 20 apart. With the truck at 15, Segment0 moves ahead to 40; at -40 it comes
		// back to -20 and Segment2 goes to -40.
		Run("move Truck 15 0", "wait 3");
		Assert.Equal(40f, X("Segment0"), 3);
		Assert.Equal(0f, X("Segment1"), 3);
		Run("move Truck -40 0", "wait 3");
		Assert.Equal(-20f, X("Segment0"), 3);
		Assert.Equal(0f, X("Segment1"), 3);
		Assert.Equal(-40f, X("Segment2"), 3);
	}

	[Fact]
	public void ThePoolGrowsPastTenWhileTheSkydiversAreOutAndTakesThemBack()
	{
		Road();
		// The pool holds 10 skydivers, and after 15.3 s an eleventh is created while only 10 are
		// active.
		Assert.Equal(10, Skydivers(true));
		Run("wait 14");
		Assert.Equal(10, Skydivers(true));
		Assert.Equal(10, Skydivers(false));
		Run("wait 1.3");
		Assert.Equal(11, Skydivers(true));
		Assert.Equal(10, Skydivers(false));
	}
}
