/*
 * Plays banner hints by sliding child UI Images across the screen, one at a time. The static
 * inProcess flag tells GameManager whether a hint is playing, so it can wait before its countdown.
 * Hints are looked up by name among the child Images collected in Awake and are queued to slide
 * either horizontally or vertically. One coroutine started in Start drains the horizontal queue
 * first and then the vertical one on each pass. Slide length comes from the last key of
 * queueAnimCurve.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HintManager : MonoBehaviour {
    public AnimationCurve queueAnimCurve;
    private static HintManager handler;
    public static bool inProcess;
    private float time;
    private static float animTime = 1f;
    private Image currentQueueElement;
    private Queue<Image> queueElementsHorizontal = new Queue<Image>();
    private Queue<Image> queueElementsVertical = new Queue<Image>();

    private Image[] images;
    // Use this for initialization
    void Awake () {
        handler = this;
        images = GetComponentsInChildren<Image>();
        // The curve's last key sets the duration; for example, a curve ending at 1.5 gives a 1.5 s
        // horizontal slide. Vertical slides advance time twice as fast, so they take 0.75 s.
        animTime = queueAnimCurve.keys[queueAnimCurve.length - 1].time;
    }

    void Start () {
        StartCoroutine(PlayQueueElement());
    }

    public static void StopAllHints () {
        handler.queueElementsHorizontal.Clear();
        handler.queueElementsVertical.Clear();
        // Setting time past animTime ends any slide in progress on its next frame, and the image
        // returns to its saved position.
        handler.time = 1000;
    }


    public static void AddHElementToQueue (string _name) {
        // Only the newest horizontal hint waits; a newer one replaces any still queued but does
        // not interrupt one already playing.
        handler.queueElementsHorizontal.Clear();
        AddElementToQueue(_name, handler.queueElementsHorizontal);
    }

    public static void AddVElementToQueue (string _name) {
        AddElementToQueue(_name, handler.queueElementsVertical);
    }

    public static void AddElementToQueue (string _name, Queue<Image> queue) {
        // An empty or null name queues nothing.
        if (string.IsNullOrEmpty(_name)) {
            return;
        }
        for (int i = 0; i < handler.images.Length; i++) {
            // Matching is by substring, and the first match in GetComponentsInChildren order wins;
            // a name that matches no image queues nothing.
            if (handler.images[i].gameObject.name.Contains(_name)) {
                queue.Enqueue(handler.images[i]);
                break;
            }
        }
    }

    IEnumerator PlayQueueElement () {
        // The loop ends for good if the component is disabled, since it only checks enabled
        // between passes.
        while (enabled) {
            if (queueElementsHorizontal.Count > 0) {
                inProcess = true;
                currentQueueElement = queueElementsHorizontal.Dequeue();
                time = 0;
                Vector2 pos = currentQueueElement.rectTransform.anchoredPosition;
                
                // The original position is saved and restored after the slide, so each image can
                // be reused.
                float bPositionX = pos.x;
                pos.x = -currentQueueElement.rectTransform.rect.width * 0.5f;
                currentQueueElement.rectTransform.anchoredPosition = pos;
                float sPositionX = pos.x;
                // Works in canvas units by dividing screen pixels by the canvas scale. For
                // example, with a width of 200, a screen 1080 wide and a scale of 2, the slide
                // starts at x = -100 and moves up to 370 × curve, reaching 270 when the curve is
                // at 1.
                float ePositionX = (currentQueueElement.rectTransform.rect.width + (Screen.width / currentQueueElement.canvas.scaleFactor)) * 0.5f;



                while (time <= animTime) {
                    pos.x = sPositionX + queueAnimCurve.Evaluate(time) * ePositionX;
                    currentQueueElement.rectTransform.anchoredPosition = pos;
                    time += Time.deltaTime;
                    yield return null;
                }
                pos.x = bPositionX;
                currentQueueElement.rectTransform.anchoredPosition = pos;
                currentQueueElement = null;
            }

            if (queueElementsVertical.Count > 0) {
                inProcess = true;
                currentQueueElement = queueElementsVertical.Dequeue();
                time = 0;
                Vector2 pos = currentQueueElement.rectTransform.anchoredPosition;

                float bPositionY = pos.y;
                pos.y = currentQueueElement.rectTransform.rect.height * 0.5f;
                currentQueueElement.rectTransform.anchoredPosition = pos;
                float sPositionY = pos.y;
                // Starts half its height above the anchor and moves down by (height + half the
                // screen height in canvas units) / 2 × curve. For example, with a height of 100, a
                // screen 1920 high and a scale of 2, the travel is 290.
                float ePositionY = (currentQueueElement.rectTransform.rect.height + Screen.height * 0.5f / currentQueueElement.canvas.scaleFactor) * 0.5f;

                while (time <= animTime) {
                    pos.y = sPositionY - queueAnimCurve.Evaluate(time) * ePositionY;
                    currentQueueElement.rectTransform.anchoredPosition = pos;
                    time += Time.deltaTime * 2;
                    yield return null;
                }
                pos.y = bPositionY;
                currentQueueElement.rectTransform.anchoredPosition = pos;
                currentQueueElement = null;
            }
            yield return null;
            // inProcess stays true through a whole slide. It is cleared one frame after the queues
            // were last checked, and is set again at once if more hints are queued.
            inProcess = false;
        }
    }

}
