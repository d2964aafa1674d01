/*
 * Spawns blocks and bonus items onto the game map through a first-in, first-out queue of
 * parameterless tasks, which Update drains one task per third frame so that placements are spread
 * over frames. FixedTimer callbacks and the public gen methods only enqueue tasks; the grade or
 * item type is drawn from a precomputed 100-slot pool when the task actually runs, not when it is
 * queued. Start builds those pools once from the endless or timed config chosen by GameGlobal at
 * that moment. Block tasks read m_currentStepForGenBlock, which a separate timer advances and
 * clamps, so the step in force when a task runs decides its grade odds. Placement scans every map
 * grid for a free square region and picks one at random.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameItemMng : MonoBehaviour {

    /// <summary>
    /// Block prefabs, one per grade. getBlockTempByGrade maps a grade to its prefab. randBlockSize
    /// picks one of these eight at random only to borrow its scale and grid width, independent of
    /// the grade being spawned.
    /// </summary>
    public GameObject m_tempBlock_1;
    public GameObject m_tempBlock_2;
    public GameObject m_tempBlock_4;
    public GameObject m_tempBlock_8;
    public GameObject m_tempBlock_16;
    public GameObject m_tempBlock_32;
    public GameObject m_tempBlock_64;
    public GameObject m_tempBlock_128;

    /// <summary>
    /// Prefabs for the non-block items; each genItem_ helper instantiates one, activates it and
    /// parents it under m_otherItemRoot.
    /// </summary>
    public GameObject m_addTime;
    public GameObject m_addScore;
    public GameObject m_coin;
    public GameObject m_sameNum;
    public GameObject m_invincible;

    /// <summary>
    /// Parents for spawned blocks and spawned items respectively.
    /// </summary>
    public Transform m_blockRoot;
    public Transform m_otherItemRoot;

    /// <summary>
    /// Signature of a queued generation task; Update invokes and removes entries from
    /// m_genItemTaskList in order.
    /// </summary>
    public delegate void DlgGenOneItemTask();

    /// <summary>
    /// Set in Awake by the first instance; a later instance logs an error and leaves this pointing
    /// at the first.
    /// </summary>
    static public GameItemMng Instance = null;
    
    FixedTimer m_fixedTimerForStepUpgrde = null;
    /// <summary>
    /// Index into the current config's m_stepGenRateList and the key into m_gradePoolDict.
    /// genBlocksWhenStartGame resets it to 0, and stepUpgradeForGenBlockLoop raises it but clamps
    /// it to the last step.
    /// </summary>
    int m_currentStepForGenBlock = 0;
    FixedTimer m_fixedTimerForBlockGen = null;
    FixedTimer m_fixedTimerForOtherItemGen = null;

    /// <summary>
    /// Counts Update calls so that only every third call runs a queued task.
    /// </summary>
    int m_accumGenCount = 0;

    /// <summary>
    /// Maps each step index to 100 grades. Because genBlockTask draws a uniform index 0..99, a
    /// grade's chance equals its slot count divided by 100. Slots no rate claimed stay e_None, and
    /// drawing one spawns no block.
    /// </summary>
    Dictionary<int, List<GameDeclare.EBlockGrade>> m_gradePoolDict = new Dictionary<int, List<GameDeclare.EBlockGrade>>();
    /// <summary>
    /// 100 item types sampled the same way; unclaimed slots stay e_none, which matches no case in
    /// genOneOtherItem and so spawns nothing.
    /// </summary>
    List<GameDeclare.EItemType> m_otherItemTypePoolList = new List<GameDeclare.EItemType>();

    /// <summary>
    /// Pending generation tasks; new tasks are appended, and Update always runs and removes index
    /// 0.
    /// </summary>
    List<DlgGenOneItemTask> m_genItemTaskList = new List<DlgGenOneItemTask>();

    GameDeclare.EBlockGrade m_testBlockGrade = GameDeclare.EBlockGrade.e_L1;

    /// <summary>
    /// Drops every pending task, such as blocks queued but not yet placed; timers keep running and
    /// can enqueue more.
    /// </summary>
    public void clearGenTask()
    {
        m_genItemTaskList.Clear();
    }

    /// <summary>
    /// Sets one grade on every active Block currently in the scene. e_None is rejected with an
    /// error so no block is ever set to an empty grade.
    /// </summary>
    public void allBlockSameNumber(GameDeclare.EBlockGrade grade)
    {
        if (grade == GameDeclare.EBlockGrade.e_None)
        {
            Debug.LogError("grade == EBlockGrade.e_None");
            return;
        }
        var blockArr = GameObject.FindObjectsOfType<Block>();
        foreach (var element in blockArr)
        {
            if (element == null)
            {
                continue;
            }
            if (!element.gameObject.activeSelf)
            {
                continue;
            }
            element.setBlockGrade(grade);
        }
    }

    /// <summary>
    /// Returns the prefab for a grade, or logs and returns null for e_None or any value outside the
    /// eight grades; genOneBlock treats null as a failed spawn.
    /// </summary>
    public GameObject getBlockTempByGrade(GameDeclare.EBlockGrade grade)
    {
        switch (grade)
        {
            case GameDeclare.EBlockGrade.e_L1:
                return m_tempBlock_1;

            case GameDeclare.EBlockGrade.e_L2:
                return m_tempBlock_2;

            case GameDeclare.EBlockGrade.e_L4:
                return m_tempBlock_4;

            case GameDeclare.EBlockGrade.e_L8:
                return m_tempBlock_8;

            case GameDeclare.EBlockGrade.e_L16:
                return m_tempBlock_16;

            case GameDeclare.EBlockGrade.e_L32:
                return m_tempBlock_32;

            case GameDeclare.EBlockGrade.e_L64:
                return m_tempBlock_64;

            case GameDeclare.EBlockGrade.e_L128:
                return m_tempBlock_128;

            default:
                Debug.LogError("grade value over out");
                return null;
        }
    }

    /// <summary>
    /// Enqueues as many block tasks as the current step's m_blockCount. The grade of each is drawn
    /// only when Update runs it, so if the step advances meanwhile, later tasks use the new step's
    /// pool. genBlockLoop checks the step index range before calling this.
    /// </summary>
    public void genBlocksOnMap()
    {
        GameConfig.BlockGenCfg blockGenCfg = null;
        if (GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless)
        {
            blockGenCfg = AllCfgGen.Instance.m_endlessBlockGenCfg;
        }
        else
        {
            blockGenCfg = AllCfgGen.Instance.m_timeBlockGenCfg;
        }

        GameDeclare.BlockGenStepRate rate = blockGenCfg.m_stepGenRateList[m_currentStepForGenBlock];
        int blockCount = rate.m_blockCount;
        for(int iter=0;iter<blockCount;++iter)
        {
            m_genItemTaskList.Add(new DlgGenOneItemTask(genBlockTask));
        }
    }

    /// <summary>
    /// Resets the step to 0 and enqueues three block tasks; the existing queue is not cleared, so
    /// pending tasks still run first.
    /// </summary>
    public void genBlocksWhenStartGame()
    {
        m_currentStepForGenBlock = 0;
        for (int iter = 0; iter < 3; ++iter)
        {
            m_genItemTaskList.Add(new DlgGenOneItemTask(genBlockTask));
        }
    }

    /// <summary>
    /// Enqueues a single item task; the timer from startGenOtherItem calls this once per interval.
    /// </summary>
    public void genOtherItemOnMap()
    {
        m_genItemTaskList.Add(new DlgGenOneItemTask(genOtherItemTask));
    }

    private void genBlockTask()
    {
        // Random.Range with int bounds excludes the upper bound, giving 0..99, which matches the
        // 100 pool slots. A KeyNotFound error follows if the current step has no pool, as when
        // distributeSamplePoolForGenBlock stopped early.
        GameDeclare.EBlockGrade grade = m_gradePoolDict[m_currentStepForGenBlock][Random.Range(0, 100)];
        Block block = null;
        genOneBlock(grade, ref block);
    }

    private void genOtherItemTask()
    {
        // Stays null when no free grid exists, the drawn type is e_none or e_block, or an add-time
        // item is skipped in endless mode.
        ItemBase item = null;
        genOneOtherItem(ref item);

        if (item != null)
        {
            // Only items that were actually spawned get an AutoDead component, set to a 20 second
            // lifetime.
            AutoDead autoDead = item.gameObject.AddComponent<AutoDead>();
            autoDead.setLifeTime(20.0f);
        }
    }

    private void genItem_AddScore(Vector3 pos, ref ItemBase otherItem)
    {
        GameObject instance = GameObject.Instantiate(m_addScore);
        instance.SetActive(true);
        AddScore item = instance.GetComponent<AddScore>();
        item.transform.SetParent(m_otherItemRoot);
        item.transform.position = pos;
        // otherItem is assigned before init, so the caller receives the item even if the component
        // lookup fails.
        otherItem = item;

        AddScore at = item;
        if (at == null)
        {
            Debug.LogError("at == null");
            return;
        }

        
        List < GameDeclare.EAddScoreType> typeList = new List<GameDeclare.EAddScoreType>();
        typeList.Add(GameDeclare.EAddScoreType.e_add_100p);
        typeList.Add(GameDeclare.EAddScoreType.e_add_300p);
        typeList.Add(GameDeclare.EAddScoreType.e_add_500p);
        // Random.Range(0, 3) yields 0, 1 or 2, so the 100, 300 and 500 score variants are equally
        // likely.
        int randIndex = Random.Range(0, 3);
        GameDeclare.EAddScoreType rp = typeList[randIndex];
        at.init(rp);
    }

    private void genItem_AddTime(Vector3 pos, ref ItemBase otherItem)
    {
        // Endless mode gets no time bonus; otherItem keeps the caller's null, so genOtherItemTask
        // adds no AutoDead.
        if (GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless)
        {
            return;
        }

        GameObject instance = GameObject.Instantiate(m_addTime);
        instance.SetActive(true);
        AddTime item = instance.GetComponent<AddTime>();
        item.transform.SetParent(m_otherItemRoot);
        item.transform.position = pos;
        otherItem = item;

        AddTime at = item;
        if (at == null)
        {
            Debug.LogError("at == null");
            return;
        }


        List<GameDeclare.EAddTimeType> typeList = new List<GameDeclare.EAddTimeType>();
        typeList.Add(GameDeclare.EAddTimeType.e_add_1s);
        typeList.Add(GameDeclare.EAddTimeType.e_add_3s);
        typeList.Add(GameDeclare.EAddTimeType.e_add_5s);
        // Uniform pick among the 1, 3 and 5 second variants, as in genItem_AddScore.
        int randIndex = Random.Range(0, 3);
        GameDeclare.EAddTimeType rp = typeList[randIndex];
        at.init(rp);
    }

    /// <summary>
    /// Coin, SameNum and Invincible items need no init; they are only placed and returned through
    /// otherItem.
    /// </summary>
    private void genItem_AddCoin(Vector3 pos, ref ItemBase otherItem)
    {
        GameObject instance = GameObject.Instantiate(m_coin);
        instance.SetActive(true);
        Coin item = instance.GetComponent<Coin>();
        item.transform.SetParent(m_otherItemRoot);
        item.transform.position = pos;
        otherItem = item;
    }

    private void genItem_SameNum(Vector3 pos, ref ItemBase otherItem)
    {
        GameObject instance = GameObject.Instantiate(m_sameNum);
        instance.SetActive(true);
        SameNum item = instance.GetComponent<SameNum>();
        item.transform.SetParent(m_otherItemRoot);
        item.transform.position = pos;
        otherItem = item;
    }

    private void genItem_Invincible(Vector3 pos, ref ItemBase otherItem)
    {
        GameObject instance = GameObject.Instantiate(m_invincible);
        instance.SetActive(true);
        Invincible item = instance.GetComponent<Invincible>();
        item.transform.SetParent(m_otherItemRoot);
        item.transform.position = pos;
        otherItem = item;
    }

    /// <summary>
    /// Builds one grade pool per step. Each step starts with 100 e_None slots. The n-th rate in
    /// m_rateArr then claims (int)(rate*100) slots, drawn without replacement, for the n-th grade,
    /// from e_L1 up to e_L128. Example: rates {0.5, 0.3, 0.2} give 50 e_L1, 30 e_L2 and 20 e_L4
    /// slots at random positions.
    /// </summary>
    private void distributeSamplePoolForGenBlock()
    {
        GameConfig.BlockGenCfg blockGenCfg = null;
        if (GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless)
        {
            blockGenCfg = AllCfgGen.Instance.m_endlessBlockGenCfg;
        }
        else
        {
            blockGenCfg = AllCfgGen.Instance.m_timeBlockGenCfg;
        }

        for (int stepIndex = 0; stepIndex < blockGenCfg.m_stepGenRateList.Count; ++stepIndex)
        {
            GameDeclare.BlockGenStepRate rate = blockGenCfg.m_stepGenRateList[stepIndex];
            // A failed validation or a non-positive block count returns at once; steps already
            // built keep their pools, and this step and all later ones get none.
            bool validateRet = rate.validate();
            if (!validateRet)
            {
                Debug.LogError("rate.validate() -- failed");
                return;
            }

            if (rate.m_blockCount <= 0)
            {
                Debug.LogError("rate.m_blockCount <= 0");
                return;
            }

            List<GameDeclare.EBlockGrade> samplePoolList = new List<GameDeclare.EBlockGrade>();
            for(int iter = 0; iter < 100; ++iter)
            {
                samplePoolList.Add(GameDeclare.EBlockGrade.e_None);
            }

            // Unused slot indices; removing each drawn index guarantees no slot is assigned twice
            // across grades.
            List<int> randSourceList = new List<int>();
            for(int iter=0;iter<100;++iter)
            {
                randSourceList.Add(iter);
            }

            int gradeIndex = 0;
            foreach (var element in rate.m_rateArr)
            {
                // The cast truncates toward zero, so a rate of 0.255 claims 25 slots, and any
                // shortfall below 100 stays e_None.
                int needCountInSamplePool = (int)(element * 100);
                switch (gradeIndex)
                {
                    case 0 :
                        for (int i = 0; i < needCountInSamplePool; ++i)
                        {
                            int randIndex = Random.Range(0, randSourceList.Count);
                            int v = randSourceList[randIndex];
                            randSourceList.RemoveAt(randIndex);
                            samplePoolList[v] = GameDeclare.EBlockGrade.e_L1;
                        }
                        break;

                    case 1:
                        for (int i = 0; i < needCountInSamplePool; ++i)
                        {
                            int randIndex = Random.Range(0, randSourceList.Count);
                            int v = randSourceList[randIndex];
                            randSourceList.RemoveAt(randIndex);
                            samplePoolList[v] = GameDeclare.EBlockGrade.e_L2;
                        }
                        break;

                    case 2:
                        for (int i = 0; i < needCountInSamplePool; ++i)
                        {
                            int randIndex = Random.Range(0, randSourceList.Count);
                            int v = randSourceList[randIndex];
                            randSourceList.RemoveAt(randIndex);
                            samplePoolList[v] = GameDeclare.EBlockGrade.e_L4;
                        }
                        break;

                    case 3:
                        for (int i = 0; i < needCountInSamplePool; ++i)
                        {
                            int randIndex = Random.Range(0, randSourceList.Count);
                            int v = randSourceList[randIndex];
                            randSourceList.RemoveAt(randIndex);
                            samplePoolList[v] = GameDeclare.EBlockGrade.e_L8;
                        }
                        break;

                    case 4:
                        for (int i = 0; i < needCountInSamplePool; ++i)
                        {
                            int randIndex = Random.Range(0, randSourceList.Count);
                            int v = randSourceList[randIndex];
                            randSourceList.RemoveAt(randIndex);
                            samplePoolList[v] = GameDeclare.EBlockGrade.e_L16;
                        }
                        break;

                    case 5:
                        for (int i = 0; i < needCountInSamplePool; ++i)
                        {
                            int randIndex = Random.Range(0, randSourceList.Count);
                            int v = randSourceList[randIndex];
                            randSourceList.RemoveAt(randIndex);
                            samplePoolList[v] = GameDeclare.EBlockGrade.e_L32;
                        }
                        break;

                    case 6:
                        for (int i = 0; i < needCountInSamplePool; ++i)
                        {
                            int randIndex = Random.Range(0, randSourceList.Count);
                            int v = randSourceList[randIndex];
                            randSourceList.RemoveAt(randIndex);
                            samplePoolList[v] = GameDeclare.EBlockGrade.e_L64;
                        }
                        break;

                    case 7:
                        for (int i = 0; i < needCountInSamplePool; ++i)
                        {
                            int randIndex = Random.Range(0, randSourceList.Count);
                            int v = randSourceList[randIndex];
                            randSourceList.RemoveAt(randIndex);
                            samplePoolList[v] = GameDeclare.EBlockGrade.e_L128;
                        }
                        break;

                    // A ninth or later rate logs an error and claims no slots; gradeIndex still
                    // advances.
                    default:
                        Debug.LogError("gradeIndex value over limited");
                        break;
                }
                ++gradeIndex;
            }

            // Dictionary.Add throws on a repeated key, so this method may run only once per
            // instance; Start is its only caller.
            m_gradePoolDict.Add(stepIndex, samplePoolList);
        }
    }

    /// <summary>
    /// Builds m_otherItemTypePoolList the same way as the block pools, but for one rate table keyed
    /// by item type. The 100 e_none slots are added before validation, so a failed validate leaves
    /// a pool that never spawns anything. Example: {e_coin: 0.2, e_addScore: 0.5} gives 20 coin
    /// slots, 50 score slots and 30 empty ones.
    /// </summary>
    private void distributeSamplePoolForGenOtherItem()
    {
        List<int> randSourceList = new List<int>();
        for (int iter = 0; iter < 100; ++iter)
        {
            randSourceList.Add(iter);
            m_otherItemTypePoolList.Add(GameDeclare.EItemType.e_none);
        }

        GameDeclare.OtherItemGenRate currItemGenRate = null;
        if (GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless)
        {
            currItemGenRate = AllCfgGen.Instance.m_endlessItemGenCfg;
        }
        else
        {
            currItemGenRate = AllCfgGen.Instance.m_timeItemGenCfg;
        }

        if (!currItemGenRate.validate())
        {
            Debug.LogError("AllCfgGen.Instance.m_otherItemGenCfg.validate() -- failed");
            return;
        }

        foreach (var element in currItemGenRate.m_rateDict)
        {
            // Truncated like the block rates: 0.125 claims 12 slots.
            int needInPool = (int)(element.Value * 100);
            for(int iter = 0;iter < needInPool; ++iter)
            {
                int randIndex = Random.Range(0, randSourceList.Count);
                int v = randSourceList[randIndex];
                randSourceList.RemoveAt(randIndex);
                GameDeclare.EItemType itemType = element.Key;
                m_otherItemTypePoolList[v] = itemType;
            }
        }

        // Assignments only overwrite slots, so the count stays 100 after one run; it differs only
        // if this ran again on the same list.
        if (m_otherItemTypePoolList.Count != 100)
        {
            Debug.LogError("m_otherItemTypePoolList.Count != 100");
            return;
        }
    }

    /// <summary>
    /// Places one block of the given grade. Its footprint size and scale come from randBlockSize,
    /// not from the grade. Every grid is tried as the bottom-left corner of a free square of that
    /// width. One fitting square is chosen at random, and the block sits at the mean of that
    /// square's grid positions. resBlock is left untouched when the template is missing.
    /// </summary>
    private void genOneBlock(GameDeclare.EBlockGrade grade, ref Block resBlock)
    {
        if (grade == GameDeclare.EBlockGrade.e_None)
        {
            resBlock = null;
            return;
        }
        GameObject tempBlockGo = getBlockTempByGrade(grade);
        if (tempBlockGo == null)
        {
            Debug.LogError("tempBlockGo == null");
            return;
        }

        Block tempBlockCmp = tempBlockGo.GetComponent<Block>();
        if (tempBlockCmp == null)
        {
            Debug.LogError("tempBlockCmp == null");
            return;
        }

        Vector3 localScale = Vector3.one;
        int widthGridCount = 0;
        // The size is rolled anew on each call, including each retry from the else branch below.
        randBlockSize(out localScale, out widthGridCount);

        List<GameGrid> allGrids = GameMap.Instance.getAllGrids();
        List <List<GameGrid>> enableGenList = new List<List<GameGrid>>();
        // Each candidate square gets its own list, so enableGenList holds complete, independent
        // grid sets.
        foreach (var startGrid in allGrids)
        {
            GameDeclare.SquareDisc sqDisc = new GameDeclare.SquareDisc();
            sqDisc.m_width = widthGridCount;
            int x=0, y=0;
            startGrid.getIndexPos_xy(out x, out y);
            sqDisc.m_leftDownConerPos = new GameDeclare.Vector2Int(x, y);

            List<GameGrid> occupiedGridList = new List<GameGrid>();
            bool genAble = isSquareGenAble(sqDisc, ref occupiedGridList);
            if (genAble)
            {
                enableGenList.Add(occupiedGridList);
            }
        }

        if (enableGenList.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, enableGenList.Count);
            List<GameGrid> occupiedGridList = enableGenList[randIndex];
            Vector3 centerPos = Vector3.zero;
            foreach (var element in occupiedGridList)
            {
                centerPos += element.transform.position;
            }
            centerPos = centerPos / occupiedGridList.Count;

            GameObject blockInstance = GameObject.Instantiate(tempBlockGo);
            blockInstance.SetActive(true);
            blockInstance.name = "Block[" + grade.ToString() + "]";
            // Offset by -0.5 on z from the grid centers.
            blockInstance.transform.position = centerPos + Vector3.back * 0.5f;
            blockInstance.transform.SetParent(m_blockRoot);
            blockInstance.transform.localScale = localScale;
            Block block = blockInstance.GetComponent<Block>();
            resBlock = block;
            // The grade is set after instantiation, so the instance's grade does not depend on
            // what the template itself carries.
            resBlock.setBlockGrade(grade);
        }
        else
        {
            // With no free square, the grade's integer value is shifted right by one and the
            // search is retried with a fresh random size. This repeats until a square fits, the
            // value reaches e_None, or getBlockTempByGrade has no template for it.
            int nextGradeInt = (int)grade >> 1; //一半
            GameDeclare.EBlockGrade nextGrade = (GameDeclare.EBlockGrade)nextGradeInt;
            genOneBlock(nextGrade, ref resBlock);
        }
    }
    
    /// <summary>
    /// Chooses one of the eight block templates uniformly and copies its localScale and grid width
    /// count; the grid width drives the square search in genOneBlock.
    /// </summary>
    private void randBlockSize(out Vector3 localScale, out int widthSize)
    {
        List<GameObject> blockTempList = new List<GameObject>();
        blockTempList.Add(m_tempBlock_1);
        blockTempList.Add(m_tempBlock_2);
        blockTempList.Add(m_tempBlock_4);
        blockTempList.Add(m_tempBlock_8);
        blockTempList.Add(m_tempBlock_16);
        blockTempList.Add(m_tempBlock_32);
        blockTempList.Add(m_tempBlock_64);
        blockTempList.Add(m_tempBlock_128);
        int randIndex = UnityEngine.Random.Range(0, blockTempList.Count);
        GameObject tempGo = blockTempList[randIndex];
        Block tempBlock = tempGo.GetComponent<Block>();
        localScale = tempBlock.transform.localScale;
        widthSize = tempBlock.getUseGridWidthCount();
    }

    /// <summary>
    /// Places one item on a single free grid: width 1 makes every e_None grid a candidate. The item
    /// type comes from a uniform draw over m_otherItemTypePoolList.
    /// </summary>
    private void genOneOtherItem(ref ItemBase resItem)
    {
        List<GameGrid> allGrids = GameMap.Instance.getAllGrids();
        List<List<GameGrid>> enableGenList = new List<List<GameGrid>>();
        foreach (var startGrid in allGrids)
        {
            GameDeclare.SquareDisc sqDisc = new GameDeclare.SquareDisc();
            sqDisc.m_width = 1;
            int x = 0, y = 0;
            startGrid.getIndexPos_xy(out x, out y);
            sqDisc.m_leftDownConerPos = new GameDeclare.Vector2Int(x, y);

            List<GameGrid> occupiedGridList = new List<GameGrid>();
            bool genAble = isSquareGenAble(sqDisc, ref occupiedGridList);
            if (genAble)
            {
                enableGenList.Add(occupiedGridList);
            }
        }

        if (enableGenList.Count > 0)
        {
            int randIndex = UnityEngine.Random.Range(0, enableGenList.Count);
            List<GameGrid> occupiedGridList = enableGenList[randIndex];
            Vector3 centerPos = Vector3.zero;
            foreach (var element in occupiedGridList)
            {
                centerPos += element.transform.position;
            }
            centerPos = centerPos / occupiedGridList.Count;
            centerPos = centerPos + Vector3.back * 0.5f;

            int poolIndex = UnityEngine.Random.Range(0, m_otherItemTypePoolList.Count);
            GameDeclare.EItemType itemType = m_otherItemTypePoolList[poolIndex];
            // e_block in the item pool is reported and nothing spawns; blocks come only from
            // genOneBlock.
            if (itemType == GameDeclare.EItemType.e_block)
            {
                Debug.LogError(itemType == GameDeclare.EItemType.e_block);
                return;
            }
            // e_none and any type without a case fall through silently, leaving resItem null.
            switch (itemType)
            {
                case GameDeclare.EItemType.e_addScore:
                    genItem_AddScore(centerPos, ref resItem);
                    break;

                case GameDeclare.EItemType.e_addTime:
                    genItem_AddTime(centerPos, ref resItem);
                    break;

                case GameDeclare.EItemType.e_coin:
                    genItem_AddCoin(centerPos, ref resItem);
                    break;

                case GameDeclare.EItemType.e_sameNum:
                    genItem_SameNum(centerPos, ref resItem);
                    break;

                case GameDeclare.EItemType.e_invincible:
                    genItem_Invincible(centerPos, ref resItem);
                    break;
            }
        }
    }

    /// <summary>
    /// Resolves the square's corner index to a grid, then delegates. A missing grid logs an error
    /// and returns false without clearing resGridList.
    /// </summary>
    private bool isSquareGenAble(GameDeclare.SquareDisc sqDisc, ref List<GameGrid> resGridList)
    {
        GameGrid startGrid = GameMap.Instance.getGridByIndexPos(sqDisc.m_leftDownConerPos.x, sqDisc.m_leftDownConerPos.y);
        if (startGrid == null)
        {
            Debug.LogError("startGrid == null");
            return false;
        }
        return isSquareGenAble(startGrid, sqDisc.m_width, ref resGridList);
    }

    /// <summary>
    /// True when the width x width square whose bottom-left is startGrid is all e_None. resGridList
    /// then holds the bottom row first and then each column above it.
    /// </summary>
    private bool isSquareGenAble(GameGrid startGrid, int width, ref List<GameGrid> resGridList)
    {
        // Cleared first so the list reflects only this check; when the result is false it may
        // still hold a partial region.
        resGridList.Clear();

        if (width < 1)
        {
            Debug.LogError("width < 1");
            return false;
        }

        if (startGrid == null)
        {
            Debug.LogError("startGrid == null");
            return false;
        }

        GameDeclare.EGridType gridType = startGrid.getGridType();
        GameGrid currGrid = startGrid;
        int remainWidth = width;
        List<GameGrid> bottomRowList = new List<GameGrid>();
        // Walks right from startGrid, taking at most width grids and stopping at the first
        // non-e_None grid or the map edge.
        while (gridType == GameDeclare.EGridType.e_None && currGrid != null && remainWidth > 0)
        {
            bottomRowList.Add(currGrid);
            resGridList.Add(currGrid);
            remainWidth--;
            currGrid = currGrid.getRoundGrid(GameDeclare.EGridRound.e_right);
            if (currGrid != null)
            {
                gridType = currGrid.getGridType();
            }
        }

        // A short bottom row means the square would cross an occupied grid or the edge.
        if (bottomRowList.Count < width)
        {
            return false;
        }

        List<GameGrid> upperGridList = new List<GameGrid>();
        foreach (GameGrid bottomGrid in bottomRowList)
        {
            int remainHeight = width;
            gridType = bottomGrid.getGridType();
            currGrid = bottomGrid;
            // From each bottom grid, climbs up through at most width grids, the bottom one
            // included. Only the grids above it are recorded, because the bottom row is already in
            // resGridList.
            while (gridType == GameDeclare.EGridType.e_None && currGrid != null && remainHeight > 0)
            {
                if (currGrid != bottomGrid)
                {
                    upperGridList.Add(currGrid);
                    resGridList.Add(currGrid);
                }
                remainHeight--;
                currGrid = currGrid.getRoundGrid(GameDeclare.EGridRound.e_up);
                if (currGrid != null)
                {
                    gridType = currGrid.getGridType();
                }
            }
        }
        
        // Each column adds at most width-1 upper grids, so the total reaches width*width-width
        // only when every column is full. Example: width 3 needs 3 bottom grids plus 6 upper grids
        // for all 9 free. Width 1 needs 0.
        if (upperGridList.Count < width * width - width)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Debug aid for the square search: while the left button is held, every grid is reset to
    /// white. The grid under the cursor is then found by a raycast limited to the "GameGrid" layer
    /// within 1000 units. If a width-sized square from it is free, its grids turn red.
    /// </summary>
    void inputTestForGenItemSpace(int width)
    {
        if (Input.GetMouseButton(0))
        {
            var allGrids = GameMap.Instance.getAllGrids();
            foreach (var element in allGrids)
            {
                element.setColor(Color.white);
            }

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hitInfo;
            int layerIndex = LayerMask.NameToLayer("GameGrid");
            // NameToLayer gives a layer index; the raycast expects a bit mask, hence the shift.
            layerIndex = 1 << layerIndex;
            if (Physics.Raycast(ray, out hitInfo, 1000.0f, layerIndex))
            {
                GameGrid startGrid = hitInfo.collider.gameObject.GetComponent<GameGrid>();
                List<GameGrid> foundAbleGirdList = new List<GameGrid>();
                bool isAble = isSquareGenAble(startGrid, width, ref foundAbleGirdList);
                if (isAble)
                {
                    foreach (var element in foundAbleGirdList)
                    {
                        element.setColor(Color.red);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Debug aid: each right click applies m_testBlockGrade to all blocks, then doubles its integer
    /// value for the next click and wraps back to 1 once it passes e_L128.
    /// </summary>
    void testForAllBlockSameNumber()
    {
        if (Input.GetMouseButtonDown(1))
        {
            if (m_testBlockGrade == GameDeclare.EBlockGrade.e_None)
            {
                Debug.LogError("m_testBlockGrade == EBlockGrade.e_None");
                return;
            }
            allBlockSameNumber(m_testBlockGrade);

            int nextGradeInt = (int)m_testBlockGrade;
            nextGradeInt <<= 1;
            if (nextGradeInt > (int)GameDeclare.EBlockGrade.e_L128)
            {
                nextGradeInt = 1;
            }
            m_testBlockGrade = (GameDeclare.EBlockGrade)nextGradeInt;
        }
    }

    /// <summary>
    /// Fixed grid width per grade, from 1 for e_L1 to 4 for e_L128; -1 for any other value.
    /// </summary>
    private int getNeedGridWidthCount(GameDeclare.EBlockGrade grade)
    {
        switch (grade)
        {
            case GameDeclare.EBlockGrade.e_L1:      return 1;
            case GameDeclare.EBlockGrade.e_L2:      return 2;
            case GameDeclare.EBlockGrade.e_L4:      return 2;
            case GameDeclare.EBlockGrade.e_L8:      return 2;
            case GameDeclare.EBlockGrade.e_L16:     return 3;
            case GameDeclare.EBlockGrade.e_L32:     return 3;
            case GameDeclare.EBlockGrade.e_L64:     return 3;
            case GameDeclare.EBlockGrade.e_L128:    return 4;
            default:                                return -1;
        }
    }

    /// <summary>
    /// Called by the step timer. Advances one step but never past the last one. Example: with 4
    /// steps the index stays at 3 after reaching it. An empty step list clamps it to -1, which
    /// genBlockLoop then rejects.
    /// </summary>
    void stepUpgradeForGenBlockLoop()
    {
        m_currentStepForGenBlock++;
        int stepRateSize = 0;
        if (GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless)
        {
            stepRateSize = AllCfgGen.Instance.m_endlessBlockGenCfg.m_stepGenRateList.Count;
        }
        else
        {
            stepRateSize = AllCfgGen.Instance.m_timeBlockGenCfg.m_stepGenRateList.Count;
        }

        if (m_currentStepForGenBlock >= stepRateSize)
        {
            m_currentStepForGenBlock = stepRateSize - 1;
        }
    }

    /// <summary>
    /// Block timer callback; enqueues the current step's blocks only when the step index is within
    /// the config's step list.
    /// </summary>
    private void genBlockLoop()
    {
        int stepRateSize = 0;
        if (GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless)
        {
            stepRateSize = AllCfgGen.Instance.m_endlessBlockGenCfg.m_stepGenRateList.Count;
        }
        else
        {
            stepRateSize = AllCfgGen.Instance.m_timeBlockGenCfg.m_stepGenRateList.Count;
        }

        if (m_currentStepForGenBlock >= stepRateSize)
        {
            Debug.LogError("m_currentStep >= AllCfgGen.Instance.m_blockGenCfg.m_stepGenRateList.Count");
            return;
        }

        if (m_currentStepForGenBlock < 0)
        {
            Debug.LogError("m_currentStep < 0");
            return;
        }
        genBlocksOnMap();
    }

    /// <summary>
    /// Starts two timers from the active mode's config: one advances the step each
    /// m_stepUpgradeForGenBlockIntervalSec, the other enqueues a batch each m_genBlockIntervalSec.
    /// The fields keep only the latest timers, so each call should be paired with stopGenBlock.
    /// </summary>
    public void startGenBlock()
    {
        GameConfig.BlockGenCfg blockGenCfg = null;
        if (GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless)
        {
            blockGenCfg = AllCfgGen.Instance.m_endlessBlockGenCfg;
        }
        else
        {
            blockGenCfg = AllCfgGen.Instance.m_timeBlockGenCfg;
        }

        m_fixedTimerForStepUpgrde = FixedTimer.CreateFixedTimer(blockGenCfg.m_stepUpgradeForGenBlockIntervalSec,
            stepUpgradeForGenBlockLoop,
            FixedTimer.ERunUpdatePlacement.e_fixedUpdate,
            "StepUpgrdeForBlockGen");

        m_fixedTimerForBlockGen = FixedTimer.CreateFixedTimer(blockGenCfg.m_genBlockIntervalSec,
            genBlockLoop,
            FixedTimer.ERunUpdatePlacement.e_lateUpdate,
            "BlockGen");
    }

    /// <summary>
    /// Destroys both block timers and nulls the fields so repeated calls do nothing. The step index
    /// and already queued tasks stay; clearGenTask drops the tasks.
    /// </summary>
    public void stopGenBlock()
    {
        if (m_fixedTimerForStepUpgrde != null)
        {
            GameObject.Destroy(m_fixedTimerForStepUpgrde.gameObject);
            m_fixedTimerForStepUpgrde = null;
        }

        if (m_fixedTimerForBlockGen != null)
        {
            GameObject.Destroy(m_fixedTimerForBlockGen.gameObject);
            m_fixedTimerForBlockGen = null;
        }
    }

    /// <summary>
    /// Destroys every active Block in the scene. Queued block tasks are unaffected and can still
    /// spawn new blocks.
    /// </summary>
    public void clearAllBlock()
    {
        var blockArr = GameObject.FindObjectsOfType<Block>();
        foreach (var element in blockArr)
        {
            if (!element.gameObject.activeSelf)
            {
                continue;
            }
            GameObject.Destroy(element.gameObject);
        }
    }

    private void genOtherItemLoop()
    {
        genOtherItemOnMap();
    }

    /// <summary>
    /// One item task is enqueued per m_genIntervalSec of the active mode's item config;
    /// stopGenOtherItem ends it.
    /// </summary>
    public void startGenOtherItem()
    {
        GameDeclare.OtherItemGenRate currItemGenRate = null;
        if (GameGlobal.GetGameModle() == GameDeclare.EGameModle.e_endless)
        {
            currItemGenRate = AllCfgGen.Instance.m_endlessItemGenCfg;
        }
        else
        {
            currItemGenRate = AllCfgGen.Instance.m_timeItemGenCfg;
        }

        m_fixedTimerForOtherItemGen = FixedTimer.CreateFixedTimer(currItemGenRate.m_genIntervalSec,
            genOtherItemLoop,
            FixedTimer.ERunUpdatePlacement.e_fixedUpdate,
            "GenOtherItem");
    }

    public void stopGenOtherItem()
    {
        if (m_fixedTimerForOtherItemGen != null)
        {
            GameObject.Destroy(m_fixedTimerForOtherItemGen.gameObject);
            m_fixedTimerForOtherItemGen = null;
        }
    }

    /// <summary>
    /// Destroys every active OtherItem in the scene, whether or not it still carries an AutoDead
    /// timer.
    /// </summary>
    public void clearAllOtherItem()
    {
        var itemArr = GameObject.FindObjectsOfType<OtherItem>();
        foreach (var element in itemArr)
        {
            if (!element.gameObject.activeSelf)
            {
                continue;
            }
            GameObject.Destroy(element.gameObject);
        }
    }
    private void Awake()
    {
        if (Instance != null)
        {
            Debug.LogError("Instance != null");
            return;
        }
        GameItemMng.Instance = this;
    }

    /// <summary>
    /// The pools must exist before any queued task runs; Start precedes this object's first Update,
    /// which runs the first task.
    /// </summary>
    void Start ()
    {
        distributeSamplePoolForGenBlock();
        distributeSamplePoolForGenOtherItem();
    }
	
	void Update ()
    {
        // Counter goes 1, 2, 3; on reaching 3 it resets and runs one task, so tasks run every
        // third frame.
        m_accumGenCount++;
        if(m_accumGenCount > 2)
        {
            m_accumGenCount = 0;
            if (m_genItemTaskList.Count > 0)
            {
                // A null entry is dropped without being run; a task that enqueues more tasks
                // appends them behind the rest.
                if (m_genItemTaskList[0] != null)
                {
                    m_genItemTaskList[0]();
                }
                m_genItemTaskList.RemoveAt(0);
            }
        }
    }

    private void FixedUpdate()
    {
        
    }

    private void LateUpdate()
    {
        
    }

    /// <summary>
    /// Destroys all three timers' GameObjects so their callbacks cannot run after this object is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (m_fixedTimerForStepUpgrde != null)
        {
            GameObject.Destroy(m_fixedTimerForStepUpgrde.gameObject);
            m_fixedTimerForStepUpgrde = null;
        }

        if (m_fixedTimerForBlockGen != null)
        {
            GameObject.Destroy(m_fixedTimerForBlockGen.gameObject);
            m_fixedTimerForBlockGen = null;
        }

        if (m_fixedTimerForOtherItemGen != null)
        {
            GameObject.Destroy(m_fixedTimerForOtherItemGen.gameObject);
            m_fixedTimerForOtherItemGen = null;
        }
    }
}
