using UnityEngine;

/// <summary>
/// Holds enemies that wait inactive in the scene until the spawner is started.
/// </summary>
public class EnemySpawnersController : MonoBehaviour
{
    [SerializeField] private GameObject[] enemies;

    public void InitEnemies()
    {
        foreach (GameObject enemy in enemies)
        {
            enemy.SetActive(true);
            if (StatusBar.instance)
            {
                StatusBar.instance.GameEvent(EventNamee.EnemySpawned);
            }
        }
    }
}
