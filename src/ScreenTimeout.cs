/*
 * Reference-counts requests to keep the screen awake. Each DisableTimeout call returns a new id
 * and sets the screen never to sleep, saving the previous timeout on the first request. Releasing
 * the last id restores the saved timeout.
 */
using UnityEngine;

public class ScreenTimeout : Singleton<ScreenTimeout>
{
    private int originalScreenTimeout;

    private int currentID = 1;
    private System.Collections.Generic.HashSet<int> timeoutIDs = new System.Collections.Generic.HashSet<int>();

    public int DisableTimeout()
    {
        if (timeoutIDs.Count == 0)
        {
            originalScreenTimeout = Screen.sleepTimeout;
        }

        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        int id = currentID;
        currentID += 1;

        timeoutIDs.Add(id);

        return id;
    }

    public void EnableTimeout(int disableID)
    {
        timeoutIDs.Remove(disableID);

        if (timeoutIDs.Count == 0)
        {
            Screen.sleepTimeout = originalScreenTimeout;
        }
    }
}
