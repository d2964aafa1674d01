/*
 * Builds the game's tuning data in code when the first instance wakes: map size, snake movement,
 * elimination timing, item and block spawn tables for the endless and timed modes, the timed-mode
 * length and ad rewards. Awake stores the component in the static Instance and then calls each
 * private builder once. The builders write straight into the public config objects, which other
 * code reads through Instance. Each block table is a list of steps, and each step pairs a block
 * count with one weight per block value. A step is checked by validate() before it is appended.
 */
using UnityEngine;

public class AllCfgGen : MonoBehaviour
{
    /// <summary>
    /// None of the builders assign this field, so it keeps whatever value is serialized on the
    /// component, or the enum's default.
    /// </summary>
    public GameDeclare.ELanguage   m_defaultLan;
    /// <summary>
    /// The field initializers create every config object before Awake runs, so the builders only
    /// fill in fields and lists and never replace these objects.
    /// </summary>
    public GameConfig.MapCfg       m_mapCfg               = new GameConfig.MapCfg();
    public GameConfig.SnakeCfg     m_snakeCfg             = new GameConfig.SnakeCfg();
    public GameConfig.EliminateCfg m_eliminateCfg         = new GameConfig.EliminateCfg();
    /// <summary>
    /// The endless and timed tables share one type and hold the same eight rate sets; they differ
    /// in step pacing and in how many steps spawn a single block.
    /// </summary>
    public GameConfig.BlockGenCfg  m_endlessBlockGenCfg   = new GameConfig.BlockGenCfg();
    public GameConfig.BlockGenCfg  m_timeBlockGenCfg      = new GameConfig.BlockGenCfg();

    public GameDeclare.OtherItemGenRate  m_endlessItemGenCfg   = new GameDeclare.OtherItemGenRate();
    public GameDeclare.OtherItemGenRate  m_timeItemGenCfg      = new GameDeclare.OtherItemGenRate();

    public GameDeclare.GameCfg           m_gameCfg = new GameDeclare.GameCfg();
    public GameDeclare.ADConfig          m_adCfg = new GameDeclare.ADConfig();

    /// <summary>
    /// Set by the first Awake and never cleared by this class; Unity does not fix the Awake order
    /// between objects, so another script's Awake may still find it null.
    /// </summary>
    public static AllCfgGen Instance = null;

    private void mapCfg()
    {
        // Only these two map values are set here; any other MapCfg field keeps what its class
        // initializes.
        m_mapCfg.m_wc = 20;
        m_mapCfg.m_hc = 11;
       
    }

