/*
 * Turns pointer press and release on an unlock button into a held state. While held, every frame
 * calls UpdateUnlockSecurityBar, and release resets the bar and returns to first person.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UnlockSecurityButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    bool isPressed;

    void Start()
    {

    }
    void Update()
    {
        if (isPressed)
        {
            StartUnLocking();
        }
    }

    public void OnPointerDown(PointerEventData data)
    {
        isPressed = true;
        myGameManager.Instance.PlayUnlockingSound(true);
    }

    public void OnPointerUp(PointerEventData data)
    {
        isPressed = false;
        myGameManager.Instance.SetSecurityBarStats(false, 0);
        myGameManager.Instance.isSecurityMachineInit = false;
        myGameManager.Instance.PlayUnlockingSound(false);
        myGameManager.Instance.EnableFirstPerson();
    }

    void StartUnLocking()
    {
        myGameManager.Instance.UpdateUnlockSecurityBar(this);
    }

    /// <summary>
    /// This lets the unlock routine stop the per-frame calls when the bar completes, without a
    /// pointer-up event.
    /// </summary>
    public void SetIsPressed(bool val)
    {
        isPressed = val;
    }
}
