// The scene setup: builds in code what the engine's scene and prefab files held for src/.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// Every name here is also a key of Views, so Build finds a view list for each; Build throws
    /// for any other name.
    /// </summary>
    public static readonly string[] Names = { "UserLogin", "Scence", "Game", "MiniGame", "Redouble", "SameDouble", "PicksDouble", "PicksMutli", "Quit" };

    // Each scene's views, one object per view under "Camera"; '!' marks a view that starts inactive.
    static readonly Dictionary<string, string> Views = new Dictionary<string, string>
    {
        { "UserLogin", "UserLoginView" },
        { "Scence", "ScenceView SelScenceMgr CollectBox_pre GoldGiftsFriendBox_pre CoolDownShopping_pre !NoviceTipsScence_pre" },
        { "Game", "GameView GameConsole_pre Slots_5_3Pre SlotsWinLineMgr SlotsRewardMgr SlotsAndRewardMgr SlotsPanelMgr LvExpShow_pre RaceingPanel_pre NoviceTipsGame_pre ShowFreeSpin_pre" },
        { "MiniGame", "MiniGameView" },
        { "Redouble", "RedoubleView" },
        { "SameDouble", "RedoubleView" },
        { "PicksDouble", "PicksDoubleView" },
        { "PicksMutli", "RedoubleView" },
        { "Quit", "QuitView" },
    };

    // EM_AlertStyle order.
    static readonly string[] Alerts = ("MessageBox_pre Top100_pre AboutUs_pre SettingGame_pre GoToRate_pre InBoxInfo_pre EndHasBonus_pre " +
        "OnlyEndRace_pre ContactUs_pre NeedUpdateVer_pre AllIconSame_pre PlayerLevelUp_pre UnLockNewMission_pre MoneyNotEnough_pre " +
        "BigWinPopEff_pre MageWinPopEff_pre ActiveInfoBox_pre FreeSpinEnd_pre LoadingAnim_pre Shop_pre NeedFBLogin_pre FriendSystem_pre " +
        "SendGift_pre GameSysErr_pre QuitConfirm_pre ShopPayEnd_pre GetMoreGold_pre DayBonus_pre ConfireDownLoad_pre DownLoadInfo_pre " +
        "ShowSpecRule_pre PlayGameMovie_pre VipShowInfo_pre FreeSpinStart_pre CheckBag_pre FiveInARow_pre NotEnoughCoinBox_pre " +
        "DiamondBonus_Pre FreeBet_pre").Split(' ');

    // What the generic step cannot know, per "[Scene:]Class.Field" (or "Class" for the class itself):
    // a component type to put on the field's object, '*' a prefab kept aside, '!' starts inactive,
    // '^Field' a child of that earlier field's object, '@Type' the scene view of that type, '&Type' one more component on it, '+Type' a child carrying
    // that component, '>Fn' the tween/animation end message to the owner,
    // 'name=value' a public field of the new component, '-' leave empty.
    static readonly string[] BaseSpecs =
    {
        "UserLoginView.LoginPanel !", "UserLoginView.LoadingPanel !",
        "ScenceView.SettingPanel SettingSelPanel_pre !", "ScenceView.NoviceTips @NoviceTipsScence_pre", "ScenceView.waitAnim !",
        "NoviceTipsScence_pre.CollectBox @CollectBox_pre", "NoviceTipsScence_pre.Background UISprite",
        "NoviceTipsScence_pre.Anim1 !", "NoviceTipsScence_pre.Anim1_Obj !", "NoviceTipsScence_pre.Anim2 !", "NoviceTipsScence_pre.Anim2_Obj !",
        "NoviceTipsGame_pre.Background UISprite", "NoviceTipsGame_pre.Anim1 !", "NoviceTipsGame_pre.Anim1_Obj !", "NoviceTipsGame_pre.Anim2 !",
        "NoviceTipsGame_pre.Anim2_Obj !", "NoviceTipsGame_pre.DiamondNotice ! +DiamondNotice_pre", "NoviceTipsGame_pre.TellersNotice ! +DiamondNotice_pre",
        "NoviceTipsGame_pre.EnterSound ! +VampireSound_pre",
        "SelScenceMgr.MissionGroupPre MissionGroup_pre *", "SelScenceMgr.ChildRoot UICenterOnChild",
        "MissionGroup_pre.MissionBoxObj MissionBox_pre *",
        "GameView.NoviceTipsActiveObj !",
        "Slots_5_3Pre.RowImgPreObj Slots_RowPre *", "Slots_5_3Pre.SlotClone Slots_Clone *", "Slots_5_3Pre.speedUpAnim_pre SpeedUpAnim_pre *",
        "Slots_RowPre.SlotsPic_pre UISprite *", "Slots_RowPre.recvObj -", "ChangeScence_pre.CallObj -", "Slots_Clone.ClonePosition >OnCloneEnd",
        "SlotsWinLineMgr.showNewRewardPre ShowRewardRuleNew_pre *", "ShowRewardRuleNew_pre.RewardBoxObjNew RewardBoxNew_pre *",
        "ShowRewardRule_pre.RewardBoxObj RewardBox_pre *",
        "SlotsRewardMgr.RewardAnim_pre RewardAnim_pre *", "SlotsRewardMgr.ChangeIconAnim_pre RewardAnim_pre *",
        "SlotsRewardMgr.ChangeingAnim_pre ChangeWildAnim_pre *", "SlotsRewardMgr.CombBoxAnim_pre CombBlockAnim_pre *",
        "SlotsRewardMgr.StandWildAnim_pre StandWildAnim_pre *", "SlotsRewardMgr.FreeSpinAniAnim_pre FreeSpinAniAnim_pre *",
        "SlotsAndRewardMgr.DiamondPre DiamondBar_pre *", "SlotsAndRewardMgr.TellersPre DiamondBar_pre *",
        "DiamondBar_pre.DiamondPre DiamondPoint_pre *", "DiamondBar_pre.Icon_16Pre Icon_16Anim_pre *", "DiamondBar_pre.TellersAnimPre DelayAnim_pre *",
        "DiamondPoint_pre.DiaPointAnim >TweenFinished",
        "RaceingPanel_pre.ShowHideAnim >OnShowHideEnd", "RaceMorePanel_pre.MoreInfoOpen >MoreInfoPlayEnd",
        "RaceHistory_pre.HistoryBoxPre RaceHistoryBox_pre *", "RaceRank_pre.RankBoxPre RaceRankBox_pre *", "RaceReward_pre.RewardBoxPre RaceRewardBox_pre *",
        "MiniPlayMgr ifTest=False", "MiniPlayMgr.SelectBox PlayGameClickBox_pre *", "MiniPlayMgr.AllScorePre InfoGetScore_pre *",
        "MiniPlayMgr.AddMutilPre InfoAddMulit_pre *", "MiniPlayMgr.LastStepPre InfoLastStep_pre *", "InfoGetScore_pre.m_parentScr -",
        "MiniStartMgr.Pre_OnlyStartBtn GameBaseStart_pre *", "MiniStartMgr.Pre_ThreeSelectOne threeSelectOne_pre *",
        "threeSelectOne_pre.Pre_SelectShowNum threeSelectOneBox_pre *", "MiniEndMgr.Pre_OnlyEndWin OnlyEndResult_pre *",
        "PlayGameClickBox_pre.AnimTween >OpenBoxAnimStart", "PlayGameClickBox_pre.RedFly RedFly_pre *", "PlayGameClickBox_pre.GreenFly RedFly_pre *",
        "OpenBox_pre AnimSpeed=20",
        "RedFly_pre.MoveTween >MoveEnd", "RedFly_pre.HideTween >HideEnd",
        "AddMutilNum_pre.MoveTween >MoveEnd", "InfoAddMulit_pre.MoveTween >MoveEnd",
        "PicksDoubleView.startBox StartPickNumBox_pre !", "PicksDoubleView.endBox EndWin_pre !", "PicksDoubleView.GameBox PicksBoxMgr !",
        "StartPickNumBox_pre.SelectPicks_pre SelectPicksBtn_pre * &BoxCollider", "PicksBoxMgr.SelBoxPre PickBox_pre *",
        "RedoubleView.startBox StartWin_pre !", "RedoubleView.endBox EndWin_pre !",
        "Redouble:RedoubleView.GameBox SelectBoxMgr !", "SameDouble:RedoubleView.GameBox SeleceSameMgr !", "PicksMutli:RedoubleView.GameBox MutliMgr !",
        "SelectBoxMgr.SelBoxPre SelectBox_pre *", "SeleceSameMgr.SelSameBoxPre SelectSameItem_pre *", "MutliMgr.SelBoxPre MutilBox_pre *",
        "MutilBox_pre.RedFly RedFly_pre *", "MutilBox_pre.GreenFly RedFly_pre *",
        "BigWinPopEff_pre.ChangeAnim >AnimEnd", "MageWinPopEff_pre.ChangeAnim >AnimEnd", "ShowSpecRule_pre.HideAnim >AllHide",
        "PostInfo_pre.infoMoveAnim >MoveEnd", "BonusAnim_pre.BonusAnim >PlayEnd",
        "FriendSystem_pre ifTest=False", "FriendSystem_pre.BagItemObj FriendInfo_pre *", "FriendSystem_pre.InviteItemObj InviteInfo_pre *",
        "FriendSystem_pre.GiftsItemObj GiftsInfo_pre *", "InviteFriend_pre.FriendItemObj FriendListBox_pre *",
        "CheckBag_pre.BagInfoPre BagInfo_pre * &UIDragPanelContents", "InBoxInfo_pre.InfoPre InBoxListBox_pre *", "Top100_pre.TopInfoPre TopInfo_pre *",
        "Shop_pre.Item2 index=2", "Shop_pre.Item3 index=3", "Shop_pre.Item4 index=4", "Shop_pre.Item5 index=5", "Shop_pre.Item6 index=6",
    };

    // The base list, then each job's own list (Specs.*.cs).
    static Dictionary<string, string[]> s_Specs;
    /// <summary>
    /// The first word of each entry is its key and the remaining words its spec; for example,
    /// "ScenceView.SettingPanel SettingSelPanel_pre !" gives key "ScenceView.SettingPanel" with
    /// spec SettingSelPanel_pre, !. Because of g.Last(), when a key appears more than once the
    /// later list wins, in the order base, Lobby, Popup, Game, Special, Mini.
    /// </summary>
    static Dictionary<string, string[]> Specs
    {
        get
        {
            // The dictionary is built on the first read and cached in s_Specs after that.
            return s_Specs ?? (s_Specs = BaseSpecs.Concat(LobbySpecs).Concat(PopupSpecs).Concat(GameSpecs).Concat(SpecialSpecs).Concat(MiniSpecs)
                .GroupBy(s => s.Split(' ')[0]).ToDictionary(g => g.Key, g => g.Last().Split(' ').Skip(1).ToArray()));
        }
    }

    /// <summary>
    /// Decides what counts as the game's code: Fill touches only fields declared in this assembly,
    /// and Setup recurses only into components whose type comes from it.
    /// </summary>
    static readonly Assembly GameAsm = typeof(ControlManager).Assembly;
    /// <summary>
    /// Holds the views of the scene being built, so Fill can link fields to them by type; Begin
    /// clears it.
    /// </summary>
    static readonly List<Component> s_Views = new List<Component>();
    /// <summary>
    /// Prefix for scene-qualified spec keys such as "Redouble:RedoubleView.GameBox".
    /// </summary>
    static string s_Scene = "";
    /// <summary>
    /// Only the first scene sets this; Prefab then marks each new prefab DontDestroyOnLoad, so the
    /// alert prefabs outlive scene loads.
    /// </summary>
    static bool s_Keep;

    static Type T(string name)
    {
        // Looks in the game's assembly, then in UISprite's assembly, then in UnityEngine's with
        // the namespace added, so "BoxCollider" resolves to UnityEngine.BoxCollider; the result is
        // null when none matches.
        return GameAsm.GetType(name) ?? typeof(UISprite).Assembly.GetType(name) ?? typeof(GameObject).Assembly.GetType("UnityEngine." + name);
    }

    // The start scene: the managers that live through every scene, then "UserLogin" from ControlManager.Start.
    public static GameObject BuildFirstScene()
    {
        // root is set inside the callback, so it stays null unless EngineLoop.Build runs the
        // callback before returning.
        GameObject root = null;
        EngineLoop.Build(() =>
        {
            // With an empty scene name, only unqualified spec keys apply, and keep makes every
            // prefab here survive scene loads.
            Begin("", true);
            new GameObject("Camera");
            root = new GameObject("ControlManager");
            root.tag = "ControlManager";
            ControlManager cm = root.AddComponent<ControlManager>();
            // Creation order is Start order: DBManager reads the strings that PhoneHelper and ResHelper use.
            cm.m_EventMgr = Manager<EventManager>(root, "EventManager");
            cm.m_DBMgr = Manager<DBManager>(root, "DBManager");
            cm.m_AtlasMgr = Manager<AtlasManager>(root, "AtlasManager");
            cm.m_AlertMgr = Manager<AlertManager>(root, "AlertManager");
            cm.m_SoundMgr = Manager<GameSoundManager>(root, "GameSoundManager");
            cm.m_PhoneHelper = Manager<PhoneHelper>(root, "DataMgr");
            cm.m_WebHelper = Manager<NetManager.WebHelper>(root, "WebHelper");
            cm.m_FbHelper = Manager<FBHelper>(root, "FBHelper");
            cm.m_ResHelper = Manager<ResHelper>(root, "ResHelper");
            cm.m_SoundMgr.BackGroundMusic = new AudioClip[] { new AudioClip(null) };

            AlertManager am = cm.m_AlertMgr;
            // The pop panel carries no component of its own, only a child "Back" with a UISprite.
            am.Alert_PopPanel = Prefab("Alert_PopPanel", null);
            new GameObject("Back").AddComponent<UISprite>().transform.parent = am.Alert_PopPanel.transform;
            // Each alert prefab gets the component whose type has the prefab's name; when T finds
            // none, the prefab stays bare.
            am.Alert_OftenUse = Alerts.Select(n => Prefab(n, T(n))).ToArray();
            am.Tips_OftenUse = new GameObject[] { Prefab("PostInfo", typeof(PostInfo_pre)) };
            am.Pre_ChangeScenceAnim = Prefab("ChangeScenceAnim", typeof(ChangeScence_pre));
            am.ChangeScenceCallObj = cm.m_DBMgr.gameObject;
            // Runs after all managers exist and includes inactive children; s_Views is empty here,
            // so every empty field gets a new object and none is linked to a view.
            foreach (Component c in root.GetComponentsInChildren<ViewBase>(true)) Fill(c);
        });
        return root;
    }

    /// <summary>
    /// Creates a child of root named name, adds T to it and returns that component.
    /// </summary>
    static T Manager<T>(GameObject root, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.transform.parent = root.transform;
        return go.AddComponent<T>();
    }

    // A scene by name: "Camera" and the scene's views, filled by the generic step.
    public static void Build(string scene)
    {
        // Prefabs made for this scene are not kept across scene loads.
        Begin(scene, false);
        GameObject cam = new GameObject("Camera");
        // For example, "!NoviceTipsScence_pre" makes an object named NoviceTipsScence_pre that is
        // deactivated once its component is added.
        foreach (string v in Views[scene].Split(' '))
        {
            GameObject go = new GameObject(v.TrimStart('!'));
            go.transform.parent = cam.transform;
            s_Views.Add(go.AddComponent(T(go.name)));
            if (v[0] == '!') go.SetActive(false);
        }
        // All views exist before any is set up, so a field can link to a view later in the list,
        // such as ScenceView.NoviceTips to the NoviceTipsScence_pre view; Camera is the owner for
        // tweens on the views.
        foreach (Component c in s_Views.ToArray()) Setup(c, new string[0], cam);
    }

    static void Begin(string scene, bool keep)
    {
        s_Scene = scene;
        s_Keep = keep;
        s_Views.Clear();
    }

    static string[] Spec(string key)
    {
        string[] s;
        // The scene-qualified key wins; for example, in scene "SameDouble", "RedoubleView.GameBox"
        // gives SeleceSameMgr. With neither key present, the spec is empty.
        return Specs.TryGetValue(s_Scene + ":" + key, out s) || Specs.TryGetValue(key, out s) ? s : new string[0];
    }

    static GameObject Prefab(string name, Type type)
    {
        // When a type is given, the prefab itself becomes the owner for that component's tween and
        // animation messages.
        GameObject go = EngineLoop.MakePrefab(new GameObject(name));
        if (s_Keep) UnityEngine.Object.DontDestroyOnLoad(go);
        if (type != null) Setup(go.AddComponent(type), new string[0], go);
        return go;
    }

    // The generic step: every empty public widget/object field of a view gets an object named after
    // the field carrying that component (or what its spec says).
    static void Fill(Component c)
    {
        Type t = c.GetType();
        foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Inherited engine fields and readonly fields are never filled.
            if (f.DeclaringType.Assembly != GameAsm || f.IsInitOnly) continue;
            object cur = f.GetValue(c);
            // Engine objects are tested by their bool conversion, so a destroyed object counts as
            // empty and is replaced.
            if (cur is UnityEngine.Object ? (bool)(UnityEngine.Object)cur : cur != null) continue;
            Type ft = f.FieldType;
            string[] spec = Spec(t.Name + "." + f.Name);
            if (spec.Contains("-")) continue;
            // Audio fields get an empty clip and no object.
            if (ft == typeof(AudioClip)) { f.SetValue(c, new AudioClip(null)); continue; }
            bool isGo = ft == typeof(GameObject), isTr = ft == typeof(Transform);
            // Only GameObject, Transform and concrete Component fields go on; numbers, strings and
            // lists are skipped.
            if (!isGo && !isTr && (!typeof(Component).IsAssignableFrom(ft) || ft.IsAbstract)) continue;
            if (isGo && (f.Name == "ViewObj" || f.Name == "ParObj"))
            {
                // For a scene view this is Camera; without a parent the field stays empty.
                if (c.transform.parent != null) f.SetValue(c, c.transform.parent.gameObject);
                continue;
            }
            string link = spec.FirstOrDefault(s => s[0] == '@');
            // Without '@', a field whose type is one of the game's classes links to any scene view
            // of that type.
            Type linkType = link != null ? T(link.Substring(1)) : ft.Assembly == GameAsm ? ft : null;
            Component view = linkType == null ? null : s_Views.FirstOrDefault(v => linkType.IsInstanceOfType(v));
            if (view != null)
            {
                // The value is cast to the field's kind: object, transform or the component
                // itself.
                f.SetValue(c, isGo ? view.gameObject : isTr ? view.transform : (object)view);
                continue;
            }
            // The type is the first word that starts with a letter and has no '=', so markers and
            // settings such as "ifTest=False" are passed over; without one, object and transform
            // fields get a bare object and component fields add their own type.
            string typeName = spec.FirstOrDefault(s => char.IsLetter(s[0]) && !s.Contains("="));
            Type add = typeName != null ? T(typeName) : isGo || isTr ? null : ft;
            GameObject go;
            // An Animation goes on the view's own object rather than on a new child.
            if (ft == typeof(Animation)) go = c.gameObject;
            else if (spec.Contains("*")) go = Prefab(f.Name, null);
            else
            {
                go = new GameObject(f.Name);
                string under = spec.FirstOrDefault(s => s[0] == '^');
                object o = under == null ? null : t.GetField(under.Substring(1)).GetValue(c);
                // The '^' field must already hold an object or component; otherwise the new object
                // goes under the view.
                go.transform.parent = o is GameObject ? ((GameObject)o).transform : o is Component ? ((Component)o).transform : c.transform;
            }
            // Deactivation comes before components are added.
            if (spec.Contains("!")) go.SetActive(false);
            // The view's object is the owner, so '>' messages from this component go to the view.
            Component comp = add == null ? null : Setup(go.AddComponent(add), spec, c.gameObject);
            // '&Type' adds to the same object; '+Type' makes a child named after the type, as
            // "+DiamondNotice_pre" makes child DiamondNotice_pre. Each gets an empty spec with the
            // field's object as owner.
            foreach (string s in spec.Where(s => s[0] == '&' || s[0] == '+'))
            {
                GameObject on = go;
                if (s[0] == '+')
                {
                    on = new GameObject(s.Substring(1));
                    on.transform.parent = go.transform;
                }
                Setup(on.AddComponent(T(s.Substring(1))), new string[0], go);
            }
            // A component field gets null when no type was added.
            f.SetValue(c, isGo ? go : isTr ? go.transform : (object)comp);
        }
    }

    // Settings of a new component: tween and animation receivers, atlas frames, spec values, then
    // its own fields when it is one of the game's classes.
    static Component Setup(Component comp, string[] spec, GameObject owner)
    {
        // Only the first '>' word counts; without one the end message is null.
        string end = spec.Where(s => s[0] == '>').Select(s => s.Substring(1)).FirstOrDefault();
        UITweener tw = comp as UITweener;
        if (tw != null)
        {
            // Tweens start disabled so none plays on its own, and on finishing one calls the named
            // method on owner; for example, Slots_Clone.ClonePosition sends OnCloneEnd.
            tw.enabled = false;
            tw.eventReceiver = owner;
            tw.callWhenFinished = end;
        }
        Animation anim = comp as Animation;
        if (anim != null)
        {
            // Animations get length 1 and the same end message.
            anim.clipLength = 1f;
            anim.endEventFunction = end;
        }
        UIAtlas atlas = comp as UIAtlas;
        if (atlas != null)
        {
            // Twenty sprites named "01" to "20" are added.
            for (int i = 1; i <= 20; i++) atlas.spriteList.Add(new UIAtlas.Sprite { name = i.ToString("00") });
            // An atlas beside a sprite is that sprite's own.
            UISprite own = comp.GetComponent<UISprite>();
            if (own != null) own.atlas = atlas;
        }
        // Settings come from the field's spec and from the class-level key; for example,
        // "MiniPlayMgr ifTest=False" applies to every MiniPlayMgr, and "Shop_pre.Item2 index=2" to
        // that field only. Convert.ChangeType parses the text to the field's type, and the public
        // field must exist.
        foreach (string s in spec.Concat(Spec(comp.GetType().Name)).Where(s => s.Contains("=")))
        {
            FieldInfo f = comp.GetType().GetField(s.Split('=')[0]);
            f.SetValue(comp, Convert.ChangeType(s.Split('=')[1], f.FieldType));
        }
        if (comp is UIDraggablePanel) ((UIDraggablePanel)comp).verticalScrollBar = comp.gameObject.AddComponent<UIScrollBar>();
        if (comp is DayBonus_pre)
        {
            // Five children Day1 to Day5, each with DayNum 1 to 5 set through the spec path.
            for (int i = 1; i <= 5; i++)
            {
                GameObject day = new GameObject("Day" + i);
                day.transform.parent = comp.transform;
                Setup(day.AddComponent<DayBonusItem_pre>(), new[] { "DayNum=" + i }, comp.gameObject);
            }
        }
        if (comp is FreeBet_pre)
        {
            // The left piece's tween plays on opening and starts the chain.
            GameObject left = new GameObject("LeftScale");
            left.transform.parent = comp.transform;
            // The tween is re-enabled after Setup disabled it, so it is the only one here that
            // runs by itself, and it sends OnLeftEnd to the FreeBet object.
            Setup(left.AddComponent<TweenScale>(), new[] { ">OnLeftEnd" }, comp.gameObject).GetComponent<TweenScale>().enabled = true;
        }
        if (comp is ChangeWildAnim_pre)
        {
            // The Animation goes on before PlayOnStart, which needs it when Start runs.
            Setup(comp.gameObject.AddComponent<Animation>(), new[] { ">PlayAnimEnd" }, comp.gameObject);
            comp.gameObject.AddComponent<PlayOnStart>();
        }
        // Components of the game's own classes get their fields filled in turn, so nested prefabs
        // are built recursively.
        if (comp.GetType().Assembly == GameAsm) Fill(comp);
        return comp;
    }
}

// A clip set to play automatically, as the prefab's Animation did.
public class PlayOnStart : MonoBehaviour
{
    void Start()
    {
        // This needs an Animation on the same object; Setup adds one before adding this component.
        GetComponent<Animation>().Play();
    }
}
