/*
 * Runs each special ball in endless mode at level index 4: the ball is queued by event, shows up
 * as the next pool ball with its own material, and is scored; the test then checks its effect on
 * the timer or the hoop. The tests also check that special balls are refused at a lower level and
 * that leaving the round during a freeze does not start the countdown again.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpecialBallTests {
    /// <summary>Endless at level index 4: queues the ball, throws a plain one aside, then scores the special one.</summary>
    static Scene ScoreSpecial(string add, Func<BallManager, Material> material, string banner = null, float hoopSpeed = 0) {
        Scene s = Game.Play(true);
        GameManager.currentPlayer.level = 4;
        CEvent.Event(add);
        // The miss at offset 150 uses up the resting ball, so the queued special ball has to come
        // next as pool[1].
        Player.Flick(s, 150);
        Engine.Run(10);
        Assert.Same(material(s.ballManager), Game.Pool(s)[1].renderer.material);
        if (banner != null) Assert.NotEqual(0, Game.Banner(s, banner).rectTransform.anchoredPosition.x);
        GameObject special = Player.Flick(s, 0);
        // The hoop gets a speed after the throw so that a freeze has movement to stop.
        if (hoopSpeed > 0) HoopMoving.SetSpeedHoop(hoopSpeed);
        Assert.True(Player.Outcome(special));
        return s;
    }

    /// <summary>Each value stands still for three seconds, then every one of them changes.</summary>
    static void AssertStandsThenMoves(params Func<float>[] values) {
        // 150 frames are 3 seconds of standing still; after that, every value must have changed
        // within 300 more frames (6 s).
        float[] before = values.Select(v => v()).ToArray();
        Engine.Run(150);
        Assert.Equal(before, values.Select(v => v()));
        Assert.True(Engine.Run(300, () => values.Select((v, i) => v() != before[i]).All(changed => changed)));
    }

    [Fact]
    public void FreezeTimeBallStopsTheCountdownForAWhile() {
        Scene s = ScoreSpecial("AddFreezBall", b => b.freezeTimeBallMaterial, "freezetime");
        AssertStandsThenMoves(() => s.timer.timeCount);
    }

    [Fact]
    public void SpeedyBallDoublesTheCountdown() {
        Scene s = ScoreSpecial("AddFireBall", b => b.fireBallMaterial);
        float time = s.timer.timeCount;
        Engine.Run(50);
        // 50 frames are 1 second, and the timer drops by 2 in that time, which is twice the normal
        // rate.
        Assert.Equal(time - 2, s.timer.timeCount, 1);
    }

    [Fact]
    public void FreezeHoopBallStopsTheMovingHoop() {
        Scene s = ScoreSpecial("AddFreezHoopBall", b => b.freezHoopBallMaterial, "freezeball", 0.05f);
        AssertStandsThenMoves(() => s.hoop.transform.position.x);
    }

    [Fact]
    public void FreezeHoopAndTimeBallStopsBoth() {
        Scene s = ScoreSpecial("AddFreezHoopAndTimeBall", b => b.freezHoopAndTimeBallMaterial, null, 0.05f);
        AssertStandsThenMoves(() => s.hoop.transform.position.x, () => s.timer.timeCount);
    }

    [Fact]
    public void SpecialBallsAreRefusedBelowLevelFive() {
        Scene s = Game.Play(true);
        GameManager.currentPlayer.level = 3;
        CEvent.Event("AddFreezBall");
        Player.Flick(s, 150);
        Engine.Run(10);
        // At level index 3 the request is ignored and the next ball stays Simple.
        Assert.Equal(BallType.Simple, Game.Pool(s)[1].GetComponent<BallInfo>().config.type);
    }

    [Fact]
    public void LeavingDuringAFreezeDoesNotRestartTheCountdown() {
        Scene s = ScoreSpecial("AddFreezBall", b => b.freezeTimeBallMaterial);
        s.gameManager.DoExitButton();
        // After exiting during a time freeze, the timer stays off for 400 frames (8 s), which is
        // longer than the freeze.
        Assert.False(Engine.Run(400, () => s.timer.enabled));
    }
}
