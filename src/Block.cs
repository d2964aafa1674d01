/*
 * A grid block whose look follows its grade: setBlockGrade copies the sprite from the grade's
 * template held by GameItemMng and writes the grade's integer onto a child TextMesh, and the block
 * records how many grid cells wide it is.
 */
using UnityEngine;
using GameDeclare;

public class Block : ItemBase
{
	public EBlockGrade m_BlockGrade;

    [SerializeField]
    private int m_useGridWidthCount = 1; //使用网格宽的个数

    /// <summary>
    /// 设置生成的block等级
    /// </summary>
    /// <param name="grade">Grade.</param>
    public void setBlockGrade(EBlockGrade grade)
    {
		GameObject temp_go = GameItemMng.Instance.getBlockTempByGrade(grade);

		SpriteRenderer sr = gameObject.GetComponent<SpriteRenderer>();
		if (sr == null)
		{
			Debug.LogError("sr == null");
			return;
		}
		SpriteRenderer temp_sr = temp_go.GetComponent<SpriteRenderer>();
		if (temp_sr == null)
		{
			Debug.LogError ("temp_sr == null");
			return;
		}
		sr.sprite = temp_sr.sprite;

		TextMesh textMesh = gameObject.GetComponentInChildren<TextMesh>();
		if (textMesh == null)
		{
			Debug.LogError ("textMesh == null");
			return;
		}
		// The grade is stored only after all three components are found; a missing TextMesh leaves
		// the new sprite applied but the old grade kept.
		m_BlockGrade = grade;
		textMesh.text = ((int)grade).ToString();
    }

    public EBlockGrade getBlockGrade()
    {
        return m_BlockGrade;
    }

    public int getUseGridWidthCount()
    {
        return m_useGridWidthCount;
    }

    public void setUsseGridWidthCount(int wc)
    {
        m_useGridWidthCount = wc;
    }

    // Use this for initialization
    void Awake()
    {
        m_itemType = EItemType.e_block;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Raises the trigger enter event.
    /// </summary>
    /// <param name="other">Other.</param>
    override protected void OnTriggerEnter(Collider other)
    {
        base.OnTriggerEnter(other);

    }

    override protected void OnTriggerExit(Collider other)
    {
        base.OnTriggerExit(other);
    }
}
