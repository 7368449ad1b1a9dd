/*
 * Runs the ball-throwing game: menus, the start countdown, scoring, level progression, and the
 * result screen with saved top scores. Other components reach it through the CEvent callbacks
 * registered in Awake and through its public button methods. Every page change goes through
 * SetPage. A round starts with Reset and then Play, whose SteadyReadyThrow coroutine waits for
 * hints and the countdown before it enables ball control and starts GameTimer. currentPlayer is
 * static and is replaced on every Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameManager : MonoBehaviour {

    public enum GUIPage { none = 0, mainMenu = 1, result = 2, play = 3, hightscore = 4, about = 5, enterName = 6, rules = 7 }

    public enum GameType {  arcade = 1, endless = 2 }

    public Animator anReadySteadyThrow;
    public GameObject hood;
    public UnityEngine.Events.UnityEvent OnReturnToMain;
    public AnimationCurve scaleCurveSRT;
    public Image[] imgXs;
    public AnimationCurve scaleCurveXs;
    public Text uiTextLevel;
    public Text uiTextScore;
    public Text uiResultScore;
    public Text uiTopResultScore;
    public AnimationCurve queueAnimCurve;
    public AnimationCurve scaleCurveProgressBar;


    private int golCount;
    private int cleanGolCount;
    private int totalCount;
    private int totalSerias;
    private float timeCount;
    private float streakTimeBonus;
    private float maxTimeCount;
    private bool showEndButton;
    private bool stopRST;
    private Rect fullResRect;
    private int basePoints;
    /// <summary>
    /// Static so that GameTimer can read the level to decide whether running out of time ends the
    /// whole game.
    /// </summary>
    public static HightScore.PlayerInfo currentPlayer;
    private string enterName;
    private bool[] flagsRotation;
    private Texture displayStay;
    private bool gameIsPlaying;

    private static GameManager handler;

    private class Profile {
        public int score;
        public int level;
        public int timeInGame;
    }

    private GUIPage currentPage = GUIPage.mainMenu;

    /// <summary>
    /// Raises OnGUIPageChange with both the new page and the current one before storing the new
    /// page, so listeners such as C3DScreens receive the previous page.
    /// </summary>
    private void SetPage (GUIPage page) {
        CEvent.Event("OnGUIPageChange", page, currentPage);
        currentPage = page;
    }

    private class QueueElement {
        public Texture texture;
        public Rect displayRect;
        public Vector2 position;
    }
    private Queue<QueueElement> queueElements = new Queue<QueueElement>();
    private QueueElement currentQueueElement;
    
    /// <summary>
    /// Static because GameTimer.EndTimer reads it to choose between ending the game and ending an
    /// arcade frame.
    /// </summary>
    public static GameType TypeOfGame = GameType.arcade;

    private bool freezeTime = true;

    public Text scoreArcade;
    public Text scoreEndless;

    public MagneticZone magnetic;

    public SimpleWindZone simpleWindZone;

    private float speedTimeKof = 1;
    void Awake () {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        handler = this;

        // Subscribes these methods by name; the listed names must match the method names below.
        CEvent.Registry(this, "Gol", "ForceBall", "DeactivateBall", "OnEndScreens", "DisplayBallNotification");
        
        fullResRect = new Rect(0f, 0f, Screen.width, Screen.height);

        basePoints = 2;

        streakTimeBonus = 1;
        // Update stays off until OnEndScreens leads to StartMenu, so the HUD is not refreshed
        // during the splash screens.
        enabled = false;
        displayStay = null;
        // Reset creates currentPlayer, so Update's null check passes and top scores are already
        // loaded before the menu shows.
        Reset();
    }

    void GetScores () {
        // PlayerPrefs.GetInt returns 0 for a missing key, so a first run shows top scores of 0.
        currentPlayer.topArcadeScore = PlayerPrefs.GetInt("topArcadeScore");
        currentPlayer.topEndlessScore = PlayerPrefs.GetInt("topEndlessScore");
    }

    void SaveScores () {
        PlayerPrefs.SetInt("topArcadeScore", currentPlayer.topArcadeScore);
        PlayerPrefs.SetInt("topEndlessScore", currentPlayer.topEndlessScore);
    }


    void OnEndScreens () {
        StartMenu();
    }


    void StartMenu () {
        SetPage(GUIPage.mainMenu);
        gameIsPlaying = false;
        fullResRect = new Rect(0, 0, 320, 480);
        HightScore.HeightScoreTable.LoadTable();
        // Re-enabling the component starts Update, which drives the HUD and the streak badges.
        enabled = true;
    }
    

    /// <summary>
    /// Clears every counter, replaces currentPlayer (reloading top scores) and stops three
    /// coroutines by name. Stopping by name only works on coroutines started with a string, which
    /// is how Play, Gol and EndFrameArcade start them.
    /// </summary>
    void Reset () {
        currentPlayer = new HightScore.PlayerInfo();
        golCount = 0;
        cleanGolCount = 0;
        totalCount = 0;
        totalSerias = 0;
        totalTenSerias = 0;
        totalCleanGols = 0;
        totalLevelGolCount = 0;
        currentPlayer.score = 0;
        currentPlayer.level = 0;
        currentPlayer.timeInGame = 0;
        GetScores();
        showEndButton = false;
        queueElements.Clear();
        currentQueueElement = null;
        freezeTime = true;
        StopCoroutine("SteadyReadyThrow");
        StopCoroutine("FreezTime");
        StopCoroutine("EndFrameArcadeIE");
    }

    public void PauseGame () {
        // A second pause call changes nothing; UnPauseGame always sets the scale back to 1.
        if (Time.timeScale == 0) {
            return;
        } else {
            Time.timeScale = 0;
        }
    }

    public void UnPauseGame () {
        Time.timeScale = 1;
    }

    public void DoExitButton () {
        SetPage(GUIPage.mainMenu);
        CEvent.Event("EndFrame");
        CEvent.Event("StopHoop");
        GameTimer.TimerStop();
        // Restores timeScale, because a paused game would otherwise stay frozen in the menu.
        UnPauseGame();
        BallManager.handler.EndFrame();
        BallControl.handler.EndFrame();
        Reset();
        stopRST = true;
    }

    public void DoArcadeButton () {
        SetPage(GUIPage.play);
        TypeOfGame = GameType.arcade;
        Reset();
        // The level1 hint is queued before the countdown; SteadyReadyThrow waits while
        // HintManager.inProcess is set, so the hint plays first.
        HintManager.AddVElementToQueue("level1");
        Play();
    }

    public void DoEndlessButton () {
        SetPage(GUIPage.play);
        TypeOfGame = GameType.endless;
        Reset();
        Play();
    }

    public void DoRestartButton () {
        SetPage(GUIPage.play);
        stopRST = true;
        // ResetRST rewinds the countdown animation before Play fires StartRST again.
        anReadySteadyThrow.SetTrigger("ResetRST");
        CEvent.Event("EndFrame");
        CEvent.Event("StopHoop");
        GameTimer.TimerStop();
        Reset();
        
        Play();
    }

    public void DoHightscoreButton () {
        SetPage(GUIPage.hightscore);
        // Shows the top scores GetScores loaded during the last Reset, updated by any EndGame
        // since then.
        scoreArcade.text = currentPlayer.topArcadeScore.ToString();
        scoreEndless.text = currentPlayer.topEndlessScore.ToString();
    }

    public void EndGame () {
        SetPage(GUIPage.result);
        HintManager.StopAllHints();
        showEndButton = true;
        CEvent.Event("EndFrame");
        CEvent.Event("StopHoop");
        freezeTime = true;
        uiResultScore.text = currentPlayer.score.ToString();
        if (TypeOfGame == GameType.arcade) {
            // The top score for the current mode only rises. For example, a stored 120 and a round
            // of 90 keep 120; a round of 150 would store and show 150.
            currentPlayer.topArcadeScore = Mathf.Max(currentPlayer.topArcadeScore, currentPlayer.score);
            uiTopResultScore.text = currentPlayer.topArcadeScore.ToString();
        } else {
            currentPlayer.topEndlessScore = Mathf.Max(currentPlayer.topEndlessScore, currentPlayer.score);
            uiTopResultScore.text = currentPlayer.topEndlessScore.ToString();
        }
        SaveScores();
        PlayVideoZoneButton.PlayVideoAd();
    }

    public void GoToFBGroup () {
        Application.OpenURL("https://fanpage.example/touchball");
    }


    public void EndFrameArcade () {
        StartCoroutine("EndFrameArcadeIE");
    }

    /// <summary>
    /// Moves arcade play to its next frame: it stops the hoop and ball control, raises the level
    /// and clears the per-level counters, then queues the next level's hint. For example, after the
    /// first frame the level goes from 0 to 1 and the hint is "level2", which matches the HUD
    /// showing level + 1.
    /// </summary>
    public IEnumerator EndFrameArcadeIE () {
        CEvent.Event("StopHoop");
        BallControl.handler.enabled = false;
        BallManager.handler.EndFrame();
        gameIsPlaying = false;
        currentPlayer.level++;
        cleanGolCount = 0;
        totalTenSerias = 0;
        totalLevelGolCount = 0;
        HintManager.AddVElementToQueue("level" + (currentPlayer.level + 1));
        // Two frames let HintManager's coroutine pick up the queued hint and set inProcess before
        // the loop below polls it.
        yield return null;
        yield return null;

        while (HintManager.inProcess) {
            yield return null;
        }

        yield return new WaitForSeconds(0.3f);

        BallManager.handler.BeginFrame();
        anReadySteadyThrow.SetTrigger("StartRST");
        // The wait covers the countdown animation started by StartRST.
        yield return new WaitForSeconds(3.0f);
        // Sets hoop speed for levels 1 to 3; GameTimer ends the game when time runs out at arcade
        // level 3, so no later frame follows.
        if (currentPlayer.level == 1) {
            HoopMoving.SetSpeedHoop(0.4f, 0);
        } else if(currentPlayer.level == 2) {
            HoopMoving.SetSpeedHoop(0.6f, 1);
        } else if (currentPlayer.level == 3) {
            HoopMoving.SetSpeedHoop(0.4f, 2);
        }
        BallControl.handler.enabled = true;
        gameIsPlaying = true;
        GameTimer.TimerStart();
    }

    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            // Escape quits the application from any page.
            Application.Quit();
        }

        if (currentPlayer != null) {
            // The level is stored starting at 0 and shown starting at 1.
            uiTextLevel.text = (currentPlayer.level + 1) + "";
            uiTextScore.text = currentPlayer.score + ""; 

            // The streak badge index is the streak minus one, clamped. For example, a streak of 1
            // gives n = 0 and hides every badge, a streak of 2 shows imgXs[0], and a streak of 3
            // shows imgXs[1].
            int n = Mathf.Clamp(totalSerias - 1, 0, imgXs.Length);


            // The badges are only rewritten when n changes, not every frame.
            if (prevBadgeNumber != n) {
                for (int i = 0; i < imgXs.Length; i++) {
                    imgXs[i].gameObject.SetActive((i == (n - 1)));
                }
                prevBadgeNumber = n;
            }
        }

    }

    /// <summary>
    /// Starts at 0, so the badges are not touched until a streak of at least 2.
    /// </summary>
    private int prevBadgeNumber;
    private int totalTenSerias;
    private int totalCleanGols;

    private int totalLevelGolCount;
    /// <summary>
    /// Scores a goal. The base is clamp(clean goals, 1, 2) × (2 + level), multiplied by the streak
    /// capped at 5 when the streak is above 1. Arcade mode then multiplies by 2^level. Example at
    /// arcade level 1 with 2 clean goals and a streak of 4: 2 × 3 = 6, then × 4 = 24, then × 2 =
    /// 48. Endless mode would add 24.
    /// </summary>
    void Gol (BallInfo bInfo) {
        // A goal ends the current run of misses that DeactivateBall counts.
        totalOutSerias = 0;
        totalSerias++;

        totalTenSerias++;
        totalLevelGolCount++;

        // Hints fire on the 6th and 8th goal in a row. Misses and level changes reset this count,
        // so each hint can fire again later.
        if (totalTenSerias == 6) {
            HintManager.AddHElementToQueue("hot");
        }

        if (totalTenSerias == 8) {
            HintManager.AddHElementToQueue("awesome");
        }
        if (bInfo.isClean) {
            cleanGolCount++;
            totalCleanGols++;
        }
        int gol;
        gol = Mathf.Clamp(cleanGolCount, 1, 2) * (basePoints + currentPlayer.level);
        if (totalSerias > 1) {
            gol *= Mathf.Clamp(totalSerias, 0, 5);
            if (TypeOfGame == GameType.endless) {
                // In endless mode a streak also returns time: streakTimeBonus times the streak,
                // capped at five seconds with streakTimeBonus = 1.
                GameTimer.TimerUpdate(streakTimeBonus * Mathf.Clamp(totalSerias, 0, 5));
            }
        }
        if (TypeOfGame == GameType.endless) {
            currentPlayer.score += gol;
        } else {
            currentPlayer.score += gol * (int)Mathf.Pow(2, currentPlayer.level);
        }
        golCount++;

        // Endless mode levels up on the first of these: 3 clean goals, 10 goals in a row, or 20
        // goals in the level. LevelUp clears all three counters, so each condition starts again
        // from zero.
        if (TypeOfGame == GameType.endless) {
            if (cleanGolCount >= 3) {
                LevelUp();
            } else if (totalTenSerias == 10) {
                LevelUp();
            } else if (totalLevelGolCount == 20) {
                LevelUp();
            }
        }

        // FreezHoopAndTime matches both this check and the hoop check below, so it freezes the
        // timer and pauses the hoop. The freeze is started by name so Reset can stop it.
        if (bInfo.config.type == BallType.FreezTime || bInfo.config.type == BallType.FreezHoopAndTime) {
            StartCoroutine("FreezTime", bInfo.config.value);
        }
        
        if (bInfo.config.type == BallType.SpeedyTime) {
            GameTimer.TimerSpeedy(bInfo.config.value);
        }

        if (bInfo.config.type == BallType.FreezHoop || bInfo.config.type == BallType.FreezHoopAndTime) {
            CEvent.Event("PauseHoop", bInfo.config.value);
        }

    }

    void LevelUp () {
        currentPlayer.level++;
        cleanGolCount = 0;
        totalTenSerias = 0;
        totalLevelGolCount = 0;
        CEvent.Event("OnLevelUp");

        HintManager.AddVElementToQueue("levelup");


        // The first level-up (0 to 1) does not speed anything up; every later one raises SpeedUp.
        if (currentPlayer.level > 1) {
            CEvent.Event("SpeedUp");
        }
    }

    private int totalOutSerias;
    /// <summary>
    /// Handles a ball that was removed without scoring. Balls marked isClogget are ignored. Any
    /// other ball breaks both goal streaks and counts as a miss.
    /// </summary>
    private void DeactivateBall (GameObject ball) {
        if (ball.Equals(null)) {
            Debug.Log("ball = null");
            return;
        }
        BallInfo bInfo = ball.GetComponent(typeof(BallInfo)) as BallInfo;
        if (bInfo.Equals(null)) {
            Debug.Log("BallInfo = null");
            return;
        }
        if (bInfo.isClogget) {
            return;
        }

        totalSerias = 0;
        totalTenSerias = 0;
        totalOutSerias++;
        // From level 2 on, every second miss in a row asks for a freeze-hoop ball, for example at
        // misses 2, 4 and 6. Because Gol clears the count, the misses must be in a row.
        if(currentPlayer.level > 1 && totalOutSerias % 2 == 0) {
            CEvent.Event("AddFreezHoopBall");
        }
    }

    void Play () {
        StartCoroutine("SteadyReadyThrow");
    }

    void ForceBall () {
        // Counts throws.
        totalCount++;
    }

    private void DisplayProfile (HightScore.PlayerInfo profile, Rect rect) {
        if (profile == null) {
            return;
        }
        // Nothing is drawn for a missing profile or a score of zero or less.
        if (profile.score <= 0) {
            return;
        }
        GUI.Label(rect, profile.name + " \t\t" + profile.score);
    }

    private void DisplayBallNotification (BallType ballType) {
        // Only these two ball types have a notification; other types show nothing.
        switch (ballType) {
            case BallType.FreezTime:
                HintManager.AddHElementToQueue("freezetime");
                break;
            case BallType.FreezHoop:
                HintManager.AddHElementToQueue("freezeball");
                break;
        }
    }

    private void DecraseTime () {
        if (freezeTime) {
            return;
        }
        timeCount -= Time.deltaTime * speedTimeKof;
    }


    /// <summary>
    /// Pauses GameTimer for the ball's value in seconds, then sets freezeTime back to false and
    /// resumes the timer.
    /// </summary>
    private IEnumerator FreezTime (float time) {
        freezeTime = true;
        GameTimer.TimerPause();
        yield return new WaitForSeconds(time);
        freezeTime = false;
        GameTimer.TimerResume();
    }

    private IEnumerator SpeedyTime (float time) {
        speedTimeKof = 2;
        yield return new WaitForSeconds(time);
        speedTimeKof = 1;
    }

    /// <summary>
    /// Starts a round. It shows the first ball, waits for any hint to finish and plays the 3-second
    /// countdown. Only then does it enable ball control, raise BeginFrame and start the timer.
    /// </summary>
    IEnumerator SteadyReadyThrow () {
        stopRST = false;
        BallControl.isDroped = false;
        // Looked up once, before the waits.
        BallControl bc = FindObjectOfType(typeof(BallControl)) as BallControl;
        CEvent.Event("ShowFirstBall");
        // Four frames give HintManager's coroutine time to start any hint queued just before Play,
        // so inProcess is already set when it is polled.
        yield return null;
        yield return null;
        yield return null;
        yield return null;

        while (HintManager.inProcess) {
            yield return null;
        }

        // stopRST is checked before and after the countdown, so an exit or restart during either
        // wait stops ball control from being enabled.
        if (stopRST) {
            yield break;
        }
        anReadySteadyThrow.SetTrigger("StartRST");
        yield return new WaitForSeconds(3.0f);
        if (stopRST) {
            yield break;
        }
        bc.enabled = true;

        CEvent.Event("BeginFrame");
        
        freezeTime = false;
        gameIsPlaying = true;
        GameTimer.TimerStart();
    }

    IEnumerator PlayQueueElement () {
        while (true) {
            if (queueElements.Count > 0) {
                currentQueueElement = queueElements.Dequeue();
                float time = 0;
                // Each element starts one width to the left of the screen; the curve moves it
                // across the width plus the screen width over one second.
                currentQueueElement.position.x = -currentQueueElement.displayRect.width;
                float bPositionX = currentQueueElement.position.x;

                while (time <= 1f) {
                    currentQueueElement.position.x = bPositionX + queueAnimCurve.Evaluate(time) * (currentQueueElement.displayRect.width + Screen.width);
                    time += Time.deltaTime;
                    yield return null;
                }
                currentQueueElement = null;
            }
            yield return null;
        }
    }
    /// <summary>
    /// A null texture is never queued.
    /// </summary>
    void AddElementToQueue (Texture texture, Rect rect) {
        if (texture == null) {
            return;
        }
        QueueElement element = new QueueElement();
        element.texture = texture;
        element.displayRect = rect;
        element.position = new Vector2(-rect.width, 50);

        if (queueElements.Contains(element)) {
            return;
        }
        queueElements.Enqueue(element);
    }
}
