/*
 * Names five boss intro steps, numbered 0 to 4 in declared order.
 */
using UnityEngine;

public enum BossIntroState
{
    WaitForEntry,
    Entry,
    FaceGunOut,
    FaceGunIn,
    Done
}
