using UnityEngine;
using UnityEngine.UI;

public class CameraController : MonoBehaviour
{
    [Header("Camera Movement")]
    [Space(10f)]
    //Camera Properties
    [SerializeField] private CameraType cameraType;

    [SerializeField] private Transform obj_Camera;
    [SerializeField] private Behaviour haloRed;
    [SerializeField] private Behaviour haloGreen;
    [SerializeField] private CameraEventHandler eventHandler;

    // when camera is destroyed, it actiavte this particle system
    [SerializeField] private GameObject particleEffect;

    // After Camera is destroyed, it is changed to destroyed camera object
    [SerializeField] private GameObject destroyedCamera;

    // 3 states of camera
    public enum CameraType { none, simple, moving };

    private bool isMoving;
    private bool isAlerted;

    //Animator
    private Animator anim;

    // destroy control
    private bool isDestroyed;
    
    // hitpoints is depends on how much light source(flashlight) exposed on it
    private int hitPoints;

    /// <summary>
    /// eventHandler must be linked here before its trigger fires, because the handler calls back
    /// into this controller.
    /// </summary>
    void Start()
    {
        anim = GetComponent<Animator>();
        eventHandler.Init(this);
        Init();
    }

    private void Init()
    {
        switch (cameraType)
        {
            case CameraType.none:
                break;

            case CameraType.simple:
            
                break;

            case CameraType.moving:
                
                break;
        }

        Debug.Log(obj_Camera.localEulerAngles);
    }

    void Update() { }
 
    private void AlertEnemies() { }

    private void PlayAlertHorn() { }

    // ==============================================================================
    /// <summary>
    /// SwitchHalo - This method is called from CameraEventHandler
    /// </summary>
    public void SwitchHalo(bool rVal, bool gVal)
    {
        // Red and green are separate objects toggled independently, and player entry passes (true,
        // false).
        haloRed.gameObject.SetActive(rVal);
        haloGreen.gameObject.SetActive(gVal);
    }

    /// <summary>
    /// DestroyCamera - This method is called from Light source
    /// </summary>
    public void DestroyCamera()
    {
        // The first call only raises hitPoints from 0 to 1, so destruction needs a second call.
        // Calls after destruction keep raising hitPoints.
        if(!isDestroyed && hitPoints >= 1)
        {
            isDestroyed = true;
            anim.enabled = false;
            particleEffect.SetActive(true);
            haloRed.gameObject.SetActive(false);
            haloGreen.gameObject.SetActive(false);
            obj_Camera.GetComponent<MeshRenderer>().enabled = false;

            // Removing the handler object stops later player triggers from switching halos or
            // enabling the alert.
            Destroy(eventHandler.gameObject);
            // The intact mesh is hidden above and replaced by this object.
            destroyedCamera.SetActive(true);

        }
        else 
        {
            hitPoints++;
        }
    }
}
