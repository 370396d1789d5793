/*
 * Central scene manager for objectives and security machines. It owns the objective button that
 * trigger zones rebind, the list of GameObjectives with their saved status, and the objective
 * screen built at Start. When a machine registers, repeated UpdateUnlockSecurityBar calls fill a
 * slider; the first call hides the mainFPS objects and shows a third-person model and camera, and
 * the machine unlocks once the bar is nearly full. CompleteObjective marks a 1-based objective
 * done, saves it, may spawn enemies or fire an ad event, and ends the game after the last one.
 */
using System;
using System.Collections.Generic;
using ControlFreak2;
using CnControls;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


public class myGameManager : MonoBehaviour
{
    public static myGameManager Instance;

    [Header("Player Manager")]
    [Space(10)]
    [SerializeField]
    private FPSPlayer player;
    [SerializeField]
    private PlayerWeapons playerWeapon;
    [SerializeField]
    private Camera playerCamera;
    [SerializeField]
    private Button objectiveButton;
    public UIController uIController;
    ObjectiveMachine currentMachine;
    bool isLockedByObjective;

    [SerializeField]
    private GameObject thirdPersonModel;

    [SerializeField]
    private GameObject thirdPersonCam;

    [SerializeField]
    private Slider sldr_ObjectiveBar;
    [SerializeField]
    private Button btn_UnlockSecurity;

    [SerializeField]
    private GameObject scrn_Objectives;

    [SerializeField]
    private GameObject itemObjective;
    List<GameObject> ref_Objectives = new List<GameObject>();

    [SerializeField]
    private Transform pnl_Objectives;



    [SerializeField]
    private Button btn_Objective;

    private float increasingOffset = 0.05f;


    [SerializeField]
    private List<GameObjective> objectives = new List<GameObjective>();

    [SerializeField]
    List<GameObject> mainFPS = new List<GameObject>();

    [HideInInspector]
    public bool isSecurityMachineInit;

    [SerializeField]
    EnemySpawnersController[] spawners;
    private void Awake()
    {
        // A second manager removes its own component and leaves Instance pointing at the first.
        if (Instance)
        {
            Destroy(this);
        }
        else
        {
            Instance = this;
        }
        btn_Objective.onClick.AddListener(OnObjectiveScreen);
    }

    private void Start()
    {
        CreateObjectiveScreen();
        InitObjectivesStatus();
    }

    #region PLAYER ACTIONS

    /// <summary>
    /// Each enable call replaces the button's listener, so one click runs only the latest action.
    /// </summary>
    public void ObjectiveButtonAction(bool enable, Action toPerform)
    {
        if (!enable)
        {
            // Disabling only hides the button; the old listener stays until the next enable
            // replaces it.
            objectiveButton.gameObject.SetActive(false);
        }
        else
        {
            objectiveButton.onClick.RemoveAllListeners();
            objectiveButton.onClick.AddListener(() => toPerform());
            objectiveButton.gameObject.SetActive(true);
        }
    }

    private void SetFPSPlayer(bool val)
    {
        foreach (GameObject item in mainFPS)
        {
            item.SetActive(val);
        }
    }

    public void RegisterThisMachine(ObjectiveMachine machine)
    {
        currentMachine = machine;
        // The machine's count sets the slider's maximum, and so how long unlocking takes.
        sldr_ObjectiveBar.maxValue = currentMachine.count;
        btn_UnlockSecurity.image.sprite = machine.spr_Objective;
        btn_UnlockSecurity.gameObject.SetActive(true);
    }

    public void UnRegisterThisMachine(ObjectiveMachine machine)
    {
        // Clears the objective lock so the next machine is checked afresh, and empties the bar.
        currentMachine = null;
        isLockedByObjective = false;
        btn_UnlockSecurity.gameObject.SetActive(false);
        sldr_ObjectiveBar.value = 0;
    }

    void OnObjective()
    {

    }

    public void PlayUnlockingSound(bool val)
    {
        // Needs a registered machine; the sound is played or stopped by enabling or disabling its
        // AudioSource.
        if (currentMachine.GetComponent<AudioSource>())
        {
            currentMachine.GetComponent<AudioSource>().enabled = val;
        }
    }

    public void SetSecurityBarStats(bool status, float value)
    {
        sldr_ObjectiveBar.gameObject.SetActive(status);
        sldr_ObjectiveBar.value = value;
    }

    public void UpdateUnlockSecurityBar(UnlockSecurityButton btn)
    {
        // Machines gated by an objective stay locked until objective completedObjectIndex
        // (1-based) is done; isLockedByObjective keeps the machine locked until it is
        // unregistered.
        if (currentMachine.isObjectivesToComplete && !isLockedByObjective)
        {
            // For completedObjectIndex 2 this checks objectives[1], the second objective.
            if (objectives[currentMachine.completedObjectIndex - 1].status.Equals(true))
            {
                isLockedByObjective = false;
            }
            else
            {
                isLockedByObjective = true;
                return;
            }
        }

        if (isLockedByObjective)
        {
            return;
        }

        // The switch to the third-person view happens once per unlock, and the flag is reset when
        // the bar completes.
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

        // Each call adds 0.05, so with a count of 3 the unlock fires once the value reaches 2.8,
        // after about 56 calls.
        if (sldr_ObjectiveBar.value >= (sldr_ObjectiveBar.maxValue - 0.2f))
        {
            btn.SetIsPressed(false);
            isSecurityMachineInit = false;

            // do unlock Security Here....
            UnLockTheSecurity();

            btn_UnlockSecurity.gameObject.SetActive(false);
            SetSecurityBarStats(false, 0);
        }
    }

