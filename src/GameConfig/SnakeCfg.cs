using UnityEngine;

/// <summary>
/// 蛇身体配置文件
/// </summary>
namespace GameConfig
{
    public class SnakeCfg
    {
        public float m_moveIntervalSec = 0.25f; //蛇移动间隔时间
        public int m_bodyStartIndex = 1; //初始化时蛇身子的开始index
        public int m_beforeHeadCount = 4; //蛇头前的节点个数
        /// <summary>
        /// With the default 0.25 s interval, a 0.5 share gives the tail 0.125 s per move.
        /// </summary>
        public float m_tailMoveSecPercent = 0.5f; //尾巴的移动时间占蛇整体的移动时间的百分比
        public float m_invincibleTime = 10.0f; //无敌时间
    }
}
