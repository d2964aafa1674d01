/*
 * Displays one cell of the snake or map. setSegMType hides the sprite for empty, look-ahead, item
 * and empty-body types, otherwise shows the matching level sprite, and turns only the head toward
 * its direction. An animator bool drives the invincibility flash, and a match-effect child object
 * can be added and removed. Start gives each instance its own copy of the renderer's material.
 */
using UnityEngine;

/// <summary>
/// 蛇身表现
/// </summary>
public class SnakeEffectBody : MonoBehaviour
{
    public SpriteRenderer m_spriteRender;
    public Animator m_animator;
    /// <summary>
    /// Serialized so the current type is visible in the Inspector.
    /// </summary>
    [SerializeField]
    private GameDeclare.EGridType m_type = GameDeclare.EGridType.e_None;
    /// <summary>
    /// The spawned match effect; non-null means one is already shown.
    /// </summary>
    private GameObject m_matchEffectObj = null;
    public SnakeEffectBody()
    {
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public void initBodyFunc()
    {
    }

    /// <summary>
    /// 设置当前身体的类型
    /// </summary>
    /// <param name="type"></param>
    public void setSegMType(GameDeclare.EGridType type, GameDeclare.ECtrlDir dir = GameDeclare.ECtrlDir.e_none)
    {
        // e_None also resets the rotation, so a former head cell no longer looks turned.
        if (type == GameDeclare.EGridType.e_None)
        {
            m_spriteRender.enabled = false;
            transform.right = Vector3.right;
            m_type = GameDeclare.EGridType.e_None;
            return;
        }
        else
        {
            m_type = type;

            // These types record the type but hide the sprite, leaving the rotation as it was.
            if (type == GameDeclare.EGridType.e_BeforeHead || type == GameDeclare.EGridType.e_UseToItem || type == GameDeclare.EGridType.e_BodyNone)
            {
                m_spriteRender.enabled = false;
            }
            else
            {
                changeValue(type);
                // Only the head rotates with dir; every shown body value faces right.
                if (type == GameDeclare.EGridType.e_Head)
                {
                    changeRotation(dir);
                }
                else
                {
                    transform.right = Vector3.right;
                }
            }

        }
    }

    /// <summary>
    /// 开始无敌效果
    /// </summary>
    public void startSplash()
    {
        // The Animator Controller needs a bool parameter with this name.
        m_animator.SetBool("IsWudi", true);
    }

    /// <summary>
    /// 结束无敌效果
    /// </summary>
    public void stopSplash()
    {
        m_animator.SetBool("IsWudi", false);
    }

    /// <summary>
    /// 开始匹配效果
    /// </summary>
    public void startMatchEffect()
    {
        // Creates at most one effect per body, placed at the body's centre with unit scale.
        if (m_matchEffectObj == null)
        {
            var obj = GameObject.Instantiate(MatchMng.Instance.m_matchEffectObj);
            obj.transform.SetParent(transform);
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            m_matchEffectObj = obj;
        }
    }
    /// <summary>
    /// 结束匹配效果
    /// </summary>
    public void stopMatchEffect()
    {
        // Once Destroy takes effect, Unity's null comparison treats the field as null, so
        // startMatchEffect can create a new effect.
        Destroy(m_matchEffectObj);
    }


    /// <summary>
    /// 转换身体的类型
    /// </summary>
    /// <param name="type"></param>
    private void changeValue(GameDeclare.EGridType type)
    {
        // The renderer is enabled for every type passed here, and a type without a case keeps the
        // previous sprite.
        m_spriteRender.enabled = true;
        switch (type)
        {
            case GameDeclare.EGridType.e_Head:
                m_spriteRender.sprite = PlayGameUI.Instance.getCurrentHeadSprite();
                break;
            // Level types map in order to m_snakeSpriteList indices 0 to 11, so the list needs
            // twelve sprites.
            case GameDeclare.EGridType.e_L1:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[0];
                break;
            case GameDeclare.EGridType.e_L2:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[1];
                break;
            case GameDeclare.EGridType.e_L4:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[2];
                break;
            case GameDeclare.EGridType.e_L8:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[3];
                break;
            case GameDeclare.EGridType.e_L16:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[4];
                break;
            case GameDeclare.EGridType.e_L32:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[5];
                break;
            case GameDeclare.EGridType.e_L64:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[6];
                break;
            case GameDeclare.EGridType.e_L128:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[7];
                break;
            case GameDeclare.EGridType.e_L256:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[8];
                break;
            case GameDeclare.EGridType.e_L512:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[9];
                break;
            case GameDeclare.EGridType.e_L1024:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[10];
                break;
            case GameDeclare.EGridType.e_L2048:
                m_spriteRender.sprite = GameMap.Instance.m_snakeSpriteList[11];
                break;
        }
    }

    /// <summary>
    /// 转换身体的方向
    /// </summary>
    /// <param name="dir"></param>
    private void changeRotation(GameDeclare.ECtrlDir dir)
    {
        switch (dir)
        {
            case GameDeclare.ECtrlDir.e_up:
                // Setting transform.right points the local x axis, so a sprite drawn facing right
                // turns to face up.
                transform.right = Vector3.up;
                break;
            case GameDeclare.ECtrlDir.e_down:
                transform.right = -Vector3.up;
                break;
            case GameDeclare.ECtrlDir.e_left:
                transform.right = -Vector3.right;

                break;
            case GameDeclare.ECtrlDir.e_right:
                transform.right = Vector3.right;
                break;
            default:
                // e_none and any other value keep the current rotation.
                return;
        }
    }
    private void Start()
    {
        // Copies the material so later changes to it affect only this renderer.
        m_spriteRender.material = new Material(m_spriteRender.material);
    }

    private void Update()
    {

    }
}
