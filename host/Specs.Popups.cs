// Scene setup for the popups job: entries in the form of Scenes.BaseSpecs (a later entry for the same key wins).
public static partial class Scenes
{
    static readonly string[] PopupSpecs =
    {
        // Panels the prefabs hold hidden until the code shows them.
        "Shop_pre.ShopView !", "ShopPayEnd_pre.SucessObj !", "ShopPayEnd_pre.FailsObj !",
        "VipShowInfo_pre.NotVip !", "VipShowInfo_pre.IsVip !", "VipShowInfo_pre.VipLvUp !",
        "Top100_pre.TopDataInfo !", "InBoxListBox_pre.UrlBtn !",
        "SendGift_pre.SendGift !", "SendGift_pre.RecvGift !",
        "FriendSystem_pre.NoFBPanel !", "FriendSystem_pre.FBPanel !", "FriendSystem_pre.NoFriendPanel !",
        "FriendSystem_pre.FriendListPanel !", "FriendSystem_pre.InvitePanel !", "FriendSystem_pre.InviteEndPanel !",
        "FriendSystem_pre.GiftsStartPanel !", "FriendSystem_pre.GiftsPanel !", "FriendSystem_pre.GiftsEndPanel !",
        "FriendSystem_pre.NoBagNotice !", "FriendSystem_pre.GiftStartBtn !", "FriendSystem_pre.SendGiftsBtn !",
        "InviteInfo_pre.BtnAdd !", "GiftsInfo_pre.BtnAdd !", "CheckBag_pre.WaitAnimObj2 !",
    };
}
