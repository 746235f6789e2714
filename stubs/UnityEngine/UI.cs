// Stand-in for Unity's UI (UnityEngine.UI, Canvas, RectTransformUtility): data only, nothing is drawn; masks and stencil materials are counted as Unity does.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.Rendering;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
    }

    public static class RectTransformUtility
    {
        // Without a camera (the only use here) the screen point is carried straight along z onto the
        // rect's plane and tested in its local space against sizeDelta, centred on the pivot.
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector3 origin = screenPoint, normal = rect.rotation * Vector3.back;
            if (Mathf.Abs(normal.z) < 1e-6f)
            {
                return false;
            }
            Vector3 local = rect.InverseTransformPoint(origin + Vector3.forward * (Vector3.Dot(rect.position - origin, normal) / normal.z));
            Vector2 half = rect.sizeDelta * 0.5f;
            return Mathf.Abs(local.x) <= half.x && Mathf.Abs(local.y) <= half.y;
        }
    }
}

namespace UnityEngine.UI
{
    public interface IMaterialModifier
    {
        Material GetModifiedMaterial(Material baseMaterial);
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        static Material defaultUI;

        [SerializeField]
        protected Material m_Material;

        public static Material defaultGraphicMaterial => defaultUI ??= new Material { name = "Default UI Material" };

        public virtual Color color { get; set; } = Color.white;

        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
            set { m_Material = value; }
        }

