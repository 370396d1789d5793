/// <summary>
/// One mission objective as the game managers list it.
/// </summary>
[System.Serializable]
public class GameObjective
{
    public int index;
    public string description;
    public bool status;
    public bool spawnEnemy;
    public bool isShowAD;
}
