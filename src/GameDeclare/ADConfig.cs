/*
 * Two public integer settings for ad viewing, defaulting to 10 and 20.
 */
using UnityEngine;

namespace GameDeclare {
    public class ADConfig
    {
        public int m_watchADCounts = 10; //看广告多少次金币翻倍
        public int m_watchGenCoin = 20; //看广告获得金币的倍数
    }
}
