/*
 * Main menu panel whose buttons each reset a shifted button group and then forward the press to
 * UICity. During the build-click guide step the group starts 250 units higher, and any button
 * press returns it to the position recorded in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MainPanel : BasePanel
{

    public Transform buttonContainer;
    Vector3 localPos;

    private void Start()
    {
        localPos = buttonContainer.localPosition;

        if(GuideManager.Instance.CheckGuide(GlobalGuideIndex.点击建造))
        {
            buttonContainer.localPosition += Vector3.up * 250;
        }
    }
    private void Awake()
    {
       
        // Keeps world clicks from hiding the main menu.
        hideOnTouch3DWorld = false;
    }
    void ResetBtnPos()
    {
        buttonContainer.localPosition = localPos;
    }
    public void OnBuildClick()
    {
        ResetBtnPos();
        GuideManager.Instance.HideGuide();
        UICity.instance.OnBuildClick();
    }

    public void OnUpgradeClick()
    {
        ResetBtnPos();
        UICity.instance.UpgradeBuilding();
    }

    public void OnPaintClick()
    {
        ResetBtnPos();
        UICity.instance.OnPaintClick();
    }

    public void OnMaterialClick()
    {
        ResetBtnPos();
        UICity.instance.OnMateriaBtnClick();
    }
}
