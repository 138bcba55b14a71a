/*
 * Plays a two-phase bar flash. The bar grows along its local Y, then flips 180 degrees and shifts
 * so that it shrinks from the flipped side. It then hides and undoes the flip and shift, so the
 * next run starts from the same pose.
 */
using UnityEngine;
using GameAnalyticsSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Schema;
public class EffectBar : MonoBehaviour
{
    private float aniSpeed = 0.1f;
    public IEnumerator EffectAni()
    {
        gameObject.SetActive(true);

        LeanTween.scaleY(transform.gameObject, 1f, aniSpeed).setEase(LeanTweenType.easeOutSine);

        yield return new WaitForSeconds(aniSpeed);

        transform.Rotate(0f, 0f, 180f);
        // The shift is the rect height divided by 100, along the flipped local Y; a 200-high rect
        // moves 2 units.
        transform.Translate(0f, -transform.GetComponent<RectTransform>().sizeDelta.y / 100, 0f);

        LeanTween.scaleY(transform.gameObject, 0f, aniSpeed).setEase(LeanTweenType.easeInSine);

        yield return new WaitForSeconds(aniSpeed);

        gameObject.SetActive(false);
        // The second rotation completes 360 degrees, and the translate in the restored orientation
        // cancels the earlier shift.
        transform.Rotate(0f, 0f, 180f);
        transform.Translate(0f, -transform.GetComponent<RectTransform>().sizeDelta.y / 100, 0f);
    }
    public IEnumerator EffectAniSlow()
    {
        gameObject.SetActive(true);

        // This slow variant doubles the height and the time, giving 0.2 s per phase at the default
        // speed, and its shift uses height/50.
        LeanTween.scaleY(transform.gameObject, 2f, aniSpeed * 2).setEase(LeanTweenType.easeOutSine);

        yield return new WaitForSeconds(aniSpeed * 2);

        transform.Rotate(0f, 0f, 180f);
        transform.Translate(0f, -transform.GetComponent<RectTransform>().sizeDelta.y / 50, 0f);

        LeanTween.scaleY(transform.gameObject, 0f, aniSpeed * 2).setEase(LeanTweenType.easeInSine);

        yield return new WaitForSeconds(aniSpeed * 2);

        gameObject.SetActive(false);
        transform.Rotate(0f, 0f, 180f);
        transform.Translate(0f, -transform.GetComponent<RectTransform>().sizeDelta.y / 50, 0f);
    }
}
