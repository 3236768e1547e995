/*
 * Holds the references to the game's manager components; Awake caps the frame rate at 45, and
 * Start keeps this object alive across scene loads, then loads the UserLogin scene.
 */
using UnityEngine;

public class ControlManager : MonoBehaviour {

    //事件分发类
    public EventManager m_EventMgr;

    //本地数据库
    public DBManager m_DBMgr;

    //管理游戏中用到的，可能存在自动打包压缩成一张的图集
    public AtlasManager m_AtlasMgr;

    public AlertManager m_AlertMgr;

    //音效管理
    public GameSoundManager m_SoundMgr;

    //和手机相关的API
    public PhoneHelper m_PhoneHelper;

    public NetManager.WebHelper m_WebHelper;

    public FBHelper m_FbHelper;

    //本地仓库
    public ResHelper m_ResHelper;

    //Unity的生命周期，初始化
    void Awake()
    {
        Application.targetFrameRate = 45;
    }

    //Unity的生命周期
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);

        //到登录场景加载
        Application.LoadLevel("UserLogin");
    }

    //该类主要就是为了保留他下面所有的子节点不会随着新的场景而被释放掉
    //具体的设置从Start方法里面含有DontDestroyOnLoad()参数理解
}
