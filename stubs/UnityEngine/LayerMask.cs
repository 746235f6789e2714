// Stand-in for Unity's UnityEngine.LayerMask: layer names get numbers on first use (Default 0, UI 5, then 8, 9, ...).
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>
        /// Layer 2 is blank here, so "Ignore Raycast" gets a new number instead of 2 as in Unity.
        /// </summary>
        static readonly List<string> names = new List<string> { "Default", "", "", "", "", "UI", "", "" };

        public static int NameToLayer(string layerName)
        {
            int layer = names.IndexOf(layerName);
            if (layer < 0 && !string.IsNullOrEmpty(layerName) && names.Count < 32)
            {
                layer = names.Count;
                names.Add(layerName);
            }
            return layer;
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string name in layerNames)
            {
                int layer = NameToLayer(name);
                if (layer >= 0)
                {
                    mask |= 1 << layer;
                }
            }
            return mask;
        }
    }
}