    private void otherItemGenCfg()
    {
        // The endless item weights add up to 0.15+0.35+0.2+0.1+0.2 = 1.0, so each can be read
        // directly as a share, with score items the most common at 35%.
        m_endlessItemGenCfg.m_genIntervalSec = 15;

        // Each item type is added once, and the builder runs only once per instance from Awake, so
        // no key is added twice.
        m_endlessItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_addTime, 0.15f);
        m_endlessItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_addScore, 0.35f);
        m_endlessItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_coin, 0.2f);
        m_endlessItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_sameNum, 0.1f);
        m_endlessItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_invincible, 0.2f);
    }

    /// <summary>
    /// Timed mode uses a 5-second interval against 15 for endless, and its weights lean toward time
    /// bonuses: 0.3+0.2+0.1+0.2+0.2 = 1.0, with e_addTime doubled from 0.15 to 0.3 and coins halved
    /// from 0.2 to 0.1.
    /// </summary>
    private void timeItemGenCfg()
    {
        m_timeItemGenCfg.m_genIntervalSec = 5;
        m_timeItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_addTime, 0.3f);
        m_timeItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_addScore, 0.2f);
        m_timeItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_coin, 0.1f);
        m_timeItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_sameNum, 0.2f);
        m_timeItemGenCfg.m_rateDict.Add(GameDeclare.EItemType.e_invincible, 0.2f);
    }

    /// <summary>
    /// Fills the endless table with eight steps whose weight moves from the low block values toward
    /// BT64, BT128 and BT256; the first two steps spawn one block and the other six spawn two.
    /// </summary>
    private void endlessBlockGenCfg()                  
    {
        //半分钟升级一次
        m_endlessBlockGenCfg.m_stepUpgradeForGenBlockIntervalSec = 30;
        // Blocks spawn every 4 seconds while the step changes every 30, so each step covers about
        // seven or eight spawns.
        m_endlessBlockGenCfg.m_genBlockIntervalSec = 4;

        {//block count = 1
            // Each step is built inside its own brace block so the name step can be reused; an
            // array slot is addressed by the block type's enum value minus one.
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 1;
            // Weights for this step sum to 0.4+0.3+0.2+0.05+0.05 = 1.0, with nothing placed on
            // BT64 and above.
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 -1] = 0.4F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.0F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.0F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.0F;

            // On a failed check the method logs and returns at once, so this step and every later
            // one are left out and the table ends with the steps already added.
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_endlessBlockGenCfg.m_stepGenRateList.Add(step);
        }
       
        {//block count = 1
            // Still one block, but the weight shifts up: BT2 falls from 0.4 to 0.2 and BT16 rises
            // from 0.05 to 0.2, giving 0.2+0.3+0.2+0.2+0.05+0.05 = 1.0.
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 1;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.0F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.0F;

            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_endlessBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            // First two-block step; BT32 peaks at 0.3, the four lowest values share 0.6 equally at
            // 0.15 each, and BT128 gets its first non-zero weight.
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.0F;

            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_endlessBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            // The peak moves to BT64 at 0.3: 0.1×3 + 0.15×2 + 0.3 + 0.05×2 = 1.0, and BT256
            // appears for the first time at 0.05.
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.05F;
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_endlessBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            // The peak moves to BT128 at 0.3 while all seven other values sit at 0.1: 0.1×7 + 0.3
            // = 1.0.
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.1F;

            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_endlessBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            // BT128 and BT256 share the top weight at 0.2 each and the six lower values keep 0.1
            // each, so 0.6 + 0.4 = 1.0.
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.1F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.1F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.2F;
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_endlessBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            // BT256 alone is highest at 0.2, BT64 and BT128 take 0.15 each and the five lowest 0.1
            // each: 0.5 + 0.3 + 0.2 = 1.0.
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.1F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.15F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.2F;
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_endlessBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            // Final step of the table: the five lowest values drop to 0.08 each, 0.4 in total, and
            // the top three take 0.2 each, 0.6 in total.
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.08F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.08F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.08F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.08F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.08F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.2F;
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_endlessBlockGenCfg.m_stepGenRateList.Add(step);
        }

        // Re-checks every stored step once the table is complete, logging once and breaking at the
        // first step that fails.
        foreach (GameDeclare.BlockGenStepRate step in m_endlessBlockGenCfg.m_stepGenRateList)
        {
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                break;
            }
        }
    }
        

      

    /// <summary>
    /// Builds the timed table from the same eight rate sets as the endless one, but only the first
    /// step spawns one block, and with 10-second steps the table moves through its steps three
    /// times as fast.
    /// </summary>
    private void timeBlockGenCfg()
    {
        m_timeBlockGenCfg.m_stepUpgradeForGenBlockIntervalSec = 10;
        // A 3-second spawn interval inside a 10-second step gives about three spawns per step.
        m_timeBlockGenCfg.m_genBlockIntervalSec = 3;

        {//block count = 1
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 1;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.4F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.0F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.0F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.0F;

            // As in the endless table, a failed check returns immediately and drops this step and
            // all later ones.
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_timeBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            // Same weights as the endless table's second step, but here the step already spawns
            // two blocks.
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.0F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.0F;

            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_timeBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.0F;

            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_timeBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.05F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.05F;
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_timeBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.3F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.1F;

            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_timeBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.1F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.1F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.2F;
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_timeBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.1F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.1F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.15F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.15F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.2F;
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_timeBlockGenCfg.m_stepGenRateList.Add(step);
        }

        {//block count = 2
            GameDeclare.BlockGenStepRate step = new GameDeclare.BlockGenStepRate();
            step.m_blockCount = 2;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT2 - 1] = 0.08F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT4 - 1] = 0.08F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT8 - 1] = 0.08F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT16 - 1] = 0.08F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT32 - 1] = 0.08F;

            step.m_rateArr[(int)GameDeclare.EBlockType.BT64 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT128 - 1] = 0.2F;
            step.m_rateArr[(int)GameDeclare.EBlockType.BT256 - 1] = 0.2F;
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                return;
            }
            this.m_timeBlockGenCfg.m_stepGenRateList.Add(step);
        }

        // Same closing pass as the endless table: one log and a break at the first stored step
        // that fails.
        foreach (GameDeclare.BlockGenStepRate step in m_timeBlockGenCfg.m_stepGenRateList)
        {
            if (step.validate() == false)
            {
                Debug.LogError("step.validate() -- failed");
                break;
            }
        }
    }
        

    private void snakeGenCfg()
    {
        m_snakeCfg.m_beforeHeadCount = 10;
      
        m_snakeCfg.m_bodyStartIndex = 1;
        m_snakeCfg.m_invincibleTime = 10;
        // A move interval of 0.25 seconds equals four moves per second.
        m_snakeCfg.m_moveIntervalSec = 0.25F;
        m_snakeCfg.m_tailMoveSecPercent = 0.5F;
    }

    private void eliminateGenCfg()
    {
        // Elimination settings are plain constants; m_eliminateCount of 3 is the only count among
        // them.
        m_eliminateCfg.m_ceWaitTime     = 5;
        m_eliminateCfg.m_eliminateCount = 3;
        m_eliminateCfg.m_eWaitTime      = 3;
        m_eliminateCfg.m_2048BombTime = 1;
    }

    private void timeModleGenCfg()
    {
        // Stored as a float, giving timed mode 60.0 seconds.
        m_gameCfg.m_timeOfTimeModle = 60.0F;
        m_gameCfg.m_playGameAD = 3;
    }

    private void adGenCfg()
    {
        m_adCfg.m_watchADCounts = 10;
        m_adCfg.m_watchGenCoin = 20;
    }

    /// <summary>
    /// The guard comes first so that only one instance fills the tables; no builder reads another's
    /// output, so the call order below does not change any value.
    /// </summary>
    void Awake()
    {
        // A duplicate instance logs and returns before any builder runs, so its lists stay empty
        // and Instance keeps pointing at the first component.
        if (AllCfgGen.Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        AllCfgGen.Instance = this;

        mapCfg();
        endlessBlockGenCfg();
        timeBlockGenCfg();

        otherItemGenCfg();
        timeItemGenCfg();

        snakeGenCfg();
        eliminateGenCfg();
        timeModleGenCfg();
        adGenCfg();
    }
}
