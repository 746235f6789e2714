/// <summary>
/// 引导步骤，数值对应 tutorial/Guide_N
/// </summary>
public enum GlobalGuideIndex
{
    点击开始游戏 = 1,
    点击我的家园,
    点击建造,
    建造建筑,
    建造完成
}
