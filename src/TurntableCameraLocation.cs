using System;
using UnityEngine;

/// <summary>
/// These ids must match the locationId values set on the turntable's cameraLocations.
/// </summary>
public enum TurntableCameraLocationId
{
    MainMenu,
    CharacterPrep,
    CharacterDetail,
    GearDetail
}

/// <summary>
/// inspector place to put turntable camera movement info
/// </summary>
[Serializable]
public class TurntableCameraLocation
{
    /// <summary>
    /// This is matched against the requested id. The first match is used.
    /// </summary>
    public TurntableCameraLocationId locationId;
    public GameObject locationObject;
    public GameObject modelObject;
}
