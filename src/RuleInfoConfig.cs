/*
 * Reads rows from "Config/rule" into a dictionary keyed by rule id and answers per-id lookups of
 * text, pivot style and line color. An unknown id logs an error and returns a default: an empty
 * string, EM_LineStyle.center or black.
 */
using UnityEngine;
using System.Collections.Generic;

// File Name		:	"RuleInfoConfig.cs"  
// Funtion		        : 中奖线封装类
public class RuleInfoConfig : ConfigBase
{
    /// <summary>
    /// One parsed row: column 0 is the id, 1 the text, 2 the pivot style as an enum integer, and 3
    /// to 5 the red, green and blue values as integers.
    /// </summary>
    public class RuleLineInfo
    {
        public int Id;
        public string Info;
        public EM_LineStyle PivotStyle;
        public int R;
        public int G;
        public int B;
    }
    /// <summary>
    /// Filled only by LoadRuleConfig; every lookup checks ContainsKey first, so a missing id never
    /// throws.
    /// </summary>
    private Dictionary<int, RuleLineInfo> m_Rule = new Dictionary<int, RuleLineInfo>();

	// Constructor
    public RuleInfoConfig()
	{
	}

    public override void F_LoadConfig()
    {
        LoadRuleConfig();
    }

    // *************************** 规则配置表 *********************

    void LoadRuleConfig()
    {
        ConfigHelper cfgRead = new ConfigHelper();
        cfgRead.F_ReadConfig("Config/rule");

        // Column numbers are fixed, so the file's column order must match the ones read here.
        for (int i = 0; i < cfgRead.V_InfoLineNum; i++)
        {
            RuleLineInfo rule = new RuleLineInfo();

            // int.Parse throws on a non-numeric cell, and Dictionary.Add throws on a repeated id,
            // so one bad or duplicate row stops the load and skips the closing log.
            rule.Id = int.Parse(cfgRead.F_GetInfo(i, 0));
            rule.Info = cfgRead.F_GetInfo(i, 1);
            rule.PivotStyle = (EM_LineStyle)int.Parse(cfgRead.F_GetInfo(i, 2));
            rule.R = int.Parse(cfgRead.F_GetInfo(i, 3));
            rule.G = int.Parse(cfgRead.F_GetInfo(i, 4));
            rule.B = int.Parse(cfgRead.F_GetInfo(i, 5));

            m_Rule.Add(rule.Id, rule);
        }

        Debug.Log("规则描述配置文件读取完毕,读取了：" + cfgRead.V_InfoLineNum);
    }

    //通过中奖规则id获取中奖规则信息
    public string F_GetRuleInfoById(int id)
    {
        if (m_Rule.ContainsKey(id))
        {
            return m_Rule[id].Info;
        }
        else
        {
            Debug.LogError("没有找到对应中奖规则信息，中奖规则id为：" + id);
            return string.Empty;
        }
    }

    //通过中奖规则id获取中奖哪个图标
    public EM_LineStyle F_GetPivotById(int id)
    {
         if (m_Rule.ContainsKey(id))
        {
            return m_Rule[id].PivotStyle;
        }
        else
        {
            Debug.LogError("没有找到对应中奖规则信息，中奖规则id为：" + id);
            return EM_LineStyle.center;
        }
    }

    //通过中奖规则id获取中奖颜色值
    public Color F_GetLineColorById(int id)
    {
        if (m_Rule.ContainsKey(id))
        {
            // Channels are divided by 255f to map them into Unity's 0 to 1 range. For example, R
            // 255, G 128, B 0 gives (1, about 0.502, 0), with alpha 1.
            return new Color(m_Rule[id].R/255f,m_Rule[id].G/255f,m_Rule[id].B/255f);
        }
        else
        {
            Debug.LogError("没有找到对应中奖线颜色值，中奖规则id为：" + id);
            return new Color(0, 0, 0);
        }
    }
}
