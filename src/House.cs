using System;

/// <summary>
/// One listed level and the Resources paths of its walls.
/// </summary>
[Serializable]
public class House
{
    public int level;
    public string[] walls;
}
