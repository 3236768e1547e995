/*
 * Builds the first scene's manager tree by hand, registers two probe views for one event and
 * checks that both get it once, even when the first unregisters during the send. After one engine
 * step the scene change has destroyed the views but not the ControlManager, and a later event no
 * longer reaches the old view.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's event wiring as the first scene joins it: ControlManager, EventManager, a view.
public class EventWiringTests
{
    class ProbeView : ViewBase, EventHandler
    {
        public readonly List<object> Got = new List<object>();
        public bool Once; // unregisters while the first event is being sent

        public void Join() { RegisterEventHandle(EM_GAMEEVENT.miniGameOk, this); }

        public void HandleEventMsg(EM_GAMEEVENT EventId, object Parameter1, object Parameter2) { Got.Add(Parameter1); if (Once) UnregisterObjEvent(this); }
    }

    [Fact]
    public void SendEventReachesRegisteredViewUntilSceneLoad()
    {
        EngineLoop.Reset();
        // For any scene name the loader here makes only a GameObject called Camera, so the level
        // load in the step adds nothing else.
        EngineLoop.SceneBuilder = name => new GameObject("Camera");
        ControlManager control = null;
        EngineLoop.Build(() =>
        {
            GameObject root = new GameObject("ControlManager");
            root.tag = "ControlManager";
            control = root.AddComponent<ControlManager>();
            GameObject ev = new GameObject("EventMgr");
            ev.transform.parent = root.transform;
            control.m_EventMgr = ev.AddComponent<EventManager>();
        });
        ProbeView first = new GameObject("First").AddComponent<ProbeView>();
        first.Once = true;
        first.Join();
        ProbeView view = new GameObject("View").AddComponent<ProbeView>();
        view.Join();

        control.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameOk, 7);
        Assert.Equal(new object[] { 7 }, first.Got);
        // view still gets 7 although first removed itself inside its handler, so a removal during
        // SendEvent must not skip the next handler.
        Assert.Equal(new object[] { 7 }, view.Got);

        EngineLoop.Step(); // ControlManager.Start loads "UserLogin" at the end of the frame
        Assert.Equal("UserLogin", Application.loadedLevelName);
        // Object's == counts a destroyed object as null, so this holds even though the test still
        // keeps the reference.
        Assert.True(view == null);
        Assert.True(control != null);
        control.m_EventMgr.SendEvent(EM_GAMEEVENT.miniGameOk, 8);
        // Still one entry: the 8 never reached the destroyed view.
        Assert.Single(view.Got);
    }
}
