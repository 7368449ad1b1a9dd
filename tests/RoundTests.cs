using UnityEngine;
using Xunit;

public class RoundTests {
    [Fact]
    public void LaunchShowsTheMenuWithPoolAndTable() {
        Scene s = Game.Launch();
        Assert.True(s.gameManager.enabled);
        // The pool holds ten balls, and every one stays hidden until a round starts; the high
        // score table has five rows.
        Assert.Equal(10, Game.Pool(s).Length);
        Assert.All(Game.Pool(s), b => Assert.False(b.renderer.enabled));
        Assert.Equal(5, HightScore.HeightScoreTable.table.Length);
        Assert.False(s.ballControl.enabled);
    }

    [Fact]
    public void ArcadeStartsWithBannerCountdownBallAndTimer() {
        Scene s = Game.Launch();
        s.gameManager.DoArcadeButton();
        Engine.Run(5);
        Assert.True(HintManager.inProcess);
        // A non-zero y means the "level1" banner has moved away from its resting place, so the
        // intro banner is playing.
        Assert.NotEqual(0, Game.Banner(s, "level1").rectTransform.anchoredPosition.y);
        Assert.True(Game.Pool(s)[0].renderer.enabled);
        // Ball control stays off for the first 150 frames (3 seconds) of the countdown and must
        // come on within the next 100 frames.
        Assert.False(Engine.Run(150, () => s.ballControl.enabled));
        Assert.True(Engine.Run(100, () => s.ballControl.enabled));
        Assert.True(s.timer.enabled);
        // The arcade timer starts at 30 seconds and is compared to one decimal place.
        Assert.Equal(30, s.timer.timeCount, 1);
        Assert.Equal(Scene.spawnPoint.z, Game.Pool(s)[0].transform.position.z, 2);
    }

    [Fact]
    public void EndlessStartsWithoutBanner() {
        Scene s = Game.Launch();
        s.gameManager.DoEndlessButton();
        Engine.Run(5);
        Assert.False(HintManager.inProcess);
        Assert.True(Engine.Run(200, () => s.ballControl.enabled));
        Assert.Equal(GameManager.GameType.endless, GameManager.TypeOfGame);
    }

    [Fact]
    public void ThrowFliesOnlyFromAPressOnTheRestingBall() {
        Scene s = Game.Play();
        Calls calls = new Calls("ForceBall");
        GameObject ball = Game.Pool(s)[0];
        // The press lands at (20, 460), away from the resting ball, so dragging and releasing must
        // leave it still and raise no ForceBall.
        Input.mousePosition = new Vector3(20, 460, 0);
        Input.SetMouseButton(true);
        Engine.Run(5);
        Input.mousePosition = new Vector3(20, 300, 0);
        Input.SetMouseButton(false);
        Engine.Run(2);
        Assert.Equal(0, ball.rigidbody.velocity.magnitude);
        Assert.Empty(calls.names);

        // A flick with offset 0 takes the resting ball, pool[0], and one ForceBall call launches
        // it upward.
        Assert.Same(ball, Player.Flick(s, 0));
        Engine.Run(3);
        Assert.True(ball.rigidbody.velocity.y > 5);
        Assert.Single(calls.names);

        float rising = ball.rigidbody.velocity.y;
        // Clicking the ball while it is in the air must not throw it again: it keeps losing upward
        // speed and ForceBall still has a single call.
        Game.Click(s.mainCamera.WorldToScreenPoint(ball.transform.position));
        Assert.True(ball.rigidbody.velocity.y < rising);
        Assert.Single(calls.names);
    }

    [Fact]
    public void GoalsScoreCleanStreaksAndMissBreaksThem() {
        Scene s = Game.Launch();
        bool[] Shown() => System.Array.ConvertAll(s.badges, b => b.gameObject.activeSelf);
        Assert.Equal(new[] { false, false, false, false }, Shown());
        Game.Start(s);
        // The first goal gives 2 points and no badge, and the second brings the total to 10 and
        // shows the first badge.
        Assert.True(Game.Score(s));
        Engine.Frame();
        Assert.Equal("2", s.score.text);
        Assert.Equal(new[] { false, false, false, false }, Shown());
        Assert.True(Game.Score(s));
        Engine.Frame();
        Assert.Equal("10", s.score.text);
        Assert.Equal(new[] { true, false, false, false }, Shown());

        // A flick with offset 150 misses; the missed ball is parked at y = -100, the first badge
        // goes away and the score stays at 10.
        GameObject missed = Player.Flick(s, 150);
        Assert.False(Player.Outcome(missed));
        Engine.Frame();
        Assert.Equal(-100, missed.transform.position.y);
        Assert.False(s.badges[0].gameObject.activeSelf);
        Assert.Equal("10", s.score.text);
    }

