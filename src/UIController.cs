using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level's screens: game over, the task popup and the objective panel.
/// </summary>
public class UIController : MonoBehaviour
{
    [SerializeField] private GameObject scrn_GameOver;
    [SerializeField] private Text txt_GameOverTitle;
    [SerializeField] private Text txt_EnemiesKilled;
    [SerializeField] private Text txt_HeadShots;
    [SerializeField] private Text txt_Health;
    [SerializeField] private GameObject pnl_TaskPopUp;
    [SerializeField] private Text txt_TaskPopUp;
    [SerializeField] private GameObject pnl_Objective;

    public void openGameOver()
    {
        int enemyKilled, headShoots, remainingHealth;
        bool gameFailStatus;
        StatusBar.instance.GetGameOverStats(out enemyKilled, out headShoots, out remainingHealth, out gameFailStatus);
        txt_GameOverTitle.text = gameFailStatus ? "MISSION FAILED" : "MISSION COMPLETE";
        txt_EnemiesKilled.text = enemyKilled.ToString();
        txt_HeadShots.text = headShoots.ToString();
        txt_Health.text = remainingHealth.ToString();
        scrn_GameOver.SetActive(true);
    }

    public void ShowPopUp(int tasksCompleted)
    {
        txt_TaskPopUp.text = "Tasks completed : " + tasksCompleted;
        pnl_TaskPopUp.SetActive(true);
    }

    public void openObjective()
    {
        pnl_Objective.SetActive(true);
    }

    public void closeObjective()
    {
        pnl_Objective.SetActive(false);
    }
}
