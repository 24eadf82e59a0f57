/*
 * Runs a persistent game controller that loads saved stocks and counters from PlayerPrefs at
 * startup, advances a timed ten-step production economy, and writes everything back on scene
 * events, pause and quit. Awake fills state from the comma-separated keys if they exist, otherwise
 * from a one-time UsedSave conversion or a fresh starting set, and then builds the fixed max_cargo
 * limits. Update counts down 4.5 seconds per step and calls Economy, which changes the shared
 * Manager.cargo array using the private progress counters as per-recipe timers. The Save layout
 * and the Awake parsing order must stay in step, since both use the same positional lists.
 * Rewarded ads are gated by add_time, which Update advances and ShowAdd resets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using System;

/// <summary>
/// Awake stores this instance in Manager.manager and keeps its GameObject alive across scene loads,
/// so its fields, counters and event subscriptions carry over from one scene to the next.
/// </summary>
public class GameScript : MonoBehaviour
{
    /// <summary>
    /// Background sound object switched on or off in SceneLoaded; it has to be assigned in the
    /// Inspector, because SceneLoaded reads its activeSelf on every scene load.
    /// </summary>
    public GameObject fond_sound;

    /// <summary>
    /// Count of economy steps toward the next rewarded ad; Update raises it by one per step while
    /// Manager.add_no is below 1 and Manager.toggle is false, and ShowAdd resets it once it passes
    /// 150.
    /// </summary>
    public int add_time;

    /// <summary>
    /// Per-recipe counters used by Economy as timers; each slot rises by one per visit until it
    /// passes its threshold, then the change fires and the slot resets to 0. Economy uses slots 0
    /// to 36, and the array is saved under the fraudulently key.
    /// </summary>
    private int[] progress;

    /// <summary>
    /// Upper limits for Manager.cargo slots 0 to 59, used as Clamp ceilings and production caps in
    /// Economy. They are rebuilt on every launch and never saved, so a changed value takes effect
    /// on the next start without touching stored data.
    /// </summary>
    private int[] max_cargo;
    /// <summary>
    /// Current step of the ten-step economy loop, 0 to 9; saved as the eighth field of the
    /// abolishing list so a restart resumes the loop at the same step.
    /// </summary>
    private int cycle;
    /// <summary>
    /// Build index of the last loaded scene, set in SceneLoaded; the SceneUpdate parameter of the
    /// same name hides this field inside that method.
    /// </summary>
    private int scene_number;

    /// <summary>
    /// Seconds left until the next economy step; Update counts it down and reloads it with 4.5.
    /// </summary>
    private float cycle_time;

    void Awake()
    {
        Manager.manager = this;
        Application.targetFrameRate = 60;
        // Keeps this object and its running timers alive when scenes change instead of being
        // destroyed with the scene.
        DontDestroyOnLoad(gameObject);

        cycle_time = 4.5f;

        add_time = 0;

        // Every Save writes the firewood key, so its presence marks a save in the comma-list
        // format; the else branch handles a first launch or the UsedSave conversion.
        if (PlayerPrefs.HasKey("firewood"))
        {
            // Each entry must parse as an int or int.Parse throws; cargo takes the stored length,
            // which is 80 for lists written from an 80-slot array.
            string[] value = PlayerPrefs.GetString("firewood").Split(',');

            if (value != null)
            {
                Manager.cargo = new int[value.Length];

                for (int i = 0; i < value.Length; i++)
                {
           
                    Manager.cargo[i] = int.Parse(value[i]);
                }
            }
            else
            {
                // Same starting stocks as the new-game and DeleteAllSave paths; slots not listed
                // stay 0.
                Manager.cargo = new int[80];

                Manager.cargo[0] = 20;
                Manager.cargo[1] = 20;
                Manager.cargo[2] = 20;
                Manager.cargo[3] = 12;
                Manager.cargo[4] = 8;
                Manager.cargo[6] = 12;
                Manager.cargo[10] = 5;
                Manager.cargo[11] = 6;
                Manager.cargo[50] = 100;

                Manager.electricity = true;
            }

            // The progress list is read back in the order Save wrote it, so each slot resumes the
            // recipe timer it held before.
            string[] value2 = PlayerPrefs.GetString("fraudulently").Split(',');

            if (value2 != null)
            {
                progress = new int[value2.Length];

                for (int i = 0; i < value2.Length; i++)
                {
                    progress[i] = int.Parse(value2[i]);
                }
            }
            else
            {
                progress = new int[80];
            }

            // The abolishing list is positional: 0 sound, 1 add_no, 2 add_count, 3 cash, 4 fast, 5
            // transport_number, 6 trailer_number, 7 cycle, 8 fond_sound. Save also writes a tenth
            // field that is not read back; reordering either side shifts every later field.
            string[] value3 = PlayerPrefs.GetString("abolishing").Split(',');

            if (value3 != null)
            {
                Manager.sound = int.Parse(value3[0]);

                // A stored sound value of 1 mutes all audio through the global AudioListener
                // volume; any other value leaves the volume as it is.
                if(Manager.sound == 1)
                {
                    AudioListener.volume = 0.0f;
                }

                Manager.add_no = int.Parse(value3[1]);
                Manager.add_count = int.Parse(value3[2]);
                Manager.cash = int.Parse(value3[3]);
                Manager.fast = int.Parse(value3[4]);
                Manager.transport_number = int.Parse(value3[5]);
                Manager.trailer_number = int.Parse(value3[6]);
                cycle = int.Parse(value3[7]);
                Manager.fond_sound = int.Parse(value3[8]);
            }
            else
            {
                Manager.cash = 300000;
                Manager.fast = 100;

                PlayerPrefs.SetString("correspondence", "vacation");
                Manager.love = true;
                Manager.add_no = 1;
            }

            // Once correspondence holds vacation, every later launch forces add_no to 1 and love
            // to true, whatever the list stored. love is not part of Save's lists, so this key is
            // how the value set by HandleShowResult, the Restart marker or the fallbacks carries
            // across restarts.
            if (PlayerPrefs.GetString("correspondence") == "vacation")
            {
                Manager.add_no = 1;
                Manager.love = true;
            }
        }
        else
        {
            // This key marks data kept through UsedSave instead of the comma lists. It is
            // converted once and then deleted below, so it is never loaded twice.
            if (PlayerPrefs.HasKey("Place"))
            {
                // A temporary GameObject hosts the UsedSave component so it can be created through
                // AddComponent; after a successful load it is destroyed once the values are
                // copied.
                GameObject sav = new GameObject("LoadSave");
                UsedSave save = sav.AddComponent<UsedSave>();

                if (save.Loaded())
                {
                    Manager.add_count = save.sv.add_unit;
                    Manager.cash = save.sv.cash;
                    Manager.fast = save.sv.score;
                    // Copying into fresh 80-slot arrays lets Economy index up to 59 even when the
                    // stored arrays are shorter; a stored array longer than 80 would throw
                    // IndexOutOfRangeException in the copy loop.
                    Manager.cargo = new int[80];
                    int[] saved_cargo = save.sv.cargo;
                    for (int i = 0; i < saved_cargo.Length; i++)
                    {
                        Manager.cargo[i] = saved_cargo[i];
                    }
                    progress = new int[80];
                    int[] saved_progress = save.sv.progress;
                    for (int i = 0; i < saved_progress.Length; i++)
                    {
                        progress[i] = saved_progress[i];
                    }

                    Destroy(sav);

                    PlayerPrefs.DeleteKey("Place");

                    // Restart and Second are one-shot markers: each is read once during this
                    // conversion and deleted whether or not its value matched.
                    if (PlayerPrefs.HasKey("Restart"))
                    {
                        if (PlayerPrefs.GetString("Restart") == "Delete")
                        {
                            PlayerPrefs.SetString("correspondence", "vacation");
                            Manager.love = true;
                        }

                        PlayerPrefs.DeleteKey("Restart");
                    }

                    if (PlayerPrefs.HasKey("Second"))
                    {
                        if (PlayerPrefs.GetString("Second") == "Clone")
                        {
                            Manager.add_no = 1;
                        }

                        PlayerPrefs.DeleteKey("Second");
                    }
                }
                else
                {
                    // UsedSave did not load, so the game starts with every stock at 0, the larger
                    // fallback cash and fast values, and the vacation marker set.
                    Manager.cargo = new int[80];
                    progress = new int[80];
                    Manager.cash = 300000;
                    Manager.fast = 100;

                    PlayerPrefs.SetString("correspondence", "vacation");
                    Manager.love = true;
                    Manager.add_no = 1;
                }
            }
            else
            {
                // Neither kind of save exists: first launch with the standard starting stocks,
                // 1800 cash and fast 4.
                Manager.cargo = new int[80];

                Manager.cargo[0] = 20;
                Manager.cargo[1] = 20;
                Manager.cargo[2] = 20;
                Manager.cargo[3] = 12;
                Manager.cargo[4] = 8;
                Manager.cargo[6] = 12;
                Manager.cargo[10] = 5;
                Manager.cargo[11] = 6;
                Manager.cargo[50] = 100;
                progress = new int[80];

                Manager.cash = 1800;
                Manager.fast = 4;
            }

            // Both flags are set on the first-launch and conversion paths only, not when the comma
            // lists were found.
            Manager.addition_info = 1;
            Manager.first = 1;

            // Writing the comma lists now makes the next launch take the firewood branch, so the
            // conversion and the starting values run only once.
            Save();
        }

        // cargo has 80 slots but limits exist only for 0 to 59, which are the only slots Economy
        // touches.
        max_cargo = new int[60];

        max_cargo[0] = 100;
        max_cargo[1] = 100;
        max_cargo[2] = 100;
        max_cargo[3]= 52;
        max_cargo[4] = 48;
        max_cargo[5] = 48;
        max_cargo[6] = 52;
        max_cargo[7] = 12;
        max_cargo[8] = 18;
        max_cargo[9] = 100;
        max_cargo[10] = 24;
        max_cargo[11] = 38;
        max_cargo[12] = 48;
        max_cargo[13] = 2;
        max_cargo[14] = 2;
        max_cargo[15] = 36;
        max_cargo[16] = 10;
        max_cargo[17] = 4;
        max_cargo[18] = 4;
        max_cargo[19] = 1;
        max_cargo[20] = 1;
        max_cargo[21] = 2;
        max_cargo[22] = 2;
        max_cargo[23] = 1;
        max_cargo[24] = 2;
        max_cargo[25] = 1;
        max_cargo[26] = 3;
        max_cargo[27] = 60;
        max_cargo[28] = 60;
        max_cargo[29] = 6;
        max_cargo[30] = 6;
        max_cargo[31] = 6;
        max_cargo[32] = 60;
        max_cargo[33] = 2;
        max_cargo[34] = 2;
        max_cargo[35] = 6;
        max_cargo[36] = 2;
        max_cargo[37] = 2;
        max_cargo[38] = 2;
        max_cargo[39] = 50;
        max_cargo[40] = 25;
        max_cargo[41] = 6;
        max_cargo[42] = 70;
        max_cargo[43] = 60;
        max_cargo[44] = 70;
        max_cargo[45] = 6;
        max_cargo[46] = 60;
        max_cargo[47] = 52;
        max_cargo[48] = 6;
        max_cargo[49] = 6;
        max_cargo[50] = 150;
        max_cargo[51] = 70;
        max_cargo[52] = 150;
        max_cargo[53] = 70;
        max_cargo[54] = 150;
        max_cargo[55] = 150;
        max_cargo[56] = 40;
        max_cargo[57] = 60;
        max_cargo[58] = 40;
        max_cargo[59] = 30;

        // Save runs whenever Manager raises SceneUpdate, and SceneLoaded runs after each Unity
        // scene load; because this object survives scene loads, the subscriptions stay in place
        // for the whole run.
        Manager.SceneUpdate += SceneUpdate;
        SceneManager.sceneLoaded += SceneLoaded;
    }

    /// <summary>
    /// Shows an ad only after more than 150 economy steps, at least 151 × 4.5 = 679.5 seconds of
    /// counted time. add_time resets even when no ad was ready, so the wait starts over either way.
    /// </summary>
    public void ShowAdd()
    {
        if(add_time > 150)
        {
            ShowRewardedAd();

            add_time = 0;
        }
    }

    /// <summary>
    /// A scene_number of -2 first destroys the objects held in Manager.direction_transport and
    /// Manager.direction_map; every call ends with a full Save, whatever the value.
    /// </summary>
    private void SceneUpdate(int scene_number)
    {
        if(scene_number == -2)
        {
            Destroy(Manager.direction_transport);
            Destroy(Manager.direction_map);
        }

        Save();
    }

    /// <summary>
    /// Records the new build index and sets the background sound: it plays only in scenes with
    /// index above 1 while both Manager.sound and Manager.fond_sound are 0. For example, index 3
    /// with sound 0 and fond_sound 1 turns it off.
    /// </summary>
    private void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        scene_number = scene.buildIndex;

        if (scene_number > 1 && Manager.sound == 0 && Manager.fond_sound == 0)
        {
            // The activeSelf checks skip SetActive when the state already matches.
            if (!fond_sound.activeSelf)
            {
                fond_sound.SetActive(true);
            }
        }
        else if (fond_sound.activeSelf)
        {
            fond_sound.SetActive(false);
        }
        
        // Waits for finalizers still pending from earlier collections, then forces a full
        // collection, once per scene load.
        System.GC.WaitForPendingFinalizers();
        System.GC.Collect();
    }

    /// <summary>
    /// Drives the economy in steps of 4.5 seconds of scaled game time: each frame subtracts
    /// Time.deltaTime, and once the timer reaches 0 or below a step runs. Any overshoot is dropped
    /// when the timer is reloaded, so a step can land up to one frame late.
    /// </summary>
    void Update()
    {
        if(cycle_time > 0)
        {
            cycle_time -= Time.deltaTime;
        }
        else
        {
            cycle_time = 4.5f;
  
            // cycle runs 0 to 9 and wraps, so each branch of Economy runs once per ten steps,
            // every 45 seconds.
            cycle = cycle + 1;

            if (cycle > 9)
            {
                cycle = 0;
            }

            // cycle advances before Economy is called, so after loading a saved cycle of 7 the
            // first step handled is 8.
            Economy();

            // Steps where add_no is 1 or more, or toggle is true, leave add_time unchanged.
            if (Manager.add_no < 1 && !Manager.toggle)
            {
                add_time = add_time + 1;
            }
        }
    }

    /// <summary>
    /// Runs one step of the production loop on the shared Manager.cargo array. Steps 0 to 4 run
    /// regardless of the electricity flag; steps 5 to 9 run only while it is true. A timer with
    /// threshold N fires every N + 2 visits: the counter climbs from 0 to N + 1, then the next
    /// visit fires and resets it. Manager.isCargoUpdate is called at the end of every step.
    /// </summary>
    private void Economy()
    {
        // The flag comes from slot 50 before this step changes it, so when step 0 drops slot 50
        // from 1 to 0 the flag stays true until the next step recomputes it.
        if(Manager.cargo[50] > 0)
        {
            Manager.electricity = true;
        }
        else
        {
            Manager.electricity = false;
        }

        if (cycle == 0)
        {
            // Starting from 100 and with no other change, slot 50 reaches 0 after 100 visits to
            // step 0, 100 × 45 = 4500 seconds, and from then on steps 5 to 9 stop.
            Manager.cargo[50] = Mathf.Clamp((Manager.cargo[50] -= 1), 0, max_cargo[50]);

            Manager.cargo[11] = Mathf.Clamp((Manager.cargo[11] += 1), 0, max_cargo[11]);

            // Threshold 3, so slots 27 and 28 each lose one unit every fifth visit to step 0,
            // clamped at 0.
            if (progress[0] > 3)
            {
                Manager.cargo[27] = Mathf.Clamp((Manager.cargo[27] -= 1), 0, max_cargo[27]);
                Manager.cargo[28] = Mathf.Clamp((Manager.cargo[28] -= 1), 0, max_cargo[28]);
                progress[0] = 0;
            }
            else
            {
                progress[0] = progress[0] + 1;
            }
        }
        else if (cycle == 1)
        {
            // Slot 0 gains 3 per visit up to 100; from 98 the Clamp stops it at 100.
            Manager.cargo[0] = Mathf.Clamp((Manager.cargo[0] += 3), 0, max_cargo[0]);

            if (progress[19] > 2)
            {
                // The upper bound here is 15, below the limit of 30 in max_cargo[59], so a stock
                // above 15 ends at 15 whenever this line runs, every fourth visit to step 1.
                Manager.cargo[59] = Mathf.Clamp((Manager.cargo[59] -= 1), 0, 15);
                progress[19] = 0;
            }
            else
            {
                progress[19] = progress[19] + 1;
            }

            // Slots 29 and 30 drain only while above 0, so the unclamped subtraction stops at 0:
            // one unit every 19 visits for slot 29 (threshold 17) and every 22 for slot 30
            // (threshold 20).
            if (Manager.cargo[29] > 0)
            {
                if (progress[1] > 17)
                {
                    Manager.cargo[29] = Manager.cargo[29] - 1;
                    progress[1] = 0;
                }
                else
                {
                    progress[1] = progress[1] + 1;
                }
            }

            if (Manager.cargo[30] > 0)
            {
                if (progress[2] > 20)
                {
                    Manager.cargo[30] = Manager.cargo[30] - 1;
                    progress[2] = 0;
                }
                else
                {
                    progress[2] = progress[2] + 1;
                }
            }
        }
        else if (cycle == 2)
        {
            // Slot 10 gains one per visit while slot 31 has stock and slot 10 is below 24; the
            // counter moves only on producing visits, and slot 31 pays one unit every 25 of them.
            if (Manager.cargo[31] > 0 && Manager.cargo[10] < max_cargo[10])
            {
                Manager.cargo[10] = Manager.cargo[10] + 1;
                if (progress[3] > 23)
                {
                    Manager.cargo[31] = Manager.cargo[31] - 1;
                    progress[3] = 0;
                }
                else
                {
                    progress[3] = progress[3] + 1;
                }
            }

            // Slots 17 and 18 each gain one every fifth visit, with no input, capped at 4.
            if(progress[4] > 3)
            {
                Manager.cargo[17] = Mathf.Clamp((Manager.cargo[17] += 1), 0, max_cargo[17]);
                Manager.cargo[18] = Mathf.Clamp((Manager.cargo[18] += 1), 0, max_cargo[18]);
                progress[4] = 0;
            }
            else
            {
                progress[4] = progress[4] + 1;
            }
        }
        else if (cycle == 3)
        {
            // Slot 32 loses one per visit with an upper bound of 45, below its limit of 60, so a
            // stock above 45 ends at 45 here.
            Manager.cargo[32] = Mathf.Clamp((Manager.cargo[32] -= 1), 0, 45);

            // Slots 33 to 37 drain on their own timers while holding stock; thresholds 29, 35, 23,
            // 32 and 26 give one unit every 31, 37, 25, 34 and 28 visits.
            if (Manager.cargo[33] > 0)
            {
                if (progress[5] > 29)
                {
                    Manager.cargo[33] = Manager.cargo[33] - 1;
                    progress[5] = 0;
                }
                else
                {
                    progress[5] = progress[5] + 1;
                }
            }

            if (Manager.cargo[34] > 0)
            {
                if (progress[6] > 35)
                {
                    Manager.cargo[34] = Manager.cargo[34] - 1;
                    progress[6] = 0;
                }
                else
                {
                    progress[6] = progress[6] + 1;
                }
            }

            if (Manager.cargo[35] > 0)
            {
                if (progress[7] > 23)
                {
                    Manager.cargo[35] = Manager.cargo[35] - 1;
                    progress[7] = 0;
                }
                else
                {
                    progress[7] = progress[7] + 1;
                }
            }

            if (Manager.cargo[36] > 0)
            {
                if (progress[8] > 32)
                {
                    Manager.cargo[36] = Manager.cargo[36] - 1;
                    progress[8] = 0;
                }
                else
                {
                    progress[8] = progress[8] + 1;
                }
            }

            if (Manager.cargo[37] > 0)
            {
                if (progress[9] > 26)
                {
                    Manager.cargo[37] = Manager.cargo[37] - 1;
                    progress[9] = 0;
                }
                else
                {
                    progress[9] = progress[9] + 1;
                }
            }
        }
        else if (cycle == 4)
        {
            Manager.cargo[42] = Mathf.Clamp((Manager.cargo[42] -= 1), 0, max_cargo[42]);

            // Slots 38 to 41 drain every 34, 4, 13 and 16 visits. Slot 40 uses progress[20] and
            // slot 41 uses progress[12], so counter numbers do not follow slot order.
            if (Manager.cargo[38] > 0)
            {
                if (progress[10] > 32)
                {
                    Manager.cargo[38] = Manager.cargo[38] - 1;
                    progress[10] = 0;
                }
                else
                {
                    progress[10] = progress[10] + 1;
                }
            }

            if (Manager.cargo[39] > 0)
            {
                if (progress[11] > 2)
                {
                    Manager.cargo[39] = Manager.cargo[39] - 1;
                    progress[11] = 0;
                }
                else
                {
                    progress[11] = progress[11] + 1;
                }
            }

            if (Manager.cargo[40] > 0)
            {
                if (progress[20] > 11)
                {
                    Manager.cargo[40] = Manager.cargo[40] - 1;
                    progress[20] = 0;
                }
                else
                {
                    progress[20] = progress[20] + 1;
                }
            }

            if (Manager.cargo[41] > 0)
            {
                if (progress[12] > 14)
                {
                    Manager.cargo[41] = Manager.cargo[41] - 1;
                    progress[12] = 0;
                }
                else
                {
                    progress[12] = progress[12] + 1;
                }
            }

            // Slots 9, 1 and 2 refill on each step-4 visit by 1, 4 and 4, each capped at 100.
            Manager.cargo[9] = Mathf.Clamp((Manager.cargo[9] += 1), 0, max_cargo[9]);

            Manager.cargo[1] = Mathf.Clamp((Manager.cargo[1] += 4), 0, max_cargo[1]);
            Manager.cargo[2] = Mathf.Clamp((Manager.cargo[2] += 4), 0, max_cargo[2]);
        }
        else if (Manager.electricity)
        {
            // With electricity false, steps 5 to 9 change nothing and only the final isCargoUpdate
            // call runs.
            if(cycle == 5)
            {
                // All three inputs must be above zero to enter this block. The unclamped
                // decrements of 43, 44 and 45 just below rely on that check to keep those stocks
                // from going negative.
                if(Manager.cargo[43] > 0 && Manager.cargo[44] > 0 && Manager.cargo[45] > 0)
                {
                    // Slot 5 gains 2 per visit, clamped at 48. Over the 24 visits that count
                    // progress[14] from 1 to 24, slot 43 loses one at counts 1, 11 and 21, slot 44
                    // at 1, 6, 11, 16 and 21; on the 25th visit slot 45 loses one and the counter
                    // resets.
                    if (Manager.cargo[5] < max_cargo[5])
                    {
                        Manager.cargo[5] = Mathf.Clamp((Manager.cargo[5] += 2), 0, max_cargo[5]);

                        if(progress[14] > 23)
                        {
                            Manager.cargo[45] = Manager.cargo[45] - 1;
                            progress[14] = 0;
                        }
                        else
                        {
                            progress[14] = progress[14] + 1;

                            if (progress[14] % 10 == 1)
                            {
                                Manager.cargo[43] = Manager.cargo[43] - 1;
                            }

                            if (progress[14] % 5 == 1)
                            {
                                Manager.cargo[44] = Manager.cargo[44] - 1;
                            }
                        }
                    }

                    // Slot 19, limit 1, is made one unit at a time: counts 1 to 10 of progress[13]
                    // take one from 43 and 44 at counts 1 and 6, and the 11th visit adds the unit
                    // and takes one from 45, clamped at 0.
                    if(Manager.cargo[19] < max_cargo[19])
                    {
                        if(progress[13] > 9)
                        {
                            Manager.cargo[19] = Manager.cargo[19] + 1;
                            progress[13] = 0;

                            Manager.cargo[45] = Mathf.Clamp((Manager.cargo[45] -= 1), 0, max_cargo[45]);
                        }
                        else
                        {
                            progress[13] = progress[13] + 1;

                            if (progress[13] % 5 == 1)
                            {
                                Manager.cargo[44] = Mathf.Clamp((Manager.cargo[44] -= 1), 0, max_cargo[44]);
                                Manager.cargo[43] = Mathf.Clamp((Manager.cargo[43] -= 1), 0, max_cargo[43]);
                            }
                        }
                    }

                    // Same pattern for slot 20 through progress[15]: threshold 9, with 43 and 44
                    // taken at counts 1 and 7, since 7 % 6 == 1.
                    if (Manager.cargo[20] < max_cargo[20])
                    {
                        if (progress[15] > 9)
                        {
                            Manager.cargo[20] = Manager.cargo[20] + 1;
                            progress[15] = 0;

                            Manager.cargo[45] = Mathf.Clamp((Manager.cargo[45] -= 1), 0, max_cargo[45]);
                        }
                        else
                        {
                            progress[15] = progress[15] + 1;

                            if (progress[15] % 6 == 1)
                            {
                                Manager.cargo[44] = Mathf.Clamp((Manager.cargo[44] -= 1), 0, max_cargo[44]);
                                Manager.cargo[43] = Mathf.Clamp((Manager.cargo[43] -= 1), 0, max_cargo[43]);
                            }
                        }
                    }

                    // Slot 21, limit 2, charges slot 45 only on the unit that brings it to exactly
                    // 2, so filling it from 0 costs one unit of 45 for two made; progress[17]
                    // takes 43 and 44 at counts 1 and 5 of each 9-visit round.
                    if (Manager.cargo[21] < max_cargo[21])
                    {
                        if (progress[17] > 7)
                        {
                            Manager.cargo[21] = Manager.cargo[21] + 1;
                            progress[17] = 0;

                            if (Manager.cargo[21] == max_cargo[21])
                            {
                                Manager.cargo[45] = Mathf.Clamp((Manager.cargo[45] -= 1), 0, max_cargo[45]);
                            }
                        }
                        else
                        {
                            progress[17] = progress[17] + 1;

                            if (progress[17] % 4 == 1)
                            {
                                Manager.cargo[44] = Mathf.Clamp((Manager.cargo[44] -= 1), 0, max_cargo[44]);
                                Manager.cargo[43] = Mathf.Clamp((Manager.cargo[43] -= 1), 0, max_cargo[43]);
                            }
                        }
                    }

                    // Slot 22: threshold 10, a unit every 12 visits, with 43 and 44 taken at
                    // counts 1, 6 and 11 of progress[18].
                    if (Manager.cargo[22] < max_cargo[22])
                    {
                        if (progress[18] > 10)
                        {
                            Manager.cargo[22] = Manager.cargo[22] + 1;
                            progress[18] = 0;

                            Manager.cargo[45] = Mathf.Clamp((Manager.cargo[45] -= 1), 0, max_cargo[45]);
                        }
                        else
                        {
                            progress[18] = progress[18] + 1;

                            if (progress[18] % 5 == 1)
                            {
                                Manager.cargo[44] = Mathf.Clamp((Manager.cargo[44] -= 1), 0, max_cargo[44]);
                                Manager.cargo[43] = Mathf.Clamp((Manager.cargo[43] -= 1), 0, max_cargo[43]);
                            }
                        }
                    }

                    // Slot 23: threshold 8, a unit every 10 visits, with 43 and 44 taken at counts
                    // 1, 5 and 9 of progress[21].
                    if (Manager.cargo[23] < max_cargo[23])
                    {
                        if (progress[21] > 8)
                        {
                            Manager.cargo[23] = Manager.cargo[23] + 1;
                            progress[21] = 0;

                            Manager.cargo[45] = Mathf.Clamp((Manager.cargo[45] -= 1), 0, max_cargo[45]);
                        }
                        else
                        {
                            progress[21] = progress[21] + 1;

                            if (progress[21] % 4 == 1)
                            {
                                Manager.cargo[44] = Mathf.Clamp((Manager.cargo[44] -= 1), 0, max_cargo[44]);
                                Manager.cargo[43] = Mathf.Clamp((Manager.cargo[43] -= 1), 0, max_cargo[43]);
                            }
                        }
                    }
                }
            }
            else if (cycle == 6)
            {
                // Step 6 runs only while slots 46, 47 and 48 all hold stock. Slot 7 then gains one
                // per visit up to 12, and progress[16] takes 46 at counts 1, 11 and 21, 47 at 1,
                // 6, 11, 16 and 21, and 48 on the 25th visit.
                if (Manager.cargo[46] > 0 && Manager.cargo[47] > 0 && Manager.cargo[48] > 0)
                {
                    if (Manager.cargo[7] < max_cargo[7])
                    {
                        Manager.cargo[7] = Manager.cargo[7] + 1;

                        if (progress[16] > 23)
                        {
                            Manager.cargo[48] = Manager.cargo[48] - 1;
                            progress[16] = 0;
                        }
                        else
                        {
                            progress[16] = progress[16] + 1;

                            if (progress[16] % 10 == 1)
                            {
                                Manager.cargo[46] = Manager.cargo[46] - 1;
                            }

                            if (progress[16] % 5 == 1)
                            {
                                Manager.cargo[47] = Manager.cargo[47] - 1;
                            }
                        }
                    }

                    // Slots 13, 14 and 24 each keep a second counter, progress[23], [25] and [27],
                    // that advances once per unit made and takes one of 48 on every third unit.
                    // Slot 13 has threshold 5: a unit every 7 visits, with 46 and 47 taken at
                    // counts 1 and 4.
                    if (Manager.cargo[13] < max_cargo[13])
                    {
                        if (progress[22] > 5)
                        {
                            Manager.cargo[13] = Manager.cargo[13] + 1;
                            progress[22] = 0;

                            if(progress[23] > 1)
                            {
                                Manager.cargo[48] = Mathf.Clamp((Manager.cargo[48] -= 1), 0, max_cargo[48]);
                                progress[23] = 0;
                            }
                            else
                            {
                                progress[23] = progress[23] + 1;
                            }
                        }
                        else
                        {
                            progress[22] = progress[22] + 1;

                            if (progress[22] % 3 == 1)
                            {
                                Manager.cargo[46] = Mathf.Clamp((Manager.cargo[46] -= 1), 0, max_cargo[46]);
                                Manager.cargo[47] = Mathf.Clamp((Manager.cargo[47] -= 1), 0, max_cargo[47]);
                            }
                        }
                    }

                    // Slot 14: a unit every 8 visits, with 46 and 47 taken at counts 1, 4 and 7.
                    if (Manager.cargo[14] < max_cargo[14])
                    {
                        if (progress[24] > 6)
                        {
                            Manager.cargo[14] = Manager.cargo[14] + 1;
                            progress[24] = 0;

                            if (progress[25] > 1)
                            {
                                Manager.cargo[48] = Mathf.Clamp((Manager.cargo[48] -= 1), 0, max_cargo[48]);
                                progress[25] = 0;
                            }
                            else
                            {
                                progress[25] = progress[25] + 1;
                            }
                        }
                        else
                        {
                            progress[24] = progress[24] + 1;

                            if (progress[24] % 3 == 1)
                            {
                                Manager.cargo[46] = Mathf.Clamp((Manager.cargo[46] -= 1), 0, max_cargo[46]);
                                Manager.cargo[47] = Mathf.Clamp((Manager.cargo[47] -= 1), 0, max_cargo[47]);
                            }
                        }
                    }


                    // Slot 24: a unit every 9 visits, with 46 and 47 taken at counts 1, 4 and 7.
                    if (Manager.cargo[24] < max_cargo[24])
                    {
                        if (progress[26] > 7)
                        {
                            Manager.cargo[24] = Manager.cargo[24] + 1;
                            progress[26] = 0;

                            if (progress[27] > 1)
                            {
                                Manager.cargo[48] = Mathf.Clamp((Manager.cargo[48] -= 1), 0, max_cargo[48]);
                                progress[27] = 0;
                            }
                            else
                            {
                                progress[27] = progress[27] + 1;
                            }
                        }
                        else
                        {
                            progress[26] = progress[26] + 1;

                            if (progress[26] % 3 == 1)
                            {
                                Manager.cargo[46] = Mathf.Clamp((Manager.cargo[46] -= 1), 0, max_cargo[46]);
                                Manager.cargo[47] = Mathf.Clamp((Manager.cargo[47] -= 1), 0, max_cargo[47]);
                            }
                        }
                    }

                    // Slot 25 has no second counter: each unit, made every 12 visits, costs one of
                    // 48 directly, and 46 and 47 are taken at counts 1, 6 and 11.
                    if (Manager.cargo[25] < max_cargo[25])
                    {
                        if (progress[28] > 10)
                        {
                            Manager.cargo[25] = Manager.cargo[25] + 1;
                            progress[28] = 0;

                            Manager.cargo[48] = Mathf.Clamp((Manager.cargo[48] -= 1), 0, max_cargo[48]);
                        }
                        else
                        {
                            progress[28] = progress[28] + 1;

                            if (progress[28] % 5 == 1)
                            {
                                Manager.cargo[46] = Mathf.Clamp((Manager.cargo[46] -= 1), 0, max_cargo[46]);
                                Manager.cargo[47] = Mathf.Clamp((Manager.cargo[47] -= 1), 0, max_cargo[47]);
                            }
                        }
                    }
                }
            }
            else if (cycle == 7)
            {
                // Slot 8 gains one per visit up to 18 while slot 49 holds stock, and slot 49 pays
                // one unit every 9 producing visits.
                if(Manager.cargo[49] > 0 && Manager.cargo[8] < max_cargo[8])
                {
                    Manager.cargo[8] = Manager.cargo[8] + 1;

                    if (progress[30] > 7)
                    {
                        Manager.cargo[49] = Manager.cargo[49] - 1;
                        progress[30] = 0;
                    }
                    else
                    {
                        progress[30] = progress[30] + 1;
                    }
                }

                // Slots 15, 16 and 26 share inputs 51 and 52, guarded only by this outer check;
                // slot 52 can drop up to three times in one visit, and the later drops are clamped
                // at 0.
                if(Manager.cargo[51] > 0 && Manager.cargo[52] > 0)
                {
                    if(Manager.cargo[15] < max_cargo[15])
                    {
                        // Slot 15 costs one of 52 per unit and one of 51 every fifth unit.
                        Manager.cargo[15] = Manager.cargo[15] + 1;
                        Manager.cargo[52] = Manager.cargo[52] - 1;

                        if (progress[31] > 3)
                        {
                            Manager.cargo[51] = Manager.cargo[51] - 1;
                            progress[31] = 0;
                        }
                        else
                        {
                            progress[31] = progress[31] + 1;
                        }
                    }

                    // Slot 16 is made every fifth visit; the four visits between cost one of 52
                    // each, and the making visit costs one of 51.
                    if(Manager.cargo[16] < max_cargo[16])
                    {
                        if(progress[32] > 3)
                        {
                            Manager.cargo[16] = Manager.cargo[16] + 1;
                            progress[32] = 0;

                            Manager.cargo[51] = Mathf.Clamp((Manager.cargo[51] -= 1), 0, max_cargo[51]);
                        }
                        else
                        {
                            progress[32] = progress[32] + 1;

                            Manager.cargo[52] = Mathf.Clamp((Manager.cargo[52] -= 1), 0, max_cargo[52]);
                        }
                    }

                    // Slot 26 takes one of 52 at each of counts 1 to 6 and one of 51 at counts 1,
                    // 3 and 5, then makes a unit on the seventh visit with no further cost.
                    if (Manager.cargo[26] < max_cargo[26])
                    {
                        if (progress[33] > 5)
                        {
                            Manager.cargo[26] = Manager.cargo[26] + 1;
                            progress[33] = 0;
                        }
                        else
                        {
                            progress[33] = progress[33] + 1;

                            Manager.cargo[52] = Mathf.Clamp((Manager.cargo[52] -= 1), 0, max_cargo[52]);

                            if (progress[33] % 2 == 1)
                            {
                                Manager.cargo[51] = Mathf.Clamp((Manager.cargo[51] -= 1), 0, max_cargo[51]);
                            }
                        }
                    }
                }
            }
            else if (cycle == 8)
            {
                // Slot 4 gains 2 without a Clamp while below 48, and each such visit costs one of
                // 53.
                if(Manager.cargo[53] > 0 && Manager.cargo[4] < max_cargo[4])
                {
                    Manager.cargo[4] = Manager.cargo[4] + 2;
                    Manager.cargo[53] = Manager.cargo[53] - 1;
                }

                // Slot 12 makes a unit every fifth visit; the four counting visits each take one
                // of 54, and the making visit takes none.
                if(Manager.cargo[54] > 0 && Manager.cargo[12] < max_cargo[12])
                {
                    if(progress[34] > 3)
                    {
                        Manager.cargo[12] = Manager.cargo[12] + 1;
                        progress[34] = 0;
                    }
                    else
                    {
                        progress[34] = progress[34] + 1;

                        Manager.cargo[54] = Manager.cargo[54] - 1;
                    }
                }

                // Slot 3 refills by 2 per visit while the electricity flag is true, capped at 52.
                Manager.cargo[3] = Mathf.Clamp((Manager.cargo[3] += 2), 0, max_cargo[3]);
            }
            else if(cycle == 9)
            {
                // Slot 6 gains 2 unclamped while below 52 and takes 2 from slot 55, clamped at 0,
                // so a stock of 1 in 55 still yields 2.
                if(Manager.cargo[55] > 0 && Manager.cargo[6] < max_cargo[6])
                {
                    Manager.cargo[6] = Manager.cargo[6] + 2;
                    Manager.cargo[55] = Mathf.Clamp((Manager.cargo[55] -= 2), 0, max_cargo[55]);
                }

                // Slots 56, 57 and 58 drain while holding stock on thresholds 2, 11 and 2: one
                // unit every 4, 13 and 4 visits.
                if(Manager.cargo[56] > 0)
                {
                    if(progress[29] > 2)
                    {
                        Manager.cargo[56] = Manager.cargo[56] - 1;
                        progress[29] = 0;
                    }
                    else
                    {
                        progress[29] = progress[29] + 1;
                    }
                }

                if (Manager.cargo[57] > 0)
                {
                    if (progress[35] > 11)
                    {
                        Manager.cargo[57] = Manager.cargo[57] - 1;
                        progress[35] = 0;
                    }
                    else
                    {
                        progress[35] = progress[35] + 1;
                    }
                }

                if(Manager.cargo[58] > 0)
                {
                    if(progress[36] > 2)
                    {
                        Manager.cargo[58] = Manager.cargo[58] - 1;
                        progress[36] = 0;
                    }
                    else
                    {
                        progress[36] = progress[36] + 1;
                    }
                }
            }
        }

        // Runs after every step, including steps 5 to 9 with electricity off, where no cargo
        // changed.
        Manager.isCargoUpdate();
    }

    /// <summary>
    /// Shows the rewardedVideo placement only when Advertisement reports it ready; otherwise
    /// nothing happens, and the result handler is not called.
    /// </summary>
    private void ShowRewardedAd()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only a Finished result counts; skipped and failed results change nothing. Each finished ad
    /// adds 2, so from 0 the 24th one brings add_count to 48, the first value above 46, which sets
    /// the vacation marker and love.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
        {
            Manager.add_count = Manager.add_count + 2;

            if (Manager.add_count > 46 && !Manager.love)
            {
                PlayerPrefs.SetString("correspondence", "vacation");
                Manager.love = true;
            }
        }
    }

    /// <summary>
    /// Saves when the application goes to the background; resuming, with pause false, does nothing.
    /// </summary>
    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Save();
        }
    }

    void OnApplicationQuit()
    {
        Save();
    }

    /// <summary>
    /// Writes three comma lists and flushes PlayerPrefs. cargo and progress are written at their
    /// current length, which Awake restores on the next load, so both must be non-null, as every
    /// Awake path ensures.
    /// </summary>
    public void Save()
    {
        string[] value1 = new string[Manager.cargo.Length];

        for (int i = 0; i < Manager.cargo.Length; i++)
        {
            value1[i] = Manager.cargo[i].ToString();
        }

        PlayerPrefs.SetString("firewood", string.Join(",", value1));

        string[] value2 = new string[progress.Length];

        for (int i = 0; i < progress.Length; i++)
        {
            value2[i] = progress[i].ToString();
        }

        PlayerPrefs.SetString("fraudulently", string.Join(",", value2));

        // This order defines the positions Awake reads; the tenth field is always "0" and is not
        // read back, and love, addition_info and first are not part of the list.
        string[] value3 = new string[10]{Manager.sound.ToString(), Manager.add_no.ToString(), Manager.add_count.ToString(),
        Manager.cash.ToString(),Manager.fast.ToString(),Manager.transport_number.ToString(),Manager.trailer_number.ToString(),
        cycle.ToString(),Manager.fond_sound.ToString(),"0"};

        PlayerPrefs.SetString("abolishing", string.Join(",", value3));

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Resets stocks to the starting set, clears every progress counter and the two number fields,
    /// saves, deletes a fixed set of other keys and quits. Cash, fast, sound, the ad counters and
    /// the correspondence marker keep their values and are saved as they are.
    /// </summary>
    public void DeleteAllSave()
    {
        Manager.cargo = new int[80];

        Manager.cargo[0] = 20;
        Manager.cargo[1] = 20;
        Manager.cargo[2] = 20;
        Manager.cargo[3] = 12;
        Manager.cargo[4] = 8;
        Manager.cargo[6] = 12;
        Manager.cargo[10] = 5;
        Manager.cargo[11] = 6;
        Manager.cargo[50] = 100;
        progress = new int[80];

        Manager.trailer_number = 0;
        Manager.transport_number = 0;

        // Save runs before the deletions so the reset stocks are stored; quitting then raises
        // OnApplicationQuit, whose Save writes the lists again and flushes PlayerPrefs, deletions
        // included.
        Save();

        PlayerPrefs.DeleteKey("Button");
        PlayerPrefs.DeleteKey("Space");
        PlayerPrefs.DeleteKey("Wheel_0");
        PlayerPrefs.DeleteKey("Wheel_1");
        PlayerPrefs.DeleteKey("Wheel_2");
        PlayerPrefs.DeleteKey("Wheel_3");
        PlayerPrefs.DeleteKey("Wheel_4");
        PlayerPrefs.DeleteKey("Wheel_5");
        PlayerPrefs.DeleteKey("Wheel_6");
        PlayerPrefs.DeleteKey("Wheel_7");
        PlayerPrefs.DeleteKey("Wheel_8");
        PlayerPrefs.DeleteKey("Wheel_9");

        Application.Quit();
    }
}
