/*
 * Counts down round time in one GameTimer instance that is reached through static methods, and
 * draws the remaining share on a fill-image progress bar. TimerStart refills timeCount and enables
 * the component. TimerPause and TimerStop disable it, so Update stops counting, and TimerResume
 * enables it again. Each of these four also fires its matching static Action when one is assigned.
 * At zero, endless mode and arcade level 3 invoke OnEndGame; earlier arcade frames show the
 * timeisup hint and invoke OnEndFrameArcade.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour {
    private static GameTimer handler;
    [HideInInspector]
    public static System.Action OnTimerStart;
    [HideInInspector]
    public static System.Action OnTimerResume;
    [HideInInspector]
    public static System.Action OnTimerPause;
    [HideInInspector]
    public static System.Action OnTimerStop;
    [HideInInspector]
    public static System.Action OnTimerFaster;
    public float timeCount;
    public float maxTimeCount = 30;
    public float fasterTimeLimit = 10;
    private float speedTimeKof = 1;
    public Image progressBar;
    public UnityEngine.Events.UnityEvent OnEndGame;
    public UnityEngine.Events.UnityEvent OnEndFrameArcade;

    public static void TimerStart () {
        // Calls made before Awake has set handler do nothing.
        if (handler == null) {
            return;
        }
        if (OnTimerStart != null) {
            OnTimerStart();
        }
        // Each start refills to the full maxTimeCount and cancels any speed-up still in place.
        handler.timeCount = handler.maxTimeCount;
        handler.speedTimeKof = 1;
        handler.enabled = true;
    }

    public static void TimerStop () {
        if (handler == null) {
            return;
        }
        if (OnTimerStop != null) {
            OnTimerStop();
        }
        handler.enabled = false;
    }

    public static void TimerPause () {
        if (handler == null) {
            return;
        }
        if (OnTimerPause != null) {
            OnTimerPause();
        }
        handler.enabled = false;
    }

    public static void TimerResume () {
        if (handler == null) {
            return;
        }
        if (OnTimerResume != null) {
            OnTimerResume();
        }
        handler.enabled = true;
    }

    public static void TimerUpdate (float addTime) {
        if (handler == null) {
            return;
        }
        handler.timeCount += addTime;
        // The added time is clamped to the limit; for example, with a maximum of 30 and 28 left,
        // adding 5 gives 30.
        handler.timeCount = Mathf.Clamp(handler.timeCount, 0, handler.maxTimeCount);
    }

    public static void TimerSpeedy (float onTime) {
        handler.SpeedyTime(onTime);
    }

    private static void EndTimer () {
        if (handler == null) {
            return;
        }
        
        handler.enabled = false;
        // Level 3 is the last arcade frame, so running out of time there ends the game instead of
        // the frame.
        if (GameManager.TypeOfGame == GameManager.GameType.endless || (GameManager.TypeOfGame == GameManager.GameType.arcade && GameManager.currentPlayer.level == 3)) {
            handler.OnEndGame.Invoke();
        } else {
            HintManager.AddVElementToQueue("timeisup");
            handler.OnEndFrameArcade.Invoke();
        }
    }

    void Awake () {
        handler = this;
        // Update does not run until TimerStart enables the component.
        enabled = false;
    }

    void Update () {
        if (timeCount <= 0) {
            EndTimer();
        } else {
            // Keeps the bar ratio at 1 or below.
            maxTimeCount = Mathf.Max(maxTimeCount, timeCount);
            // Fires once, on the frame the count would cross the limit going down. For example,
            // with a limit of 10, a count of 10.01 and a deltaTime of 0.02, the next value is
            // 9.99. The check subtracts deltaTime without the speed factor.
            if (timeCount > fasterTimeLimit && (timeCount - Time.deltaTime) < fasterTimeLimit) {
                HintManager.AddHElementToQueue("faster");

                CEvent.Event("AddFreezBall");
            }
            timeCount -= Time.deltaTime * speedTimeKof;
            // Fill runs from 1 at a full timer down to 0.
            progressBar.fillAmount = timeCount / maxTimeCount;
        }
    }

    private void SpeedyTime (float time) {
        StartCoroutine(IESpeedyTime(time));
    }

    IEnumerator IESpeedyTime (float time) {
        // Time drains twice as fast while this runs. When calls overlap, the first one to finish
        // sets the speed back to 1.
        speedTimeKof = 2;
        yield return new WaitForSeconds(time);
        speedTimeKof = 1;
    }


}
