using UnityEngine;

/// <summary>
/// Each time the component is enabled, it activates the target only when the current quality level
/// is at least minimumQualitySetting. With no target assigned, it only logs. For example, a minimum
/// of 2 hides the object at levels 0 and 1.
/// </summary>
public class QualityLevelSetting : MonoBehaviour
{
    [QualitySettingAttribute]
    public int minimumQualitySetting;
    public Transform objectToEnable;    

    void OnEnable()
    {
        Log.Debug("QualityLevelSetting - OnEnable() object:" + objectToEnable + " minimum setting:" + minimumQualitySetting + " current level:" + Singleton<QualitySettingsManager>.Instance.GetCurrentLevel());

        if (objectToEnable)
        {
            if (Singleton<QualitySettingsManager>.Instance.GetCurrentLevel() < minimumQualitySetting)
            {
                objectToEnable.gameObject.SetActive(false);
            }
            else
            {
                objectToEnable.gameObject.SetActive(true);
            }
        }
    }
}
