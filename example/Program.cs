using System;
using UnityEngine;

/// <summary>The player's hand: flicks the ball with the mouse, as a finger would on the screen.</summary>
public static class Player {
    /// <summary>
    /// Presses where the camera sees the waiting ball, drags it up by dy pixels (and dx sideways)
    /// over ten frames and releases. Returns the ball that was pressed, or null when none was.
    /// </summary>
    public static GameObject Flick(Scene scene, float dx, float dy = 240) {
        Vector3 start = scene.mainCamera.WorldToScreenPoint(Scene.spawnPoint);
        start.z = 0;
        RaycastHit hit;
        bool onBall = Physics.Raycast(scene.mainCamera.ScreenPointToRay(start), out hit, 100f) && hit.transform.tag == "Ball";
        Input.mousePosition = start;
        Input.SetMouseButton(true);
        Engine.Frame();
        for (int i = 1; i <= 10; i++) {
            Input.mousePosition = start + new Vector3(dx, dy, 0) * (i / 10f);
            Engine.Frame();
        }
        Input.SetMouseButton(false);
        Engine.Frame();
        return onBall ? hit.transform.gameObject : null;
    }

    /// <summary>Runs until the thrown ball is parked again: true when it went in.</summary>
    public static bool Outcome(GameObject ball) {
        Engine.Run(400, () => !ball.renderer.enabled);
        return ball.GetComponent<BallInfo>().isClogget;
    }

    /// <summary>Sideways drag that aims at where the hoop stands now.</summary>
    public static float Aim() { return HoopMoving.HoopTransformPosition.x * Screen.width * 0.11f; }
}

public static class Program {
    /// <summary>The streak badge on show, or none.</summary>
    static string Badge(Scene scene) {
        UnityEngine.UI.Image shown = Array.Find(scene.badges, b => b.gameObject.activeSelf);
        return shown == null ? "none" : shown.gameObject.name;
    }

    public static void Main() {
        Scene scene = Scene.Build();
        Engine.Run(2);
        Console.WriteLine("Splash done; menu on. Best arcade score so far: " + PlayerPrefs.GetInt("topArcadeScore") + ", streak badge " + Badge(scene));

        scene.gameManager.DoArcadeButton();
        Console.WriteLine("Arcade pressed: level 1, ready, steady, throw...");
        string level = "";
        for (int n = 1; scene.result.text == "" && !Engine.quit && Engine.frameCount < 20000; ) {
            if (!scene.ballControl.enabled) {
                Engine.Frame();
                continue;
            }
            if (scene.level.text != level) {
                level = scene.level.text;
                Console.WriteLine("Level " + level + ", " + scene.timer.timeCount.ToString("F0") + " s on the clock");
            }
            bool aside = n % 4 == 0;
            GameObject ball = Player.Flick(scene, aside ? 150 : Player.Aim());
            if (ball == null) continue;
            bool gol = Player.Outcome(ball);
            Console.WriteLine("Throw " + n++ + (aside ? " (far to the side)" : "") + ": " + (gol ? "goal" : "miss") + ", score " + scene.score.text + ", streak badge " + Badge(scene));
        }
        Engine.Run(5);
        Console.WriteLine("Game over. Result " + scene.result.text + ", best " + scene.best.text);
        Console.WriteLine("Best arcade score saved: " + PlayerPrefs.GetInt("topArcadeScore"));
    }
}
