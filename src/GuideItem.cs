/*
 * One tutorial step spawned by GuideManager. Init shows its text in the shared dialog and, one
 * frame later, may subscribe to any tap so that the tap ends the step. Complete unsubscribes and
 * saves this step's index as completed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuideItem : MonoBehaviour
{
    [UniName("点击任何区域完成本次引导")]
    public bool touchAnyToComplete;
    [UniName("当前引导要显示的文字")]
    public string dialogText = "";
    public int index;
    public void Init()
    {
        if (!string.IsNullOrEmpty(dialogText))
        {
            GuideManager.Instance.dialogGroup.ShowDilalog(dialogText);
        }
        this.StopAllCoroutines();
        StartCoroutine("AddEventListnerDelayFrame");
    }

    IEnumerator AddEventListnerDelayFrame()
    {
        yield return 1;
        if (touchAnyToComplete)
        {
            EasyTouch.On_SimpleTap += EasyTouch_On_SimpleTap;
        }
    }

    void EasyTouch_On_SimpleTap(Gesture gesture)
    {
        GuideManager.Instance.HideGuide();
    }

    public void Complete()
    {
        if (touchAnyToComplete)
        {
            EasyTouch.On_SimpleTap -= EasyTouch_On_SimpleTap;
        }
        // index is assigned by GuideManager right after Init.
        Var.SetGuideCompleteID(index);
    }
}
