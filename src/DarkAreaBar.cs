/*
 * Handles dark stretches of a level. When the ball's cup marks the start of darkness, the ball's
 * light images fade in and, 0.2 s later, the three dark overlay images fade out. darkDetect picks
 * the level-mode or endless path by GameScene.isInLevelMode. The static fading flag keeps the
 * entry coroutine from starting twice, and darkAreaExist is cleared one frame after the overlays
 * begin fading.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DarkAreaBar : MonoBehaviour {

	public static DarkAreaBar instance;
	public GameObject DarkArea;
	public GameObject[] DarkAreaImage;
	public static bool fading, darkAreaExist;

	// Use this for initialization
	void Start () {
		instance = this;
		fading = false;
		darkAreaExist = false;
	}
	
	public void darkDetect(){
		if(GameScene.isInLevelMode){
			// Level mode checks levelDarkStartHere on the ball's current cup; endless mode checks
			// ifDark.
			if((!fading) && GlassBall.instance.TheCup.GetComponent<PlayerCup>().levelDarkStartHere){
				fading = true;
				StartCoroutine(intoTheDarkLevel(GlassBall.instance.gameObject));
			}
		}else{
			if((!fading) && GlassBallInfinity.instance.TheCup.GetComponent<PlayerCup>().ifDark){
				fading = true;
				StartCoroutine(intoTheDarkEndless(GlassBallInfinity.instance.gameObject));
			}
			// In endless mode, the overlays fade without the light effect once the ball sits on a
			// cup that is not dark and has risen above this bar while a dark area still exists.
			if(!GlassBallInfinity.instance.TheCup.GetComponent<PlayerCup>().ifDark){
				Vector3 BarPosition = transform.position;
				if(BarPosition.y < GlassBallInfinity.instance.transform.position.y && darkAreaExist){
					StartCoroutine(overTheDark());
				}
			}
		}
	}

	public IEnumerator intoTheDarkLevel(GameObject glassBall){
		glassBall.transform.GetComponent<GlassBall>().LightImage[0].gameObject.SetActive(true);
		LeanTween.alpha(glassBall.transform.GetComponent<GlassBall>().LightImage[0], 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(glassBall.transform.GetComponent<GlassBall>().LightImage[1], 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(glassBall.transform.GetComponent<GlassBall>().LightImage[2], 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(glassBall.transform.GetComponent<GlassBall>().LightImage[3], 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(glassBall.transform.GetComponent<GlassBall>().LightImage[4], 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.2f);
		// Only the first overlay's tween deactivates all three when it ends; all three tweens last
		// 0.3 s, so they finish together.
		LeanTween.alpha(DarkAreaImage[0].transform.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => {
		    DarkAreaImage[0].SetActive(false);
			DarkAreaImage[1].SetActive(false);
			DarkAreaImage[2].SetActive(false);
        });
		LeanTween.alpha(DarkAreaImage[1].transform.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(DarkAreaImage[2].transform.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForEndOfFrame();
		darkAreaExist = false;
	}

	public IEnumerator intoTheDarkEndless(GameObject glassBall){
		// Endless balls have a single light image, where level balls have five.
		glassBall.transform.GetComponent<GlassBallInfinity>().LightImage.gameObject.SetActive(true);
		LeanTween.alpha(glassBall.transform.GetComponent<GlassBallInfinity>().LightImage, 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.2f);
		LeanTween.alpha(DarkAreaImage[0].transform.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(DarkAreaImage[1].transform.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(DarkAreaImage[2].transform.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForEndOfFrame();
		darkAreaExist = false;
	}
	
	/// <summary>
	/// Fades the overlays as the other paths do, but leaves them active and does not touch fading.
	/// </summary>
	public IEnumerator overTheDark(){
		LeanTween.alpha(DarkAreaImage[0].transform.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(DarkAreaImage[1].transform.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(DarkAreaImage[2].transform.GetComponent<RectTransform>(), 0, 0.3f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForEndOfFrame();
		darkAreaExist = false;
	}
}
