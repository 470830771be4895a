/// <summary>
/// Holds the carrot count that GameManager saves to and reads from JSON.
/// </summary>
[System.Serializable]
public class PlayerCarrotData
{
    public int howMuchLifes;
}
