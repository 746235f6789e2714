using UnityEngine;

public class TestMethods : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    /// <summary>
    /// Test hooks; the grants are tagged as 视频奖励 for analytics.
    /// </summary>
    public void AddCoin()
    {
        Var.addCurrency(ItemType.COIN, 100, Umeng.GA.BonusSource.视频奖励);
    }

    public void AddDiamond()
    {
        Var.addCurrency(ItemType.DIAMOND, 10, Umeng.GA.BonusSource.视频奖励);
    }
}
