/*
 * Loads id-to-text pairs from the Config/str table and returns them by id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
public class StringInfoConfig : ConfigBase
{
    private Dictionary<int, string> m_StrInfo = new Dictionary<int, string>();

    public StringInfoConfig()
    {

    }

    public override void F_LoadConfig()
    {
        LoadStrConfig();
    }
    private void LoadStrConfig()
    {
        ConfigHelper configHelper = new ConfigHelper();

        configHelper.F_ReadConfig("Config/str");  //<---策划表名

        for (int i = 0; i < configHelper.V_InfoLineNum; i++)
        {
            int id = int.Parse(configHelper.F_GetInfo(i, 0));
            string s = configHelper.F_GetInfo(i, 1);

            // Turns the two-character sequence backslash-n from the table into a real newline.
            s = s.Replace("\\n", "\n");//转换换行符

            // A repeated id keeps its first text.
            if (!m_StrInfo.ContainsKey(id))
            {
                m_StrInfo.Add(id, s);
            }
        }
    }
    public string F_GetStrById(int id)
    {
        if (m_StrInfo.ContainsKey(id))
        {
            return m_StrInfo[id];
        }
        else
        {
            // An unknown id returns this fixed text instead of throwing.
            return "str is not find";
        }
    }
}
