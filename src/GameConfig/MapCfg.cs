/*
 * Default map size in grid cells: 26 wide, 14 high.
 */
using UnityEngine;

namespace GameConfig
{
    public class MapCfg
    {
        public int m_wc = 26; //宽度格子数
        public int m_hc = 14; //高度格子数
    }
}
