/*
 * A screen-space widget that follows one Building. In each LateUpdate it projects the building's
 * world position plus worldOffset through CityManager's camera onto the parent canvas. SetProgress
 * fills the slider, and ProdectComplete plays a floating "+amount" text that rises and fades. Init
 * sets the building, and Clear drops the references so the follow step returns early.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class UIBuildingProgress : MonoBehaviour
{
    public Slider slider;

    public Vector3 worldOffset;
    public Camera mainCamera;
    public Building target;
    public Text addAniTxt;

    private RectTransform _rect;
    private Vector2 _uiOffset;
    private RectTransform _canvasRect;
    private Color orininalColor;
    private Color targetColor;
    void OnEnable()
    {
        Canvas uiCanvas = this.GetComponentInParent<Canvas>();

        _canvasRect = uiCanvas.GetComponent<RectTransform>();
        // Caches the text's starting colour and a fully transparent copy, so each popup starts
        // opaque and fades to alpha 0.
        orininalColor = addAniTxt.color;
        targetColor = new Color(addAniTxt.color.r, addAniTxt.color.g, addAniTxt.color.b, 0);
        addAniTxt.gameObject.SetActive(false);
    }

    public void Init(Building _target)
    {
        target = _target;
    }

    public void Clear()
    {
        slider = null;
        mainCamera = null;
        target = null;
        _rect = null;
        _canvasRect = null;
    }

    public void ProdectComplete(float price)
    {
        addAniTxt.text = "+" + price.ToString();
        // Resets the text to y 0, then moves it to y 50 over 1.5 s. The fade starts after 0.5 s
        // and lasts 1 s, and the text is hidden when the fade ends.
        addAniTxt.transform.localPosition = new Vector3(addAniTxt.transform.localPosition.x, 0, addAniTxt.transform.localPosition.z);
        addAniTxt.color = orininalColor;
        addAniTxt.gameObject.SetActive(true);
        addAniTxt.transform.DOLocalMoveY(50, 1.5f);
        var tween = addAniTxt.DOColor(targetColor, 1).SetDelay(0.5f);
        tween.onComplete = () =>
       {
           addAniTxt.gameObject.SetActive(false);
       };
        tween.Play();
    }

    /// <param name="value">0-1之间</param>
    public void SetProgress(float value)
    {
        slider.value = value;
    }

    protected void LateUpdate()
    {
        if (target == null)
        {
            return;
        }
        if (_rect == null)
        {
            _rect = this.GetComponent<RectTransform>();
        }
        // Half the canvas size is recomputed every frame, so a resized canvas still maps
        // correctly.
        _uiOffset = new Vector2(_canvasRect.sizeDelta.x * 0.5f, _canvasRect.sizeDelta.y * 0.5f);
        Vector2 _newPos = ConvertWorldToCanvasPoint(target.transform.position + worldOffset);
        _rect.anchoredPosition = _newPos;
    }

    Vector2 ConvertWorldToCanvasPoint(Vector3 worldPoint)
    {
        Vector2 viewportPoint = CityManager.Instance.mainCam.WorldToViewportPoint(worldPoint);
        // Viewport coordinates run from 0 to 1 starting at the bottom-left. Scaling by the canvas
        // size and subtracting half gives a position measured from the canvas centre. On a
        // 1080×1920 canvas, viewport (0.5, 0.5) maps to (0, 0) and (1, 1) maps to (540, 960).
        return new Vector2(viewportPoint.x * _canvasRect.sizeDelta.x, viewportPoint.y * _canvasRect.sizeDelta.y) - _uiOffset;
    }
}
