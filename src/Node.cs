using UnityEngine;

[System.Serializable]
public class Node
{
    /// <summary>
    /// 行
    /// </summary>
    public int h;
    /// <summary>
    /// 列
    /// </summary>
    public int v;
    /// <summary>
    /// 该节点已被使用
    /// </summary>
    public bool used;
    /// <summary>
    /// 节点上的BOX
    /// </summary>
    public Tile tile;

    /// <summary>
    /// 当前关口未解锁
    /// </summary>
    public bool locked = true;

    /// <summary>
    /// 放置的目标建筑
    /// </summary>
    public Building targetBuilding;

    /// <summary>
    /// _tile must not be null. The tile gets a back-reference here, so tile and node always point
    /// at each other.
    /// </summary>
    public Node(int _h, int _v, Tile _tile, bool _used = false)
    {
        h = _h;
        v = _v;
        tile = _tile;
        used = _used;
        _tile.node = this;
    }

    public override string ToString()
    {
        return string.Format("({0}, {1})", h, v);
    }

    /// <summary>
    /// Local position, relative to the tile's parent, not world space.
    /// </summary>
    public Vector3 GetNodePosition()
    {
        return tile.transform.localPosition;
    }
}
