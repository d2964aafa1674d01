using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The board. Start builds one GameGrid a cell from AllCfgGen's map config by instantiating the
/// grid template under this object, cell (x, y) one unit apart with y growing upward.
/// </summary>
public class GameMap : MonoBehaviour
{
    public static GameMap Instance = null;
    public GameObject m_gridTemp;
    /// <summary>
    /// The number sprites that SnakeEffectBody draws, from L1 at 0 up to L2048 at 11.
    /// </summary>
    public List<Sprite> m_snakeSpriteList = new List<Sprite>();

    private List<GameGrid> m_gridList = new List<GameGrid>();
    private int m_wc = 0;
    private int m_hc = 0;

    /// <summary>
    /// 宽度格子数
    /// </summary>
    public int att_wc
    {
        get { return m_wc; }
    }

    /// <summary>
    /// 高度格子数
    /// </summary>
    public int att_hc
    {
        get { return m_hc; }
    }

    /// <summary>
    /// Returns null for a position off the board.
    /// </summary>
    public GameGrid getGridByIndexPos(int x, int y)
    {
        if (x < 0 || y < 0 || x >= m_wc || y >= m_hc)
        {
            return null;
        }
        return m_gridList[y * m_wc + x];
    }

    public List<GameGrid> getAllGrids()
    {
        return m_gridList;
    }

    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        Instance = this;
    }

    private void Start()
    {
        m_wc = AllCfgGen.Instance.m_mapCfg.m_wc;
        m_hc = AllCfgGen.Instance.m_mapCfg.m_hc;
        for (int y = 0; y < m_hc; ++y)
        {
            for (int x = 0; x < m_wc; ++x)
            {
                GameObject go = Instantiate(m_gridTemp);
                go.name = "Grid[" + x + "," + y + "]";
                go.transform.SetParent(transform);
                go.transform.localPosition = new Vector3(x, y, 0);
                GameGrid grid = go.GetComponent<GameGrid>();
                grid.initGrid(x, y);
                m_gridList.Add(grid);
            }
        }
    }
}
