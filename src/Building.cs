/*
 * A placed building that produces currency on a timed cycle. Awake caches the collider and the
 * model's renderers; Init stores the data, links it back to this building, starts the cycle clock
 * and loads configs by building type. Only regular buildings get an upgrade config and a progress
 * widget and set initOver, so only they produce in Update; ornaments and buffs never do. Each
 * frame the cycle fraction goes to the progress widget, and once it is full, currency is paid out
 * and the clock restarts. Drag handlers disable the collider and fade the model.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class Building : MonoBehaviour
{

    [UniName("生产完成后播放的特效")]
    public ParticleSystem productOverPartcle;

    [UniName("升级成功播放的特效")]
    public ParticleSystem upgradeParticle;

    [UniName("模型容器，用于播放动画")]
    public Transform modelContainer;
    [UniName("建筑对应的数据")]
    public BuildingData data;

    public BuildingUpgradeConfig upgradeConfig;
    public BuildingBuildConfig buildingConfig;

    public bool isDrag;

    private Collider collider;
    private bool initOver;//是否初始化成功

    private Renderer[] renderers;

    void Awake()
    {
        collider = this.GetComponent<Collider>();
        if (modelContainer == null)
        {
            Debug.LogError(name + "的modelContainer为空！使用默认节点");
            // Falls back to the building's own transform so animation and fading still have a
            // target.
            modelContainer = transform;
        }
        // Renderers are cached once here, so ones added under the container later are not faded.
        renderers = modelContainer.GetComponentsInChildren<Renderer>();
    }

    public void Init(BuildingData _data)
    {
        data = _data;

        data.target = this;
        data.productTimeStep = Time.time;
        if (_data.buildingType == BuildingType.Ornament)
        {
            buildingConfig = CityManager.Instance.buildingConfig.GetOrnamentConfigById(data.buildingId);
        }
        else if (_data.buildingType == BuildingType.Buff)
        {
            buildingConfig = CityManager.Instance.buildingConfig.GetBuffConfigById(data.buildingId);
        }
        else
        {
            buildingConfig = CityManager.Instance.buildingConfig.GetBuildingConfigById(data.buildingId);
            // The config for data.level supplies cycleTime and the payout, so the level must be
            // set before Init.
            upgradeConfig = CityManager.Instance.buildingConfig.GetUpgradeConfigByIdAndLevel(data.buildingId, data.level);
            UIBuildingProgressManager.Instace.AddProgressWidget(this);
            initOver = true;
        }
    }
    /// <summary>
    /// Once data is null, Update returns early and production stops.
    /// </summary>
    public void Clear()
    {
        productOverPartcle = null;
        modelContainer = null;
        data = null;
        upgradeConfig = null;
        buildingConfig = null;
        collider = null;
    }

    public void Upgrade()
    {
        // Reloads the config for the current data.level, so the level must be raised before this
        // call.
        upgradeConfig = CityManager.Instance.buildingConfig.GetUpgradeConfigByIdAndLevel(data.buildingId, data.level);

        if (upgradeParticle != null)
        {
            upgradeParticle.Play();
        }
    }
    void Update()
    {
        if (!initOver)
        {
            return;
        }
        // Temporary (tmpData) buildings do not produce.
        if (data == null || data.tmpData)
        {
            return;
        }

        CaculateProduct();
    }

    void CaculateProduct()
    {
        // For example, cycleTime 10 with 4 s since the last payout gives 0.4.
        float persent = (Time.time - data.productTimeStep) / upgradeConfig.cycleTime;

        UIBuildingProgressManager.Instace.UpdateWidgetProgress(this, persent);

        if(persent >= 1)
        {
            ProductOver();
        }
    }

    void ProductOver()
    {
        
        
        productOverPartcle.Play();
        // The clock restarts at now, so time past a full cycle is not carried over.
        data.productTimeStep = Time.time;
        Var.addCurrency(upgradeConfig.cycleType, upgradeConfig.FinalCycle, Umeng.GA.BonusSource.建筑收益);

        UIBuildingProgressManager.Instace.ProductComplete(this, upgradeConfig.FinalCycle);
    }

    

    public void StartGenerateBuilding(bool cacheBuilding)
    {
        if (cacheBuilding)
        {
            return;
        }

        // Temporary buildings show at half alpha.
        SetGameobjectAlpha(data.tmpData ? 0.5f : 1f);

        if (SoundSingleton.Instance != null)
            SoundSingleton.Instance.playSound(data.tmpData ? "New_BuildingComplete" : "upgrade_area", false, 7f);
    }

    public void OnLongPress()
    {
        if(modelContainer != null)
            modelContainer.DOPunchPosition(Vector3.up * 0.4f,0.3f,10,1f,false);
    }

    private void SetGameobjectAlpha(float val)
    {
        if (renderers == null)
        {
            return;
        }
        Color c;
        foreach (var i in renderers)
        {
            // Reading material gives each renderer its own material instance, so fading one
            // building leaves others unchanged.
            c = i.material.color;
            c.a = val;
            i.material.color = c;
        }

    }


    public void OnDrag()
    {
        isDrag = true;
        // With the collider off, the dragged building no longer blocks raycasts or collisions.
        if (collider.enabled)
        {
            collider.enabled = false;
        }

        SetGameobjectAlpha(0.5f);
    }

    public void OnDragOver()
    {
        isDrag = false;
        if (!collider.enabled)
        {
            collider.enabled = true;
        }

        // Restores the alpha it had before the drag: half for temporary buildings, full otherwise.
        SetGameobjectAlpha(data.tmpData ? 0.5f : 1f);
    }
}
