/*
 * Drives the in-game HUD and tracks mission progress. Each frame, Update refreshes ammo, kill
 * counts, health and stamina from the FPSPlayer, and the J key toggles night vision. Kills and
 * finished tasks arrive through GameEvent or taskcompelete, which recompute the weighted
 * completion in UpdateGameStats. Health at zero or all tasks done leads to GameOver. The static
 * instance lets other scripts report events, and saveGame and GetGamePercent store progress and
 * the player's pose in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;


//  gamePercent = 	killedEnemy(no of enemy killed)/totalEnemy (total enemy in the scene) * 0.5f + taskCompleted (no of tasks completed)/totalTask(total number of task) * 0.5f						

public class StatusBar : MonoBehaviour
{
   [SerializeField]
   private FPSPlayer Player;
   [SerializeField]
   private Image energy_bar;
   [SerializeField]
   private Image remainingGame_bar;
   [SerializeField]
   private Image hp_bar;
   [SerializeField]
   private Image killedEnemy_bar;
   [SerializeField]
   private Text totalBullet_txt;
   [SerializeField]
   private Text remainingBullet_txt;
   [SerializeField]
   private Text remainingGrenades_txt;
   [SerializeField]
   private Text killedEnemy_txt;
   [SerializeField]
   private Text totalEnemy_txt;
   [SerializeField]
   private Image GunImage;
   [SerializeField]
   private Text Bullets;
   private int killedEnemy = 0;
   /// <summary>
   /// Fixed totals used as the denominators in UpdateGameStats.
   /// </summary>
   int totalEnemy = 131;
   int totalTask = 5;
   private int taskCompleted = 0;
   public int headShoot = 0;
   private float enemyPercent;
   private float taskPercent;
   private float gamePercent;
   /// <summary>
   /// Set in Awake, so the last StatusBar to wake is the one other scripts reach.
   /// </summary>
   public static StatusBar instance;
   public GameObject pickUpButton;
   [SerializeField]
   public UIController uIController;
   bool ThermalView;
   bool NightView;
   public bool GameFailed;



    void Awake()
    {
        GameFailed = false;
        instance = this;
        if (PlayerPrefs.GetInt("slotLoaded_") != -1)
        {

        }
        // Computes the stats once, one second after startup, so the bars reflect the counts before
        // any event arrives.
        Invoke("UpdateGameStats", 1);
    }

    public void saveGame(int slot)
    {
        // Each counter is stored under its own key ending in the slot number, for example
        // slot_killedEnemy_2 for slot 2.
        PlayerPrefs.SetInt("slot_killedEnemy_" + slot, killedEnemy);
        PlayerPrefs.SetInt("slot_totalEnemy_" + slot, totalEnemy);
        PlayerPrefs.SetInt("slot_totalTask_" + slot, totalTask);
        PlayerPrefs.SetInt("slot_taskCompleted_" + slot, taskCompleted);
        PlayerPrefs.SetInt("slot_headShoot_" + slot, headShoot);
        PlayerPrefs.SetFloat("slot_enemyPercent_" + slot, enemyPercent);
        PlayerPrefs.SetFloat("slot_taskPercent_" + slot, taskPercent);
        PlayerPrefs.SetFloat("slot_gamePercent_" + slot, gamePercent);

    }

    // Update is called once per frame
    void Update()
    {
        // All HUD reads go through Player, so nothing refreshes until it is assigned.
        if (Player != null)
        {
            UpdateBullets();
            UpdateEnemys();
            UpdateHealth();
            UpdateStamina();
        }
        if (ControlFreak2.CF2Input.GetKeyDown(KeyCode.J))
        {
            Night();
        }
    }

    private void UpdateEnemys()
    {
        totalEnemy_txt.text = totalEnemy.ToString();
        killedEnemy_txt.text = killedEnemy.ToString();
    }

    private void UpdateBullets()
    {

        remainingBullet_txt.text = Player.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.bulletsLeft.ToString();
        totalBullet_txt.text = Player.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.bulletsPerClip.ToString();
        // The grenade count comes from the WeaponBehavior on the currently selected entry of
        // grenadeOrder.
        remainingGrenades_txt.text = Player.PlayerWeaponsComponent.grenadeOrder[Player.PlayerWeaponsComponent.currentGrenade].GetComponent<WeaponBehavior>().ammo.ToString();
        Bullets.text = Player.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.ammo.ToString();

        // The gun icon keeps its last sprite when the current weapon has none.
        if (Player.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.Image != null)
        {
            GunImage.sprite = Player.PlayerWeaponsComponent.CurrentWeaponBehaviorComponent.Image;
        }
    }

    public void Thermal()
    {
        // Turning thermal on also switches night vision off, and turning it off clears both
        // filters.
        if (ThermalView)
        {
            Camera.main.GetComponent<CameraFilterPack_Classic_ThermalVision>().enabled = false;
            Camera.main.GetComponent<CameraFilterPack_Oculus_NightVision3>().enabled = false;
            ThermalView = false;
        }
        else
        {
            Camera.main.GetComponent<CameraFilterPack_Oculus_NightVision3>().enabled = false;
            Camera.main.GetComponent<CameraFilterPack_Classic_ThermalVision>().enabled = true;
            ThermalView = true;
        }
    }

    public void Night()
    {
        // Mirrors Thermal: enabling night vision switches the thermal filter off.
        if (NightView)
        {
            Camera.main.GetComponent<CameraFilterPack_Classic_ThermalVision>().enabled = false;
            Camera.main.GetComponent<CameraFilterPack_Oculus_NightVision3>().enabled = false;
            NightView = false;
        }
        else
        {
            Camera.main.GetComponent<CameraFilterPack_Oculus_NightVision3>().enabled = true;
            Camera.main.GetComponent<CameraFilterPack_Classic_ThermalVision>().enabled = false;
            NightView = true;
        }
    }

    private void UpdateHealth()
    {
        // Treats 100 hit points as a full bar, so 45 fills 0.45 of it. Because this runs every
        // frame, GameOver is called again on each frame the value stays at or below 0.
        hp_bar.fillAmount = Player.hitPoints / 100.0f;

        if (hp_bar.fillAmount <= 0)
        {
            GameFailed = true;
            GameOver();
        }
    }

    // GAME OVER>>>>>>
    private void GameOver()
    {
        // Game Over Screen

        uIController.openGameOver();
    }

    /// <summary>
    /// Hands the final numbers to the game-over screen. When IntegrationManager exists, it also
    /// reports GAME_OVER or GAME_COMPLETE, depending on GameFailed.
    /// </summary>
    public void GetGameOverStats(out int enemyKilled, out int headShoots, out int remainingHealth, out bool gameFailStatus)
    {
        enemyKilled = killedEnemy;
        headShoots = headShoot;
        remainingHealth = Mathf.RoundToInt(Player.hitPoints);
        gameFailStatus = GameFailed;

        if (IntegrationManager.Instance)
        {
            if (gameFailStatus)
            {
                IntegrationManager.Instance.GameEvent(EventName.GAME_OVER, 0);
            }
            else
            {
                IntegrationManager.Instance.GameEvent(EventName.GAME_COMPLETE, 0);
            }
        }
    }

    private void UpdateStamina()
    {
        // The value from GetStamina is used directly as the fill amount.
        energy_bar.fillAmount = Player.GetComponent<FPSRigidBodyWalker>().GetStamina();
    }

    private void UpdateGameStats()
    {

        // Finishing every task counts as a win, and the game-over screen opens two seconds later.
        if (taskCompleted == totalTask)
        {
            GameFailed = false;
            Invoke("GameOver", 2f);
        }
        if (killedEnemy != 0)
        {
            enemyPercent = (float)killedEnemy / totalEnemy;
        }
        else
        {
            enemyPercent = 0;
        }

        if (taskCompleted != 0)
        {
            taskPercent = (float)taskCompleted / totalTask;
        }
        else
        {
            taskCompleted = 0;
        }

        // Example with totalEnemy 131 and totalTask 5: 13 kills give about 0.0992, 2 tasks give
        // 0.4, so gamePercent is about 0.2496.
        gamePercent = (enemyPercent * 0.5f) + (taskPercent * 0.5f);
        killedEnemy_bar.fillAmount = enemyPercent;
        remainingGame_bar.fillAmount = gamePercent;
    }

    public float GetGamePercent(int slotId)
    {
        // Saves the player's position and the x, y and z components of its rotation quaternion
        // under keys for slotId. It then returns progress on a 0 to 100 scale, so 0.2496 becomes
        // 24.96.
        PlayerPrefs.SetFloat("saveTriggerId_" + slotId + "_posX", Player.transform.position.x);
        PlayerPrefs.SetFloat("saveTriggerId_" + slotId + "_posY", Player.transform.position.y);
        PlayerPrefs.SetFloat("saveTriggerId_" + slotId + "_posZ", Player.transform.position.z);
        PlayerPrefs.SetFloat("saveTriggerId_" + slotId + "_rotX", Player.transform.rotation.x);
        PlayerPrefs.SetFloat("saveTriggerId_" + slotId + "_rotY", Player.transform.rotation.y);
        PlayerPrefs.SetFloat("saveTriggerId_" + slotId + "_rotZ", Player.transform.rotation.z);
        return gamePercent * 100;
    }

    /// <summary>
    /// ContextMenu lets this be run from the inspector, and the popup with the new count appears
    /// three seconds later.
    /// </summary>
    [ContextMenu("Do Something")]
    public void taskcompelete()
    {
        taskCompleted++;
        UpdateGameStats();
        Invoke("popup", 3);
    }
    void popup()
    {
        uIController.ShowPopUp(taskCompleted);
    }

    /// <summary>
    /// EnemySpawned changes no counter but still recomputes the stats.
    /// </summary>
    public void GameEvent(EventNamee _event)
    {
        switch (_event)
        {
            case EventNamee.EnemyKilled:
                killedEnemy++;
                break;

            case EventNamee.EnemySpawned:

                break;

            case EventNamee.TaskCompleted:
                taskCompleted++;
                break;
        }

        UpdateGameStats();
    }
}
