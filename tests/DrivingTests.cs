/*
 * Drives the truck scenes through the host's text commands and checks what the driving scripts
 * leave in joint motors, audio sources, particle systems, UI texts and Manager's stock and cash.
 * Most tests start with Drive, which goes from the garage to a named place over the map, then set
 * a gear with Gear before pressing pedals, and read results back through Wheel, Part and Fuel.
 * Expected figures are the game's own speeds, fuel rates and prices, so a change to those values
 * shows here as failing numbers.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests : World
{
	// From the start to a place on the map, with truck 0 and trailer 0.
	static void Drive(string place)
	{
		Garage();
		Manager.cash = 30000;
		Run("press Garage LoadScene", "wait 0.1", "press Map Pause", "tap " + place, "press " + place + "Go FastMove");
		if (Shown("MovePanel"))
		{
			Run("press Map Move false");
		}
		Run("wait 0.1");
	}

	/// <summary>
	/// Sets the gear slider, then presses the transmission so the value takes effect; the tests use
	/// -1 to drive backward and 0 to hold the wheels at speed 0.
	/// </summary>
	static void Gear(int gear)
	{
		Run("slide Gears " + gear, "press Truck Transmission Gears");
	}

	static HingeJoint2D Wheel(string name)
	{
		return Host.Find(name).GetComponent<HingeJoint2D>();
	}

	/// <summary>
	/// The gauge text is parsed with the invariant culture so its decimal point reads the same
	/// under any machine locale.
	/// </summary>
	static float Fuel()
	{
		return float.Parse(Text("FuelText"), System.Globalization.CultureInfo.InvariantCulture);
	}

	static T Part<T>(string name)
	{
		return Host.Find(name).GetComponent<T>();
	}

	[Fact]
	public void GasInAGearDrivesTheRearWheelsBurnsFuelAndSkidsOnSolidGround()
	{
		// Only the name and length are kept; channels, stream and sample data are dropped, where
		// Unity's clip holds its samples. Length is samples over frequency, so 44100 samples at
		// 22050 Hz give 2 s.
		Drive("Forest");
		Gear(1);
		Run("press Truck Gas true", "wait 2");
		Assert.True(Wheel("RearWheel0").useMotor);
		Assert.Equal(600f, Wheel("RearWheel0").motor.motorSpeed);
		Assert.Equal(1000f, Wheel("RearWheel1").motor.maxMotorTorque);
		Assert.False(Wheel("FrontWheel").useMotor);
		Assert.True(Part<ParticleSystem>("Smoke").isPlaying);
		// From a full 124, 2 s of gas leaving 122.4 means 0.8 units a second in gear 1 with rear
		// drive.
		Assert.Equal(122.4f, Fuel(), 3);
		Assert.True(Part<AudioSource>("Truck").pitch > 1.1f);
		Run("spin RearWheel0 500", "enter RearWheel0 Ground", "wait 0.5");
		Assert.True(Part<ParticleSystem>("RearWheel0Dust").particleCount > 0);
		Assert.True(Part<AudioSource>("RearWheel0").isPlaying);
		Run("press Truck Gas false", "wait 1");
		Assert.False(Part<ParticleSystem>("Smoke").isPlaying);
		Assert.False(Part<AudioSource>("RearWheel0").isPlaying);
	}

	[Fact]
	public void GearsAndTheGasBrakeTableSetTheMotors()
	{
		// This wheel string makes the truck show the AllWheel button, which OnFull below relies
		// on.
		PlayerPrefs.SetString("Wheel_0", "0,0,0,2,0,0");
		Drive("Forest");
		Assert.True(Shown("AllWheel"));
		Gear(2);
		Run("press Truck Gas true");
		Assert.Equal(780f, Wheel("RearWheel0").motor.motorSpeed, 3);
		Assert.Equal(600f, Wheel("RearWheel0").motor.maxMotorTorque, 3);
		Run("press Truck OnFull");
		Assert.True(Wheel("FrontWheel").useMotor);
		// 858 is 1.1 times the rear wheels' 780, so all-wheel drive turns the front wheel slightly
		// faster.
		Assert.Equal(858f, Wheel("FrontWheel").motor.motorSpeed, 3);
		// Braking zeroes the motor speed but keeps the motors on; releasing the brake turns them
		// off and starts the brake sound.
		Run("press Truck Brake true");
		Assert.Equal(0f, Wheel("RearWheel0").motor.motorSpeed);
		Assert.True(Wheel("FrontWheel").useMotor);
		Run("press Truck Gas false");
		Assert.Equal(0f, Wheel("FrontWheel").motor.motorSpeed);
		Assert.True(Part<AudioSource>("BrakeSound").isPlaying == false);
		Run("press Truck Brake false");
		Assert.True(Part<AudioSource>("BrakeSound").isPlaying);
		Assert.False(Wheel("RearWheel0").useMotor);
		Gear(-1);
		Assert.True(Part<AudioSource>("ReverseSound").isPlaying);
		Run("press Truck Gas true");
		Assert.Equal(-480f, Wheel("RearWheel0").motor.motorSpeed, 3);
		// Neutral leaves the motors on with speed 0, so the wheels are held rather than left free.
		Gear(0);
		Assert.False(Part<AudioSource>("ReverseSound").isPlaying);
		Assert.Equal(0f, Wheel("RearWheel0").motor.motorSpeed);
		Assert.True(Wheel("RearWheel0").useMotor);
	}

	[Fact]
	public void HoldingGasUntilTheTankIsEmptyStopsTheTruckAndTheEngine()
	{
		PlayerPrefs.SetString("Wheel_0", "0,0,0,2,0,0");
		Drive("Forest");
		Gear(1);
		Run("press Truck OnFull", "press Truck Gas true", "wait 30");
		// With all-wheel drive fuel falls about 3.2 a second, four times the rear-drive rate; the
		// range allows a second either side of 30 s, from 26.4 to 32.8.
		Assert.InRange(Fuel(), 124f - 3.2f * 30.5f, 124f - 3.2f * 28.5f);
		Run("wait 7");
		Assert.True(Fuel() < 10f);
		// Below 10 the fuel light blinks, so its state a second later must differ.
		bool light = Part<Image>("FuelLight").enabled;
		Run("wait 1");
		Assert.NotEqual(light, Part<Image>("FuelLight").enabled);
		Run("wait 3");
		Assert.False(ControlScript.move);
		Assert.False(Part<AudioSource>("Truck").enabled);
		Assert.True(Part<Image>("FuelLight").enabled);
		Assert.False(Wheel("RearWheel0").useMotor);
		Run("press Truck Gas true");
		Assert.False(ControlScript.move);
	}

	[Fact]
	public void AStoreSellsFuelForCashUntilFull()
	{
		Drive("Station");
		Assert.True(Shown("FuelButton"));
		Gear(1);
		Run("press Truck Gas true", "wait 5", "press Truck Gas false", "wait 1.1");
		float fuel = Fuel();
		int cash = Manager.cash;
		// Holding BuyFuel for 0.7 s buys one portion, 4 fuel for 30 cash; 3 s more fills the tank
		// to 124.
		Run("press Truck BuyFuel true", "wait 0.7");
		Assert.Equal(fuel + 4f, Fuel(), 3);
		Assert.Equal(cash - 30, Manager.cash);
		Run("wait 3");
		Assert.Equal(124f, Fuel());
		Run("press Truck BuyFuel false");
	}

	[Fact]
	public void OnlyStoresTwoAndThreeSellFuelAndBuyingStopsAtCash21()
	{
		Drive("Farm");
		Assert.False(Shown("FuelButton"));
		Manager.NewScene(3);
		Run("wait 0.1");
		Assert.True(Shown("FuelButton"));
		Gear(1);
		Run("press Truck Gas true", "wait 10", "press Truck Gas false");
		// From 51, one 30 purchase leaves 21, below the price, so the test expects buying to stop
		// there.
		Manager.cash = 51;
		Run("press Truck BuyFuel true", "wait 2");
		Assert.Equal(21, Manager.cash);
		float fuel = Fuel();
		Manager.cash = 100;
		Run("press Truck BuyFuel false", "wait 1");
		Assert.Equal(fuel, Fuel());
	}

	[Fact]
	public void UnloadTipsThePlatformUntilItsAngleAndLocksItBack()
	{
		Drive("Forest");
		Run("press Truck Unload");
		HingeJoint2D hinge = Part<HingeJoint2D>("Frame1Platform");
		FixedJoint2D lock_joint = Part<FixedJoint2D>("Frame1Platform");
		Assert.Equal(-16f, hinge.motor.motorSpeed);
		Assert.False(lock_joint.enabled);
		Assert.True(Part<AudioSource>("Frame1").isPlaying);
		Assert.Equal("unload_off", Part<Image>("Unload").sprite.name);
		// Unloading tips the platform at motor speed -16 with its lock open; a turn of 20 keeps it
		// tipping, 15 more stops it, and pressing again lowers it at 24 until turning it back by
		// 35 stops the motor and closes the lock.
		Run("turn Frame1Platform 20", "wait 0.2");
		Assert.Equal(-16f, hinge.motor.motorSpeed);
		Run("turn Frame1Platform 15", "wait 0.2");
		Assert.Equal(0f, hinge.motor.motorSpeed);
		Assert.False(Part<AudioSource>("Frame1").isPlaying);
		Run("press Truck Unload");
		Assert.Equal(24f, hinge.motor.motorSpeed);
		Run("turn Frame1Platform -35", "wait 0.2");
		Assert.Equal(0f, hinge.motor.motorSpeed);
		Assert.True(lock_joint.enabled);

		// TargetTrailer moves Unload to the trailer platform and leaves the cab platform's motor
		// still.
		Run("press Truck TargetTrailer", "press Truck Unload");
		Assert.Equal(-16f, Part<HingeJoint2D>("TrailerFramePlatform").motor.motorSpeed);
		Assert.Equal(0f, hinge.motor.motorSpeed);
	}

	[Fact]
	public void TheCameraFollowsTheTruckAndTheCraneGrabsAndLetsGoOfCargo()
	{
		Drive("Forest");
		// With the truck at x 10 the camera settles 2 ahead at 12; the trailer view sits 3 behind
		// at 7.
		Run("move Truck 10 0", "wait 2");
		Assert.Equal(12f, Host.Find("Camera").transform.position.x, 1);
		Run("press Camera Trailer", "wait 2");
		Assert.Equal(7f, Host.Find("Camera").transform.position.x, 1);
		Run("press Camera Crane");
		Assert.True(Shown("CraneButtons"));
		Assert.False(Shown("DriveButtons"));
		Assert.False(Part<AudioSource>("Truck").enabled);
		Run("press Camera MoveHorizontal 1");
		Assert.Equal(1.3f, Part<SliderJoint2D>("Crane").motor.motorSpeed, 3);
		Assert.False(Part<FixedJoint2D>("Crane").enabled);
		Assert.True(Part<AudioSource>("CraneSound1").isPlaying);
		Run("press Camera MoveHorizontal 0", "press Camera Fixed");
		Assert.True(Part<FixedJoint2D>("Crane").enabled);
		CraneScript crane = Part<CraneScript>("Hook");
		// Fixing the crane grabs the one cargo under the hook and puts it on layer 13; fixing
		// again lets go.
		Assert.Single(crane.package);
		Assert.Equal(13, crane.package[0].gameObject.layer);
		Run("press Camera Fixed");
		Assert.Empty(crane.package);
		Run("press Camera MoveVertical -1", "press Camera Crane");
		Assert.True(Part<FixedJoint2D>("Boom").enabled);
		Assert.False(Part<AudioSource>("CraneSound2").isPlaying);
		Assert.True(Shown("DriveButtons"));
		Assert.True(Part<AudioSource>("Truck").enabled);
	}

	[Fact]
	public void PlacesFourAndTenHaveNoCrane()
	{
		Drive("Farm");
		Assert.False(Shown("CraneButton"));
		Manager.NewScene(10);
		Run("wait 0.1");
		Assert.False(Shown("CraneButton"));
		Manager.NewScene(5);
		Run("wait 0.1");
		Assert.True(Shown("CraneButton"));
	}

	[Fact]
	public void AFactoryStacksItsStockAndAConveyorFeedsAPlatformWhileStockLasts()
	{
		Drive("Forest");
		// The Forest stack holds 20 logs, matching the stock in cargo[0]; a log on a platform is
		// taken out of stock and returned when it leaves.
		Assert.Equal(20, Host.Find("Expedient").GetComponentsInChildren<CargoScript>().Length);
		Run("enter Logs(Clone) Frame1Platform");
		Assert.Equal(19, Manager.cargo[0]);
		Assert.Same(Host.Find("Frame1Platform").transform, Host.Find("Logs(Clone)").transform.parent);
		Run("exit Logs(Clone) Frame1Platform");
		Assert.Equal(20, Manager.cargo[0]);

		Run("enter Truck ExitLeft", "tap Quarry", "press QuarryGo FastMove", "press Map Move false", "wait 1");
		// The first conveyor found must start empty; with stock in cargo[1] it drops three cargo
		// in 1.3 s, and with stock 0 no more.
		Assert.Empty(Object.FindObjectsOfType<ConveyerScript>(false)[0].GetComponentsInChildren<CargoScript>());
		int stacked = Host.Find("Expedient").GetComponentsInChildren<CargoScript>().Length;
		Run("enter Conveyor Frame1Platform", "wait 1.3");
		Assert.Equal(stacked + 3, Object.FindObjectsOfType<CargoScript>(false).Length);
		Manager.cargo[1] = 0;
		Run("wait 1.3");
		Assert.Equal(stacked + 3, Object.FindObjectsOfType<CargoScript>(false).Length);
	}

	[Fact]
	public void CargoOnTwoPlatformsIsTakenFromStockOnceAndGivenBackWhenItLeavesBoth()
	{
		Drive("Forest");
		// A log on two platforms counts once: stock drops only on the first enter and comes back
		// only when it leaves the last.
		Run("enter Logs(Clone) Frame1Platform", "enter Logs(Clone) TrailerFramePlatform");
		Assert.Equal(19, Manager.cargo[0]);
		Run("exit Logs(Clone) Frame1Platform");
		Assert.Equal(19, Manager.cargo[0]);
		Run("exit Logs(Clone) TrailerFramePlatform");
		Assert.Equal(20, Manager.cargo[0]);
	}

	[Fact]
	public void AStoreLetsTheTruckInAndPaysForAnImportOnly()
	{
		Drive("Forest");
		Run("enter Logs(Clone) Frame1Platform", "enter Truck ExitLeft", "tap Station", "press StationGo FastMove", "press Map Move false", "wait 0.1");
		Assert.True(Part<Collider2D>("Expedient").isTrigger);
		Assert.Equal(11, Host.Find("Barrier").layer);
		int cash = Manager.cash;
		Run("exit Logs(Clone) Frame1Platform", "enter Logs(Clone) Expedient");
		// An imported log pays 120, adds one to cargo[27] and is destroyed; TruckCash shows the
		// new cash divided by 3 with integer division.
		Assert.Equal(cash + 120, Manager.cash);
		Assert.Equal(1, Manager.cargo[27]);
		Assert.Equal(((cash + 120) / 3).ToString(), Text("TruckCash"));
		Assert.True(Manager.manager.GetComponent<AudioSource>().isPlaying);
		Assert.Equal("no object 'Logs(Clone)'", Host.Run("show Logs(Clone)"));
	}

	[Fact]
	public void CargoThatIsNoImportIsOnlyRemoved()
	{
		Drive("Farm");
		Run("enter Hay(Clone) Frame1Platform", "enter Truck ExitLeft", "tap Station", "press StationGo FastMove", "press Map Move false", "wait 0.1");
		int cash = Manager.cash;
		Run("exit Hay(Clone) Frame1Platform", "enter Hay(Clone) Expedient");
		Assert.Equal(cash, Manager.cash);
		Assert.Equal(0, Manager.cargo[27] + Manager.cargo[28]);
		Assert.Equal("no object 'Hay(Clone)'", Host.Run("show Hay(Clone)"));
		Assert.Equal(12, Manager.cargo[3]);
	}

	[Fact]
	public void AnExitShowsTheMapAndTheNextSceneResetsTruckAndCameraAndSaves()
	{
		Drive("Forest");
		Run("move Truck 20 3", "turn Truck 30", "press Camera Trailer", "enter Truck ExitRight");
		// Leaving right sets crossway 0 and opens the map without the back button or place panel;
		// the next scene, 8 for Farm, puts the truck back at its origin and saves stock into the
		// firewood list.
		Assert.Equal(0, SceneScript.crossway);
		Assert.True(Shown("Map"));
		Assert.False(Shown("BackButton"));
		Assert.False(Shown("Place"));
		Manager.cargo[7] = 5;
		Run("tap Farm", "press FarmGo FastMove", "press Map Move false", "wait 0.1");
		Assert.Equal(8, Scene());
		Assert.True(Host.Find("BackButton").activeSelf);
		Assert.Equal(Vector3.zero, Host.Find("Truck").transform.localPosition);
		Assert.Equal(Quaternion.identity, Host.Find("Truck").transform.localRotation);
		Run("wait 2");
		// The camera keeps the trailer view across scenes, 3 behind the truck at x 0.
		Assert.Equal(-3f, Host.Find("Camera").transform.position.x, 1);
		Assert.Equal("5", PlayerPrefs.GetString("firewood").Split(',')[7]);
	}

	[Fact]
	public void LooseCargoIsLostOnRoadsButNotInPlacesAndTheKillZoneRemovesAnything()
	{
		Drive("Forest");
		// Cargo on Ground inside a place survives 6 s, so all 20 remain; on road Segment0 the
		// loose log goes at once, leaving the two on the platform.
		Run("enter Logs(Clone) Ground", "wait 6");
		Assert.Equal(20, Object.FindObjectsOfType<CargoScript>(false).Length);
		Run("enter Logs(Clone)#2 Frame1Platform", "enter Logs(Clone)#3 Frame1Platform", "enter Truck ExitRight", "tap Arrow0To1", "wait 0.1");
		Run("enter Logs(Clone) Segment0");
		Assert.Equal(2, Object.FindObjectsOfType<CargoScript>(false).Length);
		Run("exit Logs(Clone) Frame1Platform", "enter Logs(Clone) Segment1");
		// Cargo falling onto Segment1 first moves to layer 12 and is gone after 5.1 s.
		Assert.Equal(12, Host.Find("Logs(Clone)").layer);
		Run("wait 5.1");
		Assert.Single(Object.FindObjectsOfType<CargoScript>(false));
		Run("enter Truck KillZone");
		// The KillZone removes the truck itself.
		Assert.True(Manager.direction_transport.GetComponentInChildren<ControlScript>() == null);
	}
}
