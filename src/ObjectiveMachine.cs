/*
 * Runs a lockable machine or door. When the player enters its trigger, it registers with
 * myGameManager, and leaving unregisters it. Once UnlockedSecurity is called, Update finishes the
 * unlock: a door first slides its moving objects to their targets, while a plain machine completes
 * at once. Completion hides the listed objects, returns to first person, may complete an objective
 * or start a spawner, then unregisters and disables itself.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObjectiveMachine : MonoBehaviour
{
    public bool isObjectiveMachine;
    public bool isDoor;
    public int objectiveIndex;
    

    public int count;
    public float speed;
    public float animOffset;
    /// <summary>
    /// Door parts that slide toward their targets during the unlock; only the first entry decides
    /// when the slide is done, so a door needs at least one.
    /// </summary>
    public MovingObjects[] movingObjects;
    public GameObject[] objectsToUnActive;
    public Transform cameraPos;
    public Transform thirdPersonPos;
    public Sprite spr_Objective;

    [System.Serializable]
    public class MovingObjects
    {
        public GameObject movingObject;
        public Transform targetPosition;
        [HideInInspector]
        public Transform initialPostion;
    }

    private Transform initialPosition;
    private bool isUnLocked;
    /// <summary>
    /// Stops the machine registering with the game manager twice while the player stays inside the
    /// trigger.
    /// </summary>
    private bool isRegisteredToGM;
    /// <summary>
    /// Set only by UnlockedSecurity; a door moves in Update only when this and isUnLocked are both
    /// true.
    /// </summary>
    private bool isMoving;
    private BoxCollider myCollider;

    public bool isSpawnEnemy;
    public int spawnerIndex;


    public bool isObjectivesToComplete;
    public int completedObjectIndex;

    private void Awake()
    {
        myCollider = GetComponent<BoxCollider>();
        // Runs in Awake so the lock state and door references are ready before the first Update.
        InitMachine();
    }

    void Start() { }

    void Update()
    {
        if (isDoor)
        {
            if (IsSecurityUnlocked() && isMoving)
            {
                foreach (MovingObjects item in movingObjects)
                {
                    // Each moving part with an AudioSource has its sound switched on once it
                    // starts moving.
                    if (item.movingObject.GetComponent<AudioSource>())
                    {
                        if (!item.movingObject.GetComponent<AudioSource>().enabled)
                        {
                            item.movingObject.GetComponent<AudioSource>().enabled = true;
                        }
                    }
                    // initialPostion holds the object's own Transform, so this reads its current
                    // position and steps it speed * Time.deltaTime toward the target each frame;
                    // for example, speed 2 at 0.02 s per frame moves it 0.04 units.
                    item.movingObject.transform.localPosition = Vector3.MoveTowards(item.initialPostion.localPosition, item.targetPosition.localPosition, speed * Time.deltaTime);
                }

                // Once the first moving object is within 0.01 units of its target, the door counts
                // as open.
                if (Vector3.Distance(movingObjects[0].movingObject.transform.localPosition, movingObjects[0].targetPosition.localPosition) < 0.01f)
                {
                    SetSecurityMachineStatus(true);
                    foreach (MovingObjects item in movingObjects)
                    {
                        item.movingObject.SetActive(false);
                    }
                    AfterUnLockMachine();
                    myGameManager.Instance.EnableFirstPerson();
                    if (isObjectiveMachine)
                    {
                        myGameManager.Instance.CompleteObjective(objectiveIndex);
                        Debug.Log("call objective");
                    }
                    if (isSpawnEnemy)
                    {
                        myGameManager.Instance.InitializeSpawnerController(spawnerIndex);
                    }
                    myGameManager.Instance.UnRegisterThisMachine(this);
                    // Disabling the component stops Update, so the completion steps run once.
                    this.enabled = false;
                }
            }
        }
        else
        {
            // A machine that is not a door completes on the first Update after being unlocked,
            // with no movement.
            if (IsSecurityUnlocked())
            {
                SetSecurityMachineStatus(true);
                AfterUnLockMachine();
                myGameManager.Instance.EnableFirstPerson();
                if (isObjectiveMachine)
                {
                    myGameManager.Instance.CompleteObjective(objectiveIndex);
                    Debug.Log("call objective");
                }

                myGameManager.Instance.UnRegisterThisMachine(this);
                // Hides the whole machine object, not only this component.
                this.gameObject.SetActive(false);
                this.enabled = false;
            }
        }
    }

    private void InitMachine()
    {
        SetSecurityMachineStatus(false);
        isRegisteredToGM = false;
        isMoving = false;
        if (isDoor)
        {
            foreach (MovingObjects item in movingObjects)
            {
                // Stores the Transform reference itself, not a copy of its position.
                item.initialPostion = item.movingObject.transform;
            }
        }
    }

    private bool IsSecurityUnlocked() { return isUnLocked; }

    public void SetSecurityMachineStatus(bool status) { isUnLocked = status; }

    public void UnlockedSecurity()
    {
        // Turning off the collider stops further trigger registration, and isMoving lets a door
        // start sliding on the next Update.
        myCollider.enabled = false;
        isMoving = true;
        if (GetComponent<AudioSource>())
        {
            GetComponent<AudioSource>().enabled = false;
        }
        SetSecurityMachineStatus(true);
    }

    private void OnTriggerEnter(Collider col)
    {
        // Registers once per visit and never after the machine is unlocked.
        if (col.tag.Equals("Player") && !isRegisteredToGM && !isUnLocked)
        {
            isRegisteredToGM = true;
            myGameManager.Instance.RegisterThisMachine(this);
        }
    }

    private void OnTriggerExit(Collider col)
    {
        if (col.tag.Equals("Player"))
        {
            isRegisteredToGM = false;
            // Leaving unregisters the machine whatever its lock state.
            myGameManager.Instance.UnRegisterThisMachine(this);
        }
    }

    private void AfterUnLockMachine()
    {
        foreach (var item in objectsToUnActive)
        {
            item.SetActive(false);
        }
    }
}
