/*
 * Pairs a serializable prefab and parent object with a private instance slot that is set and read
 * through SetInstance and GetInstance.
 */
using System;
using UnityEngine;

[Serializable]
public class PersistentSceneObject
{
    public GameObject prefab;
    public GameObject parentObject;

    private GameObject instance;

    public void SetInstance( GameObject instance_ )
    {
        instance= instance_;
    }
    public GameObject GetInstance()
    {
        return instance;
    }
}
