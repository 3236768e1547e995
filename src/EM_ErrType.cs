/// <summary>
/// Numeric error ids matched against the id attribute of a reply's root/error node and also raised
/// locally for lost connections; values are explicit and must not shift.
/// </summary>
public enum EM_ErrType
{
    MaintainNetWork = 1001,
    MontyNotEnought = 20001,
    GameIsNotComp = 20002,
    GameIsPlayed = 20003,
    DownLoadResErr = 30001,
    FreeSpaceNotEnough = 30002,
    accountErr = 30003,
    BonusErr = 30004,
    HadGetReward = 50002,
    BagBonus = 99995,

    FBUserLike = 99996,
    FBInitTimeOut = 99997,
    FBUserFirstLogin = 99998,
    NetConnectLost = 99999,
    FBInvite = 100000,
    StartGameBag = 100001,
    StartGameGcm = 100002,
}
