/*
 * Animates the title screen. On enable it starts a scrolling colour background, slides the world
 * and title into place and pulses the tap prompt until Stop is set. On disable it cancels the
 * scroll and puts every moved object back at its start position, so the next enable plays the same
 * entrance. ColorRotate is started and stopped by its name.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using zip2_Common.Manager.Audio;

public class HomeScene : BaseScene
{
	public static HomeScene instance;

	public GameObject[] ColorObj;

	/// <summary>
	/// Seconds each half of the colour scroll lasts; ColorRotate also waits this long between
	/// steps.
	/// </summary>
	private float colorFlowTime = 3f;

	public GameObject TapText;

	public GameObject TitleText;

	public GameObject World;

	public GameObject[] Liqueur;

	public GameObject[] Item;

	public static bool Stop;

	protected override void OnViewDisable()
	{
		StopCoroutine("ColorRotate");
		LeanTween.cancel(ColorObj[0]);
		LeanTween.cancel(ColorObj[1]);
		ColorObj[0].transform.localPosition = new Vector3(0f, 0f, 0f);
		ColorObj[1].transform.localPosition = new Vector3(3055f, 0f, 0f);
		World.transform.position = new Vector3(20f, World.transform.position.y, World.transform.position.z);
		// Resetting to y 14 makes StartAni's relative move of 9.5 end at 4.5 every time.
		TitleText.transform.position = new Vector3(0f, 14f, TitleText.transform.position.z);
	}

	protected override void OnViewEnable()
	{
		StartCoroutine(StartAni());
	}

	private IEnumerator StartAni()
	{
		Debug.Log("HomeScene-------");
		yield return new WaitForEndOfFrame();
		StartCoroutine("ColorRotate");
		yield return new WaitForSeconds(0.2f);
		LeanTween.moveX(World, 0f, 0.4f).setEase(LeanTweenType.easeOutBack);
		LeanTween.moveY(TitleText, TitleText.transform.position.y - 9.5f, 0.6f).setEase(LeanTweenType.easeOutBack);
		StartCoroutine(TapTextAni());
	}

	/// <summary>
	/// Two panels leapfrog: each step slides both left by 3055 units, then jumps the panel that
	/// left back to 3055 on the right, so one enters as the other leaves. It loops until stopped.
	/// </summary>
	private IEnumerator ColorRotate()
	{
		yield return new WaitForEndOfFrame();
		while (true)
		{
			LeanTween.moveLocalX(ColorObj[0], -3055f, colorFlowTime);
			LeanTween.moveLocalX(ColorObj[1], 0f, colorFlowTime);
			yield return new WaitForSeconds(colorFlowTime);
			ColorObj[0].transform.localPosition = new Vector3(3055f, ColorObj[0].transform.localPosition.y, ColorObj[0].transform.localPosition.z);
			LeanTween.moveLocalX(ColorObj[0], 0f, colorFlowTime);
			LeanTween.moveLocalX(ColorObj[1], -3055f, colorFlowTime);
			yield return new WaitForSeconds(colorFlowTime);
			ColorObj[1].transform.localPosition = new Vector3(3055f, ColorObj[1].transform.localPosition.y, ColorObj[1].transform.localPosition.z);
		}
	}

	/// <summary>
	/// Fades the prompt to half alpha, then pulses scale between 1 and 1.1 and alpha between 0.5
	/// and 0.7 once a second. Stop is checked once per full pulse, and the prompt then fades out
	/// over 0.2 s.
	/// </summary>
	private IEnumerator TapTextAni()
	{
		// Cleared at the start, so a Stop set before this runs has no effect.
		Stop = false;
		yield return new WaitForSeconds(1.5f);
		LeanTween.textAlpha((RectTransform)TapText.transform, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.5f);
		while (!Stop)
		{
			LeanTween.scale(TapText, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeInOutSine);
			LeanTween.textAlpha((RectTransform)TapText.transform, 0.7f, 0.5f).setEase(LeanTweenType.easeInOutSine);
			yield return new WaitForSeconds(0.5f);
			LeanTween.scale(TapText, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutSine);
			LeanTween.textAlpha((RectTransform)TapText.transform, 0.5f, 0.5f).setEase(LeanTweenType.easeInOutSine);
			yield return new WaitForSeconds(0.5f);
		}
		LeanTween.textAlpha((RectTransform)TapText.transform, 0f, 0.2f).setEase(LeanTweenType.easeInOutSine);
	}
}
