/*
 * These tests play the game flow on a fresh scene, stepping frames: the arcade countdown and level
 * change, the end of the game and saved bests, pause, restart, exit and escape, the high-score
 * table and the banner queue. Engine.Run with a condition serves as a bounded wait, and its result
 * is asserted.
 */
using System.Linq;
using HightScore;
using UnityEngine;
using Xunit;

public class FlowTests {
    [Fact]
    public void CountdownWarnsThenTimeUpStartsTheNextArcadeLevel() {
        Scene s = Game.Play();
        Calls calls = new Calls("AddFreezBall");
        Assert.True(Engine.Run(1500, () => s.timer.timeCount < 10));
        // The bar shows the remaining time over 30, so with 9.5 left it reads about 0.317.
        Assert.Equal(s.timer.timeCount / 30, s.progressBar.fillAmount, 3);
        Assert.NotEqual(0, Game.Banner(s, "faster").rectTransform.anchoredPosition.x);
        // Only one AddFreezBall is raised while the time runs from 30 down to under 10.
        Assert.Single(calls.names);

        Assert.True(Engine.Run(600, () => !s.timer.enabled));
        Engine.Run(2);
        Assert.NotEqual(0, Game.Banner(s, "timeisup").rectTransform.anchoredPosition.y);
        // An arcade time-up moves on to level 2 and leaves the result empty instead of ending the
        // game.
        Assert.Equal("2", s.level.text);
        Assert.Equal("", s.result.text);
        Assert.True(Engine.Run(400, () => s.timer.enabled));
        Vector3 hoop = s.hoop.transform.position;
        Engine.Run(10);
        // At level 2 the hoop slides sideways but keeps its height.
        Assert.NotEqual(hoop.x, s.hoop.transform.position.x);
        Assert.Equal(hoop.y, s.hoop.transform.position.y);

        // Leaving while the next level's banner plays keeps the ball and the timer stopped.
        s.timer.timeCount = 0;
        Engine.Run(2);
        s.gameManager.DoExitButton();
        Assert.False(Engine.Run(400, () => s.ballControl.enabled || s.timer.enabled));
    }

    [Fact]
    public void EndOfGameShowsResultKeepsBestsAndAsksForAnAd() {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.SetInt("topEndlessScore", 40);
        Scene s = Game.Play(true, true);
        Assert.True(Game.Score(s));
        s.timer.timeCount = 0;
        Engine.Run(2);
        // One scored flick leaves a result of 2, which does not replace the saved endless best of
        // 40.
        Assert.Equal("2", s.result.text);
        Assert.Equal("40", s.best.text);
        Assert.True(s.videoButtonImage.enabled);

        s.gameManager.DoArcadeButton();
        Assert.True(Engine.Run(400, () => s.ballControl.enabled));
        Assert.True(Game.Score(s));
        // Setting the level to 3 before the time-up makes this arcade round show its 2 as the
        // best.
        GameManager.currentPlayer.level = 3;
        s.timer.timeCount = 0;
        Engine.Run(2);
        Assert.Equal("2", s.best.text);
        Assert.False(s.ballControl.enabled);

        // A relaunch that keeps prefs must still show both bests, so they have to come from saved
        // prefs.
        s = Game.Launch(true);
        s.gameManager.DoHightscoreButton();
        Assert.Equal("2", s.bestArcade.text);
        Assert.Equal("40", s.bestEndless.text);
    }

    [Fact]
    public void PauseRestartExitAndEscape() {
        Scene s = Game.Play();
        Assert.True(Game.Score(s));
        s.gameManager.PauseGame();
        float time = s.timer.timeCount;
        Engine.Run(20);
        Assert.Equal(time, s.timer.timeCount);
        s.gameManager.UnPauseGame();
        Engine.Run(5);
        Assert.True(s.timer.timeCount < time);

        s.gameManager.DoRestartButton();
        Engine.Run(2);
        Assert.Equal("0", s.score.text);
        Assert.False(s.ballControl.enabled);
        Assert.True(Engine.Run(300, () => s.ballControl.enabled));
        // Restart puts the timer back to 30, compared to one decimal place.
        Assert.Equal(30, s.timer.timeCount, 1);

        s.gameManager.DoExitButton();
        Engine.Run(2);
        Assert.False(s.ballControl.enabled);
        Assert.False(s.timer.enabled);
        Assert.All(Game.Pool(s), b => Assert.False(b.renderer.enabled));
        Input.PressKey(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ExitDuringTheCountdownCancelsTheStart() {
        Scene s = Game.Launch();
        s.gameManager.DoArcadeButton();
        Engine.Run(60);
        s.gameManager.DoExitButton();
        // Exiting 60 frames into the start must keep the ball and the timer off for the next 300
        // frames.
        Assert.False(Engine.Run(300, () => s.ballControl.enabled || s.timer.enabled));
    }

    [Fact]
    public void HighScoreTableKeepsTheTopFiveSavedInOrder() {
        Game.Launch();
        HeightScoreTable.table = null;
        int[] scores = { 10, 50, 30, 20, 30, 5 };
        for (int i = 0; i < scores.Length; i++)
            HeightScoreTable.AddMemory(new PlayerInfo { name = "p" + i, score = scores[i] });
        // Clearing the table before LoadTable makes the check rest on what was saved, not on the
        // table in memory.
        HeightScoreTable.table = null;
        HeightScoreTable.LoadTable();
        // The table keeps the top five by score, puts tied scores in the order added (p2 before
        // p4) and drops the 5.
        Assert.Equal(new[] { "p1", "p2", "p4", "p3", "p0" }, HeightScoreTable.table.Select(p => p.name));
        Assert.Equal(new[] { 50, 30, 30, 20, 10 }, HeightScoreTable.table.Select(p => p.score));
    }

    [Fact]
    public void BannersPlayHorizontalThenVerticalAndStopAll() {
        Scene s = Game.Launch();
        RectTransform hot = Game.Banner(s, "hot").rectTransform, awesome = Game.Banner(s, "awesome").rectTransform;
        RectTransform level2 = Game.Banner(s, "level2").rectTransform, level3 = Game.Banner(s, "level3").rectTransform;
        HintManager.AddVElementToQueue("level2");
        HintManager.AddHElementToQueue("hot");
        HintManager.AddHElementToQueue("awesome");
        Engine.Frame();
        Assert.True(HintManager.inProcess);
        // After one frame the later horizontal banner, awesome, is showing, while the vertical one
        // waits.
        Assert.NotEqual(0, awesome.anchoredPosition.x);
        Assert.Equal(0, level2.anchoredPosition.y);
        Assert.True(Engine.Run(100, () => level2.anchoredPosition.y != 0));
        // When level2 drops in, awesome is already back at 0, and hot does not appear in the next
        // 60 frames.
        Assert.Equal(0, awesome.anchoredPosition.x);
        Assert.False(Engine.Run(60, () => hot.anchoredPosition.x != 0));
        HintManager.AddVElementToQueue("level2");
        Engine.Run(2);

        HintManager.AddVElementToQueue("level3");
        HintManager.StopAllHints();
        Engine.Run(2);
        // StopAllHints brings the showing banner back to 0 and drops the queued level3, which
        // never appears.
        Assert.Equal(0, level2.anchoredPosition.y);
        Assert.True(Engine.Run(3, () => !HintManager.inProcess));
        Assert.Equal(0, level3.anchoredPosition.y);
    }
}
