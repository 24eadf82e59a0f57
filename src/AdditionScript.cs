/*
 * Drives the extras panel, where rewarded video ads and in-app purchases grant rewards and unlock
 * the full set. OnEnable reads the shared Manager state to pick which buttons and counters to
 * show, and subscribes to the purchase event that OnDisable removes again. ShowRewardedAd and
 * HandleShowResult run as a pair, guarded by flag. A finished ad raises the shared counters, and
 * past a threshold it performs the same unlock as a purchase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public class AdditionScript : MonoBehaviour
{
    public GarageScript garage;
    public GameObject full_button, full_set, no_connection, info;
    public Text add_txt;
    public AudioSource ovations;
    private bool flag;

    private void OnEnable()
    {
        // The info popup shows only once, because the value is set back to 0 right after.
        if (Manager.addition_info == 1)
        {
            info.SetActive(true);
            Manager.addition_info = 0;
        }

        if (Manager.love)
        {
            full_button.SetActive(false);
            full_set.SetActive(true);
        }
        else
        {
            full_button.SetActive(true);
            full_set.SetActive(false);
        }

        flag = false;
        // add_count grows by 2 for each finished ad, so half of it is the number of ads watched.
        add_txt.text = (Manager.add_count / 2).ToString();

        // This subscribes on every enable, and OnDisable removes it, so the handler is attached
        // only while the panel is active.
        PurchaseManager.OnPurchaseNonConsumable += OnPurchaseNonConsumable;
    }

    private void OnPurchaseNonConsumable(PurchaseEventArgs args)
    {
        full_button.SetActive(false);
        full_set.SetActive(true);

        ovations.Play();

        if (garage != null)
        {
            garage.NextTransport(0);
        }
    }

    public void NonConsumable()
    {
        Manager.manager.gameObject.GetComponent<PurchaseManager>().BuyNonConsumable();
    }

    public void Consumable(int _index)
    {
        Manager.manager.gameObject.GetComponent<PurchaseManager>().BuyConsumable(_index);
    }

    public void ShowRewardedAd()
    {
        // flag blocks a second Show while an ad is already playing; it is cleared in
        // HandleShowResult and when the panel is enabled again.
        if (!flag)
        {
            // If no ad is ready, flag stays false, so the player can try again after the
            // no-connection notice.
            if (Advertisement.IsReady("rewardedVideo"))
            {
                flag = true;

                var options = new ShowOptions { resultCallback = HandleShowResult };
                Advertisement.Show("rewardedVideo", options);
            }
            else
            {
                no_connection.SetActive(true);
            }
        }
    }

    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                // The flag check means only an ad started from this panel pays out.
                if (flag)
                {
                    Manager.add_count += 2;

                    // CashScript shows fast divided by 4, so this adds 2 to the displayed score.
                    Manager.fast += 8;
                    Manager.isCashUpdate();

                    Manager.manager.add_time = 0;
                    // Starting from 0, the 24th finished ad takes add_count to 48, which passes 46
                    // and gives the same unlock as the non-consumable purchase, only once while
                    // love is false.
                    if (Manager.add_count > 46 && !Manager.love)
                    {
                        PlayerPrefs.SetString("correspondence", "vacation");
                        Manager.love = true;

                        full_button.SetActive(false);
                        full_set.SetActive(true);

                        ovations.Play();

                        if (garage != null)
                        {
                            garage.NextTransport(0);
                        }
                    }
                    add_txt.text = (Manager.add_count / 2).ToString();
                }
                flag = false;
                break;

            case ShowResult.Skipped:
                flag = false;
                break;

            // On a failure the player gets the same notice as when no ad was ready.
            case ShowResult.Failed:
                no_connection.SetActive(true);
                flag = false;
                break;
        }
    }

    private void OnDisable()
    {
        PurchaseManager.OnPurchaseNonConsumable -= OnPurchaseNonConsumable;
    }

    public void DeleteAllSave()
    {
        Manager.manager.DeleteAllSave();
    }
}
