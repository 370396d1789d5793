/*
 * Checks the booster store in the MainMenu scene. Pack cards appear two seconds after load. A pack
 * unlocks either by watching all of its rewarded ads or by a purchase the store confirms; it then
 * becomes GameConfiguration's active booster and its card's buttons lock. Watched-ad counts
 * persist in PlayerPrefs under "BV" plus the pack sku.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MainMenuTests : SceneTest
{
    public MainMenuTests() : base("MainMenu")
    {
    }

    /// <summary>
    /// True only when both the watch-ad and buy buttons of the card are non-interactable; cards 1,
    /// 2 and 3 hold the small, medium and large packs.
    /// </summary>
    static bool Locked(int card)
    {
        return !Find("WatchAd#" + card).GetComponent<Button>().interactable && !Find("Buy#" + card).GetComponent<Button>().interactable;
    }

    [Fact]
    public void StoreShowsOneCardPerPackTwoSecondsAfterStart()
    {
        Run("wait 1.9");
        Assert.False(Exists("BoosterCard(Clone)"));
        Run("wait 0.1");
        // Unsuffixed names refer to the first card; card 2 needs three ads and card 3 shows a
        // sniper image.
        Assert.Equal(new[] { "+25", "+30", "+12", "$ 0.99", "Watch Ad :1" }, new[] { Text("Health"), Text("Rifle"), Text("Pistol"), Text("Price"), Text("Video") });
        Assert.Equal("Watch Ad :3", Text("Video#2"));
        Assert.Equal("sniper", Find("GunImage#3").GetComponent<Image>().sprite.name);
        // The separator line is shown on card 2 and hidden on card 3.
        Assert.True(Active("Line#2"));
        Assert.False(Active("Line#3"));
        Assert.False(GameConfiguration.instance.ActiveBooster);
    }

    [Fact]
    public void AFullyWatchedPackIsActiveAndLockedWhenTheStoreOpens()
    {
        // Two watched ads stored for the large pack are enough for it to load as the active
        // booster.
        PlayerPrefs.SetInt("BVbooster_large", 2);
        Run("load MainMenu", "wait 2");
        Assert.Equal("booster_large", GameConfiguration.instance.booster.sku);
        Assert.True(GameConfiguration.instance.ActiveBooster);
        Assert.True(Locked(3));
        Assert.False(Locked(1));
    }

    [Fact]
    public void WatchingEveryAdOfAPackUnlocksItAndLocksBothButtons()
    {
        Run("wait 2", "click WatchAd#2");
        Assert.True(Active("PopUp"));
        Assert.Equal("Do you want to watch Ad to unlock this pack?", Text("PopUpText"));
        Run("click Yes");
        Assert.False(Active("PopUp"));
        // Each accepted ad lowers the card's counter by one and raises the stored count.
        Assert.Equal("Watch Ad :2", Text("Video#2"));
        Assert.Equal(1, PlayerPrefs.GetInt("BVbooster_medium"));
        Assert.False(GameConfiguration.instance.ActiveBooster);
        Run("click WatchAd#2", "click Yes", "click WatchAd#2", "click Yes");
        Assert.Equal("Watch Ad :0", Text("Video#2"));
        Assert.Equal("booster_medium", GameConfiguration.instance.booster.sku);
        Assert.True(GameConfiguration.instance.ActiveBooster);
        Assert.True(Locked(2));
        // Once the pack is unlocked, its watch-ad button no longer opens the confirmation pop-up.
        Run("click WatchAd#2");
        Assert.False(Active("PopUp"));
    }

    [Fact]
    public void DecliningTheAdOrHavingNoneLeftUnlocksNothing()
    {
        Run("wait 2", "click WatchAd#1", "click No");
        Assert.False(Active("PopUp"));
        Assert.Equal("Watch Ad :1", Text("Video"));
        // With no rewarded videos available, the click shows the notice instead of the pop-up and
        // stores nothing.
        Scenes.Set(IntegrationManager.Instance, "rewardedVideos", 0);
        Run("click WatchAd#1");
        Assert.False(Active("PopUp"));
        Assert.True(Active("Notice"));
        Assert.Equal("Sorry, AD not available right now.", Text("NoticeText"));
        Assert.Equal("Ok", Text("NoticeLabel"));
        Run("click NoticeButton");
        Assert.False(Active("Notice"));
        Assert.False(PlayerPrefs.HasKey("BVbooster_small"));
    }

    [Fact]
    public void APurchaseUnlocksThePackOnlyWhenTheStorePays()
    {
        // Without a confirmed payment, the click changes nothing.
        Run("wait 2", "click Buy#1");
        Assert.False(GameConfiguration.instance.ActiveBooster);
        Assert.False(Locked(1));
        IntegrationManager.Instance.paysForTest = true;
        Run("click Buy#1");
        Assert.Equal("booster_small", GameConfiguration.instance.booster.sku);
        Assert.True(GameConfiguration.instance.ActiveBooster);
        Assert.True(Locked(1));
    }
}
