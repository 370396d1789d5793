/*
 * Builds the booster store row two seconds after the object wakes, instantiating one
 * BoosterElement prefab for each configured Booster.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameBoosterInApp : MonoBehaviour
{

    public GameObject boosterElementPrefab;
    public HorizontalLayoutGroup viewPanel;
    [SerializeField]
    public Booster[] boosters;

    private void Awake()
    {
        Invoke("StartStore", 2f);
       
    }

    private void StartStore()
    {
        if (boosters.Length == 0)
        {
            return;
        }
        else
        {
            GameObject temp;
            for (int i = 0; i < boosters.Length; i++)
            {

                temp = Instantiate(boosterElementPrefab, viewPanel.transform);
                // Loads the ad count saved under BV plus sku, or 0 if none is saved, before the
                // element works out how many remain.
                boosters[i].videoWatched = PlayerPrefs.GetInt("BV" + boosters[i].sku, 0);
                // Only the last booster gets true, which hides its ending line.
                temp.GetComponent<BoosterElement>().setInformation(i == boosters.Length - 1, boosters[i]);

            }
        }
    }

   
}

[System.Serializable]
public class Booster
{
    [Header("Boost Amount")]
    [Space(10)]

    public GunName gunType;
    public Sprite gunImage;
    public int RiffleAmmo;
    public int PistolAmmo;
    public int HealthAmount;

    [Header("Booster Price")]
    [Space(10)]
    public int videoToWatch;
    public float staticPrice;
    public string sku;
    /// <summary>
    /// Filled at runtime from PlayerPrefs, not from the inspector.
    /// </summary>
    [HideInInspector]
    public int videoWatched;
}
