using UnityEngine;
using Xunit;

public class LoginTests
{
    [Fact]
    public void GuestLoginLoadsIntoTheLobbyWithTheServersCoins()
    {
        using (Play play = new Play().GuestToLobby())
        {
            Assert.NotEqual("0", play.Control.m_DBMgr.m_LvDB.V_UserId);
            Assert.Equal(play.Server.StartGold, play.Control.m_DBMgr.m_LvDB.V_GetNowPoint);
            Assert.Empty(EngineLoop.Exceptions);
        }
    }
}
