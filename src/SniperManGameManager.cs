/*
 * Runs one sniper mission scene as a singleton hub that wires the HUD buttons, tracks objectives
 * and player health, and switches between first-person, skydiving and third-person views. Awake
 * resolves the player and save-screen references. Start then builds the objective rows and begins
 * the helicopter intro. Later, PlayerLand hands control back to first person or ends the mission.
 * The serialized objectives list sets the order used by the spawners array, the UI rows and the
 * one-based objective indexes. While a machine is registered through RegisterThisMachine, calls to
 * UpdateUnlockSecurityBar advance an unlock bar, drive a third-person view and finally unlock that
 * machine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PixelCrushers;
using UnityEngine.UI;

public class SniperManGameManager : Singleton<SniperManGameManager>
{
    [SerializeField] private CanvasGroup scrn_SaveGame;

    [SerializeField] private Slider sldr_Zoom;
    [SerializeField] private Button btn_SaveGame;

    [SerializeField] private Button btn_Focus;
    [SerializeField] private Button btn_UnlockSecurity;

    [SerializeField] private Button btn_Switch;
    [SerializeField] private Button btn_Objectve;

    [SerializeField] private GameObject itemObjective;
    [SerializeField] private GameObject scrn_Objectives;

    [SerializeField] private GameObject scrn_GameOver;


    [SerializeField] private Transform pnl_Objectives;
    [SerializeField] private Slider sldr_ObjectiveBar;
    [SerializeField] private Image img_HealthBar;
    [SerializeField] private GameObject obj_crossHair;

    public GameObject obj_CutScene;
    public GameObject obj_HeliMission;
    bool isGameOver;
    [SerializeField]
    private List<GameObject> mainFPS = new List<GameObject>();
    [SerializeField]
    private List<GameObjective> objectives = new List<GameObjective>();
    [SerializeField]
    private Text txt_weaponClipSize;
    [SerializeField]
    private Text txt_BulletsLeft;

    [SerializeField]
    private GameObject thirdPersonModel;
    [SerializeField]
    private GameObject thirdPersonCam;
    [SerializeField]
    private GameObject thirdPersonUI;
    [SerializeField] private Image bloodScreen;
    [SerializeField] private AudioListener listener;

    [SerializeField]
    private GameObject[] skyDiverObjects;
    [SerializeField]
    private GameObject[] mapObjects;

    GameObject player;
    WeaponBehavior curr_Weapon;

    // save game screen
    Slider sldr_SaveGame;
    Text txt_DescriptionSaveGameScreen;
    Button btn_OKSaveGameScreen;
    /// <summary>
    /// This amount is added to the unlock bar on each UpdateUnlockSecurityBar call that gets past
    /// the objective check.
    /// </summary>
    float increasingOffset = 0.05f;
    ObjectiveMachine currentMachine;
    GameObject playerControls;
    bool isZoomed = false;
    FPSPlayer fpsComponent;
    [SerializeField]
    private EnemySpawnersController[] spawners;
    [HideInInspector]
    public bool isSecurityMachineInit;
    List<GameObject> ref_Objectives = new List<GameObject>();

    [SerializeField] private Button btn_Replay;
    [SerializeField] private Button btn_MainMenu;
    [SerializeField] private Button btn_Pause;
    [SerializeField] private Button btn_Resume;

    [SerializeField] private GameObject scrn_Pause;
    [SerializeField] private GameObject obj_useButton;

    public Text txt_GameOver;
    [SerializeField]
    private GameObject obj_Hairs;
    int totalLookOutEnemies = 3;
    [SerializeField]
    private GameObject[] waters;
    [SerializeField]
    private GameObject obj_Interior;
    [SerializeField]
    private GameObject obj_Exterior;
    [SerializeField]
    private GameObject obj_InnerLap;

    public GameObject[] helmets;
    public Messages[] missionMessages;

    public void SetUseButton(bool val)
    {
        obj_useButton.SetActive(val);
    }

    void Awake()
    {
        // References must be resolved before the listeners below, because btn_OKSaveGameScreen is
        // only found in InitRefrences. Start also relies on fpsComponent having been set here.
        InitRefrences();
        // event listners
        sldr_Zoom.onValueChanged.AddListener((float a) => { OnValueChangeZoomSlider(); });
        btn_Focus.onClick.AddListener(OnFocus);
        btn_SaveGame.onClick.AddListener(OnSaveGame);
        btn_OKSaveGameScreen.onClick.AddListener(OnOKSaveGame);
        btn_Switch.onClick.AddListener(OnSwitch);
        btn_Objectve.onClick.AddListener(OnObjective);
        btn_Replay.onClick.AddListener(OnReplay);
        btn_MainMenu.onClick.AddListener(OnMainMenu);
        btn_Pause.onClick.AddListener(OnPause);
        btn_Resume.onClick.AddListener(OnResume);
    }

    /// <summary>
    /// The index is one-based: GetStatusOfObjective(1) reads objectives[0], and 0 throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public bool GetStatusOfObjective(int index)
    {
       return objectives[index-1].status;
    }

    public void OnReplay()
    {
        // Time.timeScale is global and survives a scene load, so it is reset here in case the game
        // was paused.
        Time.timeScale = 1;
        scrn_Pause.SetActive(false);
        IntegrationManager.Instance.GameEvent(EventName.MissionRestart);
        LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    public void OnMainMenu()
    {
        Time.timeScale = 1;
        scrn_Pause.SetActive(false);
        IntegrationManager.Instance.GameEvent(EventName.MissionQuite);
        LoadScene("MainMenu");
    }

    void OnResume()
    {
        Time.timeScale = 1;
        scrn_Pause.SetActive(false);
        obj_crossHair.SetActive(true);
    }
    void OnPause()
    {
        // A timeScale of 0 also halts WaitForSeconds coroutines and Invoke timers until OnResume
        // restores it.
        Time.timeScale = 0;
        obj_crossHair.SetActive(false);
        scrn_Pause.SetActive(true);
        IntegrationManager.Instance.GameEvent(EventName.MissionPause);
    }
    void LoadScene(string str)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(str);
    }
    void Start()
    {
        InitUIScreens();
        InitGame();
        CreateObjectiveScreen();
        InitAllWeapons();
        InitPlayerHelmet();
    }
    void InitAllWeapons()
    {
    }

    void InitPlayerHelmet()
    {
        foreach (var item in helmets)
        {
            item.SetActive(false);
        }
    }

    void Update()
    {
        // isGameOver latches, so GameOver runs once even though hit points stay at or below zero
        // on later frames.
        if (fpsComponent.hitPoints <= 0 && !isGameOver)
        {
            isGameOver = true;
            txt_GameOver.text = "Don't lose hope Agent! Try achieving to complete mission objective again!";
            GameOver();            
        }
    }
    void LateUpdate()
    {
        if (img_HealthBar && fpsComponent)
        {
            float health = fpsComponent.hitPoints;
            // This assumes a 100-point scale: 75 hit points gives a fill of 0.75.
            img_HealthBar.fillAmount = (health / 100);
        }
    }
    void InitCharacterModel()
    {

    }

    void InitUIScreens()
    {
        // The screen is hidden with alpha rather than deactivated. Turning off blocksRaycasts
        // stops the invisible panel from catching touches meant for the HUD.
        scrn_SaveGame.alpha = 0;
        scrn_SaveGame.blocksRaycasts = false;
    }
    void SetObjectiveStatus()
    {
        foreach (GameObjective item in objectives)
        {
            if (item.status)
            { }

        }
    }
    void InitObjectiveStatusLoadGame()
    {
        foreach (GameObjective item in objectives)
        {
        }
    }
    /// <summary>
    /// Refreshes each UI row's status text and colour from objectives. Rows are matched by
    /// position, so ref_Objectives must have been filled by CreateObjectiveScreen with the same
    /// count.
    /// </summary>
    void InitObjectiveStatus()
    {
        int index = 0;
        foreach (GameObjective item in objectives)
        {
            if (item.status.Equals(true))
            {
                ref_Objectives[index].transform.GetChild(2).GetComponent<Text>().text = GetStatus(true, ref_Objectives[index].transform.GetChild(2).GetComponent<Text>());
            }
            else
            {
                ref_Objectives[index].transform.GetChild(2).GetComponent<Text>().text = GetStatus(false, ref_Objectives[index].transform.GetChild(2).GetComponent<Text>());
            }
            index++;
        }
    }
    void CreateObjectiveScreen()
    {
        foreach (GameObjective item in objectives)
        {
            // Child 0 of each row holds the title, child 1 the description and child 2 the status.
            // Rows are added to ref_Objectives in the same order as objectives.
            GameObject obj = Instantiate(itemObjective);
            ref_Objectives.Add(obj);
            obj.transform.SetParent(pnl_Objectives, false);
            obj.transform.GetChild(0).GetComponent<Text>().text = "Objective : " + item.index.ToString();
            obj.transform.GetChild(1).GetComponent<Text>().text = item.description;
            obj.transform.GetChild(2).GetComponent<Text>().text = GetStatus(item.status, obj.transform.GetChild(2).GetComponent<Text>());
        }
    }
    /// <summary>
    /// Colours the given Text as a side effect, blue for completed and red otherwise, and returns
    /// the label that the caller then assigns to that same Text.
    /// </summary>
    string GetStatus(bool status, Text textComp)
    {
        string val = string.Empty;
        if (status)
        {
            textComp.color = Color.blue;
            val = "COMPLETED.";
        }
        else
        {
            textComp.color = Color.red;
            val = "INCOMPLETE.";
        }
        return val;
    }
    void OnObjective()
    {
        InitObjectiveStatus();
        EnableMap(false);
        scrn_Objectives.SetActive(true);
    }
    void OnBackObjective()
    {
        scrn_Objectives.SetActive(false);
    }
    void InitGame()
    {
        // The intro runs as a coroutine, so this method returns at once, and the heli mission
        // starts a second later.
        SetObject(obj_Interior, false);
        SetObject(obj_InnerLap, false);
        StartCoroutine(StartGameFromHeliMission());
        SetObject(obj_InnerLap, false);
        SetObject(obj_Interior, false);
        obj_crossHair.SetActive(true);

        // EnableObj and DelayMap are each scheduled at both 1 and 3 seconds, so the listener,
        // vulnerability and map are switched on at both times.
        Invoke("EnableObj", 1);
        Invoke("DelayMap", 1);
		InitObjectiveStatusLoadGame();

        obj_Interior.SetActive(true);

        obj_crossHair.SetActive(true);
        Invoke("EnableObj", 3);
        Invoke("DelayMap", 3);
    }

    void DelayObjective()
    {
        CompleteObjective(0);
    }
    void DelayMap()
    {
        EnableMap(true);
    }

    void EnableObj()
    {
        listener.enabled = true;
        fpsComponent.invulnerable = false;
    }

    void InitRefrences()
    {
        // Each save-screen control is the first Slider, Text or Button found under the panel's
        // first child, so the panel layout decides which one is picked.
        sldr_SaveGame = scrn_SaveGame.transform.GetChild(0).GetComponentInChildren<Slider>();
        txt_DescriptionSaveGameScreen = scrn_SaveGame.transform.GetChild(0).GetComponentInChildren<Text>();
        btn_OKSaveGameScreen = scrn_SaveGame.transform.GetChild(0).GetComponentInChildren<Button>();

        foreach (GameObject item in mainFPS)
        {
            // Takes the first entry carrying an FPSPlayer. If none does, player stays null and the
            // line after the loop throws NullReferenceException.
            if (item.GetComponent<FPSPlayer>())
            {
                player = item;
                break;
            }
        }
        fpsComponent = player.GetComponent<FPSPlayer>();
        playerControls = mainFPS[8];
    }
    /// <summary>
    /// After one second the first-person rig is switched off, damage and audio are enabled, and the
    /// helicopter mission object is shown. PlayerLand later reverses the rig change.
    /// </summary>
    IEnumerator StartGameFromHeliMission()
    {
        yield return new WaitForSeconds(1);
        SetFPSPlayer(false);
        EnableObj();
        obj_HeliMission.SetActive(true);
    }

    IEnumerator StartGameFromLastSave()
    {
        yield return new WaitForSeconds(2);
        obj_crossHair.SetActive(true);
    }
    void SetFPSPlayer(bool val)
    {
        foreach (GameObject item in mainFPS)
        {
            item.SetActive(val);
        }
    }

    public void ShowDynamicMessage(string str, AudioClip audio)
    {
    }

    public void SetCurrentWeapon(WeaponBehavior weapon)
    {
        curr_Weapon = weapon;
    }

    public void ZoomToggle()
    {
        // Zooming in is delayed by 0.05 seconds. Zooming out cancels that pending call first, so a
        // quick double toggle never leaves the scope showing with the weapon restored.
        if (!isZoomed)
        {
            isZoomed = !isZoomed;
            Invoke("DisableMesh", .05f);
        }
        else
        {
            isZoomed = !isZoomed;
            CancelInvoke("DisableMesh");
            EnableMesh();
        }
    }

    void DisableMesh()
    {
        // Needs curr_Weapon to have been set through SetCurrentWeapon. The weapon mesh, controls
        // and map are hidden while the scope overlay is shown.
        curr_Weapon.weaponMesh.gameObject.SetActive(false);
        InitSliderValue();
        scrn_scope.SetActive(true);
        playerControls.SetActive(false);
        EnableMap(false);
    }

    public void EnableMesh()
    {
        scrn_scope.SetActive(false);
        curr_Weapon.weaponMesh.gameObject.SetActive(true);
        playerControls.SetActive(true);
        EnableMap(true);
    }
    public GameObject scrn_scope;

    void OnValueChangeZoomSlider()
    {
        int val = (int)sldr_Zoom.value;
    }
    void InitSliderValue()
    {
        sldr_Zoom.value = 0;
    }
    void OnFocus()
    {
        StartCoroutine(WaitBeforeSetTimeScale(2f));
        sldr_Zoom.value = sldr_Zoom.maxValue;
    }

    void OnSaveGame()
    {
        StartCoroutine(SaveGame());
    }

    void OnOKSaveGame()
    {
        scrn_SaveGame.alpha = 0;
        EnableMap(true);
        scrn_SaveGame.blocksRaycasts = false;
        ResetSaveGameScreen();
    }
    void ResetSaveGameScreen()
    {
        txt_DescriptionSaveGameScreen.text = " ";
        sldr_SaveGame.value = 0;
        btn_OKSaveGameScreen.interactable = false;
    }
    IEnumerator SaveGame()
    {
        EnableMap(false);
        scrn_SaveGame.alpha = 1;
        scrn_SaveGame.blocksRaycasts = true;
        txt_DescriptionSaveGameScreen.text = "Saving game progress ... ";
        // The OK button stays disabled until the coroutine finishes, so the screen cannot be
        // closed part way through a save.
        btn_OKSaveGameScreen.interactable = false;

        // The bar is only visual. It rises 0.1 every 0.05 seconds, so a maxValue of 1 takes ten
        // steps, about half a second, before the real save to slot 1, the slot LoadGame reads.
        while (sldr_SaveGame.value < sldr_SaveGame.maxValue)
        {
            sldr_SaveGame.value += 0.1f;
            yield return new WaitForSeconds(0.05f);
        }
        SetObjectiveStatus();
        SaveSystem.SaveToSlot(1);
        yield return new WaitForSeconds(.75f);
        txt_DescriptionSaveGameScreen.text = "Your game progress is saved successfully.";
        btn_OKSaveGameScreen.interactable = true;
    }

    IEnumerator WaitBeforeSetTimeScale(float sec)
    {
        // Bullet time is started on the first FPSPlayer found. One second of scaled time later,
        // timeScale is set back to 1.
        FindObjectOfType<FPSPlayer>().StartCoroutine(FindObjectOfType<FPSPlayer>().ActivateBulletTime(0.9f));
        yield return new WaitForSeconds(1);
        Time.timeScale = 1;
    }

    public void SwitchUI(bool fval, bool sval)
    {
        playerControls.SetActive(fval);
        thirdPersonUI.SetActive(sval);
    }
    public void LoadGame()
    {
        if (SaveSystem.HasSavedGameInSlot(1))
        {
            SaveSystem.LoadFromSlot(1);
        }
    }
    public void AddPlayerObject(GameObject obj)
    {
        mainFPS.Add(obj);
    }

    public void InitializeSpawnerController(int index)
    {
        spawners[index].InitEnemies();
    }

    public void CompleteObjective(int index)
    {
        // Index 0 and index 1 both address objectives[0]. Any higher index n maps to entry n-1, so
        // CompleteObjective(2) marks objectives[1] and, if spawnEnemy is set, starts spawners[1].
        if (index.Equals(0))
        {
            objectives[index].status = true;
            if (objectives[index].spawnEnemy)
            {
                spawners[index].InitEnemies();
            }
            if (objectives[index].isShowAD)
            {
                IntegrationManager.Instance.GameEvent(EventName.BeforeObjective);
            }
        }
        else
        {
            objectives[index - 1].status = true;
            if (objectives[index - 1].spawnEnemy)
            {
                spawners[index - 1].InitEnemies();
            }
            if (objectives[index - 1].isShowAD)
            {
                IntegrationManager.Instance.GameEvent(EventName.BeforeObjective);
            }
        }
    }
    public void RegisterThisMachine(ObjectiveMachine machine)
    {
        currentMachine = machine;
        // The unlock bar's range comes from the machine's count, and UpdateUnlockSecurityBar fills
        // it toward that value.
        sldr_ObjectiveBar.maxValue = currentMachine.count;
        btn_UnlockSecurity.image.sprite = machine.spr_Objective;
		btn_UnlockSecurity.gameObject.SetActive(true);
    }

    public void UnRegisterThisMachine(ObjectiveMachine machine)
    {
        // From here on, PlayUnlockingSound and UpdateUnlockSecurityBar need a new
        // RegisterThisMachine call, since both read currentMachine.
        currentMachine = null;
        btn_UnlockSecurity.gameObject.SetActive(false);
        sldr_ObjectiveBar.value = 0;

    }
    public void SetFade(float val, float timeToFade)
    {
    }

    public void PlayUnlockingSound(bool val)
    {
        currentMachine.GetComponent<AudioSource>().enabled = val;
    }
    public void SetSecurityBarStats(bool status, float value)
    {
        sldr_ObjectiveBar.gameObject.SetActive(status);
        sldr_ObjectiveBar.value = value;
    }
    bool isLockedByObjective;
    public void ClearLockByObjective()
    {
        isLockedByObjective = false;
    }
    public void UpdateUnlockSecurityBar(UnlockSecurityButton btn)
    {

        // When the machine needs an earlier objective, isLockedByObjective latches true if that
        // objective is incomplete. Every later call then returns early until ClearLockByObjective
        // clears it.
        if (currentMachine.isObjectivesToComplete && !isLockedByObjective)
        {
			
            // completedObjectIndex is one-based like GetStatusOfObjective, so a value of 2 checks
            // objectives[1].
            if (objectives[currentMachine.completedObjectIndex - 1].status.Equals(true))
            {
                isLockedByObjective = false;
            }
            else
            {
                isLockedByObjective = true;
                Debug.Log("Abc");
                return;
            }
        }
        Debug.Log("beforeAvein");
        if (isLockedByObjective)
        {
            return;
        }
		Debug.Log("afterAvein");
        // The first accepted call switches to the third-person view at the machine. The public
        // flag is cleared when unlocking finishes or when it is reset from outside.
        if (!isSecurityMachineInit)
        {
            EnableSecondaryCamAndPlayer();
            isSecurityMachineInit = true;
        }
        if (!sldr_ObjectiveBar.gameObject.activeInHierarchy)
        {
            sldr_ObjectiveBar.gameObject.SetActive(true);
        }
        sldr_ObjectiveBar.value += increasingOffset;
        // Completion fires 0.2 below maxValue. With a count of 5 the bar stops at 4.8, which takes
        // 96 calls of 0.05 from zero. SetIsPressed(false) then stops the button from calling
        // again.
        if (sldr_ObjectiveBar.value >= sldr_ObjectiveBar.maxValue - 0.2f)
        {
            btn.SetIsPressed(false);
            isSecurityMachineInit = false;
            UnLockTheSecurity();
            btn_UnlockSecurity.gameObject.SetActive(false);
            SetSecurityBarStats(false, 0);
        }
    }
    void UnLockTheSecurity()
    {
        thirdPersonModel.GetComponent<Animator>().SetFloat("State", 0);
        currentMachine.UnlockedSecurity();
    }

    void EnableSecondaryCamAndPlayer()
    {
        SetFPSPlayer(false);
        // The third-person model and camera are placed at anchors supplied by the registered
        // machine, and the animator State is set to that machine's animOffset.
        Transform camPos = currentMachine.cameraPos;
        Transform thirdpersonpos = currentMachine.thirdPersonPos;
        thirdPersonModel.transform.SetPositionAndRotation(thirdpersonpos.position, thirdpersonpos.rotation);
        thirdPersonCam.transform.SetPositionAndRotation(camPos.position, camPos.rotation);
        thirdPersonModel.SetActive(true);
        thirdPersonModel.GetComponent<Animator>().SetFloat("State", currentMachine.animOffset);
        thirdPersonCam.SetActive(true);
    }
    public void EnableFirstPerson()
    {

        thirdPersonModel.SetActive(false);
        thirdPersonCam.SetActive(false);
        SetFPSPlayer(true);
    }


    void OnSwitch()
    {
    }
    IEnumerator WaitBeforeEnableAgainFPS()
    {
        yield return new WaitForSeconds(1);
    }

    public void PlayerLand(bool val)
    {
        if (val)
            StartCoroutine(SwitchController());
        else
            GameOver();
    }

    /// <summary>
    /// After one second the helicopter, cutscene and skydiver objects are hidden. After 1.5 more
    /// seconds the first-person controls, crosshair and map return, and CompleteObjective(1) marks
    /// objectives[0] complete.
    /// </summary>
    IEnumerator SwitchController()
    {
        yield return new WaitForSeconds(1f);
        obj_HeliMission.SetActive(false);
        obj_CutScene.SetActive(false);
        foreach (var item in skyDiverObjects)
        {
            item.SetActive(false);
        }
        yield return new WaitForSeconds(1.5f);
        SwitchUI(true, false);
        SetFPSPlayer(true);
		obj_crossHair.SetActive(true);
        CompleteObjective(1);
        EnableMap(true);
    }

    void EnableMap(bool val)
    {
        foreach (var item in mapObjects)
        {
            item.SetActive(val);
        }
    }


    void GameOver()
    {
        SwitchUI(true, false);
        // Disabling the AudioListener silences the scene behind the game-over screen, while
        // SwitchUI restores first-person controls and hides the third-person UI.
        listener.enabled = false;
        obj_crossHair.SetActive(false);
        obj_crossHair.SetActive(false);
        scrn_GameOver.SetActive(true);
        IntegrationManager.Instance.GameEvent(EventName.MissionFailed);
    }
    int counterKilledLookOutEnemies = 0;
    public void OnLookOutEnemyKilled()
    {
        // Equals means the objective fires only on exactly the third kill, so further kills do not
        // trigger it again.
        counterKilledLookOutEnemies++;
        if (counterKilledLookOutEnemies.Equals(totalLookOutEnemies))
        {
            CompleteObjective(2);
        }
    }

    public void PlayerUnderWater(bool val)
    {
        foreach (var item in waters)
        {
            item.SetActive(val);
        }
    }
    public void SetObject(GameObject obj, bool val)
    {
        obj.SetActive(val);
    }

}
