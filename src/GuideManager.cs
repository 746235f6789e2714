/*
 * Drives the tutorial. CheckGuide tests a per-step condition, taken from saved counters or the
 * city's building count, and if it holds, ShowGuide loads the matching GuideItem prefab and spawns
 * it under container. HideGuide then completes and destroys the current item and hides the shared
 * dialog. Only one current item is tracked at a time.
 */
using UnityEngine;

/// <summary>
/// 引导管理器
/// </summary>
public class GuideManager : MonoBehaviour
{
    static GuideManager instance;
    /// <summary>
    /// Falls back to a scene search when Awake has not yet set the instance; when none exists it
    /// logs an error and still returns null.
    /// </summary>
    public static GuideManager Instance
    {
        get
        {
            if(instance == null)
            {
                instance = FindObjectOfType<GuideManager>();
            }
            if(instance == null)
            {
                Debug.LogError("找不到GuideManager!!!");
            }
            return instance;
        }
    }
    /// <summary>
    /// 引导的父节点
    /// </summary>
    public Transform container;

    /// <summary>
    /// 引导的对话对象
    /// </summary>
    public GuideDialogGroup dialogGroup;

    private GuideItem guideItem;
    private GlobalGuideIndex currentGuideIndex;

	// Use this for initialization
	void Awake ()
    {
        instance = this;
	}

    /// <summary>
    /// 展示指定的引导
    /// </summary>
    /// <param name="guideIndex"></param>
    public void ShowGuide(GlobalGuideIndex guideIndex)
    {
        this.currentGuideIndex = guideIndex;
        int index = (int)guideIndex;
        // The prefab path is the guide prefix plus the enum's numeric value.
        GameObject prefab = Resources.Load<GameObject>(ConstGameData.GUIDE_ITEM_PATH + index);
        if(prefab == null)
        {
            Debug.LogError(ConstGameData.GUIDE_ITEM_PATH + index +", 加载失败！");
            return;
        }
        GameObject go = GameObject.Instantiate(prefab, container);
        guideItem = go.GetComponent<GuideItem>();
        guideItem.Init();
        // Complete later saves this index as the completed guide id.
        guideItem.index = index;
    }

    public void HideGuide()
    {
        GuideComplete();
    }

    /// <summary>
    /// 外部条件来检查并显示引导
    /// </summary>
    /// <param name="guideIndex"></param>
    public bool CheckGuide(GlobalGuideIndex guideIndex)
    {
        // Each case shows its guide only on an exact count, e.g. 点击建造 only when GetIntoCityCount
        // is exactly 1; the method returns true only when a guide was shown.
        switch(guideIndex)
        {
            case GlobalGuideIndex.点击我的家园:
                if(Var.GetIntoCityCount() == 0)
                {
                    this.ShowGuide(guideIndex);
                    return true;
                }
                break;
            case GlobalGuideIndex.点击开始游戏:
                if(Var.GetIntoPaintCount() == 0)
                {
                    this.ShowGuide(guideIndex);
                    return true;
                }
                break;
            case GlobalGuideIndex.点击建造:
                if(Var.GetIntoCityCount() == 1)
                {
                    this.ShowGuide(guideIndex);
                    return true;
                }
                break;
            case GlobalGuideIndex.建造建筑:
                if(CityManager.Instance.cityData.buildingDatas.Count == 0)
                {
                    this.ShowGuide(guideIndex);
                    return true;
                }
                break;
            case GlobalGuideIndex.建造完成:
                if(CityManager.Instance.cityData.buildingDatas.Count == 1)
                {
                    this.ShowGuide(guideIndex);
                    return true;
                }
                break;
            default:                
                break;
        }
        return false;
    }

    /// <summary>
    /// 是否完成了新手引导
    /// </summary>
    /// <returns></returns>
    public bool IsCompleteGuide()
    {
        // Only the last guide's id counts as finished; any other value returns false.
        return Var.GetGuideCompleteID() == (int)GlobalGuideIndex.建造完成;
    }

    /// <summary>
    /// Complete runs before Destroy so the tap handler is removed and progress is saved while the
    /// item still exists.
    /// </summary>
    void GuideComplete()
    {
        if(this.guideItem != null)
        {
            guideItem.Complete();
            GameObject.Destroy(this.guideItem.gameObject);
        }
        if(this.dialogGroup != null)
        {
            this.dialogGroup.Hide();
        }
    }
}
