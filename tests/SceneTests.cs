/*
 * Exercises the scene pieces apart from scoring: hoop movement and its pause, stop and speed-up
 * events, language switching and its saved choice, the pull, drop and push zones, the colour
 * picker, the net mesh that follows its bone, page and background changes sent over the event bus,
 * and the ads canvas and video button. Each test launches a fresh scene through Game, steps frames
 * with Engine (0.02 s each) and often reads printed output through Game.Output.
 */
using UnityEngine;
using Xunit;

public class SceneTests {
    [Fact]
    public void HoopMovesByTypePausesStopsAndSpeedsUp() {
        Transform hoop = Game.Launch().hoop.transform;
        Vector3 start = hoop.localPosition;
        // Movement type 1 moves the hoop only along y, and type 2 moves it along both x and y.
        HoopMoving.SetSpeedHoop(1, 1);
        Engine.Run(10);
        Assert.Equal(start.x, hoop.localPosition.x);
        Assert.NotEqual(start.y, hoop.localPosition.y);
        HoopMoving.SetSpeedHoop(1, 2);
        Engine.Run(10);
        Assert.NotEqual(start.x, hoop.localPosition.x);
        Assert.NotEqual(start.y, hoop.localPosition.y);

        // A pause of 1 second: after 40 frames (0.8 s) x is unchanged, and by 60 frames (1.2 s)
        // the hoop has moved again.
        CEvent.Event("PauseHoop", 1f);
        Vector3 paused = hoop.localPosition;
        Engine.Run(40);
        Assert.Equal(paused.x, hoop.localPosition.x);
        Engine.Run(20);
        Assert.NotEqual(paused.x, hoop.localPosition.x);

        // StopHoop puts the hoop back at its starting position and keeps it there.
        CEvent.Event("StopHoop");
        Engine.Run(10);
        Assert.Equal(start.x, hoop.localPosition.x);
        Assert.Equal(start.y, hoop.localPosition.y);
        CEvent.Event("SpeedUp");
        Engine.Run(10);
        // After SpeedUp the hoop moves along x only, at speed 0.175; 10 frames are 0.2 s, so x
        // grows by 0.175 × 0.2 = 0.035.
        Assert.Equal(start.x + 0.175f * 0.2f, hoop.localPosition.x, 3);
        Assert.Equal(start.y, hoop.localPosition.y);
    }

    [Fact]
    public void LanguageSwapsPictureAndTextAndIsRemembered() {
        Scene s = Game.Launch();
        s.language.SetupRu();
        Assert.Same(s.titleRu, s.title.sprite);
        Assert.Equal("Забрось мяч в кольцо", s.rulesText.text);
        // Launching again with true brings the scene up in Russian with the Russian toggle on, so
        // the choice is kept between launches.
        s = Game.Launch(true);
        Assert.Same(s.titleRu, s.title.sprite);
        Assert.True(s.russian.isOn);
        Assert.False(s.english.isOn);
        s.language.SetupEn();
        Assert.Same(s.titleEn, s.title.sprite);
        Assert.Equal("Flick the ball into the hoop", s.rulesText.text);
        // Switching back to English deletes the "ru" key from PlayerPrefs.
        Assert.False(PlayerPrefs.HasKey("ru"));
    }

    [Fact]
    public void ZonesPullDropAndPushAndPooledBallsAreIgnored() {
        Scene s = Game.Play();
        GameObject ball = Game.Pool(s)[0], parked = Game.Pool(s)[5];
        Vector3 centre = s.magnetic.transform.position;
        // The live ball, a parked pool ball and the ball source all sit inside the magnet zone;
        // only the live ball is pulled toward the centre, and the other two keep zero velocity.
        ball.transform.position = centre + new Vector3(0.3f, 0.15f, 0);
        parked.transform.position = centre + new Vector3(-0.3f, 0.15f, 0);
        s.ballSource.transform.position = centre + new Vector3(0, 0.15f, 0.25f);
        Engine.Run(3);
        Assert.True(ball.rigidbody.velocity.x < 0);
        Assert.Equal(0, parked.rigidbody.velocity.magnitude);
        Assert.Equal(0, s.ballSource.rigidbody.velocity.magnitude);

        // Below the centre the ball's sideways speed of 4 is replaced by a fall faster than 1.5,
        // and the velocity then stays the same over the next two frames.
        ball.transform.position = centre + new Vector3(0, -0.25f, 0);
        ball.rigidbody.velocity = new Vector3(4, 0, 0);
        Engine.Run(3);
        Vector3 dropped = ball.rigidbody.velocity;
        Assert.True(dropped.y < -1.5f && dropped.x == 0);
        Engine.Run(2);
        Assert.Equal(dropped, ball.rigidbody.velocity);

        ball.transform.position = s.wind.transform.position;
        ball.rigidbody.velocity = Vector3.zero;
        Engine.Run(3);
        // In the wind zone a resting ball is pushed toward +x.
        Assert.True(ball.rigidbody.velocity.x > 0);
    }

