/*
 * Runs the Extra panel's ads, in-app purchases and save reset through the host's commands and
 * checks Manager's counters, saved prefs and shown panels. Ad readies an ad with the given result
 * before pressing the rewarded-ad button, and UnityPurchasing.PayNextPurchase makes only the next
 * purchase pay.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

public class ExtraTests : World
{
	static void Extra()
	{
		Garage();
		Run("press Garage ActivePanel Extra");
	}

	static void Ad(ShowResult result)
	{
		Advertisement.MakeReady(result);
		Run("press Extra ShowRewardedAd");
	}

	[Fact]
	public void WithoutAReadyAdOrWhenItFailsTheButtonShowsNoConnection()
	{
		Extra();
		Run("press Extra ShowRewardedAd");
		Assert.True(Shown("NoConnection"));
		Run("wait 1.3");
		Assert.False(Shown("NoConnection"));
		// A failed ad shows NoConnection and grants nothing; the score stays at its starting 4.
		Ad(ShowResult.Failed);
		Assert.True(Shown("NoConnection"));
		Assert.Equal(0, Manager.add_count);
		Assert.Equal(4, Manager.fast);
	}

	[Fact]
	public void AFinishedAdGivesTwoAdsAndEightScore()
	{
		Extra();
		Manager.manager.add_time = 90;
		Ad(ShowResult.Skipped);
		// A skipped ad grants nothing; a finished one adds 2 ads, 8 score (4 to 12) and clears
		// add_time.
		Ad(ShowResult.Finished);
		Assert.Equal(2, Manager.add_count);
		Assert.Equal(12, Manager.fast);
		Assert.Equal("3", Text("Score"));
		Assert.Equal("1", Text("AdsText"));
		Assert.Equal(0, Manager.manager.add_time);
		Assert.False(Manager.love);
	}

	[Fact]
	public void TheTwentyFourthFinishedAdUnlocksTheFullVersionOnce()
	{
		PlayerPrefs.SetString("Button", "1");
		PlayerPrefs.SetString("Space", "1");
		Extra();
		Run("press Garage NextTransport 2", "press Garage ActivePanel Extra");
		// 23 finished ads give 46; the 24th reaches 48 and unlocks the full version, and one more
		// after 3.1 s gives 50 without replaying the unlock sound.
		for (int i = 0; i < 23; i++)
		{
			Ad(ShowResult.Finished);
		}
		Assert.False(Manager.love);
		Assert.True(Shown("TruckLock"));
		Ad(ShowResult.Finished);
		Assert.True(Manager.love);
		Assert.Equal("vacation", PlayerPrefs.GetString("correspondence"));
		Assert.True(Shown("FullSet"));
		Assert.False(Shown("FullButton"));
		Assert.True(Host.Find("Extra").GetComponent<AudioSource>().isPlaying);
		Assert.False(Shown("TruckLock"));
		Assert.True(Shown("BuyTruckButton"));
		Wait(3.1f);
		Ad(ShowResult.Finished);
		Assert.Equal(50, Manager.add_count);
		Assert.False(Host.Find("Extra").GetComponent<AudioSource>().isPlaying);
	}

	[Fact]
	public void TheGameAsksForAnAdOnlyAfterMoreThan150StepsWithoutAPurchase()
	{
		Extra();
		Run("press Garage LoadScene", "wait 0.1", "press Map Pause");
		Manager.NewScene(0);
		Run("wait 9.1");
		// 9.1 s covers two 4.52 s economy steps, so add_time counts to 2.
		Assert.Equal(2, Manager.manager.add_time);
		Advertisement.MakeReady(ShowResult.Finished);
		// At add_time 150 the ad is left alone; at 151 a Truck Toggle shows it, granting 2 ads and
		// restarting add_time.
		Manager.manager.add_time = 150;
		Run("press Truck Toggle", "press Map Toggle");
		Assert.True(Advertisement.IsReady("rewardedVideo"));
		Manager.manager.add_time = 151;
		Run("press Truck Toggle");
		Assert.False(Advertisement.IsReady("rewardedVideo"));
		Assert.Equal(2, Manager.add_count);
		Assert.Equal(0, Manager.manager.add_time);
	}

	[Fact]
	public void TheStoreInitialisesAndAnUnpaidPurchaseGrantsNothing()
	{
		Extra();
		Assert.Contains("OnInitialized: PASS", Engine.log);
		Run("press Extra Consumable 0", "press Extra Consumable 1", "press Extra NonConsumable");
		Assert.Equal(3, Engine.log.FindAll(l => l.StartsWith("OnPurchaseFailed")).Count);
		Assert.Equal(1800, Manager.cash);
		Assert.Equal(4, Manager.fast);
		Assert.False(Manager.love);
		Assert.Equal(0, Manager.add_no);
		Assert.False(Shown("FullSet"));
	}

	[Fact]
	public void PaidPurchasesGrantCashScoreAndTheFullVersionAndAreSaved()
	{
		Extra();
		UnityPurchasing.PayNextPurchase();
		Run("press Extra Consumable 0");
		// Consumable 0 adds 300000 to the starting 1800 cash and saves it as the fourth field of
		// abolishing.
		Assert.Equal(301800, Manager.cash);
		Assert.Equal("301800", PlayerPrefs.GetString("abolishing").Split(',')[3]);
		UnityPurchasing.PayNextPurchase();
		Run("press Extra Consumable 1");
		// Consumable 1 adds 200 to the starting score of 4.
		Assert.Equal(204, Manager.fast);
		Assert.Equal("204", PlayerPrefs.GetString("abolishing").Split(',')[4]);
		// PayNextPurchase lasts for one purchase, so this unpaid try grants nothing.
		Run("press Extra NonConsumable");
		Assert.False(Manager.love);
		UnityPurchasing.PayNextPurchase();
		Run("press Extra NonConsumable");
		Assert.True(Manager.love);
		Assert.Equal(1, Manager.add_no);
		Assert.Equal("vacation", PlayerPrefs.GetString("correspondence"));
		Assert.True(Shown("FullSet"));
		Assert.False(Shown("FullButton"));
	}

	[Fact]
	public void ResetKeepsCashScoreAndAdsAndStartsTheRestAnew()
	{
		Extra();
		Manager.cash = 9000;
		Manager.fast = 40;
		Manager.add_count = 6;
		Manager.cargo[0] = 3;
		Manager.transport_number = 1;
		PlayerPrefs.SetString("Wheel_9", "2,2,2,2,2,2");
		// Reset stops the engine and deletes the truck prefs; after Relaunch cash, score and ads
		// survive while stock and the chosen transport start over.
		Run("press Extra DeleteAllSave");
		Assert.False(Engine.running);
		Assert.False(PlayerPrefs.HasKey("Button"));
		Assert.False(PlayerPrefs.HasKey("Wheel_0"));
		Assert.False(PlayerPrefs.HasKey("Wheel_9"));

		Relaunch();
		Assert.Equal(9000, Manager.cash);
		Assert.Equal(40, Manager.fast);
		Assert.Equal(6, Manager.add_count);
		Assert.Equal(20, Manager.cargo[0]);
		Assert.Equal(0, Manager.transport_number);
	}
}
