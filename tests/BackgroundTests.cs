using UnityEngine;
using Xunit;

public class BackgroundTests : World
{
	static GameScript NewGame()
	{
		return new GameObject("Game").AddComponent<GameScript>();
	}

	// Each economy step waits 4.5 s of frames and fires on the frame after the timer runs out.
	static void Steps(int count)
	{
		Wait(count * 4.52f);
	}

	[Fact]
	public void EconomyRoundMovesStockWithinCapsAndPowerFollowsStock50()
	{
		NewGame();
		Steps(10);
		Assert.Equal(23, Manager.cargo[0]);
		Assert.Equal(24, Manager.cargo[1]);
		Assert.Equal(14, Manager.cargo[3]);
		Assert.Equal(7, Manager.cargo[11]);
		Assert.Equal(99, Manager.cargo[50]);
		Assert.True(Manager.electricity);

		Manager.cargo[0] = 99;
		Manager.cargo[11] = 38;
		Manager.cargo[50] = 1;
		Manager.cargo[43] = Manager.cargo[44] = Manager.cargo[45] = 5;
		// Power is read before the step takes the last unit, so it goes off one step later.
		Steps(11);
		Assert.Equal(100, Manager.cargo[0]);
		Assert.Equal(38, Manager.cargo[11]);
		Assert.Equal(0, Manager.cargo[50]);
		Assert.False(Manager.electricity);
		// The powered chain of step 5 ran once on the power left before the stock ran out.
		Assert.Equal(2, Manager.cargo[5]);
		Steps(10);
		Assert.Equal(2, Manager.cargo[5]);
		Assert.Equal(0, Manager.cargo[50]);
	}

	[Fact]
	public void SaveIsReadBackAtTheNextLaunch()
	{
		NewGame();
		Manager.cargo[7] = 9;
		Manager.cash = 123456789;
		Manager.fast = 12;
		Manager.sound = 1;
		Manager.fond_sound = 1;
		Manager.trailer_number = 1;
		Run("pause");

		ResetStatics();
		NewGame();
		Assert.Equal(9, Manager.cargo[7]);
		Assert.Equal(20, Manager.cargo[0]);
		Assert.Equal(123456789, Manager.cash);
		Assert.Equal(12, Manager.fast);
		Assert.Equal(1, Manager.fond_sound);
		Assert.Equal(1, Manager.trailer_number);
		Assert.Equal(0f, AudioListener.volume);
		Assert.False(Manager.love);
	}

	[Fact]
	public void OldJsonSaveIsConvertedOnce()
	{
		PlayerPrefs.SetString("Place", "{\"cargo\":[5,6,7],\"progress\":[1],\"score\":40,\"cash\":900,\"add_unit\":6}");
		NewGame();
		Assert.False(PlayerPrefs.HasKey("Place"));
		Assert.Equal(new[] { 5, 6, 7, 0 }, Manager.cargo[0..4]);
		Assert.Equal(80, Manager.cargo.Length);
		Assert.Equal(900, Manager.cash);
		Assert.Equal(40, Manager.fast);
		Assert.Equal(6, Manager.add_count);

		ResetStatics();
		NewGame();
		Assert.Equal(6, Manager.cargo[1]);
		Assert.Equal(900, Manager.cash);

		// An old save that cannot be read still starts a game that saves.
		PlayerPrefs.DeleteKey("firewood");
		PlayerPrefs.SetString("Place", "");
		ResetStatics();
		NewGame();
		Assert.Equal(80, Manager.cargo.Length);
		Assert.Equal("300000", PlayerPrefs.GetString("abolishing").Split(',')[3]);
	}

	[Fact]
	public void EachProductionChainKeepsItsOwnCounter()
	{
		NewGame();
		Manager.cargo[40] = 5;
		Manager.cargo[43] = Manager.cargo[44] = Manager.cargo[45] = 40;
		Manager.cargo[46] = Manager.cargo[47] = Manager.cargo[48] = 40;
		Steps(90);
		Assert.Equal(0, Manager.cargo[23]);
		Assert.Equal(5, Manager.cargo[40]);
		Steps(10);
		Assert.Equal(1, Manager.cargo[23]);
		Steps(30);
		Assert.Equal(4, Manager.cargo[40]);
	}
}
