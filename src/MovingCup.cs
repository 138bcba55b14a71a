/*
 * Swings a cup from side to side with LeanTween, moving it along local X between two edge
 * positions while tilting its parent between +2 and -2 degrees. Each leg lasts Tuner.MovingCupTime
 * plus GameScene.rubberBandingExtraTime, read afresh at every step, so a change to the extra time
 * alters the pace from the next step on. Setting Stop keeps any further tweens from being issued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingCup : MonoBehaviour {
    public bool Stop;

    private void Start() {
        StartCoroutine("CupMove");
    }

    public IEnumerator CupMove() {
        if (Stop) {
            StopCoroutine("CupMove");
        } else if (!Stop) {
            // The opening leg's duration is the leg time scaled by the share of travel left: with
            // Screen.width 1000, cup width 200 and x 0, (1000 - 100 - 500) / 800 gives half a leg.
            LeanTween.rotateZ(transform.parent.transform.gameObject, 2, ((Tuner.MovingCupTime + GameScene.rubberBandingExtraTime) * (Screen.width - transform.GetComponent<RectTransform>().sizeDelta.x / 2 - (transform.localPosition.x + Screen.width / 2)) / (Screen.width - transform.GetComponent<RectTransform>().sizeDelta.x))).setEase(LeanTweenType.easeInSine);
            LeanTween.moveLocalX(transform.gameObject, (Tuner.screenAspect - transform.GetComponent<RectTransform>().sizeDelta.x) / 2, ((Tuner.MovingCupTime + GameScene.rubberBandingExtraTime) * (Screen.width - transform.GetComponent<RectTransform>().sizeDelta.x / 2 - (transform.localPosition.x + Screen.width / 2)) / (Screen.width - transform.GetComponent<RectTransform>().sizeDelta.x))).setEase(LeanTweenType.easeInOutSine);
        }
        yield return new WaitForSeconds((Tuner.MovingCupTime + GameScene.rubberBandingExtraTime) * (Screen.width - transform.GetComponent<RectTransform>().sizeDelta.x / 2 - (transform.localPosition.x + Screen.width / 2)) / (Screen.width - transform.GetComponent<RectTransform>().sizeDelta.x));

        // Each cycle lasts two legs: move toward the left edge, tilt to -2 halfway through, move
        // back right after a full leg, and tilt to +2 halfway through that move.
        while (true) {
            // Stop is checked before every step, so a tween that is already running still
            // finishes, but no new tween is started.
            if (Stop) {
                StopCoroutine("CupMove");
            } else if (!Stop) {
                LeanTween.moveLocalX(transform.gameObject, (-Tuner.screenAspect + transform.GetComponent<RectTransform>().sizeDelta.x) / 2, Tuner.MovingCupTime + GameScene.rubberBandingExtraTime).setEase(LeanTweenType.easeInOutSine);
            }
            yield return new WaitForSeconds((Tuner.MovingCupTime + GameScene.rubberBandingExtraTime) / 2);

            if (Stop) {
                StopCoroutine("CupMove");
            } else if (!Stop) {
                LeanTween.rotateZ(transform.parent.transform.gameObject, -2, (Tuner.MovingCupTime + GameScene.rubberBandingExtraTime) / 2).setEase(LeanTweenType.easeInSine);
            }
            yield return new WaitForSeconds((Tuner.MovingCupTime + GameScene.rubberBandingExtraTime) / 2);

            if (Stop) {
                StopCoroutine("CupMove");
            } else if (!Stop) {
                LeanTween.moveLocalX(transform.gameObject, (Tuner.screenAspect - transform.GetComponent<RectTransform>().sizeDelta.x) / 2, Tuner.MovingCupTime + GameScene.rubberBandingExtraTime).setEase(LeanTweenType.easeInOutSine);
            }
            yield return new WaitForSeconds((Tuner.MovingCupTime + GameScene.rubberBandingExtraTime) / 2);

            if (Stop) {
                StopCoroutine("CupMove");
            } else if (!Stop) {
                LeanTween.rotateZ(transform.parent.transform.gameObject, 2, (Tuner.MovingCupTime + GameScene.rubberBandingExtraTime) / 2).setEase(LeanTweenType.easeInSine);
            }
            yield return new WaitForSeconds((Tuner.MovingCupTime + GameScene.rubberBandingExtraTime) / 2);
        }
    }
}
