using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 挖洞图片资源：可射线检测
/// </summary>
public class Hole : Mask
{
    /// <summary>
    /// 是否通过射线检测
    /// </summary>
    /// <param name="sp">屏幕坐标</param>
    /// <param name="eventCamera"></param>
    /// <returns></returns>
    public override bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        // When inactive it filters nothing. When active, hits inside the rect are rejected for
        // this object and its children, so touches pass through the hole.
        if(!isActiveAndEnabled)
        {
            return true;
        }
        return !RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
    }
}
