/*
 * Default tuning values for elimination timing and for block generation pacing and per-step rates.
 */
using UnityEngine;
using System.Collections.Generic;
using GameDeclare;

namespace GameConfig
{
    //消除配置
    public class EliminateCfg
    {
        /// <summary>
        /// creatEliminateObj rejects id lists shorter than this, so a group needs three or more
        /// ids.
        /// </summary>
        public int m_eliminateCount = 3; //满足消除的数值,三个相同点就消除
        public float m_eWaitTime = 3.0f; //消除等待时间
        public float m_ceWaitTime = 5.0f; //连消等待时间
        public float m_2048BombTime = 1.0f; //2048生成bomb的等待时间
    }

    /// <summary>
    /// blockGen配置
    /// </summary>
    public class BlockGenCfg
    {
        public List<BlockGenStepRate> m_stepGenRateList = new List<BlockGenStepRate>(); //每步升级生成block的概率
        public float m_stepUpgradeForGenBlockIntervalSec = 10.0f; //每步升级生成block的间隔时间
        public float m_genBlockIntervalSec = 4.0f; //block生成间隔
    }
}
