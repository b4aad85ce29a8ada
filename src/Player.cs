using System;

/// <summary>
/// One arcade level's saved progress; its public members are what XmlSerializer writes.
/// </summary>
[Serializable]
public class Player
{
    public int Level;
    public int Name;
    public int Stars;
    public long HightScore;
    public bool Locked;
}
