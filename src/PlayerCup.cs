/*
 * A Unity component that sweeps a cup left and right across the screen with LeanTween, optionally
 * tilting it as it turns. On fallable floors, the first arrival at each side drops that side's
 * floor half, and a later arrival at a dropped side drops the cup itself. Start launches the
 * CupMove coroutine unless ifFirst is set, and startCup and stopCup start and stop it by name.
 * When the cup holding the ball falls, endless mode either spends an extra life or saves the score
 * and restarts. Level mode either offers an ad-backed revive or records the loss. RainbowAni
 * separately loops two combo strips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class PlayerCup : MonoBehaviour
{
	private GameObject This;

	public GameObject Floor;

	public GameObject LevelText;

	public GameObject EnableBar;

	public GameObject BlockItem;

	public GameObject Conveyor;

	public GameObject[] Spring;

	public GameObject TheStarPoint;

	public GameObject[] ComboObj;

	public GameObject CupSpring;

	public GameObject CupRocket;

	public RectTransform ThisCupRect;

	private float cupMoveTargetX;

	public bool toRight;

	public bool Stop;

	public bool ifFirst;

	public bool ifFast;

	public bool ifHigh;

	public bool ifTilt;

	public bool ifTiltLeft;

	public bool ifBlock;

	public bool ifNarrow;

	public bool fallable;

	public bool ifLeftFalled;

	public bool ifRightFalled;

	public int LeftRightFallableRate;

	public int LeftRightFallable;

	public bool ifDark;

	public bool ifWind;

	public bool ifEdge;

	public bool inBoss;

	public int bossType;

	public bool levelDarkStartHere;

	private float colorFlowTime = 2f;

	public bool keepCombo = true;

	private WaitForSeconds waitForSeconds_0_05 = new WaitForSeconds(0.05f);

	private WaitForSeconds waitForSeconds_0_2 = new WaitForSeconds(0.2f);

	/// <summary>
	/// Both sweep waits read rubberBandingExtraTime once, when the component is created, while the
	/// sweep tweens in the loop read its current value each time.
	/// </summary>
	private WaitForSeconds waitForSeconds_OneFastMove = new WaitForSeconds(Tuner.PlayerCupFastTime + GameScene.rubberBandingExtraTime);

	private WaitForSeconds waitForSeconds_OneMove = new WaitForSeconds(Tuner.PlayerCupTime + GameScene.rubberBandingExtraTime);

	private void Start()
	{
		This = base.gameObject;
		// Gives the cup's horizontal end point as half the free span (screen aspect minus cup
		// width) divided by 100, so moveX uses plus or minus this value as the two edges. Example:
		// an aspect of 1000 and a width of 200 give 4.
		cupMoveTargetX = (Tuner.screenAspect - base.GetComponent<RectTransform>().sizeDelta.x) / 200f;
		ThisCupRect = base.GetComponent<RectTransform>();
		// A cup flagged ifFirst stays still until startCup is called.
		if (!ifFirst)
		{
			StartCoroutine("CupMove");
		}
	}

	public void stopCup()
	{
		// StopCoroutine with a string only stops coroutines started with the same string, so
		// CupMove must always be started by name.
		StopCoroutine("CupMove");
	}

	public void startCup()
	{
		StartCoroutine("CupMove");
	}

	/// <summary>
	/// The opening pass moves toward the toRight side. Each loop iteration then sweeps to the
	/// opposite edge and back, and checks falls after every arrival.
	/// </summary>
	public IEnumerator CupMove()
	{
		Stop = false;
		if (ifTilt)
		{
			if (toRight)
			{
				LeanTween.rotateZ(This, 0f - Tuner.tileAngle, 0.1f);
				ifTiltLeft = false;
			}
			else
			{
				LeanTween.rotateZ(This, Tuner.tileAngle, 0.1f);
				ifTiltLeft = true;
			}
		}
		if (ifBlock)
		{
			LeanTween.scaleX(BlockItem, 1f, 0.5f).setEase(LeanTweenType.easeInOutSine);
		}
		// Makes the floor solid again before the cup starts moving.
		Floor.GetComponent<BoxCollider2D>().isTrigger = false;
		yield return new WaitForEndOfFrame();
		// The first move's duration is scaled by the share of the span still to cover. Example:
		// toRight at localPosition.x = 0 gives (0 + span/2) / span = 0.5 of a full sweep time, and
		// starting at the left edge (x = -span/2) gives 1.
		LeanTween.moveX(This, (toRight ? 1 : -1) * cupMoveTargetX, ((ifFast ? Tuner.PlayerCupFastTime : Tuner.PlayerCupTime) + GameScene.rubberBandingExtraTime) * (((toRight ? -1 : 1) * base.transform.localPosition.x + (Tuner.screenAspect - ThisCupRect.sizeDelta.x) / 2f) / (Tuner.screenAspect - ThisCupRect.sizeDelta.x))).setEase(LeanTweenType.easeInOutSine);
		// Waits for exactly that scaled duration, so the checks below run on arrival.
		yield return new WaitForSeconds(((ifFast ? Tuner.PlayerCupFastTime : Tuner.PlayerCupTime) + GameScene.rubberBandingExtraTime) * (((toRight ? -1 : 1) * base.transform.localPosition.x + (Tuner.screenAspect - ThisCupRect.sizeDelta.x) / 2f) / (Tuner.screenAspect - ThisCupRect.sizeDelta.x)));
		if (fallable)
		{
			// If the side just reached has already dropped, the cup falls. Otherwise the else
			// branch drops that side's floor.
			if (toRight ? ifRightFalled : ifLeftFalled)
			{
				if (fallable && !GameScene.GameOver)
				{
					if (!GameScene.isInLevelMode)
					{
						// Endless mode only reacts when the ball is sitting in this cup.
						if (GlassBallInfinity.instance.inCup && GlassBallInfinity.instance.TheCup == This)
						{
							// Drops the cup 10 world units and rolls it 90 degrees toward the side
							// it fell from.
							LeanTween.moveY(This, base.transform.position.y - 10f, 0.7f).setEase(LeanTweenType.easeInSine);
							LeanTween.rotateZ(This, (toRight ? -1 : 1) * 90, 0.7f).setEase(LeanTweenType.easeOutSine);
							// A remaining extra life plays the floor sound and revives. Otherwise
							// the run ends.
							if (GlassBallInfinity.extraLife > 0)
							{
								Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.TouchFloor);
								StartCoroutine(GlassBallInfinity.instance.fallRevive());
							}
							else
							{
								Stop = true;
								GameOverAniEndless();
								GameScene.GameOver = true;
							}
						}
					}
					else
					{
						// Cancels the running sweep so it does not fight the fall tween.
						LeanTween.cancel(This);
						LeanTween.moveLocalY(This, base.transform.localPosition.y - 1000f, 0.7f).setEase(LeanTweenType.easeInSine);
						LeanTween.rotateZ(This, (toRight ? -1 : 1) * 90, 0.7f).setEase(LeanTweenType.easeOutSine);
						Stop = true;
						// Records the height of the ball's current cup, which is read from
						// GlassBall rather than from this object.
						CreateLevel.instance.heightOfTheCup = GlassBall.instance.TheCup.transform.localPosition.y;
						// The 0.2-second pause lets the fall start before the ball's state is
						// checked.
						yield return waitForSeconds_0_2;
						if (GlassBall.instance.inCup && GlassBall.instance.TheCup == This)
						{
							// A revive is offered only when fewer than half the level's floors are
							// passed, the level index is above 4, the revive is unused and a video
							// is ready. The float division matters: with 9 floors the limit is
							// 4.5, so cup 4 still qualifies.
							if (GlassBall.nowCupNumber < Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList.Count / 2f && TechMgr.Datastore.GameDb.GameLevel > 4 && GlassBall.instance.canRevive && TechMgr.Ad.HasVideo())
							{
								GlassBall.instance.canRevive = false;
								Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Fail);
								GameScene.GameOver = true;
								GameScene.changing = false;
								StartCoroutine(CreateLevel.instance.CreateFallReviveAni());
							}
							else
							{
								GameOverAniLevel();
								GameScene.GameOver = true;
							}
						}
					}
				}
			}
			else
			{
				// The first arrival at an intact side only drops that side's floor half and the
				// cup keeps moving.
				if (toRight)
				{
					ifRightFalled = true;
					StartCoroutine(Floor.GetComponent<Floor>().rightFloorFall());
				}
				else
				{
					ifLeftFalled = true;
					StartCoroutine(Floor.GetComponent<Floor>().leftFloorFall());
				}
			}
		}
		// After arriving, tilts toward the side it will return from and updates ifTiltLeft to
		// match.
		if (ifTilt)
		{
			LeanTween.rotateZ(This, (toRight ? 1 : -1) * Tuner.tileAngle, 0.1f);
			yield return waitForSeconds_0_05;
			ifTiltLeft = toRight;
		}
		while (true)
		{
			// Once Stop is set, the coroutine stops itself and no new sweep is started.
			if (Stop)
			{
				StopCoroutine("CupMove");
			}
			if (!Stop)
			{
				// Return sweep toward the edge opposite toRight, over a full sweep time.
				LeanTween.moveX(This, (toRight ? -1 : 1) * cupMoveTargetX, (ifFast ? Tuner.PlayerCupFastTime : Tuner.PlayerCupTime) + GameScene.rubberBandingExtraTime).setEase(LeanTweenType.easeInOutSine);
				if (ifTilt)
				{
					LeanTween.rotateZ(This, (toRight ? 1 : -1) * Tuner.tileAngle, 0.1f);
					yield return waitForSeconds_0_05;
					ifTiltLeft = toRight;
				}
			}
			// Waits one full sweep using the fast or normal cached duration.
			yield return ifFast ? waitForSeconds_OneFastMove : waitForSeconds_OneMove;
			if (fallable)
			{
				// Checks the edge just reached. A still-standing floor half is dropped the first
				// time, and any later arrival there makes the cup fall.
				if (!(toRight ? ifLeftFalled : ifRightFalled))
				{
					if (toRight)
					{
						ifLeftFalled = true;
						StartCoroutine(Floor.GetComponent<Floor>().leftFloorFall());
					}
					else
					{
						ifRightFalled = true;
						StartCoroutine(Floor.GetComponent<Floor>().rightFloorFall());
					}
				}
				else if (fallable && !GameScene.GameOver)
				{
					if (!GameScene.isInLevelMode)
					{
						if (GlassBallInfinity.instance.inCup && GlassBallInfinity.instance.TheCup == This)
						{
							LeanTween.moveY(This, base.transform.position.y - 10f, 0.7f).setEase(LeanTweenType.easeInSine);
							// The fall rotation here uses the opposite sign from the opening pass
							// because the cup arrived at the other edge.
							LeanTween.rotateZ(This, (toRight ? 1 : -1) * 90, 0.7f).setEase(LeanTweenType.easeOutSine);
							if (GlassBallInfinity.extraLife > 0)
							{
								Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.TouchFloor);
								StartCoroutine(GlassBallInfinity.instance.fallRevive());
							}
							else
							{
								Stop = true;
								GameOverAniEndless();
								GameScene.GameOver = true;
							}
						}
					}
					else
					{
						LeanTween.cancel(This);
						LeanTween.moveLocalY(This, base.transform.localPosition.y - 1000f, 0.7f).setEase(LeanTweenType.easeInSine);
						LeanTween.rotateZ(This, (toRight ? 1 : -1) * 90, 0.7f).setEase(LeanTweenType.easeOutSine);
						Stop = true;
						CreateLevel.instance.heightOfTheCup = GlassBall.instance.TheCup.transform.localPosition.y;
						yield return waitForSeconds_0_2;
						if (GlassBall.instance.inCup && GlassBall.instance.TheCup == This)
						{
							if (GlassBall.nowCupNumber < Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList.Count / 2f && TechMgr.Datastore.GameDb.GameLevel > 4 && GlassBall.instance.canRevive && TechMgr.Ad.HasVideo())
							{
								GlassBall.instance.canRevive = false;
								Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Fail);
								GameScene.GameOver = true;
								GameScene.changing = false;
								StartCoroutine(CreateLevel.instance.CreateFallReviveAni());
							}
							else
							{
								// Requests a new video before ending the level, so a later revive
								// check can find one.
								TechMgr.Ad.LoadVideo();
								GameOverAniLevel();
								GameScene.GameOver = true;
							}
						}
					}
				}
			}
			// Combo keeping is cleared after every return sweep.
			keepCombo = false;
			if (Stop)
			{
				StopCoroutine("CupMove");
			}
			if (!Stop)
			{
				// Sweep back toward the toRight edge.
				LeanTween.moveX(This, (toRight ? 1 : -1) * cupMoveTargetX, (ifFast ? Tuner.PlayerCupFastTime : Tuner.PlayerCupTime) + GameScene.rubberBandingExtraTime).setEase(LeanTweenType.easeInOutSine);
				if (ifTilt)
				{
					LeanTween.rotateZ(This, (toRight ? -1 : 1) * Tuner.tileAngle, 0.1f);
					yield return waitForSeconds_0_05;
					ifTiltLeft = !toRight;
				}
			}
			yield return ifFast ? waitForSeconds_OneFastMove : waitForSeconds_OneMove;
			// The toRight edge's floor was already dropped on the opening pass, so any fallable
			// arrival here goes straight to the fall handling.
			if (!fallable || GameScene.GameOver)
			{
				continue;
			}
			if (!GameScene.isInLevelMode)
			{
				if (GlassBallInfinity.instance.inCup && GlassBallInfinity.instance.TheCup == This)
				{
					LeanTween.moveY(This, base.transform.position.y - 10f, 0.7f).setEase(LeanTweenType.easeInSine);
					LeanTween.rotateZ(This, (toRight ? -1 : 1) * 90, 0.7f).setEase(LeanTweenType.easeOutSine);
					if (GlassBallInfinity.extraLife > 0)
					{
						Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.TouchFloor);
						StartCoroutine(GlassBallInfinity.instance.fallRevive());
					}
					else
					{
						Stop = true;
						GameOverAniEndless();
						GameScene.GameOver = true;
					}
				}
				// Endless mode keeps looping after a revive or game over instead of stopping here.
				continue;
			}
			LeanTween.cancel(This);
			LeanTween.moveLocalY(This, base.transform.localPosition.y - 1000f, 0.7f).setEase(LeanTweenType.easeInSine);
			LeanTween.rotateZ(This, (toRight ? -1 : 1) * 90, 0.7f).setEase(LeanTweenType.easeOutSine);
			Stop = true;
			CreateLevel.instance.heightOfTheCup = GlassBall.instance.TheCup.transform.localPosition.y;
			yield return waitForSeconds_0_2;
			if (GlassBall.instance.inCup && GlassBall.instance.TheCup == This)
			{
				if (GlassBall.nowCupNumber < Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList.Count / 2f && TechMgr.Datastore.GameDb.GameLevel > 4 && GlassBall.instance.canRevive && TechMgr.Ad.HasVideo())
				{
					GlassBall.instance.canRevive = false;
					Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Fail);
					GameScene.GameOver = true;
					GameScene.changing = false;
					StartCoroutine(CreateLevel.instance.CreateFallReviveAni());
				}
				else
				{
					TechMgr.Ad.LoadVideo();
					GameOverAniLevel();
					GameScene.GameOver = true;
				}
			}
		}
	}

	/// <summary>
	/// The high score is replaced only on a strictly greater score, and a tie saves as not new.
	/// Either way, combo, rocket and balloon counts are saved before the level restarts.
	/// </summary>
	private void GameOverAniEndless()
	{
		if (GlassBallInfinity.gamePoint > TechMgr.Datastore.GameDb.endlessHighestScore)
		{
			TechMgr.Datastore.GameDb.endlessHighestScore = GlassBallInfinity.gamePoint;
			GameScene.instance.saveEndlessData(ifNewHigh: true, GlassBallInfinity.instance.howManyCombo, GlassBallInfinity.instance.rocketCount, GlassBallInfinity.instance.balloonCount);
		}
		else
		{
			GameScene.instance.saveEndlessData(ifNewHigh: false, GlassBallInfinity.instance.howManyCombo, GlassBallInfinity.instance.rocketCount, GlassBallInfinity.instance.balloonCount);
		}
		CreateLevelInfinity.instance.RestartLevel();
	}

	/// <summary>
	/// Disables punching and releases the ball, saves loss and retry data, increments both attempt
	/// counters, updates the try label and plays the white animation.
	/// </summary>
	private void GameOverAniLevel()
	{
		Handheld.Vibrate();
		GlassBall.instance.canPunch = false;
		GlassBall.instance.inCup = false;
		GameScene.instance.saveLoseData();
		GameScene.instance.saveRetryData(ifWin: false);
		GameScene.oneStageAttempNumber++;
		GameScene.oneStageAnyliticsAttempNumber++;
		// Shows the attempt count after the increment, so the first loss shows 1 if the counter
		// started at 0.
		GameScene.instance.TopTryText.transform.GetComponent<Text>().text = $"Try : {GameScene.oneStageAttempNumber}";
		StartCoroutine(CreateLevel.instance.WhiteAni());
	}

	/// <summary>
	/// Fades both strips in, then leapfrogs them. Each strip scrolls from 760 to 0 to -760 and
	/// jumps back to 760 while the other strip is on screen, which keeps the scroll continuous.
	/// </summary>
	public IEnumerator RainbowAni()
	{
		yield return new WaitForEndOfFrame();
		LeanTween.alpha(ComboObj[0].GetComponent<RectTransform>(), 1f, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.alpha(ComboObj[1].GetComponent<RectTransform>(), 1f, 0.3f).setEase(LeanTweenType.easeInOutSine);
		while (true)
		{
			LeanTween.moveLocalX(ComboObj[0], -760f, colorFlowTime);
			LeanTween.moveLocalX(ComboObj[1], 0f, colorFlowTime);
			yield return new WaitForSeconds(colorFlowTime);
			// Exceptions, for example from a destroyed strip, are printed and the loop keeps
			// running.
			try
			{
				ComboObj[0].transform.localPosition = new Vector3(760f, ComboObj[0].transform.localPosition.y, ComboObj[0].transform.localPosition.z);
				LeanTween.moveLocalX(ComboObj[0], 0f, colorFlowTime);
				LeanTween.moveLocalX(ComboObj[1], -760f, colorFlowTime);
			}
			catch (Exception ex)
			{
				print(ex);
			}
			yield return new WaitForSeconds(colorFlowTime);
			try
			{
				ComboObj[1].transform.localPosition = new Vector3(760f, ComboObj[1].transform.localPosition.y, ComboObj[1].transform.localPosition.z);
			}
			catch (Exception ex)
			{
				print(ex);
			}
		}
	}
}
