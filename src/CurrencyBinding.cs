/*
 * Keeps a UI icon and label showing the amount of one currency. Awake sets the icon once from the
 * chosen type. While enabled, it listens for currency change events and refreshes the label on
 * enable and whenever an event names the same currency.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 金币显示脚本
/// </summary>
public class CurrencyBinding : MonoBehaviour
{
    [UniName("图标对象")]
    public Image currencyIcon; //货币显示UI
    [UniName("文本对象")]
    public Text currencyLabel; //货币显示文本

    [UniName("货币类型")]
    public ItemType type = ItemType.COIN; //显示什么货币

    [UniName("金币图标")]
    public Sprite coinSprite;
    [UniName("钻石图标")]
    public Sprite diamondSprite;

    private void Awake()
    {
        // The icon is set only when all three references are assigned; any type other than COIN
        // gets the diamond sprite.
        if(this.currencyIcon != null && this.coinSprite != null && this.diamondSprite != null)
        {
            this.currencyIcon.sprite = this.type == ItemType.COIN ? this.coinSprite : this.diamondSprite;
        }
    }

    private void OnEnable()
    {
        EventDispatcher.AddEventListener(CurrencyChangeEvent.EVENT_NAME, OnCurrencyChangeHandle);
        // Refreshing on enable catches changes made while disabled, since no events arrive then.
        RefreshCurrencyLabel();
    }

    private void OnDisable()
    {
        EventDispatcher.RemoveEventListener(CurrencyChangeEvent.EVENT_NAME, OnCurrencyChangeHandle);
    }

    private void OnCurrencyChangeHandle(IEvent e)
    {
        CurrencyChangeEvent changeEvent = e as CurrencyChangeEvent;
        if(changeEvent.currencyType == this.type)
        {
            RefreshCurrencyLabel();
        }
    }

    /// <summary>
    /// 刷新货币Text
    /// </summary>
    private void RefreshCurrencyLabel()
    {
        if(this.currencyLabel != null)
        {
            this.currencyLabel.text = Var.getCurrency(this.type).ToString();
        }
    }
}
