public enum EventNamee
{
    EnemyKilled,
    EnemySpawned,
    TaskCompleted
}
