/*
 * Runs the level flow of the game scene: entering a level from the map, moving on after a win,
 * restarting after a loss, going back to the map, and the revive offer shown on a loss. Each level
 * is a clone of ModelLevel parented to this object. The static CurrentLevel holds the live clone
 * and PrevLevel holds the one being retired, which is destroyed while WhiteImage or the LevelBlock
 * title card hides the swap. On a loss, CreateReviveAni or CreateFallReviveAni blurs the view and
 * opens the revive panel; a rewarded video then runs reviveAni or fallReviveAni according to
 * ifFall, while declining or letting the timer run out runs noReviveAni, which restarts the level
 * through WhiteAni. Most transitions set GameScene.changing while they run, and the button
 * handlers ignore input while it is set.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class CreateLevel : MonoBehaviour
{
	/// <summary>
	/// Set in Awake to the latest awakened component; FastWin and FastLose call through it.
	/// </summary>
	public static CreateLevel instance;
	/// <summary>
	/// Static so it outlives this component. A live value tells LevelUp, BackToMenu and MapLevelUp
	/// that there is a level whose ball and cups must be frozen and retired.
	/// </summary>
	public static GameObject CurrentLevel;
	/// <summary>
	/// Not cleared after Destroy. Unity makes a destroyed object compare equal to null, so a
	/// retired level counts as absent in later null checks.
	/// </summary>
	public static GameObject PrevLevel;
	/// <summary>
	/// fallReviveAni drops the cup from a local height of this value plus 200.
	/// </summary>
	public float heightOfTheCup;
	/// <summary>
	/// Full-screen overlay that covers level swaps. Each fade-in first sets its alpha to 0 and
	/// keeps its RGB.
	/// </summary>
	public GameObject WhiteImage;
	/// <summary>
	/// Template cloned for each new level and for each restart after a loss.
	/// </summary>
	public GameObject ModelLevel;
	/// <summary>
	/// Title card panel. LevelUp fades it in together with LevelBlockText and LevelBlockText2 and
	/// turns it off once it has faded out.
	/// </summary>
	public GameObject LevelBlock;
	public GameObject LevelBlockText;
	public GameObject LevelBlockText2;
	public GameObject ResultButton;
	/// <summary>
	/// Set true by LevelUp, BackToMenu and MapLevelUp before the old level's cups are stopped.
	/// </summary>
	public static bool ifLevelUpStall = false;
	public static Color myRed = new Color(1f, 0.39215687f, 0.39215687f);
	public GameObject[] FloorPrefab;
	public GameObject[] CocktailFloorPrefab;
	public GameObject[] WindZone;
	/// <summary>
	/// BossCupClickAni moves, scales and toggles index 0 of each boss cup array, and tints and
	/// rotates index 1.
	/// </summary>
	public GameObject[] BossCup1Obj;
	public GameObject[] BossCup2Obj;
	/// <summary>
	/// The three effect-bar arrays are tinted with palette entry 5 of the current map and animated
	/// at set points of the boss intro.
	/// </summary>
	public GameObject[] BossCup1EffectBar;
	public GameObject[] BossCup2EffectBar;
	public GameObject BossCup1EffectBarGroup;
	public GameObject BossCup2EffectBarGroup;
	public GameObject[] BossEffectBar;
	public GameObject BossEffectBarGroup;

	/// <summary>
	/// Chooses which revive runs after a video. CreateFallReviveAni sets it true and
	/// CreateReviveAni sets it false; OnVideoRewarded and OnVideoSuccess read it.
	/// </summary>
	private bool ifFall;

	private void Awake()
	{
		// A later Awake takes over the static instance.
		instance = this;
		// Removing before adding keeps exactly one subscription of this handler, even if Awake
		// runs again on a new instance of the component. Removing matches on the same
		// target and method, so it has no effect the first time.
		TechMgr.Ad.OnVideoRewarded -= OnVideoRewarded;
		TechMgr.Ad.OnVideoRewarded += OnVideoRewarded;
		TechMgr.Ad.OnInterstitialClosed -= OnInterstitialClosed;
		TechMgr.Ad.OnInterstitialClosed += OnInterstitialClosed;
	}

	/// <summary>
	/// Win path, reached through FastWin. It moves GameLevel on by one. Past the last entry of
	/// LevelList it clamps back and returns to the map. Otherwise it unlocks the level and asks the
	/// map menu to unlock the button of the new GameLevel, located by thisButtonGroup and
	/// thisButtonNumber. Comparing UnlockedLevel before and after decides whether NewUnlockChecker
	/// picks the next step or the game goes back to the map.
	/// </summary>
	public void createLevel()
	{
		// Taken before UnlockLevel runs so that a change caused by this win can be detected
		// afterwards.
		int unlockedLevel = TechMgr.Datastore.GameDb.UnlockedLevel;
		TechMgr.Datastore.GameDb.GameLevel++;
		// With 10 entries in LevelList and GameLevel at 9, the increment gives 10, which is at
		// least 10, so GameLevel is set back to 9 and the map is shown.
		if (TechMgr.Datastore.GameDb.GameLevel >= Tuner.instance.LevelList.Count)
		{
			TechMgr.Datastore.GameDb.GameLevel = Tuner.instance.LevelList.Count - 1;
			StartCoroutine(BackToMenu());
			Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.MapBGM, true);
		}
		else
		{
			GameScene.instance.UnlockLevel();
			LevelMenu.instance.UnlockLevel(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.GameLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.GameLevel)]);
			// A differing value means this win changed UnlockedLevel, and NewUnlockChecker then
			// chooses between the map, the map pass animation and the next level.
			if (unlockedLevel != TechMgr.Datastore.GameDb.UnlockedLevel)
			{
				StartCoroutine(NewUnlockChecker());
			}
			else
			{
				Singleton<GameMgr>.Instance.Audios.StopBgm();
				// Both counters are compared with remote config thresholds and reset to 0 when
				// either is exceeded. Every branch here ends with BackToMenu; they differ in the
				// counter reset, the FBLikePostCheck call and the side buttons.
				if (GameScene.straightWinNumber > TechMgr.Remote.Config.FBPostStraightWinNum || GameScene.addUpAttempNumber > TechMgr.Remote.Config.FBPostAddUpLoseNum)
				{
					GameScene.straightWinNumber = 0;
					GameScene.addUpAttempNumber = 0;
					FBLikePostCheck();
					Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.MapBGM, true);
					StartCoroutine(BackToMenu());
				}
				else
				{
					Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.MapBGM, true);
					NoBlurCanvus.instance.LeftRightButtonIn();
					StartCoroutine(BackToMenu());
				}
			}
		}
	}

	/// <summary>
	/// Entry from a map button, ignored while a transition runs. It stores StartGameTime for the ad
	/// timing rule, stops the pulse on the unlocked button and sets GameLevel. The pressed button
	/// bounces, and then LevelUp builds the level.
	/// </summary>
	public void EnterTheLevel(int targetLevel, GameObject thisButton)
	{
		if (!GameScene.changing)
		{
			GameScene.StartGameTime = Time.time;
			Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
			NoBlurCanvus.instance.LeftRightButtonOut();
			Singleton<GameMgr>.Instance.Audios.StopBgm();
			GameScene.instance.SceneStatus = GameScene.StayInScene.Game;
			GameScene.inMap = false;
			// Stops the looping pulse and resets that button's scale before the pressed button
			// gets its own tweens.
			stopButtonAni();
			// LevelUp reads GameLevel for the title, the boss check and the ad rule, so it must be
			// set before LevelUp starts.
			TechMgr.Datastore.GameDb.GameLevel = targetLevel;
			_ = thisButton.transform.GetComponent<Image>().color;
			// Grows to 1.2 over 0.15 s, then bounces back to 1 over 0.6 s.
			LeanTween.scale(thisButton, new Vector3(1.2f, 1.2f, 1.2f), 0.15f).setEase(LeanTweenType.easeOutSine).setOnComplete(delegate
			{
				LeanTween.scale(thisButton, Vector3.one, 0.6f).setEase(LeanTweenType.easeOutBounce);
			});
			LeanTween.moveLocalY(thisButton, thisButton.transform.localPosition.y + 50f, 0.15f).setEase(LeanTweenType.easeOutSine).setOnComplete(delegate
			{
				// Reads localPosition when the rise finishes, so the button drops 50 from wherever
				// the rise ended.
				LeanTween.moveLocalY(thisButton, thisButton.transform.localPosition.y - 50f, 0.6f).setEase(LeanTweenType.easeOutBounce);
			});
			StartCoroutine(LevelUp());
		}
	}

	/// <summary>
	/// Started by name because StopCoroutine with a string only stops coroutines that were started
	/// with the string overload, and stopButtonAni relies on that.
	/// </summary>
	public void startButtonAni()
	{
		StartCoroutine("nowButtonAni");
	}

	public void stopButtonAni()
	{
		StopCoroutine("nowButtonAni");
		// Looks up the button of UnlockedLevel again, cancels its tweens and sets its scale to 1
		// so it is not left mid-pulse.
		LeanTween.cancel(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)]);
		GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)].transform.localScale = new Vector3(1f, 1f, 1f);
	}

	/// <summary>
	/// Revive button handler. The drain tween on ReviveBeerPart[0] starts noReviveAni when it
	/// completes, so both beer tweens are paused to keep that from firing while a video plays.
	/// reviveCount goes up in both branches. With no video ready, the offer ends through
	/// noReviveAni.
	/// </summary>
	public void reviveButton()
	{
		if (!GameScene.changing)
		{
			LeanTween.pause(NoBlurCanvus.instance.ReviveBeerPart[0]);
			LeanTween.pause(NoBlurCanvus.instance.ReviveBeerPart[1]);
			LeanTween.cancel(NoBlurCanvus.instance.ReviveButton);
			LeanTween.scaleY(NoBlurCanvus.instance.ReviveButton, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
			if (TechMgr.Ad.HasVideo())
			{
				TechMgr.Datastore.GameDb.reviveCount++;
				// The revive itself starts in OnVideoRewarded, which this class subscribed to in
				// Awake.
				TechMgr.Ad.ShowVideo();
			}
			else
			{
				TechMgr.Datastore.GameDb.reviveCount++;
				StartCoroutine(noReviveAni());
			}
		}
	}

	/// <summary>
	/// Declining is the same path the countdown takes when it runs out.
	/// </summary>
	public void noReviveButton()
	{
		if (!GameScene.changing)
		{
			StartCoroutine(noReviveAni());
		}
	}

	public void FBLikePostCheck()
	{
	}

	/// <summary>
	/// Shortcut into the normal win path.
	/// </summary>
	public void FastWin()
	{
		instance.createLevel();
	}

	/// <summary>
	/// Counts a failed attempt and restarts the level through WhiteAni without a revive offer.
	/// Unlike noReviveAni, it saves no lose data and leaves addUpAttempNumber unchanged.
	/// </summary>
	public void FastLose()
	{
		GameScene.oneStageAnyliticsAttempNumber++;
		GameScene.oneStageAttempNumber++;
		GameScene.instance.TopTryText.GetComponent<Text>().text = string.Format("Try : {0}", GameScene.oneStageAttempNumber);
		StartCoroutine(instance.WhiteAni());
	}

	/// <summary>
	/// Builds and shows a level. If a live level exists (the next level after a win), its ball and
	/// cups are frozen, WhiteImage covers it and it is destroyed once the new one exists. If none
	/// exists (entry from the map), the map animation stops and level music is scheduled. Then it
	/// clones ModelLevel, shows the title card, builds the floors, may show an ad and clears
	/// changing. It must not overlap another transition, since all of them share CurrentLevel and
	/// PrevLevel.
	/// </summary>
	private IEnumerator LevelUp()
	{
		// Set before the first wait so the button handlers ignore input from the very start.
		GameScene.changing = true;
		yield return new WaitForSeconds(0.5f);
		// The shown level is 1-based: GameLevel 0 is shown as 1.
		GameScene.instance.TopLevelText.transform.GetComponent<Text>().text = string.Format("关卡 : {0}", TechMgr.Datastore.GameDb.GameLevel + 1);
		yield return new WaitForEndOfFrame();
		// oneStageAttempNumber keeps counting for the ad rule below and is reset only when an
		// interstitial is shown. The analytics count starts again at 0, and that is what the Try
		// label shows.
		GameScene.oneStageAttempNumber++;
		GameScene.oneStageAnyliticsAttempNumber = 0;
		GameScene.instance.TopTryText.transform.GetComponent<Text>().text = string.Format("Try : {0}", GameScene.oneStageAnyliticsAttempNumber);
		GameScene.rubberBandingExtraTime = 0f;
		ifLevelUpStall = true;
		if (CurrentLevel != null)
		{
			// Re-tagging the ball and setting Stop on every Cup-tagged PlayerCup freezes the old
			// level while the fade runs.
			GlassBall.instance.transform.tag = "PassBall";
			if (GlassBall.instance.Hand != null)
			{
				GlassBall.instance.Hand.SetActive(false);
			}
			foreach (GameObject cup in GameObject.FindGameObjectsWithTag("Cup"))
			{
				cup.transform.GetComponent<PlayerCup>().Stop = true;
			}
			PrevLevel = CurrentLevel;
		}
		else
		{
			yield return new WaitForEndOfFrame();
		}
		// Also false when PrevLevel points to a level destroyed by an earlier transition.
		if (PrevLevel != null)
		{
			WhiteImage.transform.GetComponent<Image>().color = new Color(WhiteImage.transform.GetComponent<Image>().color.r, WhiteImage.transform.GetComponent<Image>().color.g, WhiteImage.transform.GetComponent<Image>().color.b, 0f);
			WhiteImage.SetActive(true);
			LeanTween.alpha(WhiteImage.transform.GetComponent<RectTransform>(), 1f, 0.3f).setEase(LeanTweenType.easeInOutSine);
			yield return new WaitForSeconds(0.3f);
			// Runs while WhiteImage is fully opaque, so the menu board and the hidden UI switch
			// out of sight.
			GameScene.instance.LevelMenuBoard.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			GameScene.instance.FadeImage.SetActive(false);
			GameScene.instance.UIObjects.SetActive(false);
			LeanTween.alpha(WhiteImage.transform.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
			{
				WhiteImage.SetActive(false);
			});
			yield return new WaitForSeconds(0.4f);
		}
		else
		{
			// From the map, nothing is faded; only the target map's animation is stopped.
			LevelMenu.instance.StopMapAni(TechMgr.Datastore.GameDb.targetMapID);
		}
		// Entry 12 of the current map's palette is used as the background here, in WhiteAni and in
		// both revive paths.
		GameScene.instance.BGPanel.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];
		GameScene.instance.FadeImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];
		// The level's cup timings are set before its cups are made, since they read them.
		Tuner.instance.CupSpeed();
		// The old level stays reachable through PrevLevel until the destroy below.
		CurrentLevel = UnityEngine.Object.Instantiate(ModelLevel, base.transform);
		// Alpha is set to 0 before activation so the card fades in and does not pop.
		LevelBlock.transform.GetComponent<Image>().color = new Color(LevelBlock.transform.GetComponent<Image>().color.r, LevelBlock.transform.GetComponent<Image>().color.g, LevelBlock.transform.GetComponent<Image>().color.b, 0f);
		LevelBlock.SetActive(true);
		// Boss card: the boss UI group replaces the normal one, and the banner and card text are
		// tinted from palette entries 2, 3, 6, 7 and 8. The map number is shown 1-based in two
		// digits, so targetMapID 0 gives "#01" and 4 gives "#05".
		if (Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].isBoss)
		{
			GameScene.instance.LevelUIGroup.SetActive(false);
			GameScene.instance.BossLevelUIGroup.SetActive(true);
			GameScene.instance.BossBannerObj[0].GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][6];
			GameScene.instance.BossBannerObj[0].transform.GetChild(0).GetComponent<Text>().text = "挑战关卡";
			GameScene.instance.BossBannerObj[1].GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][7];
			GameScene.instance.BossBannerObj[2].GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][8];
			GameScene.instance.BossBannerObj[3].GetComponent<Text>().text = "#" + (1 + TechMgr.Datastore.GameDb.targetMapID).ToString("00");
			LevelBlockText.transform.GetComponent<Text>().color = Color.white;
			LevelBlockText2.transform.GetComponent<Text>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][3];
			LevelBlockText.transform.GetComponent<Text>().fontSize = 230;
			LevelBlockText2.transform.GetComponent<Text>().fontSize = 115;
			LevelBlockText.transform.GetComponent<Text>().text = "挑战";
			LevelBlockText2.transform.GetComponent<Text>().text = "#" + (1 + TechMgr.Datastore.GameDb.targetMapID).ToString("00");
			LevelBlockText.transform.GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][2];
			LevelBlockText.transform.GetComponent<Shadow>().enabled = true;
		}
		else
		{
			GameScene.instance.LevelUIGroup.SetActive(true);
			GameScene.instance.BossLevelUIGroup.SetActive(false);
			LevelBlockText.transform.GetComponent<Text>().color = Color.white;
			LevelBlockText2.transform.GetComponent<Text>().color = GameScene.halfWhite;
			LevelBlockText.transform.GetComponent<Text>().fontSize = 180;
			LevelBlockText2.transform.GetComponent<Text>().fontSize = 100;
			// The normal card shows the 1-based level number over a line with a fixed total, and
			// its shadow is turned off.
			LevelBlockText.transform.GetComponent<Text>().text = string.Format("关卡 {0}", TechMgr.Datastore.GameDb.GameLevel + 1);
			LevelBlockText2.transform.GetComponent<Text>().text = (TechMgr.Datastore.GameDb.GameLevel + 1) + " / 90";
			LevelBlockText.transform.GetComponent<Shadow>().enabled = false;
		}
		// Both texts start offset by screenAspect on x and spring back to x 0 over 0.8 s, so they
		// slide in.
		LevelBlockText.transform.localPosition = new Vector3(Tuner.screenAspect, LevelBlockText.transform.localPosition.y, 0f);
		LevelBlockText2.transform.localPosition = new Vector3(Tuner.screenAspect, LevelBlockText2.transform.localPosition.y, 0f);
		LeanTween.alpha(LevelBlock.transform.GetComponent<RectTransform>(), 1f, 0.3f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.2f);
		// The old level is destroyed 0.2 s after the card starts fading in. Only a map entry
		// schedules level music, 0.3 s later.
		if (PrevLevel != null)
		{
			UnityEngine.Object.Destroy(PrevLevel);
		}
		else
		{
			LeanTween.delayedCall(0.3f, delegate
			{
				Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.LevelBGM, true);
			});
		}
		LeanTween.moveX(LevelBlockText, 0f, 0.8f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.moveX(LevelBlockText2, 0f, 0.8f).setEase(LeanTweenType.easeOutElastic);
		yield return new WaitForSeconds(0.3f);
		GameScene.instance.UIObjects.SetActive(true);
		GameScene.instance.FadeImage.SetActive(true);
		GameScene.instance.LevelMenuBoard.SetActive(false);
		// Floors are built while the card still covers the scene.
		StartCoroutine(BuildFloors.instance.BuildFirst());
		// A boss level stops the music and runs BossCupClickAni, holding the card for 0.3 + 1.6 s
		// instead of 0.7 s. BossCupClickAni starts the boss music itself.
		if (Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].isBoss)
		{
			yield return new WaitForSeconds(0.3f);
			Singleton<GameMgr>.Instance.Audios.StopBgm();
			StartCoroutine(BossCupClickAni());
			yield return new WaitForSeconds(1.6f);
		}
		else
		{
			yield return new WaitForSeconds(0.7f);
		}
		LeanTween.textAlpha(LevelBlockText.transform.GetComponent<RectTransform>(), 0f, 0.5f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.textAlpha(LevelBlockText2.transform.GetComponent<RectTransform>(), 0f, 0.5f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.3f);
		// Ads are considered only after non-boss levels. The rule passes if attempts reach
		// interstitialShowLogic[0], or if elapsed time exceeds [3] with attempts at least [2], or
		// if elapsed time exceeds [5] with attempts at least [4]; index 1 is not read. With [0]=5,
		// [2]=2, [3]=60 and 3 attempts after 90 s, the first test fails and the second passes.
		if (!Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].isBoss)
		{
			if (GameScene.oneStageAttempNumber >= Tuner.interstitialShowLogic[0] || (Time.time - GameScene.StartGameTime > Tuner.interstitialShowLogic[3] && GameScene.oneStageAttempNumber >= Tuner.interstitialShowLogic[2]) || (Time.time - GameScene.StartGameTime > Tuner.interstitialShowLogic[5] && GameScene.oneStageAttempNumber >= Tuner.interstitialShowLogic[4]))
			{
				// The range 0 to 99 makes crossCellRate a percentage: a rate of 30 passes for 30
				// of the 100 values. Only a shown interstitial resets StartGameTime and the
				// attempt count. A cross-sell, or a load when no interstitial is ready, resets
				// nothing, so the rule can pass again next time.
				int random = UnityEngine.Random.Range(0, 100);
				if (random < TechMgr.Remote.Config.crossCellRate)
				{
					if (TechMgr.Remote.Config.EnableOGCrossSell)
					{
						TechMgr.CrossSell.ShowFullAd();
					}
					else if (TechMgr.Ad.HasInterstitial())
					{
						GameScene.StartGameTime = Time.time;
						GameScene.oneStageAttempNumber = 0;
						TechMgr.Ad.ShowInterstitial();
					}
					else
					{
						TechMgr.Ad.LoadInterstitial();
					}
				}
				else if (TechMgr.Ad.HasInterstitial())
				{
					GameScene.StartGameTime = Time.time;
					GameScene.oneStageAttempNumber = 0;
					TechMgr.Ad.ShowInterstitial();
				}
				else
				{
					TechMgr.Ad.LoadInterstitial();
				}
			}
		}
		LeanTween.alpha(LevelBlock.transform.GetComponent<RectTransform>(), 0f, 0.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
		{
			LevelBlock.SetActive(false);
		});
		// Cleared while the card is still fading out, so input is accepted during the last 0.5 s
		// fade.
		GameScene.changing = false;
	}

	/// <summary>
	/// Returns to the map. After one frame it pulses the unlocked level's button, fades WhiteImage
	/// in, switches the scene state to the map with GameOver set, freezes and retires any live
	/// level, restarts the map animation, fades back out, destroys the old level and clears
	/// changing.
	/// </summary>
	public IEnumerator BackToMenu()
	{
		yield return new WaitForEndOfFrame();
		Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
		startButtonAni();
		GameScene.changing = true;
		WhiteImage.transform.GetComponent<Image>().color = new Color(WhiteImage.transform.GetComponent<Image>().color.r, WhiteImage.transform.GetComponent<Image>().color.g, WhiteImage.transform.GetComponent<Image>().color.b, 0f);
		WhiteImage.SetActive(true);
		LeanTween.alpha(WhiteImage.transform.GetComponent<RectTransform>(), 1f, 0.3f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.3f);
		// Runs while the screen is covered, before the map becomes visible.
		LiqueurCollection.instance.collectionButtonRedDotCheck();
		GameScene.instance.SceneStatus = GameScene.StayInScene.Map;
		GameScene.inMap = true;
		GameScene.GameOver = true;
		ifLevelUpStall = true;
		if (CurrentLevel != null)
		{
			GlassBall.instance.transform.tag = "PassBall";
			if (GlassBall.instance.Hand != null)
			{
				GlassBall.instance.Hand.SetActive(false);
			}
			foreach (GameObject cup in GameObject.FindGameObjectsWithTag("Cup"))
			{
				cup.transform.GetComponent<PlayerCup>().Stop = true;
			}
			PrevLevel = CurrentLevel;
		}
		GameScene.instance.FadeImage.SetActive(false);
		GameScene.instance.UIObjects.SetActive(false);
		// The slide and the extra 0.3 s wait apply only when a level was actually retired.
		if (PrevLevel != null)
		{
			GameScene.instance.LevelMenuBoard.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			LeanTween.moveLocalX(PrevLevel, -Tuner.screenAspect, 0.3f).setEase(LeanTweenType.easeInOutSine);
		}
		LevelMenu.instance.restartAni(TechMgr.Datastore.GameDb.targetMapID);
		LeanTween.alpha(WhiteImage.transform.GetComponent<RectTransform>(), 0f, 0.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
		{
			WhiteImage.SetActive(false);
		});
		UnityEngine.Object.Destroy(PrevLevel);
		GameScene.changing = false;
	}

	/// <summary>
	/// Restarts the current level after a loss. The overlay is set to a dark grey, faded in over
	/// 0.15 s and tinted to palette entry 12 over 0.1 s. A fresh ModelLevel then replaces the old
	/// one, the floors are rebuilt and the overlay fades out. It reads PrevLevel.transform, so a
	/// live CurrentLevel is required. Changing is not touched here.
	/// </summary>
	public IEnumerator WhiteAni()
	{
		WhiteImage.transform.GetComponent<Image>().color = new Color(0.09019608f, 0.09019608f, 0.09019608f, 0f);
		// GameLevel is unchanged, so the title is only refreshed.
		GameScene.instance.TopLevelText.transform.GetComponent<Text>().text = string.Format("关卡 : {0}", TechMgr.Datastore.GameDb.GameLevel + 1);
		GlassBall.instance.transform.tag = "PassBall";
		WhiteImage.transform.GetComponent<Image>().color = new Color(WhiteImage.transform.GetComponent<Image>().color.r, WhiteImage.transform.GetComponent<Image>().color.g, WhiteImage.transform.GetComponent<Image>().color.b, 0f);
		WhiteImage.SetActive(true);
		LeanTween.alpha(WhiteImage.transform.GetComponent<RectTransform>(), 1f, 0.15f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.15f);
		LeanTween.color(WhiteImage.transform.GetComponent<RectTransform>(), Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12], 0.1f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.1f);
		PrevLevel = CurrentLevel;
		CurrentLevel = UnityEngine.Object.Instantiate(ModelLevel, base.transform);
		// Floor building starts one frame after the clone is made, and the old level is destroyed
		// right after it starts.
		yield return new WaitForEndOfFrame();
		StartCoroutine(BuildFloors.instance.BuildFirst());
		UnityEngine.Object.Destroy(PrevLevel.transform.gameObject);
		GameScene.instance.BGPanel.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];
		GameScene.instance.FadeImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];
		// Same ad rule as in LevelUp, but with no boss check, so it can also run after a loss on a
		// boss level.
		if (GameScene.oneStageAttempNumber >= Tuner.interstitialShowLogic[0] || (Time.time - GameScene.StartGameTime > Tuner.interstitialShowLogic[3] && GameScene.oneStageAttempNumber >= Tuner.interstitialShowLogic[2]) || (Time.time - GameScene.StartGameTime > Tuner.interstitialShowLogic[5] && GameScene.oneStageAttempNumber >= Tuner.interstitialShowLogic[4]))
		{
			int random = UnityEngine.Random.Range(0, 100);
			if (random < TechMgr.Remote.Config.crossCellRate)
			{
				if (TechMgr.Remote.Config.EnableOGCrossSell)
				{
					TechMgr.CrossSell.ShowFullAd();
				}
				else if (TechMgr.Ad.HasInterstitial())
				{
					GameScene.StartGameTime = Time.time;
					GameScene.oneStageAttempNumber = 0;
					TechMgr.Ad.ShowInterstitial();
				}
				else
				{
					TechMgr.Ad.LoadInterstitial();
				}
			}
			else if (TechMgr.Ad.HasInterstitial())
			{
				GameScene.StartGameTime = Time.time;
				GameScene.oneStageAttempNumber = 0;
				TechMgr.Ad.ShowInterstitial();
			}
			else
			{
				TechMgr.Ad.LoadInterstitial();
			}
		}
		LeanTween.alpha(WhiteImage.transform.GetComponent<RectTransform>(), 0f, 0.15f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
		{
			WhiteImage.SetActive(false);
		});
	}

	/// <summary>
	/// Revive offer for a non-fall loss. Ball physics and punching stop, the ball rises 2 units
	/// over 0.3 s and the cup stops. After 0.5 s the cup's springs and direction are reset, the
	/// view blurs and the panel scales in over 0.7 s. Once the panel is in, changing clears so the
	/// buttons respond. Then the beer top shrinks over 1 s and its fill drains from 1 to 0 over 9
	/// s; when the drain ends, noReviveAni runs. The decision window is therefore about 10 s after
	/// the panel appears.
	/// </summary>
	public IEnumerator CreateReviveAni()
	{
		ifFall = false;
		GlassBall.instance.transform.gameObject.GetComponent<Rigidbody2D>().simulated = false;
		GlassBall.instance.canPunch = false;
		LeanTween.moveY(GlassBall.instance.transform.gameObject, GlassBall.instance.transform.position.y + 2f, 0.3f).setEase(LeanTweenType.easeOutSine);
		GlassBall.instance.TheCup.GetComponent<PlayerCup>().stopCup();
		GlassBall.instance.TheCup.GetComponent<PlayerCup>().Stop = true;
		LeanTween.cancel(GlassBall.instance.TheCup);
		yield return new WaitForSeconds(0.5f);
		// For an ifHigh cup, Spring[0] is shown and Spring[1] hidden.
		if (GlassBall.instance.TheCup.GetComponent<PlayerCup>().ifHigh)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
		}
		// The cup faces the next cup on its floor. Equal x counts as right: cup x 2.0 and next cup
		// x 2.0 give toRight true.
		if (GlassBall.instance.TheCup.transform.position.x <= GlassBall.instance.TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().toRight = true;
		}
		else
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().toRight = false;
		}
		NoBlurCanvus.instance.BlandBoard.SetActive(true);
		Bland.instance.enabled = true;

		// The three values are cast to int, so they change in steps. DownSample and iteration stay
		// at 2 until the tween's final update, and BlurRadius reaches 1 only at the end (0.99
		// casts to 0).
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 0f, 1f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.BlurRadius = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 0f, 3f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.downSample = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 0f, 3f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.iteration = (int)value;
		});
		LeanTween.alpha(NoBlurCanvus.instance.BlandBoard.GetComponent<RectTransform>(), 0.7f, 0.2f).setEase(LeanTweenType.easeInOutSine);
		NoBlurCanvus.instance.ReviveGroup.SetActive(true);
		GameScene.instance.SceneStatus = GameScene.StayInScene.Revive;
		NoBlurCanvus.instance.ReviveBeerPart[0].transform.GetComponent<Image>().fillAmount = 1f;
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveText, 1f, 0.7f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveBeer, 1f, 0.7f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveButton, 1f, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate
		{
			// Pings between scale 1 and 1.1 until cancelled. Every teardown path cancels it and
			// resets the scale to 1.
			LeanTween.scale(NoBlurCanvus.instance.ReviveButton, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setLoopPingPong(-1).setEase(LeanTweenType.easeOutSine);
		});
		LeanTween.scaleY(NoBlurCanvus.instance.NoReviveButton, 1f, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate
		{
			// Clearing changing here, rather than at the start, keeps the revive buttons dead
			// until the panel has finished scaling in.
			GameScene.changing = false;
			LeanTween.scaleY(NoBlurCanvus.instance.ReviveBeerPart[1], 0f, 1f).setEase(LeanTweenType.easeInBack).setOnComplete(delegate
			{
				LeanTween.value(NoBlurCanvus.instance.ReviveBeerPart[0], delegate(float fill)
				{
					NoBlurCanvus.instance.ReviveBeerPart[0].transform.GetComponent<Image>().fillAmount = fill;
				}, 1f, 0f, 9f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
				{
					StartCoroutine(noReviveAni());
				});
			});
		});
	}

	/// <summary>
	/// Revive offer after the ball falls. It sets ifFall so a video leads to fallReviveAni. The
	/// extra-life heart tweens are cancelled and the cup is stopped, and the same blur and panel
	/// with the 9 s countdown appear 0.7 s in. Unlike CreateReviveAni, the ball is not lifted and
	/// the cup's direction is not reset here.
	/// </summary>
	public IEnumerator CreateFallReviveAni()
	{
		ifFall = true;
		GlassBall.instance.canPunch = false;
		GlassBall.instance.transform.gameObject.GetComponent<Rigidbody2D>().simulated = false;
		yield return new WaitForSeconds(0.1f);
		LeanTween.cancel(GameScene.instance.ExtraLifeHeart);
		GlassBall.instance.TheCup.GetComponent<PlayerCup>().stopCup();
		GlassBall.instance.TheCup.GetComponent<PlayerCup>().Stop = true;
		yield return new WaitForSeconds(0.6f);
		NoBlurCanvus.instance.BlandBoard.SetActive(true);
		Bland.instance.enabled = true;

		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 0f, 1f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.BlurRadius = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 0f, 3f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.downSample = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 0f, 3f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.iteration = (int)value;
		});
		LeanTween.alpha(NoBlurCanvus.instance.BlandBoard.GetComponent<RectTransform>(), 0.7f, 0.2f).setEase(LeanTweenType.easeInOutSine);
		NoBlurCanvus.instance.ReviveGroup.SetActive(true);
		GameScene.instance.SceneStatus = GameScene.StayInScene.Revive;
		NoBlurCanvus.instance.ReviveBeerPart[0].transform.GetComponent<Image>().fillAmount = 1f;
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveText, 1f, 0.7f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveBeer, 1f, 0.7f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveButton, 1f, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate
		{
			LeanTween.scale(NoBlurCanvus.instance.ReviveButton, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setLoopPingPong(-1).setEase(LeanTweenType.easeOutSine);
		});
		LeanTween.scaleY(NoBlurCanvus.instance.NoReviveButton, 1f, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(delegate
		{
			GameScene.changing = false;
			LeanTween.scaleY(NoBlurCanvus.instance.ReviveBeerPart[1], 0f, 1f).setEase(LeanTweenType.easeInBack).setOnComplete(delegate
			{
				LeanTween.value(NoBlurCanvus.instance.ReviveBeerPart[0], delegate(float fill)
				{
					NoBlurCanvus.instance.ReviveBeerPart[0].transform.GetComponent<Image>().fillAmount = fill;
				}, 1f, 0f, 9f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
				{
					StartCoroutine(noReviveAni());
				});
			});
		});
	}

	/// <summary>
	/// Handler for the ad SDK event subscribed in Awake. Its parameters are not read. It picks the
	/// revive that matches the loss, then requests the next video.
	/// </summary>
	public void OnVideoRewarded(string str, double value)
	{
		if (ifFall)
		{
			StartCoroutine(fallReviveAni());
		}
		else
		{
			StartCoroutine(reviveAni());
		}
		TechMgr.Ad.LoadVideo();
	}

	/// <summary>
	/// Requests the next interstitial so a later HasInterstitial check can pass.
	/// </summary>
	public void OnInterstitialClosed()
	{
		TechMgr.Ad.LoadInterstitial();
	}

	/// <summary>
	/// Revive in place after a video. It cancels every panel tween, including the drain that would
	/// otherwise start noReviveAni, shrinks the panel, recolors the background and every cup in
	/// cupList, and removes the blur. Then it resets the cup's direction, rebuilds its floor,
	/// shrinks the ball image and puts the ball back in the cup with physics on. GameOver and
	/// changing clear about 1.5 s after the start.
	/// </summary>
	public IEnumerator reviveAni()
	{
		GameScene.changing = true;
		GameScene.instance.SceneStatus = GameScene.StayInScene.Game;
		yield return new WaitForEndOfFrame();
		LeanTween.cancel(NoBlurCanvus.instance.ReviveText);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveBeer);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveButton);
		// Resets the scale left by the ping-pong pulse so the shrink starts from 1.
		NoBlurCanvus.instance.ReviveButton.transform.localScale = Vector3.one;
		LeanTween.cancel(NoBlurCanvus.instance.NoReviveButton);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveBeerPart[0]);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveBeerPart[1]);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveText, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveBeer, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveButton, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
		LeanTween.scaleY(NoBlurCanvus.instance.NoReviveButton, 0f, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(delegate
		{
			NoBlurCanvus.instance.ReviveGroup.SetActive(false);
		});
		yield return new WaitForSeconds(0.2f);
		GameScene.instance.BGPanel.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];
		GameScene.instance.FadeImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];
		// Each cup in cupList is recolored through its parent object.
		foreach (GameObject cup in BuildFloors.instance.cupList)
		{
			CupColor.instance.ColorTheCup(cup.transform.parent.gameObject);
		}
		LeanTween.alpha(NoBlurCanvus.instance.BlandBoard.GetComponent<RectTransform>(), 0f, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
		{
			NoBlurCanvus.instance.BlandBoard.SetActive(false);
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 1f, 0f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.BlurRadius = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 3f, 0f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.downSample = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 3f, 0f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.iteration = (int)value;
		})
			.setOnComplete(delegate
			{
				// The blur component is turned off only once the values have reached 0.
				Bland.instance.enabled = false;
			});
		if (GlassBall.instance.TheCup.GetComponent<PlayerCup>().ifHigh)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
		}
		if (GlassBall.instance.TheCup.transform.position.x <= GlassBall.instance.TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().toRight = true;
		}
		else
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().toRight = false;
		}
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(GlassBall.instance.TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().Rebuld());
		// The fall flags are cleared only on cups marked fallable.
		if (GlassBall.instance.TheCup.GetComponent<PlayerCup>().fallable)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().ifLeftFalled = false;
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().ifRightFalled = false;
		}
		yield return new WaitForSeconds(0.5f);
		LeanTween.scale(GlassBall.instance.GlassBallImage, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack);
		yield return new WaitForSeconds(0.4f);
		// The ball is re-seated while its image is shrunk to zero, and it grows back after
		// changing and GameOver are cleared.
		GlassBall.instance.transform.gameObject.GetComponent<Rigidbody2D>().simulated = true;
		GlassBall.instance.inCup = true;
		GlassBall.instance.transform.gameObject.GetComponent<CircleCollider2D>().enabled = false;
		GlassBall.instance.intoCup();
		GlassBall.instance.canPunch = true;
		GlassBall.instance.TheCup.GetComponent<PlayerCup>().startCup();
		Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Revive);
		yield return new WaitForSeconds(0.1f);
		GameScene.changing = false;
		GameScene.GameOver = false;
		foreach (GameObject effect in GlassBall.instance.EffectBar)
		{
			StartCoroutine(effect.GetComponent<EffectBar>().EffectAni());
		}
		LeanTween.scale(GlassBall.instance.GlassBallImage, Vector3.one, 0.5f).setEase(LeanTweenType.easeOutBack);
	}

	/// <summary>
	/// Revive after a fall. The panel teardown, recolor and unblur are the same as in reviveAni.
	/// Then the cup and ball are hidden at scale 0, placed heightOfTheCup + 200 above the cup's
	/// local origin with a random tilt, grown back over 0.8 s, and dropped 2 units with a bounce
	/// while the tilt returns to 0. Physics, punching and the cup start again at the end.
	/// </summary>
	public IEnumerator fallReviveAni()
	{
		GameScene.changing = true;
		GameScene.instance.SceneStatus = GameScene.StayInScene.Game;
		yield return new WaitForEndOfFrame();
		LeanTween.cancel(NoBlurCanvus.instance.ReviveText);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveBeer);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveButton);
		NoBlurCanvus.instance.ReviveButton.transform.localScale = Vector3.one;
		LeanTween.cancel(NoBlurCanvus.instance.NoReviveButton);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveBeerPart[0]);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveBeerPart[1]);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveText, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveBeer, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveButton, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
		LeanTween.scaleY(NoBlurCanvus.instance.NoReviveButton, 0f, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(delegate
		{
			NoBlurCanvus.instance.ReviveGroup.SetActive(false);
		});
		yield return new WaitForSeconds(0.2f);
		GameScene.instance.BGPanel.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];
		GameScene.instance.FadeImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];
		foreach (GameObject cup in BuildFloors.instance.cupList)
		{
			CupColor.instance.ColorTheCup(cup.transform.parent.gameObject);
		}
		LeanTween.alpha(NoBlurCanvus.instance.BlandBoard.GetComponent<RectTransform>(), 0f, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
		{
			NoBlurCanvus.instance.BlandBoard.SetActive(false);
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 1f, 0f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.BlurRadius = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 3f, 0f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.downSample = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 3f, 0f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.iteration = (int)value;
		})
			.setOnComplete(delegate
			{
				Bland.instance.enabled = false;
			});
		if (GlassBall.instance.TheCup.GetComponent<PlayerCup>().ifHigh)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
		}
		if (GlassBall.instance.TheCup.transform.position.x <= GlassBall.instance.TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().toRight = true;
		}
		else
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().toRight = false;
		}
		yield return new WaitForSeconds(0.3f);
		StartCoroutine(GlassBall.instance.TheCup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().Rebuld());
		if (GlassBall.instance.TheCup.GetComponent<PlayerCup>().fallable)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().ifLeftFalled = false;
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().ifRightFalled = false;
		}
		GlassBall.instance.TheCup.transform.localScale = Vector3.zero;
		GlassBall.instance.transform.localScale = Vector3.zero;
		// Pending tweens on the ball and cup are cancelled before they are repositioned.
		LeanTween.cancel(GlassBall.instance.transform.gameObject);
		LeanTween.cancel(GlassBall.instance.TheCup);
		GlassBall.instance.TheCup.transform.localPosition = new Vector3(0f, heightOfTheCup + 200f, 0f);
		// The integer Range excludes its maximum, so the tilt is a whole number of degrees from
		// -21 to 19.
		GlassBall.instance.TheCup.transform.eulerAngles = new Vector3(0f, 0f, UnityEngine.Random.Range(-21, 20));
		// Direction is computed again because the cup's x has just been moved to local 0.
		if (GlassBall.instance.TheCup.transform.position.x <= GlassBall.instance.TheCup.GetComponentInParent<FloorData>().nextCup.transform.position.x)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().toRight = true;
		}
		else
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().toRight = false;
		}
		yield return new WaitForEndOfFrame();
		Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Revive);
		LeanTween.scale(GlassBall.instance.transform.gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.scale(GlassBall.instance.TheCup.transform.gameObject, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);
		yield return new WaitForSeconds(0.2f);
		LeanTween.moveY(GlassBall.instance.TheCup, GlassBall.instance.TheCup.transform.position.y - 2f, 0.5f).setEase(LeanTweenType.easeOutBounce);
		LeanTween.rotateZ(GlassBall.instance.TheCup, 0f, 0.5f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.5f);
		if (GlassBall.instance.TheCup.GetComponent<PlayerCup>().ifHigh)
		{
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().Spring[1].SetActive(false);
			GlassBall.instance.TheCup.GetComponent<PlayerCup>().Spring[0].SetActive(true);
		}
		GlassBall.instance.transform.gameObject.GetComponent<Rigidbody2D>().simulated = true;
		GlassBall.instance.canPunch = true;
		GameScene.GameOver = false;
		GameScene.changing = false;
		GlassBall.instance.TheCup.GetComponent<PlayerCup>().startCup();
	}

	/// <summary>
	/// Ends the offer without a revive, reached from the countdown, the decline button or a missing
	/// video. It runs the same panel teardown and unblur, then after 0.3 s sets GameOver, saves the
	/// lose and retry data, and counts the attempt in the analytics, stage and running totals. It
	/// then restarts the level through WhiteAni.
	/// </summary>
	private IEnumerator noReviveAni()
	{
		GameScene.changing = true;
		GameScene.instance.SceneStatus = GameScene.StayInScene.Game;
		LeanTween.cancel(NoBlurCanvus.instance.ReviveText);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveBeer);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveButton);
		NoBlurCanvus.instance.ReviveButton.transform.localScale = Vector3.one;
		LeanTween.cancel(NoBlurCanvus.instance.NoReviveButton);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveBeerPart[0]);
		LeanTween.cancel(NoBlurCanvus.instance.ReviveBeerPart[1]);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveText, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveBeer, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
		LeanTween.scaleY(NoBlurCanvus.instance.ReviveButton, 0f, 0.3f).setEase(LeanTweenType.easeInBack);
		LeanTween.scaleY(NoBlurCanvus.instance.NoReviveButton, 0f, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(delegate
		{
			NoBlurCanvus.instance.ReviveGroup.SetActive(false);
		});
		yield return new WaitForSeconds(0.2f);
		LeanTween.alpha(NoBlurCanvus.instance.BlandBoard.GetComponent<RectTransform>(), 0f, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
		{
			NoBlurCanvus.instance.BlandBoard.SetActive(false);
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 1f, 0f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.BlurRadius = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 3f, 0f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.downSample = (int)value;
		});
		LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 3f, 0f, 0.3f).setOnUpdate(delegate(float value)
		{
			Bland.iteration = (int)value;
		})
			.setOnComplete(delegate
			{
				Bland.instance.enabled = false;
			});
		yield return new WaitForSeconds(0.3f);
		GameScene.GameOver = true;
		// Cleared before WhiteAni starts; WhiteAni does not set changing itself.
		GameScene.changing = false;
		GameScene.instance.saveLoseData();
		GameScene.instance.saveRetryData(false);
		GameScene.oneStageAnyliticsAttempNumber++;
		GameScene.oneStageAttempNumber++;
		// This running total feeds the threshold checked in createLevel and NewUnlockChecker.
		GameScene.addUpAttempNumber++;
		GameScene.instance.TopTryText.GetComponent<Text>().text = string.Format("Try : {0}", GameScene.oneStageAttempNumber);
		StartCoroutine(WhiteAni());
	}

	/// <summary>
	/// Used by NewUnlockChecker when the level just before UnlockedLevel is a boss. It fades out
	/// and retires the live level as BackToMenu does, but without the button pulse, the scene state
	/// switch or the map restart. 0.5 s after the destroy it starts NoBlurCanvus.MapPassAni. It
	/// sets changing but does not clear it.
	/// </summary>
	private IEnumerator MapLevelUp()
	{
		GameScene.changing = true;
		GameScene.inMap = false;
		yield return new WaitForEndOfFrame();
		WhiteImage.transform.GetComponent<Image>().color = new Color(WhiteImage.transform.GetComponent<Image>().color.r, WhiteImage.transform.GetComponent<Image>().color.g, WhiteImage.transform.GetComponent<Image>().color.b, 0f);
		WhiteImage.SetActive(true);
		LeanTween.alpha(WhiteImage.transform.GetComponent<RectTransform>(), 1f, 0.3f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.3f);
		ifLevelUpStall = true;
		if (CurrentLevel != null)
		{
			GlassBall.instance.transform.tag = "PassBall";
			if (GlassBall.instance.Hand != null)
			{
				GlassBall.instance.Hand.SetActive(false);
			}
			foreach (GameObject cup in GameObject.FindGameObjectsWithTag("Cup"))
			{
				cup.transform.GetComponent<PlayerCup>().Stop = true;
			}
			PrevLevel = CurrentLevel;
		}
		GameScene.instance.FadeImage.SetActive(false);
		GameScene.instance.UIObjects.SetActive(false);
		if (PrevLevel != null)
		{
			GameScene.instance.LevelMenuBoard.SetActive(true);
			yield return new WaitForSeconds(0.3f);
			LeanTween.moveLocalX(PrevLevel, -Tuner.screenAspect, 0.3f).setEase(LeanTweenType.easeInOutSine);
		}
		LeanTween.alpha(WhiteImage.transform.GetComponent<RectTransform>(), 0f, 0.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(delegate
		{
			WhiteImage.SetActive(false);
		});
		UnityEngine.Object.Destroy(PrevLevel);
		yield return new WaitForSeconds(0.5f);
		StartCoroutine(NoBlurCanvus.instance.MapPassAni());
	}

	/// <summary>
	/// Endless pulse for the button of UnlockedLevel and its Text child, from 1 to 1.1 and back
	/// each second. The button is looked up again at every step, so a change to UnlockedLevel moves
	/// the pulse. It ends only through stopButtonAni.
	/// </summary>
	public IEnumerator nowButtonAni()
	{
		while (true)
		{
			LeanTween.scale(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)], new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeOutSine);
			LeanTween.scale(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponentInChildren<Text>().transform.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeOutSine);
			yield return new WaitForSeconds(0.5f);
			LeanTween.scale(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)], Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine);
			LeanTween.scale(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponentInChildren<Text>().transform.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine);
			yield return new WaitForSeconds(0.5f);
			LeanTween.scale(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)], new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeOutSine);
			LeanTween.scale(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponentInChildren<Text>().transform.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeOutSine);
			yield return new WaitForSeconds(0.5f);
			LeanTween.scale(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)], Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine);
			LeanTween.scale(GameScene.instance.LevelButtonGroup[Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponent<MapGroup>().Buttons[Tuner.instance.thisButtonNumber(TechMgr.Datastore.GameDb.UnlockedLevel)].GetComponentInChildren<Text>().transform.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine);
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Boss intro, started by LevelUp with the card showing. Two cups start off screen at x -10 and
	/// 10, tilted -15 and 15 degrees, and are tinted from palette entries 4 and 5. They slide to x
	/// ±1.1 over 0.6 s, ding, then spring out to ±1.8 while straightening, with boss music 0.2 s
	/// later. They shrink away, and 0.3 s after that their effect bars animate. It runs about 1.7 s
	/// plus a frame.
	/// </summary>
	private IEnumerator BossCupClickAni()
	{
		BossCup1EffectBarGroup.SetActive(true);
		BossCup2EffectBarGroup.SetActive(true);
		BossCup1Obj[0].transform.position = new Vector3(-10f, BossCup1Obj[0].transform.position.y, BossCup1Obj[0].transform.position.z);
		BossCup2Obj[0].transform.position = new Vector3(10f, BossCup2Obj[0].transform.position.y, BossCup2Obj[0].transform.position.z);
		BossCup1Obj[0].transform.eulerAngles = new Vector3(0f, 0f, -15f);
		BossCup2Obj[0].transform.eulerAngles = new Vector3(0f, 0f, 15f);
		BossCup1Obj[1].transform.eulerAngles = Vector3.zero;
		BossCup2Obj[1].transform.eulerAngles = Vector3.zero;
		BossCup1Obj[0].transform.localScale = Vector3.one;
		BossCup2Obj[0].transform.localScale = Vector3.one;
		BossCup1Obj[1].transform.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][4];
		BossCup2Obj[1].transform.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][4];
		BossEffectBarGroup.SetActive(true);
		BossCup1Obj[0].SetActive(true);
		BossCup2Obj[0].SetActive(true);
		yield return new WaitForEndOfFrame();
		foreach (GameObject effectBar in BossEffectBar)
		{
			effectBar.transform.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][5];
		}
		foreach (GameObject effectBar in BossCup1EffectBar)
		{
			effectBar.transform.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][5];
		}
		foreach (GameObject effectBar in BossCup2EffectBar)
		{
			effectBar.transform.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][5];
		}
		LeanTween.moveX(BossCup1Obj[0], -1.1f, 0.6f).setEase(LeanTweenType.easeInSine);
		LeanTween.moveX(BossCup2Obj[0], 1.1f, 0.6f).setEase(LeanTweenType.easeInSine);
		yield return new WaitForSeconds(0.6f);
		Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Ding);
		foreach (GameObject effect in BossEffectBar)
		{
			StartCoroutine(effect.GetComponent<EffectBar>().EffectAni());
		}
		LeanTween.moveX(BossCup1Obj[0], -1.8f, 3f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.moveX(BossCup2Obj[0], 1.8f, 3f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.rotateZ(BossCup1Obj[0], 0f, 2f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.rotateZ(BossCup2Obj[0], 0f, 2f).setEase(LeanTweenType.easeOutElastic);
		yield return new WaitForSeconds(0.2f);
		Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.BossBGM, true);
		LeanTween.rotateZ(BossCup1Obj[1], 0f, 2f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.rotateZ(BossCup2Obj[1], 0f, 2f).setEase(LeanTweenType.easeOutElastic);
		yield return new WaitForSeconds(0.6f);
		LeanTween.scale(BossCup1Obj[0], Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete(delegate
		{
			BossCup1Obj[0].SetActive(false);
		});
		LeanTween.scale(BossCup2Obj[0], Vector3.zero, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete(delegate
		{
			BossCup2Obj[0].SetActive(false);
		});
		yield return new WaitForSeconds(0.3f);
		foreach (GameObject effect in BossCup1EffectBar)
		{
			StartCoroutine(effect.GetComponent<EffectBar>().EffectAni());
		}
		foreach (GameObject effect in BossCup2EffectBar)
		{
			StartCoroutine(effect.GetComponent<EffectBar>().EffectAni());
		}
	}

	/// <summary>
	/// Picks the step after a win that changed UnlockedLevel, one frame later. GameLevel 1 means
	/// the first level was just beaten: back to the map, then openJohnOrFB after 1 s. If the entry
	/// before UnlockedLevel is a boss (UnlockedLevel 10 checks LevelList[9]), MapLevelUp runs. If
	/// either remote threshold is exceeded, the counters reset and the map shows. Otherwise LevelUp
	/// goes straight into the new GameLevel.
	/// </summary>
	private IEnumerator NewUnlockChecker()
	{
		yield return new WaitForEndOfFrame();
		if (TechMgr.Datastore.GameDb.GameLevel == 1)
		{
			Singleton<GameMgr>.Instance.Audios.StopBgm();
			Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.MapBGM, true);
			StartCoroutine(BackToMenu());
			yield return new WaitForSeconds(1f);
			StartCoroutine(NoBlurCanvus.instance.openJohnOrFB(0, 0));
		}
		else if (Tuner.instance.LevelList[TechMgr.Datastore.GameDb.UnlockedLevel - 1].isBoss)
		{
			Singleton<GameMgr>.Instance.Audios.StopBgm();
			Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.MapBGM, true);
			StartCoroutine(MapLevelUp());
		}
		else if (GameScene.straightWinNumber > TechMgr.Remote.Config.FBPostStraightWinNum || GameScene.addUpAttempNumber > TechMgr.Remote.Config.FBPostAddUpLoseNum)
		{
			GameScene.straightWinNumber = 0;
			GameScene.addUpAttempNumber = 0;
			Singleton<GameMgr>.Instance.Audios.StopBgm();
			Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.MapBGM, true);
			StartCoroutine(BackToMenu());
			FBLikePostCheck();
		}
		else
		{
			StartCoroutine(LevelUp());
		}
	}

	/// <summary>
	/// Chooses the revive by ifFall the same way OnVideoRewarded does, but requests no new video.
	/// </summary>
	public void OnVideoSuccess(string s)
	{
		if (ifFall)
		{
			StartCoroutine(fallReviveAni());
		}
		else
		{
			StartCoroutine(reviveAni());
		}
	}
}
