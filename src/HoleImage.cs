/*
 * Image drawn only where the stencil differs from its parent masks' bits, the reverse of a normal
 * masked Image, so it shows outside the masked area and leaves a hole.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

/// <summary>
/// 挖洞图片资源：不可射线检测
/// </summary>
public class HoleImage : Image
{
    /// <summary>
    /// 更新材质球
    /// </summary>
    /// <param name="baseMaterial"></param>
    /// <returns></returns>
    public override Material GetModifiedMaterial(Material baseMaterial)
    {
        var result = baseMaterial;

        //UI的层级替换后刷新
        if (m_ShouldRecalculateStencil)
        {
            var rootCanvas = MaskUtilities.FindRootSortOverrideCanvas(transform);
            // The depth is 0 when the image is not maskable, which skips the stencil material
            // below.
            m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, rootCanvas) : 0;
            m_ShouldRecalculateStencil = false;
        }

        //Mask的支持（Hole本身没任何特效）
        var maskComponent = GetComponent<Mask>();
        if (m_StencilValue > 0 && (maskComponent == null || !maskComponent.IsActive()))
        {
            // E.g. depth 2 gives a reference and read mask of 3; a write mask of 0 leaves the
            // stencil buffer unchanged.
            var maskMat = StencilMaterial.Add(result, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.NotEqual, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
            // The previous stencil material is released before being replaced, which keeps
            // StencilMaterial's reference counts balanced.
            StencilMaterial.Remove(m_MaskMaterial);
            m_MaskMaterial = maskMat;
            result = m_MaskMaterial;
        }

        return result;
    }
}
