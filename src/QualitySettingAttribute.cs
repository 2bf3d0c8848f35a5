using UnityEngine;
using System;

/// <summary>
/// An empty property attribute. QualityLevelSetting tags its minimum level field with it.
/// </summary>
[Serializable]
public class QualitySettingAttribute : PropertyAttribute
{
}