    [Fact]
    public void ColorPickerRaisesTheEventOfTheClickedColour() {
        Scene s = Game.Launch();
        Calls calls = new Calls("RedPicked", "BluePicked");
        // On the picker, local point (0.3, -0.3) is red and (-0.3, 0.3) is blue; a click at screen
        // point (5, 5) hits nothing and raises no event.
        Vector3 red = s.screensCamera.WorldToScreenPoint(s.picker.TransformPoint(new Vector3(0.3f, -0.3f, 0)));
        Game.Click(red);
        Game.Click(s.screensCamera.WorldToScreenPoint(s.picker.TransformPoint(new Vector3(-0.3f, 0.3f, 0))));
        Game.Click(new Vector3(5, 5, 0));
        Assert.Equal(new[] { "RedPicked", "BluePicked" }, calls.names);
        // With the mesh colours emptied, a click only prints the error line.
        s.picker.GetComponent<MeshFilter>().mesh.colors = new Color[0];
        Assert.Equal("Mesh is NULL or has no colours!\n", Game.Output(() => Game.Click(red)));
    }

    [Fact]
    public void NetVerticesFollowTheirCollider() {
        Scene s = Game.Launch();
        Vector3[] rest = (Vector3[])s.netMesh.vertices.Clone();
        s.netBone.localPosition += new Vector3(0, -0.1f, 0);
        Engine.Run(5);
        Vector3[] now = s.netMesh.vertices;
        // Vertex 7 follows the bone all the way down by 0.1, vertex 6 moves part of the way and
        // ends up between its rest height and vertex 7, and vertex 2 does not move.
        Assert.Equal(rest[7].y - 0.1f, now[7].y, 3);
        Assert.True(now[6].y < rest[6].y && now[6].y > now[7].y);
        Assert.Equal(rest[2].y, now[2].y);
    }

    [Fact]
    public void EventBusTogglesPagesAndListsItsWaiters() {
        Scene s = Game.Launch();
        // Each page change swaps the texture on the backdrop material: menu, play, result, high
        // score, and back to menu after exit.
        System.Func<Texture> backdrop = () => s.backdrop.material.GetTexture("_MainTex");
        Assert.Same(s.screens.mainMenuBG, backdrop());
        s.gameManager.DoArcadeButton();
        Assert.Same(s.screens.playBG, backdrop());
        s.gameManager.EndGame();
        Assert.Same(s.screens.resultBG, backdrop());
        s.gameManager.DoHightscoreButton();
        Assert.Same(s.screens.hightScoreBG, backdrop());
        s.gameManager.DoExitButton();
        Assert.Same(s.screens.mainMenuBG, backdrop());

        // Any component can be switched on or off by raising the matching event with a bool.
        CEvent.Event("EnableBallControll", true);
        Assert.True(s.ballControl.enabled);
        CEvent.Event("ShowGUIBG", false);
        Assert.False(s.background.enabled);
        CEvent.Event("EnableScreensCamera", false);
        Assert.False(s.screensCamera.enabled);
        // DisplayEvents prints each event with its waiters and their priority.
        Assert.Contains("OnGUIPageChange, priority 0: C3DScreens", Game.Output(CEvent.DisplayEvents));
    }

    [Fact]
    public void AdsCanvasHidesAfterThreeSecondsAndVideoButtonFollowsAvailability() {
        Scene s = Game.Launch();
        // The ads canvas is still shown after 140 frames (2.8 s) and is hidden by 160 frames (3.2
        // s).
        s.disablerAds.ShowAds();
        Assert.True(s.adsCanvas.enabled);
        Engine.Run(140);
        Assert.True(s.adsCanvas.enabled);
        Engine.Run(20);
        Assert.False(s.adsCanvas.enabled);

        PlayVideoZoneButton.PlayVideoAd();
        Assert.True(s.videoButtonImage.enabled);
        // An availability change for "zone" hides the video button image, and a change for any
        // other zone shows it again.
        AdColony.OnAdAvailabilityChange(true, "zone");
        Assert.False(s.videoButtonImage.enabled);
        AdColony.OnAdAvailabilityChange(true, "other");
        Assert.True(s.videoButtonImage.enabled);
    }

    [Fact]
    public void FanPageButtonOpensItsAddress() {
        Scene s = Game.Launch();
        Assert.Contains("https://fanpage.example/touchball", Game.Output(s.gameManager.GoToFBGroup));
    }
}
