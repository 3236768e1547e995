/*
 * Holds a fixed table of 15 icon positions, filled by F_LoadConfig and read by index; an index
 * past the table logs an error and yields the origin.
 */
using UnityEngine;
using System.Collections.Generic;

// File Name		:	"RewardInfoConfig.cs"  
// Funtion		      : 奖励显示三个模式相关的位置表
public class RewardInfoConfig : ConfigBase
{
    private List<Vector3> m_IconPos = new List<Vector3>();

    public RewardInfoConfig()
    {

    }
    public override void F_LoadConfig()
    {
        InitIconPos();
    }

    /// <summary>
    /// Before F_LoadConfig runs the list is empty, so every non-negative index takes the error
    /// branch and returns (0, 0, 0).
    /// </summary>
    public Vector3 F_GetPosByIconIndex(int index)
    {
        if (index < m_IconPos.Count)
        {
            return m_IconPos[index];
        }
        else
        {
            Debug.LogError("没有找到指定序号的位置，序号为：" + index);
            return new Vector3(0, 0, 0);
        }
    }

    /// <summary>
    /// Positions are added column by column: five x values from -366 to 370, each with y -127, 57
    /// and 241, so index = column * 3 + row (index 4 is (-182, 57, -1)). Each call appends 15 more
    /// entries, so a second load makes indices 15 to 29 repeat the table.
    /// </summary>
    void InitIconPos()
    {
        m_IconPos.Add(new Vector3(-366, -127, -1));
        m_IconPos.Add(new Vector3(-366, 57, -1));
        m_IconPos.Add(new Vector3(-366, 241, -1));

        m_IconPos.Add(new Vector3(-182, -127, -1));
        m_IconPos.Add(new Vector3(-182, 57, -1));
        m_IconPos.Add(new Vector3(-182, 241, -1));

        m_IconPos.Add(new Vector3(1, -127, -1));
        m_IconPos.Add(new Vector3(1, 57, -1));
        m_IconPos.Add(new Vector3(1, 241, -1));

        m_IconPos.Add(new Vector3(186, -127, -1));
        m_IconPos.Add(new Vector3(186, 57, -1));
        m_IconPos.Add(new Vector3(186, 241, -1));

        m_IconPos.Add(new Vector3(370, -127, -1));
        m_IconPos.Add(new Vector3(370, 57, -1));
        m_IconPos.Add(new Vector3(370, 241, -1));
    }
}
