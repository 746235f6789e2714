using System;

/// <summary>
/// levels_from_launchcer: the houses listed by level.
/// </summary>
[Serializable]
public class Houses
{
    public House[] houses;
}
