/*
 * Reads daily step counts from an Android plugin and credits new steps to the player's saved
 * steps, HP and gold. GetMultidaySteps queues up to three dates, and GetSteps sends one request at
 * a time. PassGoogleSteps takes a result string for currentDaySyncing, credits it through
 * SaveSteps, and requests the next queued date until none remain. Batch state lives in static
 * fields, so it is shared by every instance and survives scene loads. The Windows editor and a
 * step setting of None skip the plugin entirely.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class sync : MonoBehaviour
{
    /// <summary>
    /// True while the "Synchronizing" popup opened by GetSteps is showing. It keeps the popup from
    /// opening twice in one batch and tells later code that the popup must be hidden.
    /// </summary>
    public static bool poppedup = false;
    /// <summary>
    /// Selects the startup path in PassGoogleSteps, which saves and loads the city map once all
    /// dates are done, instead of updating the city map screen.
    /// </summary>
    public static bool StartgameOnsync = false;
    /// <summary>
    /// Dates still to request, consumed from the front by GetSteps.
    /// </summary>
    public static List<DateTime> datesToSync = new List<DateTime>();
    public static DateTime currentDaySyncing = DateTime.MinValue;
    public static bool currentOperationIsBackground = false;
    private UnityEngine.UI.Text syncText;
    AndroidJavaObject googleJar;
    AndroidJavaClass unityPlayer;
    AndroidJavaObject activity;
    AndroidJavaObject context;
    public bool AllowSaving = false;
    public CityMapScreenSetup CityMapScreen;
    /// <summary>
    /// Sum of every positive count received in this batch, including steps credited earlier, so a
    /// repeat sync still counts as success.
    /// </summary>
    int totalStepsForBatch = 0;

    // Use this for initialization
    void Start()
    {
    }

    void Awake()
    {
        if (syncText == null)
        {
            syncText = GameObject.Find("syncText").GetComponent<Text>();
        }

        // The plugin objects are created only off the Windows editor and with steps enabled.
        // Otherwise googleJar stays null, and the same test skips every plugin call below.
        if (Application.platform != RuntimePlatform.WindowsEditor && GameData.StepSetting != (int)GameData.StepSettingEnum.None)
        {
            try
            {
                googleJar = new AndroidJavaObject("com.fendelor.eightbitfit.MainActivity");
                unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                context = activity.Call<AndroidJavaObject>("getApplicationContext");

                Login();
            }
            catch (Exception ex)
            {
                syncText.text = ex.ToString();
            }
        }
    }

    public void Login()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && GameData.StepSetting != (int)GameData.StepSettingEnum.None)
        {

            try
            {
                googleJar.CallStatic("Login", new object[] { activity, context });
            }
            catch (Exception ex)
            {
                syncText.text = ex.ToString();
            }
        }
    }

    public void Logout()
    {
        if (Application.platform != RuntimePlatform.WindowsEditor && GameData.StepSetting != (int)GameData.StepSettingEnum.None)
        {

            try
            {
                googleJar.CallStatic("Logout", new object[] { activity, context });
            }
            catch (Exception ex)
            {
                syncText.text = ex.ToString();
            }
        }
    }

    public void GetMultidaySteps(bool background, bool todayOnly)
    {
        // The counters are reset before the platform test, so the editor path also starts a fresh
        // batch.
        totalStepsForBatch = 0;
        currentOperationIsBackground = background;

        if (Application.platform != RuntimePlatform.WindowsEditor && GameData.StepSetting != (int)GameData.StepSettingEnum.None)
        {
           
            datesToSync = new List<DateTime>();

            if (todayOnly)
            {
                datesToSync.Add(DateTime.Now.Date);
            }
            else
            {
                // A full sync covers today and the two previous days, newest first.
                datesToSync.Add(DateTime.Now.Date);
                datesToSync.Add(DateTime.Now.Date.AddDays(-1));
                datesToSync.Add(DateTime.Now.Date.AddDays(-2));
            }

            GetSteps();
        }
        else
        {
            if (GameData.IntroSkipped)
            {
                GameData.IntroPhase = 0;
                GameData.IntroStep = 0;
                GameData.IntroSkipped = false;
                SceneManager.LoadScene("CityMapScene");
            }
            else
            {
                // This branch runs in the Windows editor or with steps off, so a setting above
                // None here means the editor, which is credited a fixed 1000 steps for today. A
                // second run on the same day adds nothing, because SaveSteps subtracts the 1000
                // already recorded.
                if (GameData.StepSetting > (int)GameData.StepSettingEnum.None)
                {
                    SaveSteps(DateTime.Now.Date, 1000);
                }
                else
                {
                    SaveSteps(DateTime.Now.Date, 0);
                }

                SaveDataManager.Instance.Save();
            }
        }
    }

    /// <summary>
    /// Sends one request for the next queued date and returns; an empty or null queue makes this do
    /// nothing.
    /// </summary>
    private void GetSteps()
    {
        if (datesToSync != null && datesToSync.Count > 0)
        {
            var date = datesToSync[0];
            currentDaySyncing = date;
            datesToSync.RemoveAt(0);

            try
            {
                // The progress popup appears only for foreground syncs on the city map, and only
                // for the first date of a batch.
                if (this.CityMapScreen != null && !currentOperationIsBackground && !poppedup)
                {
                    poppedup = true;

                    this.CityMapScreen.DisplayPopUp("Synchronizing", "Synchronizing with google fit, this may take a few moments", false, true);
                }

                // The range is one calendar day in Unix milliseconds: local midnight of the date
                // converted to UTC, up to the following midnight.
                var epochBase = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

                googleJar.CallStatic("GetSteps", new object[] { activity, context, (long)date.ToUniversalTime().Subtract(epochBase).TotalMilliseconds, (long)date.ToUniversalTime().AddDays(1).Subtract(epochBase).TotalMilliseconds });
            }
            catch (Exception ex)
            {
                syncText.text = ex.ToString();
                ErrorScenario(ex.ToString());
            }
        }
    }

    /// <summary>
    /// Closes the progress popup if it is open, then shows the message. Failures while displaying
    /// are swallowed, so this method never throws.
    /// </summary>
    public void ErrorScenario(string exception)
    {
        try
        {
            if (this.CityMapScreen != null)
            {
                if (poppedup)
                {
                    poppedup = false;
                    this.CityMapScreen.HidePopup();
                }

                this.CityMapScreen.DisplayPopUp("Error", "Error synchronizing with google fit: " + exception, false, true);
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Credits only steps not yet counted for that day, keyed by yyyyMMdd in GoogleSyncHistory. For
    /// example, a stored 3000 and a new count of 5000 store 5000 and add 2000 steps and 2000 HP, or
    /// 4000 HP for PRIEST_M and PRIESTESS_F.
    /// </summary>
    public void SaveSteps(DateTime date, int numberOfSteps)
    {
        if (numberOfSteps > 0)
        {
            totalStepsForBatch += numberOfSteps;
            var newSteps = numberOfSteps;

            if (GameData.GoogleSyncHistory.ContainsKey(date.ToString("yyyyMMdd")))
            {
                newSteps -= GameData.GoogleSyncHistory[date.ToString("yyyyMMdd")];
            }

            // A count at or below the stored one changes nothing, so the history for a day never
            // goes down.
            if (newSteps > 0)
            {
                if (!GameData.GoogleSyncHistory.ContainsKey(date.ToString("yyyyMMdd")))
                {
                    GameData.GoogleSyncHistory.Add(date.ToString("yyyyMMdd"), numberOfSteps);
                }
                else
                {
                    GameData.GoogleSyncHistory[date.ToString("yyyyMMdd")] = numberOfSteps;
                }

                GameData._SavedData.CurrentSteps += newSteps;

                if (GameData._SavedData.SelectedCharacter == "PRIEST_M" || GameData._SavedData.SelectedCharacter == "PRIESTESS_F")
                {
                    GameData._SavedData.CurrentHP += newSteps * 2;
                }
                else
                {
                    GameData._SavedData.CurrentHP += newSteps;
                }

                if (GameData._SavedData.CurrentSteps >= GameData.MaxSteps)
                {
                    // Steps over the cap become gold. For example, MaxSteps 10000, CurrentSteps
                    // 12000 and encounter level 3 give an excess of 2000 and (2 × 2000) / 2500 = 1
                    // gold after integer division. Steps are then capped at MaxSteps, and a
                    // negative result adds nothing.
                    int excessSteps = GameData._SavedData.CurrentSteps - GameData.MaxSteps;

                    // excess steps * (encounter level - 1) / (max steps / 4) = gold inc
                    int goldInc = ((GameData.CurrentEncounterLevel - 1) * excessSteps) / (GameData.MaxSteps / 4);

                    GameData._SavedData.CurrentSteps = GameData.MaxSteps;
                    GameData._SavedData.CurrentGold += Math.Max(0, goldInc);
                }

                // HP is capped last, after the step and gold adjustments.
                if (GameData._SavedData.CurrentHP >= GameData.MaxHp)
                {
                    GameData._SavedData.CurrentHP = GameData.MaxHp;
                }
            }
        }
    }

    /// <summary>
    /// Takes the result for currentDaySyncing, which is a number string or text containing ERROR or
    /// Exception. A non-numeric string makes Convert.ToInt32 throw, and the catch turns that into
    /// an error popup.
    /// </summary>
    private void PassGoogleSteps(string result)
    {
        try
        {
            if (StartgameOnsync == true)
            {
                if (!string.IsNullOrEmpty(result) && !result.Contains("ERROR") && !result.Contains("Exception"))
                {
                    SaveSteps(currentDaySyncing.Date, Convert.ToInt32(result));


                    if (datesToSync.Count == 0)
                    {
                        StartgameOnsync = false;
                        SaveDataManager.Instance.Save();
                        SceneManager.LoadScene("CityMapScene");
                    }
                    else
                    {
                        GetSteps();
                    }
                }
                else
                {
                    // The loading screen asks again, and shows the error once its tries run out.
                    StartgameOnsync = false;
                    SceneManager.LoadScene("_Loading");
                }
            }
            else
            {
                // Without a city map screen, the result is only written to syncText.
                if (this.CityMapScreen != null)
                {
                    if (!string.IsNullOrEmpty(result) && !result.Contains("ERROR") && !result.Contains("Exception"))
                    {
                        SaveSteps(currentDaySyncing.Date, Convert.ToInt32(result));

                        if (datesToSync.Count == 0)
                        {
                            SaveDataManager.Instance.Save();
                            GameObject.Find("Hud").GetComponent<HudLogic>().RefreshAll();

                            // The closing popup appears only for foreground syncs; zero steps
                            // across the whole batch is reported as a warning.
                            if (poppedup)
                            {
                                if (totalStepsForBatch > 0)
                                {
                                    poppedup = false;
                                    this.CityMapScreen.HidePopup();
                                    this.CityMapScreen.DisplayPopUp("Success", "Done Synchronizing your steps.", true, false);
                                }
                                else
                                {
                                    poppedup = false;
                                    this.CityMapScreen.HidePopup();
                                    this.CityMapScreen.DisplayPopUp("Warning", "Could not sync any steps. Is Google Fit installed properly on your device?", true, false);
                                }
                            }

                            // A skipped intro is cleared once the batch finishes, and the city map
                            // reloads to start normal play.
                            if (GameData.IntroSkipped)
                            {
                                GameData.IntroPhase = 0;
                                GameData.IntroStep = 0;
                                GameData.IntroSkipped = false;
                                SceneManager.LoadScene("CityMapScene");
                            }
                        }
                        else
                        {
                            GetSteps();
                        }
                    }
                    else
                    {
                        ErrorScenario(result);
                    }
                }
            }

            if (syncText != null)
            {
                syncText.text = result;
            }

        }
        catch (Exception ex)
        {
            if (syncText != null)
            {
                syncText.text = ex.ToString();
            }

            ErrorScenario(result);
        }
    }
}
