// Stand-in for the ads, store and analytics integration. There are no store prices, rewarded videos
// come from a count the scene sets, and purchases stay unpaid unless a test sets paysForTest.
using System;
using UnityEngine;

public enum EventName
{
    MissionRestart,
    MissionQuite,
    MissionPause,
    BeforeObjective,
    MissionFailed,
    GAME_NOT_OVER,
    GAME_OVER,
    GAME_COMPLETE
}

public class IntegrationManager : MonoBehaviour
{
    public static IntegrationManager Instance;

    [SerializeField] private int rewardedVideos;
    [NonSerialized] public bool paysForTest;

    private void Awake()
    {
        Instance = this;
    }

    public string GetLocalizedPrice(string sku)
    {
        return "0";
    }

    public bool HasRewardedVideo()
    {
        return rewardedVideos > 0;
    }

    public void ShowRewardedVideo(Action onRewarded)
    {
        rewardedVideos--;
        onRewarded();
    }

    public void PurchaseProduct(string sku, Action onPurchased)
    {
        if (paysForTest)
        {
            onPurchased();
        }
    }

    public void GameEvent(EventName eventName, int value = 0)
    {
        Debug.Log("GameEvent " + eventName + " " + value);
    }
}
