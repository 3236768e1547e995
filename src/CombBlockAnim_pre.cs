/*
 * Plays a looping frame animation on one sprite for a combined block, using the 2x2 or 3x3 atlas
 * and scale that match the type stored by Init. Start reads that type once, so Init is expected to
 * run before it. Update then advances the handle every frame.
 */
using UnityEngine;

/// <summary>
/// 使用说明：对于普通swf关卡，处理展示从卷轴组合为block后的展示动画
/// </summary>


public class CombBlockAnim_pre : ViewBase
{
    public UISprite AnimSprite;

    public UIAtlas Comb2x2Atlas;
    public UIAtlas Comb3x3Atlas;
    
    private EM_IconBlockType  m_BlockType;

    private AnimHandle m_BlockAnim = new AnimHandle();

    public void Init(EM_IconBlockType Type)
    {
        m_BlockType = Type;
    }

    void Start()
    {
        ShowBlockAnim();
    }

    void Update()
    {
        m_BlockAnim.F_Update();
    }

    private void ShowBlockAnim()
    {

        // A type other than the two cases adds no atlas and leaves the scale unchanged, but the
        // sprite is still handed to the handle and started.
        switch(m_BlockType)
        {
            case EM_IconBlockType.Block2x2:
                m_BlockAnim.F_AddAnimAtlas(Comb2x2Atlas);
                AnimSprite.transform.localScale = new Vector3(368, 368, 1);
                break;
            case EM_IconBlockType.Block3x3:
                m_BlockAnim.F_AddAnimAtlas(Comb3x3Atlas);
                AnimSprite.transform.localScale = new Vector3(552, 552, 1);
                break;
        }
        
        m_BlockAnim.F_SetPlayAnimObj(AnimSprite);
        m_BlockAnim.AnimPlaySpeed = 10;
        m_BlockAnim.F_StartPlayAnim(true, true, null, string.Empty);
    }
}
