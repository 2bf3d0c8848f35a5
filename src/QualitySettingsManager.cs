/*
 * Adjusts the Unity quality level from the measured frame rate. Start restores a level saved by
 * name in PlayerPrefs, or picks the middle level, and sets forcing to off. While auto-adjust is
 * on, Update keeps a running average FPS for the current level. It drops a level when FPS is low,
 * raises one after a longer stretch of high FPS, or, in the forced modes, pins or cycles the
 * level. Turning auto-adjust off saves the current level's name.
 */
using UnityEngine;

public class QualitySettingsManager : Singleton<QualitySettingsManager>
{
    private const string userPrefsKey = "QualitySetting";
    
    private const float lowFPSThreshold = 20;
    private const float minTimeBeforeDecrease = 1;

    private const float highFPSThreshold = 45;
    private const float minTimeBeforeIncrease = 10;

    private float normalizedFPS = 0;

    private float timeAtCurrentSetting;
    private int framesAtCurrentSetting;

    private bool autoAdjustOn;

    int _forceSetting;
    /// <summary>
    /// The value encodes a mode against the number of quality levels N. A value below N pins that
    /// level, N means no forcing, and N + 1 cycles the levels up and down every five seconds. With
    /// 6 levels, 3 pins level 3, 6 is off and 7 cycles.
    /// </summary>
    public int forceSetting
    {
        get
        {
            return _forceSetting;
        }
        set
        {
            _forceSetting = value;
        }
    }

    private bool IsForceOn()
    {
        return _forceSetting < GetCurrentSettingNames().Length;
    }

    private bool IsForceOff()
    {
        return _forceSetting == GetCurrentSettingNames().Length;
    }

    private bool IsForcePingPong()
    {
        return _forceSetting == (GetCurrentSettingNames().Length + 1);
    }

    private bool forceGoingUp = true;

    public int GetCurrentLevel()
    {
        return QualitySettings.GetQualityLevel();
    }

    public string[] GetCurrentSettingNames()
    {
        return QualitySettings.names;
    }

    private void Start()
    {
        // if force setting is set then we disable the auto adjust quality feature
        _forceSetting = GetCurrentSettingNames().Length;
         
        string playerPrefsSetting = GetValueFromPlayerPrefs(userPrefsKey);

        if (playerPrefsSetting != null)
        {
            string[] settingNames = QualitySettings.names;

            for (int i = 0; i < settingNames.Length; i++)
            {
                if (string.Equals(settingNames[i], playerPrefsSetting))
                {
                    Log.Debug("QualitySettingsManager: loading saved quality setting:" + settingNames[i]);
                    // If the saved name matches no current level, the level stays unchanged.
                    QualitySettings.SetQualityLevel(i, true);
                    break;
                }
            }
        }
        else
        {
            // This uses integer division: 6 levels gives level 3, and 5 levels gives level 2.
            QualitySettings.SetQualityLevel(QualitySettings.names.Length / 2);
        }
    }

    private void Update()
    {
        if (!autoAdjustOn)
        {
            return;
        }

        if (IsForceOn())
        {
            QualitySettings.SetQualityLevel(_forceSetting, false);
            return;
        }

        // Frames with time stopped are skipped, so they never enter the average or the timer.
        if (Time.timeScale <= 0)
        {
            return;
        }
        
        float deltaTime = Singleton<TimeScaler>.Instance.UnscaledDeltaTime();
        // These weights make normalizedFPS the plain mean of every frame's FPS since the last
        // reset. After n frames, the old average keeps weight n/(n+1) and the new frame gets
        // 1/(n+1). At n = 0 the new frame fully replaces the old value, so the average restarts
        // from a single sample.
        float prevWeight = framesAtCurrentSetting / (framesAtCurrentSetting + 1.0f);
        float weight = 1.0f - prevWeight;
        float fps = 1.0f / deltaTime;

        normalizedFPS = normalizedFPS * prevWeight + fps * weight;

        bool hasChangedQualitySetting = false;

        framesAtCurrentSetting++;
        timeAtCurrentSetting += deltaTime;

        if (IsForcePingPong())
        {
            if (timeAtCurrentSetting > 5.0f)
            {
                hasChangedQualitySetting = true;
                if (forceGoingUp)
                {
                    Log.Debug("QualitySettingsManager: Forcing Up - FPS:" + normalizedFPS + " current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()]);
                    QualitySettings.IncreaseLevel();
                }
                else
                {
                    Log.Debug("QualitySettingsManager: Forcing Down - FPS:" + normalizedFPS + " current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()]);
                    QualitySettings.DecreaseLevel();
                }

                if (QualitySettings.GetQualityLevel() == GetCurrentSettingNames().Length - 1)
                {
                    forceGoingUp = false;
                }
                else if (QualitySettings.GetQualityLevel() == 0)
                {
                    forceGoingUp = true;
                }
            }
        }
        else
        {
            // A level averaging 15 FPS drops after about one second. A level averaging 50 FPS must
            // hold for ten seconds before it rises.
            if (timeAtCurrentSetting > minTimeBeforeDecrease && normalizedFPS < lowFPSThreshold)
            {
                Log.Debug("QualitySettingsManager: frame rate low - FPS:" + normalizedFPS + " current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()]);
                QualitySettings.DecreaseLevel();
                hasChangedQualitySetting = true;
            }

            if (!hasChangedQualitySetting && timeAtCurrentSetting > minTimeBeforeIncrease && normalizedFPS > highFPSThreshold)
            {
                Log.Debug("QualitySettingsManager: frame rate high - FPS:" + normalizedFPS + " current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()]);
                QualitySettings.IncreaseLevel(true);
                hasChangedQualitySetting = true;
            }
        }

        // Both conditions together mean more than 10 seconds, so the timer and average restart
        // every ten seconds even without a change. An average between 20 and 45 FPS is therefore
        // measured afresh.
        bool shouldResetTimeAndFrames = timeAtCurrentSetting > minTimeBeforeDecrease && timeAtCurrentSetting > minTimeBeforeIncrease;
        if (hasChangedQualitySetting || shouldResetTimeAndFrames)
        {
            Log.Debug("QualitySettingsManager: current Quality Setting:" + QualitySettings.names[QualitySettings.GetQualityLevel()] + " num Frames At Previous Setting:" + framesAtCurrentSetting + " time At Previous Setting:" + timeAtCurrentSetting + " FPS:" + normalizedFPS);
            framesAtCurrentSetting = 0;
            timeAtCurrentSetting = 0;
        }
    }

    public void setAutoAdjust(bool autoAdjustOn)
    {
        this.autoAdjustOn = autoAdjustOn;

        // While a level is pinned, turning auto-adjust off saves nothing, so the pinned level is
        // never stored.
        if (IsForceOn())
        {
            return;
        }

        if (!autoAdjustOn)
        {
            string qualitySettingName = QualitySettings.names[QualitySettings.GetQualityLevel()];
            Log.Debug("QualitySettingsManager: saving saved quality setting:" + qualitySettingName);
            SetValueAtPlayerPrefs(userPrefsKey, QualitySettings.names[QualitySettings.GetQualityLevel()]);
        }
    }

    private string GetValueFromPlayerPrefs(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            return PlayerPrefs.GetString(key);
        }
        return null;
    }

    private void SetValueAtPlayerPrefs(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }
}
