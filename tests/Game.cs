using System.Collections;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example's scene afresh for each test.</summary>
public static class Game {
    /// <summary>The event bus keeps its waiters in a static table, emptied before each new scene.</summary>
    public static void ClearEvents() {
        ((Hashtable)typeof(CEvent).GetField("registeredEvents", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }

    /// <summary>A new scene, launched to the menu; bests and language are forgotten unless keepPrefs.</summary>
    public static Scene Launch(bool keepPrefs = false) {
        ClearEvents();
        Engine.Reset();
        if (!keepPrefs) PlayerPrefs.DeleteAll();
        Scene scene = Scene.Build();
        Engine.Run(2);
        return scene;
    }

    /// <summary>Launches, presses Arcade or Endless, and waits out the start until the ball can be thrown.</summary>
    public static Scene Play(bool endless = false, bool keepPrefs = false) { return Start(Launch(keepPrefs), endless); }

    /// <summary>On the menu, presses Arcade or Endless and waits out the start until the ball can be thrown.</summary>
    public static Scene Start(Scene scene, bool endless = false) {
        if (endless) scene.gameManager.DoEndlessButton();
        else scene.gameManager.DoArcadeButton();
        Assert.True(Engine.Run(400, () => scene.ballControl.enabled));
        return scene;
    }

    public static T Field<T>(object owner, string name) {
        return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
    }

    public static GameObject[] Pool(Scene scene) { return Field<GameObject[]>(scene.ballManager, "ballsInGame"); }

    public static UnityEngine.UI.Image Banner(Scene scene, string name) {
        return System.Array.Find(scene.hints.GetComponentsInChildren<UnityEngine.UI.Image>(), i => i.gameObject.name == name);
    }

    /// <summary>Presses and releases the mouse at one screen point, a frame each.</summary>
    public static void Click(Vector3 screenPoint) {
        Input.mousePosition = screenPoint;
        Input.SetMouseButton(true);
        Engine.Frame();
        Input.SetMouseButton(false);
        Engine.Frame();
    }

    /// <summary>What the action writes to standard output.</summary>
    public static string Output(System.Action action) {
        System.IO.TextWriter stdout = System.Console.Out;
        System.IO.StringWriter written = new System.IO.StringWriter();
        System.Console.SetOut(written);
        try { action(); } finally { System.Console.SetOut(stdout); }
        return written.ToString();
    }

    /// <summary>A straight flick of the right length; true when it scored.</summary>
    public static bool Score(Scene scene) { return Player.Outcome(Player.Flick(scene, Player.Aim())); }
}

/// <summary>A waiter on the event bus that notes which of these events were raised.</summary>
public class Calls {
    public readonly System.Collections.Generic.List<string> names = new System.Collections.Generic.List<string>();
    public Calls(params string[] events) { CEvent.Registry(this, events); }
    void ForceBall() { names.Add("ForceBall"); }
    void AddFreezBall() { names.Add("AddFreezBall"); }
    void AddFreezHoopBall() { names.Add("AddFreezHoopBall"); }
    void RedPicked() { names.Add("RedPicked"); }
    void BluePicked() { names.Add("BluePicked"); }
}