    [Fact]
    public void EndlessGoalsGiveTimeAndLevelUp() {
        Scene s = Game.Play(true);
        Assert.True(Game.Score(s));
        float before = s.timer.timeCount;
        int frame = Engine.frameCount;
        Assert.True(Game.Score(s));
        // Expected time is the old time, minus 0.02 s for each frame between the two goals, plus 2
        // s for the goal; for example 10 frames from 30 gives 30 - 0.2 + 2 = 31.8.
        Assert.Equal(before - (Engine.frameCount - frame) * 0.02f + 2, s.timer.timeCount, 1);
        GameObject third = Player.Flick(s, 0);
        // The level-up banner moves before the third ball has finished resolving; afterwards the
        // score is 22, the level text reads 2 and levelUpShot has emitted one particle.
        Assert.True(Engine.Run(200, () => Game.Banner(s, "levelup").rectTransform.anchoredPosition.y != 0));
        Assert.True(Player.Outcome(third));
        Assert.Equal("22", s.score.text);
        Assert.Equal("2", s.level.text);
        Assert.Equal(1, s.levelUpShot.particleCount);
    }

    [Fact]
    public void TouchingTheRimMakesTheBallNotClean() {
        Scene s = Game.Play();
        GameObject ball = Game.Pool(s)[0];
        // Placing the ball on the rim for one frame is enough to mark it as not clean.
        ball.transform.position = s.rim.transform.position;
        Engine.Frame();
        Assert.False(ball.GetComponent<BallInfo>().isClean);
    }

    [Fact]
    public void EverySecondMissFromLevelThreeAsksForFreezeHoop() {
        Scene s = Game.Play();
        Calls calls = new Calls("AddFreezHoopBall");
        // At level index 2 the first miss raises no AddFreezHoopBall, and the second miss raises
        // exactly one.
        GameManager.currentPlayer.level = 2;
        Assert.False(Player.Outcome(Player.Flick(s, 150)));
        Assert.Empty(calls.names);
        Assert.False(Player.Outcome(Player.Flick(s, 150)));
        Assert.Single(calls.names);
    }

    [Fact]
    public void NextHiddenBallAppearsWhenTheSpawnBoxEmpties() {
        Scene s = Game.Play();
        GameObject[] pool = Game.Pool(s);
        Assert.False(pool[1].renderer.enabled);
        Player.Flick(s, 0);
        Engine.Run(10);
        // Throwing pool[0] empties the spawn box, so pool[1] appears at spawn height while pool[2]
        // stays hidden.
        Assert.True(pool[1].renderer.enabled);
        Assert.Equal(Scene.spawnPoint.y, pool[1].transform.position.y, 3);
        Assert.False(pool[2].renderer.enabled);
    }

    /// <summary>
    /// Takes the last pooled ball, resets it and marks it not clean, so goals raised straight
    /// through the "Gol" event count as goals that are not clean.
    /// </summary>
    static BallInfo UncleanBall(Scene s) {
        BallInfo info = Game.Pool(s)[9].GetComponent<BallInfo>();
        info.Reset();
        info.isClean = false;
        return info;
    }

    [Fact]
    public void ArcadePointsDoublePerLevelAndStreakCountsUpToFive() {
        Scene s = Game.Play();
        BallInfo info = UncleanBall(s);
        GameManager.currentPlayer.level = 2;
        for (int i = 0; i < 6; i++) CEvent.Event("Gol", info);
        Engine.Frame();
        // At level index 2, six such goals add up to exactly 320 and show the fourth badge and the
        // "hot" banner.
        Assert.Equal("320", s.score.text);
        Assert.True(s.badges[3].gameObject.activeSelf);
        Assert.NotEqual(0, Game.Banner(s, "hot").rectTransform.anchoredPosition.x);
    }

    [Fact]
    public void EndlessLevelsUpOnTenInARowAndSpeedsTheHoopFromLevelThree() {
        Scene s = Game.Play(true);
        BallInfo info = UncleanBall(s);
        for (int i = 0; i < 10; i++) CEvent.Event("Gol", info);
        // Ten goals in a row take endless from level 0 to 1 with the hoop still standing; ten more
        // reach level 2 and set the hoop speed to 0.175.
        Assert.Equal(1, GameManager.currentPlayer.level);
        Assert.Equal(0, Game.Field<float>(s.hoop, "speed"));
        for (int i = 0; i < 10; i++) CEvent.Event("Gol", info);
        Assert.Equal(2, GameManager.currentPlayer.level);
        Assert.Equal(0.175f, Game.Field<float>(s.hoop, "speed"));
    }
}
