/*
 * On start, plays every listed bar's slow animation together, then pops the check mark in with an
 * elastic scale.
 */
using UnityEngine;
using GameAnalyticsSDK;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Xml.Schema;
public class EffecttRing : MonoBehaviour
{
    public GameObject[] EffctionLine;
    public GameObject Check;
    void Start()
    {
        StartCoroutine(EffectRingAni());
    }
    IEnumerator EffectRingAni()
    {
        yield return new WaitForEndOfFrame();
        foreach (var EffectinLine in EffctionLine)
        {
            // Started on the ring rather than the bar, because the bar may be inactive and each
            // bar deactivates itself at the end.
            StartCoroutine(EffectinLine.GetComponent<EffectBar>().EffectAniSlow());
        }
        yield return new WaitForSeconds(0.3f);
        LeanTween.scale(Check, new Vector3(1, 1, 1), 0.7f).setEase(LeanTweenType.easeOutElastic);
    }
}
