[System.Serializable]
public class Messages
{
}
