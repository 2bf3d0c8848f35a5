/*
 * Serializable starting forms Robot, Car and Flyer, numbered 0 to 2 in order.
 */
using System;

[Serializable]
public enum EnemyStartingForm
{
    Robot,
    Car,
    Flyer
}
