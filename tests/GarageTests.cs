/*
 * Drives the garage screen through typed host commands and checks what it shows, what it saves to
 * PlayerPrefs and what the truck scene later does with it. Each test starts from World's fresh
 * state, usually through Garage(), sends press and wait commands whose reply must be empty, then
 * reads object visibility, texts, sprite names and Manager's static fields. Shown prices are a
 * third of stored cash: truck 1 reads 20K and needs 60000, so the purchase tests set Manager.cash
 * exactly at, or one under, three times the shown price. The truck, trailer, upgrade and driver
 * choices are checked again in scene 3 after LoadScene.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GarageTests : World
{
	/// <summary>
	/// Returns the sprite of the named object's Image, so a test can compare its name to tell which
	/// icon state is on.
	/// </summary>
	static Sprite Picture(string name)
	{
		return Host.Find(name).GetComponent<Image>().sprite;
	}

	/// <summary>
	/// The ControlScript on the object found as "Truck", read after a scene load to see what the
	/// spawned truck applied.
	/// </summary>
	static ControlScript Truck()
	{
		return Host.Find("Truck").GetComponent<ControlScript>();
	}

	[Fact]
	public void LinksOpenTheStorePagesAndCloseQuitsAfterSaving()
	{
		Host.Start();
		Wait(3.1f);
		// The first press, MoreGames, comes before a language is chosen, and both store links are
		// expected as "open" lines in Engine.log.
		Run("press Logo MoreGames", "press Logo Language 0", "press Logo Next", "wait 0.1");
		// Cash is set after the garage is reached, so after Close the fourth comma-separated field
		// of the abolishing pref must read 999.
		Manager.cash = 999;
		Run("press Garage Valuation", "press Garage Close");
		Assert.Contains("open https://play.google.com/store/apps/developer?id=TORBEZO", Engine.log);
		Assert.Contains("open https://play.google.com/store/apps/details?id=com.TORBEZO.BestTrucker", Engine.log);
		Assert.False(Engine.running);
		Assert.Equal("999", PlayerPrefs.GetString("abolishing").Split(',')[3]);
	}

	[Fact]
	public void BrowsingShowsTheTruckItsPanelAndTheBuyPanelWithThePriceInK()
	{
		Garage();
		// NextTransport steps by its argument. From truck 0 a step of 1 shows truck 1, which is
		// not owned, so its upgrade panel stays hidden and the buy panel shows 20K.
		Run("press Garage NextTransport 1");
		Assert.True(Shown("Model1"));
		Assert.False(Shown("Model0"));
		Assert.False(Shown("Upgrades1"));
		Assert.True(Shown("BuyTruckButton"));
		Assert.Equal("20K", Text("TruckPrice"));
		// A step of -5 from truck 1 stops at truck 0 rather than wrapping, and the owned truck 0
		// shows its upgrades and no buy panel.
		Run("press Garage NextTransport -5");
		Assert.True(Shown("Model0"));
		Assert.True(Shown("Upgrades0"));
		Assert.False(Shown("BuyTruck"));
	}

	[Fact]
	public void EvenTrucksNeedTheFullVersionAndTruckNineNeedsTheOthers()
	{
		// Button holds one flag per truck, so trucks 0, 1, 3, 5 and 7 start owned. Space does the
		// same for trailers, with trailer 0 owned.
		PlayerPrefs.SetString("Button", "1,1,0,1,0,1,0,1,0,0");
		PlayerPrefs.SetString("Space", "1");
		Garage();
		// Truck 2 is even and unowned, so without Manager.love it shows TruckLock in place of the
		// buy button.
		Run("press Garage NextTransport 2");
		Assert.True(Shown("TruckLock"));
		Assert.False(Shown("BuyTruckButton"));
		// A step of 7 reaches truck 9, which stays behind FinalLock while other trucks are
		// unowned.
		Run("press Garage NextTransport 7");
		Assert.True(Shown("FinalLock"));
		Assert.False(Shown("BuyTruckButton"));

		// Setting Manager.love lifts the lock on truck 2 without a reload.
		Manager.love = true;
		Run("press Garage NextTransport -7");
		Assert.False(Shown("TruckLock"));
		Assert.True(Shown("BuyTruckButton"));
		// With trucks 0 to 8 owned, the relaunch goes from the language press straight to the
		// garage, and truck 9 then offers its buy button.
		PlayerPrefs.SetString("Button", "1,1,1,1,1,1,1,1,1,0");
		Relaunch();
		Wait(3.1f);
		Run("press Logo Language 0", "wait 0.1", "press Garage NextTransport 9");
		Assert.False(Shown("FinalLock"));
		Assert.True(Shown("BuyTruckButton"));
	}

	[Fact]
	public void BuyingATruckPaysThreeTimesItsPriceAndIsSaved()
	{
		Garage();
		Manager.cash = 60000;
		// 60000 is 3 × 20000 and leaves exactly 0. Truck 1 becomes owned, so Button starts 1,1,0.
		Run("press Garage NextTransport 1", "press Garage BuyTransport");
		Assert.Equal(0, Manager.cash);
		Assert.False(Shown("BuyTruck"));
		Assert.True(Shown("Upgrades1"));
		Assert.Equal("0", Text("Cash"));
		Assert.StartsWith("1,1,0", PlayerPrefs.GetString("Button"));
	}

	[Fact]
	public void OneShortOfThreeTimesThePriceBuysNothing()
	{
		Garage();
		// 59999 is one short. NoMoney shows and the buy panel stays, and NoMoney hides again
		// within 1.3 s.
		Manager.cash = 59999;
		Run("press Garage NextTransport 1", "press Garage BuyTransport");
		Assert.True(Shown("NoMoney"));
		Assert.True(Shown("BuyTruck"));
		Run("wait 1.3");
		Assert.False(Shown("NoMoney"));
		// The same rule holds for trailer 1 at 8K: 23999 is one under 24000.
		Manager.cash = 23999;
		Run("press Garage NextTransport -1", "press Garage Trailer 0", "press Garage NextTrailer 1", "press Garage BuyTrailer");
		Assert.True(Shown("NoMoney"));
		Assert.True(Shown("BuyTrailer"));
		// Upgrade 1 of truck 0 takes 450 (1800 falls to 1350 in the upgrade test), so 449 buys
		// nothing and Wheel_0 stays all zero.
		Manager.cash = 449;
		Run("press Garage Back", "press Upgrades0 Info 1", "press Upgrades0 Buy");
		Assert.True(Shown("NoMoney"));
		Assert.Equal(449, Manager.cash);
		Assert.Equal("0,0,0,0,0,0", PlayerPrefs.GetString("Wheel_0"));
	}

	[Fact]
	public void ABoughtTrailerGoesOnTheTrip()
	{
		Garage();
		Manager.cash = 24000;
		// Trailer 0 opens the trailer view on model 0, and SetTrailer is shown for an owned
		// trailer.
		Run("press Garage Trailer 0");
		Assert.True(Shown("TrailerModel0"));
		Assert.True(Shown("SetTrailer"));
		Run("press Garage NextTrailer 1");
		Assert.Equal("8K", Text("TrailerPrice"));
		// 24000 is 3 × 8000. Trailer 1 is saved as the second flag of Space, and the trip carries
		// it into scene 3 as trailer_number 1 with a spawned clone.
		Run("press Garage BuyTrailer");
		Assert.Equal(0, Manager.cash);
		Assert.True(Shown("SetTrailer"));
		Assert.StartsWith("1,1,0", PlayerPrefs.GetString("Space"));
		Run("press Garage LoadScene", "wait 0.1");
		Assert.Equal(3, Scene());
		Assert.Equal(1, Manager.trailer_number);
		Assert.True(Shown("Trailer1(Clone)"));
	}

	[Fact]
	public void TrailerViewsStayWithinNoneAndOneAfterAndTrailerTwoNeedsTheFrame()
	{
		Garage();
		// Steps of -3 and +5 stop at the no-trailer view and at trailer 1, so the view covers
		// none, 0 and 1 only.
		Run("press Garage Trailer 0", "press Garage NextTrailer -3");
		Assert.True(Shown("NoTrailer"));
		Run("press Garage NextTrailer 5");
		Assert.True(Shown("TrailerModel1"));
		Assert.False(Shown("NoTrailer"));
		Run("press Garage Back");
		Assert.True(Shown("TruckPanel"));
		Assert.False(Shown("TrailerModel1"));
		// Reopening the view starts again at trailer 0, so one step back gives the no-trailer
		// view.
		Run("press Garage Trailer 0", "press Garage NextTrailer -1");
		Assert.True(Shown("NoTrailer"));

		// With no frame upgrade bought, Trailer 2 opens no view and loads scene 3 with
		// trailer_number -1, the value a trip without a trailer also gets.
		Run("press Garage Back", "press Garage Trailer 2", "wait 0.1");
		Assert.Equal(3, Scene());
		Assert.Equal(-1, Manager.trailer_number);
	}

	[Fact]
	public void UpgradesAreBoughtSwitchedAndAppliedByTheTruck()
	{
		Garage();
		// Info picks upgrade 1 for the next Buy and fills InfoText with its description.
		Run("press Upgrades0 Info 1");
		Assert.Equal("Muffler: +20% power", Text("InfoText"));
		Run("press Upgrades0 Buy");
		Assert.Equal(1350, Manager.cash);
		// Once bought, the set button shows set_ok and the garage model switches from Muffler1 to
		// Muffler2.
		Assert.Equal("set_ok", Picture("U0Set1").name);
		Assert.False(Shown("U0Buy1"));
		Assert.True(Shown("M0Muffler2"));
		Assert.False(Shown("M0Muffler1"));
		// A Wheel_0 slot reads 0 when not bought, 1 when bought but switched off, and 2 when on.
		// This Set turns slot 1 off and brings Muffler1 back.
		Run("press Upgrades0 Set 1");
		Assert.Equal("0,1,0,0,0,0", PlayerPrefs.GetString("Wheel_0"));
		Assert.True(Shown("M0Muffler1"));
		Run("press Upgrades0 Set 1", "press Upgrades0 Info 5", "press Upgrades0 Buy");
		Assert.Equal("0,2,0,0,0,2", PlayerPrefs.GetString("Wheel_0"));
		Run("press Garage LoadScene", "wait 0.1");
		// The truck has 1200 power in scene 3, against 1000 with the muffler off. Upgrade 5 shows
		// Frame2 and leaves frame_1 null.
		Assert.Equal(1200f, Truck().power, 3);
		Assert.True(Shown("Muffler2"));
		Assert.True(Shown("Frame2"));
		Assert.Null(Truck().frame_1);
		Assert.False(Shown("AllWheel"));
	}

	[Fact]
	public void ASwitchedOffUpgradeIsNotApplied()
	{
		Garage();
		Manager.cash = 30000;
		// Upgrades 0 and 3 are bought and both switched off again, so the truck keeps 1000 power
		// and no AllWheel.
		Run("press Upgrades0 Info 0", "press Upgrades0 Buy", "press Upgrades0 Info 3", "press Upgrades0 Buy", "press Upgrades0 Set 0", "press Upgrades0 Set 3");
		Run("press Garage LoadScene", "wait 0.1");
		Assert.Equal(1000f, Truck().power, 3);
		Assert.False(Shown("AllWheel"));
	}

	[Fact]
	public void TheFullVersionUnlocksTheFemaleDriverWhoDrivesTheTruck()
	{
		// This correspondence value is the only difference from the locked test, and with it
		// DriverLock is hidden.
		PlayerPrefs.SetString("correspondence", "vacation");
		Garage();
		Run("press Garage ActivePanel Driver");
		Assert.False(Shown("DriverLock"));
		// Push 1 saves Animal as 1. In scene 3 the Female object shows and Truck().male is null.
		Run("press Driver Push 1");
		Assert.Equal(1, PlayerPrefs.GetInt("Animal"));
		Assert.Equal("female", Picture("DriverButton").name);
		Run("press Garage LoadScene", "wait 0.1");
		Assert.True(Shown("Female"));
		Assert.Null(Truck().male);
	}

	[Fact]
	public void TheFemaleDriverIsLockedWithoutTheFullVersion()
	{
		Garage();
		// Without that pref, Push 1 hides Driver, shows Extra, and leaves Animal at 0 with the
		// male icon.
		Run("press Garage ActivePanel Driver", "press Driver Push 1");
		Assert.False(Shown("Driver"));
		Assert.True(Shown("Extra"));
		Assert.Equal(0, PlayerPrefs.GetInt("Animal"));
		Assert.Equal("male", Picture("DriverButton").name);
	}

	[Fact]
	public void MusicPlaysFromTheGarageWhileBothSettingsAreOnAndMovesToAnotherTrack()
	{
		Host.Start();
		// Music is hidden on the logo screen and only plays once the garage is reached.
		Assert.False(Shown("Music"));
		Wait(3.1f);
		Run("press Logo Language 0", "press Logo Next", "wait 0.1");
		AudioSource music = Host.Find("Music").GetComponent<AudioSource>();
		Assert.True(music.isPlaying);
		AudioClip first = music.clip;
		// After the clip's length plus 0.1 s, music must still be playing, on a different clip.
		Wait(first.length + 0.1f);
		Assert.True(music.isPlaying);
		Assert.NotEqual(first, music.clip);

		// Sound sets the listener volume to 0 and also hides Music. FondSound turns off only the
		// music, keeping volume at 1.
		Run("press Garage Sound");
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(Shown("Music"));
		Assert.Equal("sound_off", Picture("SoundIcon").name);
		Run("press Garage Sound", "press Garage FondSound");
		Assert.Equal(1f, AudioListener.volume);
		Assert.False(Shown("Music"));
		Assert.Equal("music_off", Picture("MusicIcon").name);
		// Save is called directly, so the relaunch reads fond_sound as 1 and keeps music off.
		Manager.manager.Save();
		Relaunch();
		Wait(3.1f);
		Run("press Logo Language 0", "wait 0.1");
		Assert.Equal(1, Manager.fond_sound);
		Assert.False(Shown("Music"));
		Assert.Equal("music_off", Picture("MusicIcon").name);
	}

	[Fact]
	public void TheFinalScreenLeadsBackToTheGarage()
	{
		Garage();
		// Finish loads scene 1, and its Scene button leads back to garage scene 2.
		Run("press Garage Finish", "wait 0.1");
		Assert.Equal(1, Scene());
		Run("press Final Scene", "wait 0.1");
		Assert.Equal(2, Scene());
	}

	[Fact]
	public void ATripSpawnsTheChosenTruckKeptAcrossScenesWithTheTutorialFirst()
	{
		PlayerPrefs.SetString("Button", "1,1");
		PlayerPrefs.SetString("Space", "1");
		Garage();
		// LoadSceneNoTrailer with truck 1 spawns Truck1(Clone) with save key Wheel_1. That clone
		// is held in Manager.direction_transport, survives NewScene(0) into scene 4, and
		// trailer_number is -1.
		Run("press Garage NextTransport 1", "press Garage LoadSceneNoTrailer", "wait 0.1");
		Assert.Equal(3, Scene());
		Assert.True(Shown("Tutorial"));
		Assert.Equal("Wheel_1", Truck().save);
		GameObject truck = Host.Find("Truck1(Clone)");
		Assert.Same(truck, Manager.direction_transport);
		Manager.NewScene(0);
		Wait(0.1f);
		Assert.Equal(4, Scene());
		Assert.True(truck);
		Assert.True(Shown("Truck"));
		Assert.Equal(-1, Manager.trailer_number);
	}
}
