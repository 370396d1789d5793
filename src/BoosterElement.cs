/*
 * Shows one booster pack in the store and unlocks it either by a purchase or by watching a set
 * number of rewarded ads. setInformation fills the labels and button states from a Booster.
 * WatchVideo asks for confirmation and, after an ad, VideoWatched counts it in PlayerPrefs, while
 * PurchaseProduct hands the sku to IntegrationManager. Each unlock path stores the booster in
 * GameConfiguration, sets ActiveBooster and disables both buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoosterElement : MonoBehaviour
{

    [SerializeField]
    Text healthAmount;
    [SerializeField]
    Text riffleAmmo;
    [SerializeField]
    Text pistolAmmo;
    [SerializeField]
    Text purchaseText;
    [SerializeField]
    Text videoText;
    [SerializeField]
    Image gunImage;
    [SerializeField]
    Image endingLine;
    [SerializeField]
    Button watchad_btn;
    [SerializeField]
    Button inapp_btn;
    string sku;
    [SerializeField]
    int totalVideo;

    int remainingVideo;

    Booster booster;

    public void setInformation(bool _image, Booster _booster)
    {
        booster = _booster;
        sku = _booster.sku;
        totalVideo = _booster.videoToWatch;
        // Ads still needed: for example, videoToWatch 3 with 1 watched leaves 2. At 0 the pack is
        // already earned and is activated at once.
        remainingVideo = _booster.videoToWatch - _booster.videoWatched;
        if (remainingVideo == 0)
        {
            GameConfiguration.instance.booster = booster;
            GameConfiguration.instance.ActiveBooster = true;
            watchad_btn.interactable = false;
            inapp_btn.interactable = false;
        }
        healthAmount.text = "+" + _booster.HealthAmount.ToString();
        riffleAmmo.text = "+" + _booster.RiffleAmmo.ToString();
        pistolAmmo.text = "+" + _booster.PistolAmmo.ToString();
        // Buttons are switched on only while no booster is active. While one is active, this call
        // leaves them in whatever state they already had.
        if (!GameConfiguration.instance.ActiveBooster)
        {
            watchad_btn.interactable = true;
            inapp_btn.interactable = true;
        }


        if (IntegrationManager.Instance)
        {
            // A localized price of "0" counts as unavailable, so the inspector staticPrice is
            // shown instead. Without IntegrationManager the price text is left untouched.
            if (IntegrationManager.Instance.GetLocalizedPrice(sku) != "0")
            {
                purchaseText.text = IntegrationManager.Instance.GetLocalizedPrice(sku);

            }
            else
            {
                purchaseText.text = "$ " + _booster.staticPrice.ToString();
            }
        }
        videoText.text = "Watch Ad :" + (_booster.videoToWatch - _booster.videoWatched);
        gunImage.sprite = _booster.gunImage;

        // The caller passes true only for the last element in the row, which hides its separator
        // line.
        if (_image)
        {
            endingLine.gameObject.SetActive(false);
        }
    }

    public void WatchVideo()
    {
        if (IntegrationManager.Instance.HasRewardedVideo())
        {
            FindObjectOfType<MainMenuController>().ShowPopUp("Do you want to watch Ad to unlock this pack?", () => {
                IntegrationManager.Instance.ShowRewardedVideo(VideoWatched);
            });
        }
        else
        {
            FindObjectOfType<MainMenuController>().ShowOneButtonPopUp("Sorry, AD not available right now.", "Ok");
        }
    }

    void VideoWatched()
    {
        // Uses the same BV plus sku key that GameBoosterInApp reads when it builds the store, so
        // the count carries over between sessions.
        PlayerPrefs.SetInt("BV" + sku, PlayerPrefs.GetInt("BV" + sku) + 1);
        booster.videoWatched = PlayerPrefs.GetInt("BV" + sku);
        remainingVideo = booster.videoToWatch - booster.videoWatched;
        videoText.text = "Watch Ad :" + remainingVideo;

        if (remainingVideo == 0)
        {
            GameConfiguration.instance.booster = booster;
            GameConfiguration.instance.ActiveBooster = true;
            watchad_btn.interactable = false;
            inapp_btn.interactable = false;
        }
    }

    public void PurchaseProduct()
    {
        if (IntegrationManager.Instance)
        {
            IntegrationManager.Instance.PurchaseProduct(sku, () => {
                GameConfiguration.instance.booster = booster;
                GameConfiguration.instance.ActiveBooster = true;
                watchad_btn.interactable = false;
                inapp_btn.interactable = false;
            });
        }
    }
}
