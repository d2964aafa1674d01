/*
 * Two public settings: a 60 timed-mode total and an ad every 5 games.
 */
using UnityEngine;

namespace GameDeclare {
    public class GameCfg
    {
        public float m_timeOfTimeModle = 60.0f; //分钟模式的总计时
        public int m_playGameAD = 5; //游戏多少次发展一次广告
    }
}
