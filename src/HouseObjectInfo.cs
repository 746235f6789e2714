/*
 * A component giving an object's size in wall cells, 1 by 1 unless set.
 */
using UnityEngine;

/// <summary>
/// 墙上窗户或门占的格数
/// </summary>
public class HouseObjectInfo : MonoBehaviour
{
    public int size_x = 1;
    public int size_y = 1;
}
