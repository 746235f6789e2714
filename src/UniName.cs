/*
 * A property attribute for fields and properties that carries a display name in cnName and a flag
 * for save and load buttons; the constructor does not set enable, so it stays true.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
public class UniName : PropertyAttribute
{
    public string cnName = "";
    public bool enable = true;
    public bool showSaveLoadBtn = false;
    public UniName(string name,bool showSaveLoadBtn = false)
    {
        this.cnName = name;
        this.showSaveLoadBtn = showSaveLoadBtn;
    }
}
