/*
 * Caches loaded asset bundles by name, reads and writes files under DBMgr's resource and stream
 * paths, and downloads images and resource packs. Bundle loads run as coroutines that answer the
 * caller through SendMessage with "1" or "-1"; each real load unloads every other bundle first, so
 * only one stays cached. Pack updates stream from FTP on a background thread into a .tmp file kept
 * across failures for resuming, and a volatile flag lets Update raise DownLoadComplete on the main
 * thread. Start builds the name list behind F_IsHasMissionRes.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using System.Net;

public class ResHelper : ViewBase
{
    #region ResPack
    /// <summary>
    /// Keyed by the caller's pack name, not its path; holds at most one bundle after any load.
    /// </summary>
    Dictionary<string, AssetBundle> m_ResPack = new Dictionary<string, AssetBundle>();
    /// <summary>
    /// Null until Start runs; filled from string config entry 50010.
    /// </summary>
    private List<string> m_HasMissionResName;
    void Start()
    {
        safeUseDB();
        InitHasMissionResInfo();
    }

    /// <summary>
    /// A cached name answers "1" at once without touching disk. isTestExits defaults to true, which
    /// only checks that the pack can be found or opened; pass false to keep it loaded.
    /// </summary>
    public void F_LoadResPack(string name, string path, GameObject callBackObj = null, string BackFun = "LoadFinsh", bool isTestExits = true)
    {
        if (m_ResPack.ContainsKey(name))
        {
            if (callBackObj != null)
                callBackObj.SendMessage(BackFun, "1");
            return;
        }

        StartCoroutine(LoadResPack(name, path, callBackObj, BackFun, isTestExits));
    }

    IEnumerator LoadResPack(string packName, string path, GameObject callBackObj, string BackFun, bool isTestExits)
    {
        string AllPath = Path.Combine(Application.persistentDataPath, path);
        if (!F_IsExitsFileInRes(path))
        {
            AllPath = "file://" + Path.Combine(Application.streamingAssetsPath, path);
        }
        else
        {
            AllPath = "file://" + AllPath;

            // In test mode a pack present in the resource directory counts as found without being
            // opened.
            if (isTestExits)
            {
                if (callBackObj != null)
                    callBackObj.SendMessage(BackFun, "1");
                yield break;
            }
        }

        Debug.Log("加载资源包路径为：" + AllPath);
        WWW bundle = new WWW(AllPath);
        yield return bundle;

        if (bundle.assetBundle != null)
        {
            if (isTestExits)
            {
                // Test mode opens the bundle only to prove it loads, then unloads it with its
                // assets.
                bundle.assetBundle.Unload(true);
                if (callBackObj != null)
                    callBackObj.SendMessage(BackFun, "1");
            }
            else
            {
                // Loading pack B here unloads and forgets pack A first.
                F_CleanAllLoadResPack();
                if (!m_ResPack.ContainsKey(packName))
                {

                    AssetBundle res = bundle.assetBundle;
                    m_ResPack.Add(packName, res);
                }

                if (callBackObj != null)
                    callBackObj.SendMessage(BackFun, "1");
            }
        }
        else
        {
            Debug.LogError("加载资源包" + packName + "失败，失败原因为：" + bundle.error +"包路径为：" + AllPath);
            // Failure answers "-1", with WWW's error logged.
            if (callBackObj != null)
                callBackObj.SendMessage(BackFun, "-1");
        }

    }

    public bool F_IsLoadResPack(string name)
    {
        // True only for the pack last loaded with isTestExits false.
        if (m_ResPack.ContainsKey(name))
            return true;
        else
            return false;
    }

    public bool F_IsExitsResPackFile(string packName)
    {
        // Example packName "a" checks V_ResPath/ms/a.assetbundle; stream copies are not looked at.
        string filePath = "ms/" + packName + ".assetbundle";
        return F_IsExitsFileInRes(filePath);
    }
    public Texture2D F_GetTextureInResPack(string packName, string ResName)
    {
        
        // The cast is direct, so an asset of another type throws rather than returning null; a
        // missing pack or asset logs and returns null.
        Texture2D newOBj = (Texture2D)this.getObjFromResPack(packName, ResName);
        if(newOBj != null)
        {
            return newOBj;  
        }

        Debug.LogError("在资源包："+packName+"中没有找到图片："+ResName);
        return null;
       
    }

    public AudioClip F_GetAudioClipInResPack(string packName, string ResName)
    {

        // Same lookup; a non-AudioClip asset throws on the cast.
        AudioClip newOBj = (AudioClip)this.getObjFromResPack(packName, ResName);
        if (newOBj != null)
        {
            return newOBj;
        }

        Debug.LogError("在资源包：" + packName + "中没有找到声效：" + ResName);
        return null;

    }

    public string F_GetStringInResPack(string packName, string ResName)
    {

        // Same lookup, returning the TextAsset's text or null.
        TextAsset newOBj = (TextAsset)this.getObjFromResPack(packName, ResName);
        if (newOBj != null)
        {
            string returnStr = newOBj.text;
            return returnStr;
        }

        Debug.LogError("在资源包：" + packName + "中没有找到配置文件：" + ResName);
        return null;
       
    }

    /// <summary>
    /// Null when the pack is not cached or holds no asset of that name.
    /// </summary>
    Object getObjFromResPack(string packName, string ResName)
    {
        if (m_ResPack.ContainsKey(packName))
        {
            Object retObj = m_ResPack[packName].Load(ResName);
            if (retObj != null)
                return retObj;
        }

        return null;
    }

    public void F_CleanAllLoadResPack()
    {
        foreach (KeyValuePair<string, AssetBundle> kv in m_ResPack)
        {
            // Unload(false) frees the bundle but keeps assets already taken from it alive.
            kv.Value.Unload(false);

        }
        // Cleared after the loop, since removing entries while enumerating would throw.
        m_ResPack.Clear();
    }

    public bool F_IsExitsFileInRes(string fileName)
    {
        // fileName is relative to DBMgr.V_ResPath.
        string filePath = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, fileName);
        Debug.Log("查找读写目录：" + filePath);
        if (File.Exists(filePath))
        {
            return true;
        }

        return false;
    }

    public bool F_IsExitsFileInStream(string fileName)
    {
        string filePath = Path.Combine(m_ControlMgr.m_DBMgr.V_StreamPath, fileName);
        if (File.Exists(filePath))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Encodes PNG whatever the extension and overwrites any existing file; a null texture or empty
    /// path does nothing.
    /// </summary>
    public void F_SaveImgFromTexture(string PathFile, Texture2D Tex)
    {
        if (Tex != null && !string.IsNullOrEmpty(PathFile))
        {
            string saveDir = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, PathFile);
            // Cuts at the last '/', e.g. ".../icons/a.png" gives ".../icons", so paths need
            // forward slashes.
            saveDir = saveDir.Substring(0, saveDir.LastIndexOf('/'));

            if (!Directory.Exists(saveDir))
            {
                Directory.CreateDirectory(saveDir);
            }

            saveDir = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, PathFile);
            byte[] dataToSave = Tex.EncodeToPNG();
            System.IO.File.WriteAllBytes(saveDir, dataToSave);
        }
    }

    public Texture2D F_LoadImgFromResFile(string PathFile)
    {
        if (!string.IsNullOrEmpty(PathFile))
        {
            string saveDir = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, PathFile);

            // 32x32 is a starting size; LoadImage resizes the texture to the image's own size.
            int width = 32;
            int height = 32;
            if (File.Exists(saveDir))
            {
                byte[] fileData = System.IO.File.ReadAllBytes(saveDir);
                Texture2D tex = new Texture2D(width, height, TextureFormat.ETC2_RGBA8, false);
                tex.LoadImage(fileData);
                return tex;
            }
        }

        return null;
    }

    /// <summary>
    /// Same as F_LoadImgFromResFile but under DBMgr.V_StreamPath; null for an empty path or absent
    /// file.
    /// </summary>
    public Texture2D F_LoadImgFromStreamFile(string PathFile)
    {
        if (!string.IsNullOrEmpty(PathFile))
        {
            string saveDir = Path.Combine(m_ControlMgr.m_DBMgr.V_StreamPath, PathFile);

            int width = 32;
            int height = 32;
            if (File.Exists(saveDir))
            {
                byte[] fileData = System.IO.File.ReadAllBytes(saveDir);
                Texture2D tex = new Texture2D(width, height, TextureFormat.ETC2_RGBA8, false);
                tex.LoadImage(fileData);
                return tex;
            }
        }

        return null;
    }

    /// <summary>
    /// True only when the file existed under the resource path and was deleted.
    /// </summary>
    public bool F_DeleteFile(string pathName)
    {
        string saveDir = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, pathName);

        if (File.Exists(saveDir))
        {
            FileInfo fi = new FileInfo(saveDir);
            fi.Delete();

            return true;
        }

        return false;
    }

    /// <summary>
    /// path is used as given, not joined with the resource path; only files directly inside are
    /// deleted, not subfolders or the folder.
    /// </summary>
    public void F_DelPathAllFile(string path)
    {
        if (Directory.Exists(path))
        {
            if (Directory.GetFiles(path).Length > 0)
            {


                foreach (string s in Directory.GetFiles(path))
                {
                    File.Delete(s);
                }
            }
        }
    }

    public void F_DownLoadFile(string url, string PathName, NetManager.RequestCallbackStringTable DownFinsh = null)
    {
        StartCoroutine(DownImgToLocal(url, PathName, DownFinsh));
    }

    IEnumerator DownImgToLocal(string url, string FilePathName, NetManager.RequestCallbackStringTable DownFinsh)
    {
        WWW web = new WWW(url);

        yield return web;
        // On a transport error nothing is saved and DownFinsh is not called.
        if (web.error == null)
        {
            Texture2D newTexture = web.texture;
            if (newTexture != null)
            {
                F_SaveImgFromTexture(FilePathName, newTexture);
                if (DownFinsh != null)
                    DownFinsh(string.Empty);
            }
        }
    }

    #endregion

    #region 资源包更新
    /// <summary>
    /// Final path plus .tmp; survives failures so the next start resumes from it.
    /// </summary>
    private string m_DownFileTmpPath = string.Empty;
    private string m_DownFilePath = string.Empty;
    private string m_DownUrl = string.Empty;
    private string m_FtpUserName = "<ftp-user>";
    private string m_FtpPassWord = "<ftp-password>";
    /// <summary>
    /// True while a pack download runs; the worker thread clears it on success or failure.
    /// </summary>
    public bool V_IsDownFile = false;
    public string V_DownLoadName = string.Empty;
    /// <summary>
    /// Bytes written so far, resumed part included; advanced on the worker thread.
    /// </summary>
    public long V_FinshFileSize = 0;
    /// <summary>
    /// Replaced by the FTP SIZE reply once the worker gets it.
    /// </summary>
    public long V_DownFileSize = 10000000;

    /// <summary>
    /// Called with "0" from the worker thread on failure; success is reported through the
    /// DownLoadComplete event instead.
    /// </summary>
    public NetManager.RequestCallbackStringTable DownFinsh_CallBack;

    /// <summary>
    /// Only one download's state exists: a new call overwrites the paths, callback and stream of
    /// any running one.
    /// </summary>
    public void F_StartDownLoadResPack(string URL,string FileName,string ResName,NetManager.RequestCallbackStringTable DownFinsh = null)
    {
        m_DownFilePath = Path.Combine(m_ControlMgr.m_DBMgr.V_ResPath, FileName);
        m_DownFileTmpPath = m_DownFilePath+".tmp";
        V_DownLoadName = ResName;
        DownFinsh_CallBack = DownFinsh;
        m_DownUrl = URL;
        V_FinshFileSize = 0;

        string saveDir = m_DownFilePath.Substring(0, m_DownFilePath.LastIndexOf('/'));
        if (!Directory.Exists(saveDir))
        {
            Directory.CreateDirectory(saveDir);
        }

        Debug.LogError("下载文件路径为：" + m_DownFilePath);
       
        // Resume: a .tmp holding 4096 bytes sets the progress to 4096, the stream to its end and
        // the FTP offset to 4096.
        if (File.Exists(m_DownFileTmpPath))
        {
            m_DownLoadFileStream = File.OpenWrite(m_DownFileTmpPath);
            V_FinshFileSize = m_DownLoadFileStream.Length;
            Debug.LogError("找到之前下载过的文件，已经下载了：" + V_FinshFileSize);

            // OpenWrite starts at position 0, so seeking by the length from Current lands at the
            // end.
            m_DownLoadFileStream.Seek(V_FinshFileSize, SeekOrigin.Current);
        }
        else
        {
            m_DownLoadFileStream = new FileStream(m_DownFileTmpPath, FileMode.Create);
            V_FinshFileSize = 0;
        }

        Thread DownLoadingThread = new Thread(DownLoadingFun);
        DownLoadingThread.IsBackground = true;
        // As a background thread it neither blocks frames nor keeps the process alive at exit.
        DownLoadingThread.Start();

        V_IsDownFile = true;
    }

    void DownLoadingFun()
    {
        try
        {
            System.Uri downUrl = new System.Uri(m_DownUrl);
            FtpWebRequest reqTestSize = (FtpWebRequest)WebRequest.Create(downUrl);
            // First request only asks the server for the file size.
            reqTestSize.Method = "SIZE";
            reqTestSize.Credentials = new NetworkCredential(m_FtpUserName, m_FtpPassWord);
            FtpWebResponse response = reqTestSize.GetResponse() as FtpWebResponse;
            V_DownFileSize = response.ContentLength;

            response.Close();

            // Second request fetches in binary from the resumed offset.
            m_FtpDownRequest = (FtpWebRequest)WebRequest.Create(downUrl);
            m_FtpDownRequest.Method = "RETR";
            m_FtpDownRequest.ContentOffset = V_FinshFileSize;
            m_FtpDownRequest.UseBinary = true;
            m_FtpDownRequest.Credentials = new NetworkCredential(m_FtpUserName, m_FtpPassWord);

           
        }
        catch (System.Exception ee)
        {
            // Setup failures close the .tmp stream, clear V_IsDownFile and report "0"; the .tmp
            // file stays for a later resume.
            Debug.LogError("ftp下载错误：" + ee.Message);
          
            m_DownLoadFileStream.Close();
            this.V_IsDownFile = false;
            if (DownFinsh_CallBack != null)
            {
                DownFinsh_CallBack("0");
            }
            return;
        }

        Debug.Log("获得文件大小为（mb）："+V_DownFileSize);

        FtpWebResponse ftpWebRes = null;
        Stream respStream = null;
        try
        {

            ftpWebRes = m_FtpDownRequest.GetResponse() as FtpWebResponse;
            respStream = ftpWebRes.GetResponseStream();

            int contentLen;
            const int gBufferSize = 1024 * 2; // 2048 Bytes == 2KB
            byte[] clientData = new byte[gBufferSize];
            contentLen = respStream.Read(clientData, 0, gBufferSize);
            // Reads 2 KB at a time until Read returns 0 at end of stream, adding each chunk to the
            // progress.
            while (contentLen> 0)
            {
                m_DownLoadFileStream.Write(clientData, 0, contentLen);
                V_FinshFileSize +=contentLen;
                contentLen = respStream.Read(clientData, 0, gBufferSize);
            }
        }
        catch (System.Exception ee)
        {
            // Bytes already written stay in .tmp, so the next F_StartDownLoadResPack resumes from
            // there.
            Debug.Log("下载过程中出错，错误信息为：" + ee.Message);

            if (respStream != null)
                respStream.Close();
            m_DownLoadFileStream.Close();
            if (ftpWebRes != null)
                ftpWebRes.Close();
            this.V_IsDownFile = false;
            if (DownFinsh_CallBack != null)
            {
                DownFinsh_CallBack("0");
            }
            return;
        }

        Debug.LogError("下载完成");
        respStream.Close();
        // The .tmp stream closes before the file is moved into place.
        m_DownLoadFileStream.Close();
        ftpWebRes.Close();

        // File.Move throws if the target exists, so the old pack is deleted first; Delete is a
        // no-op when it is absent.
        File.Delete(m_DownFilePath);
        File.Move(m_DownFileTmpPath, m_DownFilePath);
        Debug.LogError("移动文件完成");
        V_IsDownFile = false;
        // The event is sent from Update, on the main thread.
        m_IsDownComplete = true;
    }

    /// <summary>
    /// volatile so the worker thread's write is seen by Update on the main thread.
    /// </summary>
    private volatile bool m_IsDownComplete = false;

    void Update()
    {
        if (m_IsDownComplete)
        {
            // Cleared before sending, so each finished download raises DownLoadComplete once.
            m_IsDownComplete = false;
            m_ControlMgr.m_EventMgr.SendEvent(EM_GAMEEVENT.DownLoadComplete, null, null);
        }
    }

    private FileStream m_DownLoadFileStream;
    private FtpWebRequest m_FtpDownRequest = null;

    void InitHasMissionResInfo()
    {

        string resInfoStr = m_ControlMgr.m_DBMgr.F_GetStrById(50010);
        // Example "a,b" yields a and b; nothing is trimmed, so "a, b" yields " b".
        string[] ResArray = resInfoStr.Split(',');
        m_HasMissionResName = new List<string>(ResArray);
    }

    public bool F_IsHasMissionRes(string MissionName)
    {
        // False before Start has built the list; matching is exact and case-sensitive.
        if (m_HasMissionResName != null)
        {

            return m_HasMissionResName.Contains(MissionName);
        }

        return false;
    }
    #endregion
}
