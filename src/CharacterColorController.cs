/*
 * Recolours a character by pointing every listed renderer at one cell of a 4 × 4 texture atlas
 * chosen by paint type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterColorController : MonoBehaviour
{

    public List<GameObject> materials;

    public void changeColor(Var.WALL_PAINT type)
    {
        // Each cell is a quarter of the texture on both axes.
        Vector2 scale = new Vector2(0.25f, 0.25f);

        Vector2 offset = new Vector2(0, 0);

        // Offsets are the cell's lower-left corner in UV space: RED at (0.25, 0.75) is the second
        // column of the top row, and types not listed keep (0, 0), the bottom-left cell.
        if(type == Var.WALL_PAINT.SKY_BLUE)
        {
            offset = new Vector2(0.5f, 0.75f);
        }

        if(type == Var.WALL_PAINT.BLUE)
        {
            offset = new Vector2(0f, 0.75f);
        }

        if (type == Var.WALL_PAINT.RED)
        {
            offset = new Vector2(0.25f, 0.75f);
        }

        if (type == Var.WALL_PAINT.GREEN)
        {
            offset = new Vector2(0f, 0.5f);
        }

        if (type == Var.WALL_PAINT.VIOLET)
        {
            offset = new Vector2(0.75f, 0.75f);
        }

        for (int i = 0; i < materials.Count; i++)
        {
            var curObject = materials[i];

            var mesh = curObject.GetComponent<MeshRenderer>();

            // Accessing material makes a per-renderer copy, so only this character changes.
            mesh.material.mainTextureOffset = offset;
            mesh.material.mainTextureScale = scale;
        }

    }
    
}