    void UnLockTheSecurity()
    {
        // Resets the third-person animator State to 0 before the machine handles its own unlock.
        thirdPersonModel.GetComponent<Animator>().SetFloat("State", 0);
        currentMachine.UnlockedSecurity();
    }

    void EnableSecondaryCamAndPlayer()
    {
        SetFPSPlayer(false);
        // The machine supplies both anchor transforms, and its animOffset picks the animator State
        // for the interaction.
        Transform camPosition = currentMachine.cameraPos;
        Transform playerPosition = currentMachine.thirdPersonPos;
        thirdPersonModel.transform.SetPositionAndRotation(playerPosition.position, playerPosition.rotation);
        thirdPersonCam.transform.SetPositionAndRotation(camPosition.position, camPosition.rotation);
        thirdPersonModel.SetActive(true);
        thirdPersonModel.GetComponent<Animator>().SetFloat("State", currentMachine.animOffset);
        thirdPersonCam.SetActive(true);
    }

    /// <summary>
    /// Reverses EnableSecondaryCamAndPlayer by hiding the third-person model and camera and
    /// restoring the first-person objects.
    /// </summary>
    public void EnableFirstPerson()
    {
        thirdPersonModel.SetActive(false);
        thirdPersonCam.SetActive(false);
        SetFPSPlayer(true);
    }

    #endregion

    #region OBJECTIVES

    public void CompleteObjective(int index)
    {
        if (index.Equals(0))
        {
            GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.objectivesKey + (index - 1), 1);
            if (objectives[index].spawnEnemy)
                spawners[index].InitEnemies();
            if (objectives[index].isShowAD)
                IntegrationManager.Instance.GameEvent(EventName.GAME_NOT_OVER, 0);
        }
        else
        {
            // index is 1-based here: CompleteObjective(2) marks objectives[1], writes key
            // objectivesKey plus 1 and uses spawners[1].
            objectives[index - 1].status = true;
            GameConfiguration.SetIntegerGameKeyValue(GameConfiguration.objectivesKey + (index - 1), 1);
            if (objectives[index - 1].spawnEnemy)
                spawners[index - 1].InitEnemies();

            if (objectives[index - 1].isShowAD)
                IntegrationManager.Instance.GameEvent(EventName.GAME_NOT_OVER, 0);

            // Completing the last objective, where index equals the count, ends the game as a win.
            if (index == objectives.Count)
            {
                StatusBar.instance.GameFailed = false;
                FindObjectOfType<UIController>().openGameOver();
            }
        }
    }

    public void InitializeSpawnerController(int index)
    {
        spawners[index].InitEnemies();
    }

    /// <summary>
    /// Builds one row per objective under pnl_Objectives: child 0 gets the number, child 1 the
    /// description, and child 2 is filled later with the status.
    /// </summary>
    private void CreateObjectiveScreen()
    {
        foreach (GameObjective objective in objectives)
        {
            GameObject temp = Instantiate(itemObjective);
            ref_Objectives.Add(temp);
            temp.transform.SetParent(pnl_Objectives, false);
            temp.transform.GetChild(0).GetComponent<Text>().text = "Objective : " + objective.index;
            temp.transform.GetChild(1).GetComponent<Text>().text = objective.description;
        }
    }

    private void InitObjectivesStatus()
    {
        int indexer = 0;
        foreach (GameObjective objective in objectives)
        {
            // Reads the key objectivesKey plus the 0-based position, which is the same key
            // CompleteObjective writes with index minus one, so each row matches saved progress.
            ref_Objectives[indexer].transform.GetChild(2).GetComponent<Text>().text = GetStatus(GameConfiguration.GetIntegerGameKeyValue(GameConfiguration.objectivesKey + indexer), ref_Objectives[indexer].transform.GetChild(2).GetComponent<Text>());
            indexer++;
        }
    }

    /// <summary>
    /// Only a stored 1 counts as completed and is shown in blue; any other value is shown in red as
    /// incomplete.
    /// </summary>
    private string GetStatus(int status, Text textComp)
    {
        string toReturn = string.Empty;
        if (status.Equals(1))
        {
            textComp.color = Color.blue;
            toReturn = "COMPLETED.";
        }
        else
        {
            textComp.color = Color.red;
            toReturn = "INCOMPLETE.";
        }

        return toReturn;
    }

    /// <summary>
    /// Takes a 1-based index, like CompleteObjective.
    /// </summary>
    public bool GetStatusOfObjective(int index)
    {
        return objectives[index - 1].status;
    }

    /// <summary>
    /// Refreshes every status row before showing the screen, so completions since Start appear.
    /// </summary>
    void OnObjectiveScreen()
    {
        InitObjectivesStatus();
        scrn_Objectives.SetActive(true);
    }
    #endregion
}
