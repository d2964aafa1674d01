namespace GameDeclare
{
    /// <summary>
    /// 游戏列表项存储类型
    /// </summary>
    public enum EGridType
    {
        /// <summary>
        /// Negative values mark cells that hold no number. Positive values are the number on a
        /// block, as powers of two.
        /// </summary>
        e_BodyNone = -4,    //比Head位置靠前的身体
        e_BeforeHead = -3,  //加速时提前放的身体        
        e_UseToItem = -2,   //放置道具类型
        e_Head = -1,        //头部
        e_None = 0,         //空类型
        e_L1 = 1,           //1~256
        e_L2 = 2,
        e_L4 = 4,
        e_L8 = 8,
        e_L16 = 16,
        e_L32 = 32,
        e_L64 = 64,
        e_L128 = 128,
        e_L256 = 256,
        e_L512 = 512,
        e_L1024 = 1024,
        e_L2048 = 2048
    }

    /// <summary>
    /// 游戏状态
    /// </summary>
    public enum EGameState
    {
        e_gaming = 0,
        e_gameOver = 1,
        e_gamePause = 2,
        e_gameStart = 3,
        e_none = 4, //无状态
    }

    /// <summary>
    /// 滑动方向
    /// </summary>
    public enum ECtrlDir
    {
        /// <summary>
        /// Each direction is a single bit, so directions can be combined and tested with bitwise
        /// masks.
        /// </summary>
        e_none = 0,     //无
        e_up = 1,       //上
        e_down = 2,     //下
        e_left = 4,     //左
        e_right = 8,    //右
    }

    /// <summary>
    /// 方向，用来表示蛇身向头的方向
    /// </summary>
    public enum EGridRound
    {
        /// <summary>
        /// The values match ECtrlDir, so a swipe direction can be cast to this type and keep its
        /// meaning.
        /// </summary>
        e_up = 1,       //上
        e_down = 2,     //下
        e_left = 4,     //左
        e_right = 8,    //右
    }

    public enum ESnakeRound
    {
        e_before = 1,
        e_latter = 2,
    }

    /// <summary>
    /// 声音状态
    /// </summary>
    public enum ESoundState
    {
        e_open = 1,     //开启
        e_close = 2,    //关闭
    }

    /// <summary>
    /// 游戏音频剪辑
    /// </summary>
    public enum EAudioClip
    {
        /// <summary>
        /// Values are implicit and count up from 0, so inserting an entry shifts every later value.
        /// </summary>
        e_mainBg,       //主背景
        e_shopBuy,      //商店购买物品
        e_click,        //点击
        e_uiClose,      //UI关闭
        e_combo1,
        e_combo2,
        e_combo3,
        e_combo4,
        e_combo5,
        e_combo6,
        e_ig_begin,
        e_ig_dead,
		e_ig_eat,
        e_ig_replay,
        e_item_coin,
        e_item_invible,
        e_item_sameNum,
        e_item_score,
        e_item_time,        
        e_mainOpen,
        e_voice_cool,
        e_voice_goodlike,
        e_voice_good,
        e_voice_nice,
        e_voice_perfect,
        e_2048,
        e_ig_playGame,          //游戏界面背景音乐
        e_ig_change,
        e_snake_invible,        //使用免死道具，蛇变为透明
    }

    /// <summary>
    /// 商品状态
    /// </summary>
    public enum EGoodsState
    {
        e_none,         //无状态
        e_notowned,     //没有拥有的商品
        e_owned,        //已拥有，未使用
        e_used,         //正在使用
        e_chips,        //只有碎片状态
    }

    /// <summary>
    /// 游戏模式
    /// </summary>
    public enum EGameModle
    {
        /// <summary>
        /// Zero is the default for an unassigned mode.
        /// </summary>
        e_notSelect = 0,        //模式未选择
        e_endless = 1,          //无尽模式
        e_time = 2,             //时长模式
    }

    public enum EItemType
    {
        e_none = 0,             //无
        e_block = 1,            //数字类型
        e_addTime = 2,          //加时间
        e_addScore = 3,         //加分数
        e_coin = 4,             //金币
        e_sameNum = 5,          //增加地板与蛇身数字一致出现概率
        e_invincible = 6,       //无敌状态
    }

    /// <summary>
    /// 增加时间数值
    /// </summary>
    public enum EAddTimeType
    {
        e_none = 0,
        e_add_1s = 5,            //增加一秒
        e_add_3s = 10,
        e_add_5s = 15,
    }

    /// <summary>
    /// 增加分数
    /// </summary>
    public enum EAddScoreType
    {
        e_none = 0,
        /// <summary>
        /// Each value equals the points in its name.
        /// </summary>
        e_add_100p = 100,
        e_add_300p = 300,
        e_add_500p = 500,
    }

    /// <summary>
    /// 头部碎片类型
    /// </summary>
    public enum EHeadChipType
    {
        e_none = 0,             //无头部碎片
        e_pandaChip = 1,        //熊猫
        e_taxiChip = 2,         //小黄车
        e_sheepChip = 3,        //小猪
        e_allGet = 4,           //全部获得        
    }

    /// <summary>
    /// 签到奖励类型
    /// </summary>
    public enum ESignRewordType
    {
        e_none = 0,                 //无
        e_coinCount = 1,            //金币奖励
        e_coinMult = 2,             //金币双倍卡
        e_headChip = 3,             //获得猫咪以外的头部碎片
    }

    /// <summary>
    /// 主题颜色类型
    /// </summary>
    public enum EThemeGoods
    {
        e_zhenzhubai = 1,
        e_jizhihei = 2,
        e_shenkonglan = 3,
        e_heibaihezi = 4,
    }

    /// <summary>
    /// 头部类型
    /// </summary>
    public enum ESkinGoods
    {
        e_mao = 1,
        e_panda = 2,
        e_dog = 3,
        e_taxi = 4,
        e_police = 5,
        e_sheep = 6,
    }
    /// <summary>
    /// 方块生成概率的类型，AllCfgGen 用 (int)BTn - 1 作为概率下标
    /// </summary>
    public enum EBlockType
    {
        BT2 = 1,
        BT4 = 2,
        BT8 = 3,
        BT16 = 4,
        BT32 = 5,
        BT64 = 6,
        BT128 = 7,
        BT256 = 8,
    }

    /// <summary>
    /// 蛇身方块等级
    /// </summary>
    public enum EBlockGrade
    {
        /// <summary>
        /// Values match EGridType e_None through e_L128, so a cast between the two keeps the
        /// number.
        /// </summary>
        e_None = 0,
        e_L1 = 1,
        e_L2 = 2,
        e_L4 = 4,
        e_L8 = 8,
        e_L16 = 16,
        e_L32 = 32,
        e_L64 = 64,
        e_L128 = 128,
    }
    /// <summary>
    /// Values index MultiLanText.m_textCmpList. Adding a language needs one more Text in each
    /// component.
    /// </summary>
    public enum ELanguage {
        e_en = 0,
        e_ch,
    }
}
