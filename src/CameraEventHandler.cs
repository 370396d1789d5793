using UnityEngine;

/// <summary>
/// Sits on the camera's view trigger and reports player entry to its CameraController.
/// </summary>
public class CameraEventHandler : MonoBehaviour
{
    //This variable will play alert sound when playerController is triggered the event system
    private AudioSource alertFX;
    // MyController is main controller of this camera
    private CameraController myController;

    private void Awake()
    {
        // The alert sound stays disabled until the player first enters the trigger.
        alertFX = GetComponent<AudioSource>();
        alertFX.enabled = false;
    }

    // CameraController sends a refrence itself. This method is used to link a CameraEventHandler class
    public void Init(CameraController controller)
    {
        myController = controller;
    }

    // This method is called when player enters camera event system
    private void OnTriggerEnter(Collider col)
    {
        // If player is entered event system, SwitchHalo func with true value for changing Red Halo and if alertFX is not active, active the alertFX
        if (col.tag.Equals("Player"))
        {
            // myController stays null until CameraController.Start calls Init, so a player entry
            // before then has no controller to call.
            myController.SwitchHalo(true, false);
            // A second entry leaves an already enabled alert as it is.
            if (!alertFX.enabled)
            {
                alertFX.enabled = true;
            }
        }
    }
    
    // This method is called when player is remaining in the event system
    private void OnTriggerStay(Collider col)
    {
        if (col.tag.Equals("Player")) {}
    }

    // This method is called when player is exiting from event system
    private void OnTriggerExit(Collider col)
    {
        if (col.tag.Equals("Player")) {}
    }   
}
