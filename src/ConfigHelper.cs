using UnityEngine;
using System.IO;
using System.Collections.Generic;

/// <summary>
/// 配置表与存档读写
/// </summary>
public class ConfigHelper
{
    // Table rows (id<TAB>text...), blank lines dropped
    private List<string[]> m_InfoLines = new List<string[]>();
    // Save file lines
    private string[] m_SavLines = new string[0];

    // Loads a Resources text asset, one row per line, columns split by tab
    public void F_ReadConfig(string resPath)
    {
        m_InfoLines.Clear();
        TextAsset asset = Resources.Load(resPath) as TextAsset;
        if (asset == null)
        {
            Debug.LogError("配置表不存在：" + resPath);
            return;
        }

        foreach (string line in asset.text.Split(new char[] { '\n' }))
        {
            string s = line.TrimEnd('\r');
            if (s.Trim() != string.Empty)
            {
                m_InfoLines.Add(s.Split(new char[] { '\t' }));
            }
        }
    }

    public int V_InfoLineNum
    {
        get { return m_InfoLines.Count; }
    }

    // Empty text for a missing row or column
    public string F_GetInfo(int row, int col)
    {
        if (row < 0 || row >= m_InfoLines.Count || col < 0 || col >= m_InfoLines[row].Length)
        {
            return string.Empty;
        }
        return m_InfoLines[row][col];
    }

    // True when the file exists and was read
    public bool F_ReadSavFile(string path)
    {
        m_SavLines = new string[0];
        if (!File.Exists(path))
        {
            return false;
        }
        try
        {
            m_SavLines = File.ReadAllText(path).Replace("\r", "").Split(new char[] { '\n' });
        }
        catch (IOException)
        {
            return false;
        }
        return true;
    }

    public int V_SavLineNum
    {
        get { return m_SavLines.Length; }
    }

    public string F_GetSavFileByLine(int i)
    {
        if (i < 0 || i >= m_SavLines.Length)
        {
            return string.Empty;
        }
        return m_SavLines[i];
    }

    // Writes the whole file; isAppend true adds to its end instead
    public void F_SaveFileInfo(string path, string text, bool isAppend)
    {
        string dir = Path.GetDirectoryName(path);
        if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
        {
            Directory.CreateDirectory(dir);
        }

        if (isAppend)
        {
            File.AppendAllText(path, text);
        }
        else
        {
            File.WriteAllText(path, text);
        }
    }
}
