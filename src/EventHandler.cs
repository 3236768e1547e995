/*
 * Contract for receiving a game event id with two untyped parameters.
 */
using System;
/// <summary>
/// 接受消息处理
/// </summary>
public interface EventHandler
{
    void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2);
}