        // The material after every material modifier on the object, as the canvas would draw it.
        public virtual Material materialForRendering
        {
            get
            {
                Material m = material;
                foreach (IMaterialModifier modifier in GetComponents<IMaterialModifier>())
                {
                    m = modifier.GetModifiedMaterial(m);
                }
                return m;
            }
        }
    }

    public abstract class MaskableGraphic : Graphic, IMaterialModifier
    {
        [System.NonSerialized]
        protected bool m_ShouldRecalculateStencil = true;
        [System.NonSerialized]
        protected Material m_MaskMaterial;
        [System.NonSerialized]
        protected int m_StencilValue;

        public bool maskable { get; set; } = true;

        /// <summary>
        /// Here enabling releases the held stencil variant and disabling does nothing; Unity's
        /// MaskableGraphic releases it in OnDisable, and on enable only marks the stencil for a
        /// recount and the material dirty.
        /// </summary>
        protected override void OnEnable() => RecalculateMasking();

        public virtual void RecalculateMasking()
        {
            StencilMaterial.Remove(m_MaskMaterial);
            m_MaskMaterial = null;
            m_ShouldRecalculateStencil = true;
        }

        // Inside masks, draws only where the enclosing masks have drawn.
        public virtual Material GetModifiedMaterial(Material baseMaterial)
        {
            Material result = baseMaterial;
            if (m_ShouldRecalculateStencil)
            {
                m_StencilValue = maskable ? MaskUtilities.GetStencilDepth(transform, MaskUtilities.FindRootSortOverrideCanvas(transform)) : 0;
                m_ShouldRecalculateStencil = false;
            }
            Mask mask = GetComponent<Mask>();
            if (m_StencilValue > 0 && (mask == null || !mask.IsActive()))
            {
                Material maskMat = StencilMaterial.Add(result, (1 << m_StencilValue) - 1, StencilOp.Keep, CompareFunction.Equal, ColorWriteMask.All, (1 << m_StencilValue) - 1, 0);
                StencilMaterial.Remove(m_MaskMaterial);
                m_MaskMaterial = maskMat;
                result = m_MaskMaterial;
            }
            return result;
        }
    }

    public class Image : MaskableGraphic
    {
        Sprite overridden;

        public Sprite sprite { get; set; }

        public Sprite overrideSprite
        {
            get { return overridden != null ? overridden : sprite; }
            set { overridden = value; }
        }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        float current;

        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;

        public virtual float value
        {
            get { return current; }
            set { current = Mathf.Clamp(value, minValue, maxValue); }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content { get; set; }
    }

    /// <summary>
    /// Unlike Unity's Mask, this one is no IMaterialModifier and has no showMaskGraphic, so a
    /// graphic on the mask's own object keeps its plain material; only the graphics below it count
    /// it in their stencil depth.
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform => transform as RectTransform;

        protected override void OnEnable() => MaskUtilities.NotifyStencilStateChanged(this);

        protected override void OnDisable() => MaskUtilities.NotifyStencilStateChanged(this);

        public virtual bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
        {
            return !isActiveAndEnabled || RectTransformUtility.RectangleContainsScreenPoint(rectTransform, sp, eventCamera);
        }
    }

    public static class MaskUtilities
    {
        // The graphics under a mask that turned on or off recount their stencil.
        public static void NotifyStencilStateChanged(Component mask)
        {
            // Unity skips components on the mask's own object here; this stub recounts a graphic
            // beside the mask too.
            foreach (MaskableGraphic g in mask.GetComponentsInChildren<MaskableGraphic>())
            {
                g.RecalculateMasking();
            }
        }

        // The topmost active Canvas above (or on) the object.
        public static Transform FindRootSortOverrideCanvas(Transform start)
        {
            // Unity stops at the first canvas going up that has overrideSorting set, and takes the
            // topmost only when none has; this Canvas has no such setting, so the topmost active
            // one is always taken.
            Canvas found = null;
            for (Transform t = start; t != null; t = t.parent)
            {
                Canvas c = t.GetComponent<Canvas>();
                if (c != null && c.isActiveAndEnabled)
                {
                    found = c;
                }
            }
            return found == null ? null : found.transform;
        }

        // The active masks on the parents, up to and including stopAfter.
        public static int GetStencilDepth(Transform transform, Transform stopAfter)
        {
            int depth = 0;
            if (transform == stopAfter)
            {
                return depth;
            }
            for (Transform t = transform.parent; t != null; t = t.parent)
            {
                Mask mask = t.GetComponent<Mask>();
                if (mask != null && mask.IsActive())
                {
                    depth++;
                }
                if (t == stopAfter)
                {
                    break;
                }
            }
            return depth;
        }
    }

    // Stencil variants of a material, shared while the same one is asked for and released when no
    // one holds it any more. The parameters are the material's _Stencil* and _ColorMask values.
    public static class StencilMaterial
    {
        class Entry
        {
            public (Material, int, StencilOp, CompareFunction, ColorWriteMask, int, int) key;
            public Material material;
            public int count;
        }

        static readonly List<Entry> entries = new List<Entry>();

        public static Material Add(Material baseMat, int stencilID, StencilOp operation, CompareFunction compareFunction, ColorWriteMask colorWriteMask, int readMask, int writeMask)
        {
            // Unity hands back baseMat itself when stencilID is 0 or less with ColorWriteMask.All,
            // or when its shader lacks the _Stencil property; this stub makes a variant for any
            // non-null base.
            if (baseMat == null)
            {
                return null;
            }
            var key = (baseMat, stencilID, operation, compareFunction, colorWriteMask, readMask, writeMask);
            Entry e = entries.Find(x => x.key.Equals(key));
            if (e == null)
            {
                Material m = new Material(baseMat);
                m.name = string.Format("Stencil Id:{0}, Op:{1}, Comp:{2}, WriteMask:{3}, ReadMask:{4}, ColorMask:{5} ({6})", stencilID, operation, compareFunction, writeMask, readMask, colorWriteMask, baseMat.name);
                m.SetInt("_Stencil", stencilID);
                m.SetInt("_StencilOp", (int)operation);
                m.SetInt("_StencilComp", (int)compareFunction);
                m.SetInt("_StencilReadMask", readMask);
                m.SetInt("_StencilWriteMask", writeMask);
                m.SetInt("_ColorMask", (int)colorWriteMask);
                entries.Add(e = new Entry { key = key, material = m });
            }
            e.count++;
            return e.material;
        }

        public static void Remove(Material customMat)
        {
            Entry e = entries.Find(x => (object)x.material == customMat);
            // Unity also destroys the variant when its count reaches zero; this stub only drops
            // the entry.
            if (e != null && --e.count == 0)
            {
                entries.Remove(e);
            }
        }
    }
}
