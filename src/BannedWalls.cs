/*
 * Serializable container whose banned_walls array Unity's serializer fills by matching the field
 * name.
 */
using System;

[Serializable]
public class BannedWalls
{
    public string[] banned_walls;

    public BannedWalls()
    {
    }
}
