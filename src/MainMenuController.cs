using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu's popups: a two-button question and a one-button notice.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    [SerializeField] private GameObject popUp;
    [SerializeField] private Text txt_PopUp;
    [SerializeField] private Button btn_Yes;
    [SerializeField] private Button btn_No;
    [SerializeField] private GameObject oneButtonPopUp;
    [SerializeField] private Text txt_OneButtonPopUp;
    [SerializeField] private Button btn_OneButton;
    [SerializeField] private Text txt_OneButton;
    private Action onYes;

    private void Awake()
    {
        btn_Yes.onClick.AddListener(OnYes);
        btn_No.onClick.AddListener(() => popUp.SetActive(false));
        btn_OneButton.onClick.AddListener(() => oneButtonPopUp.SetActive(false));
    }

    public void ShowPopUp(string message, Action onYes)
    {
        this.onYes = onYes;
        txt_PopUp.text = message;
        popUp.SetActive(true);
    }

    public void ShowOneButtonPopUp(string message, string buttonLabel)
    {
        txt_OneButtonPopUp.text = message;
        txt_OneButton.text = buttonLabel;
        oneButtonPopUp.SetActive(true);
    }

    private void OnYes()
    {
        popUp.SetActive(false);
        onYes();
    }
}
