/// <summary>
/// One racer's result, as GameManager keeps it and GameEndValues shows it.
/// </summary>
[System.Serializable]
public class racerValues {
    public string player_Name;
    public float race_Time;
    public float top_Speed;
}
