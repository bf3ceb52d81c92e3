// Stand-ins for the smaller asset-store and service packages the scripts use:
// UbhShotCtrl (the bullet pattern controller, whose patterns are not rebuilt), Core GameKit's
// Killable and WaveSyncroPrefabSpawner, and the analytics client, which sends nothing.
using UnityEngine;

public class UbhShotCtrl : MonoBehaviour
{
    public int startedShots { get; private set; }

    public void StartShotRoutine()
    {
        startedShots++;
        Debug.Log(gameObject.name + ": shot routine started");
    }
}

public class Killable : MonoBehaviour
{
    public Animation EnemyAnimation;
}

public class WaveSyncroPrefabSpawner : MonoBehaviour
{
}

public class GoogleAnalytics
{
    public static readonly GoogleAnalytics Client = new GoogleAnalytics();

    public void SendEventHit(string eventCategory, string eventAction, string eventLabel, long eventValue, bool nonInteraction)
    {
        Debug.Log("Analytics event (not sent): " + eventCategory + ", " + eventAction + ", " + eventLabel + ", " + eventValue);
    }
}
