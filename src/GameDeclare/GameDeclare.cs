/*
 * Shared plain data types: an id group to eliminate, a grid with its indexes, an integer 2D point,
 * a square area, and generation-rate tables whose validate methods check that their rates sum to
 * 1.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GameDeclare {
    //这些ID进行消除
    public class EliminateObj
    {
        public EGridType m_value;
        public List<int> m_idList = new List<int>(); 
    }

    /// <summary>
    /// 网格及其下标
    /// </summary>
    public class GridAndIndexPos
    {
        public GameGrid m_grid;
        public int m_index_x;
        public int m_index_y;
    }

    //整数二维坐标
    public class Vector2Int
    {
        public int x;
        public int y;

        /// <summary>
        /// Vector2Int is a class, so zero is one shared instance; writing its x or y changes it for
        /// every reader.
        /// </summary>
        public static Vector2Int zero = new Vector2Int();

        public Vector2Int()
        {
        }

        public Vector2Int(int in_x, int in_y)
        {
            x = in_x;
            y = in_y;
        }
    }

    //平面圆盘
    public class SquareDisc
    {
        //其他的可以不管，只有他是有用的
        public Vector2Int m_leftDownConerPos = new Vector2Int(); //左下角的位置
        public int m_width = 1; //圆盘的宽。默认是1*1的平面
    }

    /// <summary>
    /// blockGen的生成概率
    /// </summary>
    public class BlockGenStepRate
    {
        public float[] m_rateArr = new float[8]; //真正需要关注的
        public int m_blockCount = 10; //生成block的个数

        public BlockGenStepRate()
        {
            for (int i = 0; i < 8; i++)
            {
                m_rateArr[i] = 0;
            }
        }

        public bool validate()
        {
            float total = 0;
            for (int i = 0; i < 8; i++)
            {
                total += m_rateArr[i];
            }

            // Accepts sums within 0.0001 of 1; e.g. rates 0.5, 0.3, 0.2 and five zeros sum to 1
            // and pass, while all zeros fail.
            bool right = Mathf.Abs(total - 1f) < 0.0001f;
            if (!right)
            {
                Debug.Log("");
            }

            return right;
        }
    }

    public class OtherItemGenRate
    {
        public float m_genIntervalSec = 5.0f; //道具生成间隔时间
        public Dictionary<EItemType, float> m_rateDict = new Dictionary<EItemType, float>(); //道具的生成概率

        public bool validate()
        {
            float total = 0.0f;

            foreach (var pair in m_rateDict)
            {
                total += pair.Value;
            }

            // An empty dictionary sums to 0 and fails; entries need not cover every item type as
            // long as their values total 1.
            bool right = Mathf.Abs(total - 1.0f) < 0.0001f;
            if (!right)
            {
                Debug.Log("");
            }
            return right;
        }
    }

}
