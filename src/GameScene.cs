/*
 * Runs the in-game screen. It tracks which screen or board has focus in SceneStatus and routes
 * Escape presses and the Clicky button to the matching open, close or quit action. When the player
 * leaves, it returns to the map in level mode or goes home in endless mode. Enabling the view
 * turns on every canvas in gameCanvas and, in level mode, starts the level a frame later;
 * disabling turns the canvases off. The save methods add per-attempt and per-level records to
 * TechMgr.Datastore.GameDb and ask TechMgr.Analytics to post them. Most run state sits in static
 * fields that other classes read without the instance.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using zip2_Common.Manager.Audio;

public class GameScene : BaseScene
{
	/// <summary>
	/// Which screen or overlay has focus; Update and Clicky branch on it to choose the back action,
	/// and Null turns back handling off.
	/// </summary>
	public enum StayInScene
	{
		Null,
		Game,
		Pause,
		Home,
		Map,
		LockedMap,
		Collection,
		JohnOrFB,
		OptionBoard,
		Credits,
		Share,
		Revive
	}

	/// <summary>
	/// Set in Awake, so the last GameScene to wake is the one other scripts reach.
	/// </summary>
	public static GameScene instance;

	/// <summary>
	/// Switched on together by OnViewEnable and off together by OnViewDisable.
	/// </summary>
	public GameObject[] gameCanvas;

	public GameObject[] maps;

	public GameObject BGPanel;

	public GameObject CreateLevelPoint;

	public GameObject CreateEndlessPoint;

	public GameObject OptionButton;

	public GameObject FadeImage;

	public GameObject TopLevelText;

	public GameObject TopTryText;

	public GameObject HomeSceneBlockImage;

	public GameObject UIObjects;

	public GameObject ExtraLifeEmptyHeart;

	public GameObject ExtraLifeHeart;

	public GameObject ExtraLifeCircle;

	public GameObject ExtraLifeCircleRainbow;

	public GameObject NewHighText;

	public GameObject NewHighLight;

	public GameObject HeartGroup;

	public GameObject[] ExtraLifeLittleHeart;

	public GameObject ShootButton;

	public GameObject LiqueurBoard;

	public GameObject LevelMenuBoard;

	public GameObject MapUIGroup;

	public GameObject[] ButtonGroup;

	public GameObject[] IconImage;

	public GameObject[] IconShadow;

	public GameObject LevelUIGroup;

	public GameObject BossLevelUIGroup;

	public GameObject[] BossBannerObj;

	public GameObject[] LiqueurRedDot;

	public GameObject[] LiqueurRedDotText;

	public GameObject CheatButtonGroup;

	public PhysicsMaterial2D BallMaterial;

	public GameObject[] LevelButtonGroup;

	/// <summary>
	/// Starts as Home in Start; Update and Clicky read it on every back action.
	/// </summary>
	public StayInScene SceneStatus;

	/// <summary>
	/// While true, Update, Clicky and GoMenuOrHome ignore input, so a transition cannot be
	/// interrupted or started twice.
	/// </summary>
	public static bool changing;

	/// <summary>
	/// True selects level mode and false endless mode; OnViewEnable and GoMenuOrHome branch on it.
	/// </summary>
	public static bool isInLevelMode = true;

	public static Color halfWhite = new Color(0.70588243f, 0.70588243f, 0.70588243f);

	public static Color quarterWhite = new Color(0.19215687f, 0.19215687f, 0.19215687f);

	public static bool inMap;

	/// <summary>
	/// Cleared each time the view opens and stored as the speed field of every retry session.
	/// </summary>
	public static float rubberBandingExtraTime;

	/// <summary>
	/// Stored as cupSize in every retry session; this class never resets it.
	/// </summary>
	public static float rubberBandingExtraSize;

	public static bool ifOptionOn;

	public static bool ifFade;

	public static int oneStageAttempNumber;

	/// <summary>
	/// Copied into finalBandLevelFirstPass when a level is passed for the first time.
	/// </summary>
	public static int oneStageAnyliticsAttempNumber;

	public static float StartGameTime;

	public static int addUpAttempNumber;

	public static int straightWinNumber;

	public static bool GameOver = true;

	private void Awake()
	{
		instance = this;
	}

	private void Start()
	{
		SceneStatus = StayInScene.Home;
	}

	private void Update()
	{
		// Escape is ignored during a transition. Each status maps to the action that backs out of
		// it, and Pause does nothing.
		if (!GameScene.changing && Input.GetKeyDown(KeyCode.Escape))
		{
			if (SceneStatus == StayInScene.Null)
			{
				return;
			}
			switch (SceneStatus)
			{
			case StayInScene.Game:
				OptionBoard.instance.OpenBoard();
				break;
			case StayInScene.Pause:
				break;
			case StayInScene.Home:
				// On the home screen Escape quits through AdUtils, not through Application.Quit as
				// Clicky does.
				AdUtils.quitGame();
				break;
			case StayInScene.Map:
				NoBlurCanvus.instance.OpenHome();
				break;
			case StayInScene.LockedMap:
				NoBlurCanvus.instance.MapToUnlockMap();
				break;
			case StayInScene.Collection:
				LiqueurCollection.instance.closeLiqueurCollection();
				break;
			case StayInScene.JohnOrFB:
				NoBlurCanvus.instance.closeJohnOrFB();
				break;
			case StayInScene.OptionBoard:
				OptionBoard.instance.CloseBoard();
				break;
			case StayInScene.Credits:
				OptionBoard.instance.CloseCredit();
				break;
			case StayInScene.Share:
				NoBlurCanvus.instance.MapUpAndUnlockNoShare();
				break;
			case StayInScene.Revive:
				CreateLevel.instance.noReviveButton();
				break;
			}
		}
	}

	public void Clicky()
	{
		// Same routing as the Escape handler in Update, for an on-screen button, with the same
		// guard against transitions and the Null status.
		if (GameScene.changing || SceneStatus == StayInScene.Null)
		{
			return;
		}
		switch (SceneStatus)
		{
		case StayInScene.Game:
			OptionBoard.instance.OpenBoard();
			break;
		case StayInScene.Pause:
			break;
		case StayInScene.Home:
			Application.Quit();
			break;
		case StayInScene.Map:
			NoBlurCanvus.instance.OpenHome();
			break;
		case StayInScene.LockedMap:
			NoBlurCanvus.instance.MapToUnlockMap();
			break;
		case StayInScene.Collection:
			LiqueurCollection.instance.closeLiqueurCollection();
			break;
		case StayInScene.JohnOrFB:
			NoBlurCanvus.instance.closeJohnOrFB();
			break;
		case StayInScene.OptionBoard:
			OptionBoard.instance.CloseBoard();
			break;
		case StayInScene.Credits:
			OptionBoard.instance.CloseCredit();
			break;
		case StayInScene.Share:
			NoBlurCanvus.instance.MapUpAndUnlockNoShare();
			break;
		case StayInScene.Revive:
			CreateLevel.instance.noReviveButton();
			break;
		}
	}

	protected override void OnViewEnable()
	{
		for (int i = 0; i < gameCanvas.Length; i++)
		{
			gameCanvas[i].SetActive(true);
		}
		// Every time the view opens, the extra time is cleared, the option board counts as closed
		// and the fade flag is set.
		rubberBandingExtraTime = 0f;
		ifOptionOn = false;
		ifFade = true;
		if (isInLevelMode)
		{
			// Only level mode starts a level here; endless mode is not started by this method.
			StartCoroutine(startLevel());
		}
	}

	protected override void OnViewDisable()
	{
		for (int i = 0; i < gameCanvas.Length; i++)
		{
			gameCanvas[i].SetActive(false);
		}
	}

	/// <summary>
	/// In level mode, stops the music, slides the side buttons in, runs BackToMenu, plays the
	/// looping map theme and asks for an interstitial ad. In endless mode, saves the run and then
	/// animates back home.
	/// </summary>
	public void GoMenuOrHome()
	{
		if (!GameScene.changing)
		{
			if (isInLevelMode)
			{
				// Both branches stop the current music before the map theme starts below.
				if (Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].isBoss)
				{
					Singleton<GameMgr>.Instance.Audios.StopBgm();
				}
				else
				{
					Singleton<GameMgr>.Instance.Audios.StopBgm();
				}
				NoBlurCanvus.instance.LeftRightButtonIn();
				// BackToMenu runs as a coroutine owned by this object, so it ends if this
				// GameObject is deactivated.
				StartCoroutine(CreateLevel.instance.BackToMenu());
				Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.MapBGM, isLooping: true);
				AdUtils.loadInterstitialAdBetweenScreens(base.gameObject.name);
			}
			else
			{
				// Strictly greater, so a score of 100 against a best of 100 is not a new high and
				// asks for no ad, while 120 replaces the best with 120.
				if (GlassBallInfinity.gamePoint > TechMgr.Datastore.GameDb.endlessHighestScore)
				{
					TechMgr.Datastore.GameDb.endlessHighestScore = GlassBallInfinity.gamePoint;
					instance.saveEndlessData(ifNewHigh: true, GlassBallInfinity.instance.howManyCombo, GlassBallInfinity.instance.rocketCount, GlassBallInfinity.instance.balloonCount);
					AdUtils.loadInterstitialAdBetweenScreens(base.gameObject.name);
				}
				else
				{
					instance.saveEndlessData(ifNewHigh: false, GlassBallInfinity.instance.howManyCombo, GlassBallInfinity.instance.rocketCount, GlassBallInfinity.instance.balloonCount);
				}
				// Runs only after the endless record is saved, because GoHomeAni hides this scene.
				StartCoroutine(GoHomeAni());
			}
		}
	}

	public void GoHome()
	{
		StartCoroutine(GoHomeAni());
	}

	/// <summary>
	/// Updates the current level's record after a loss. Once the level has been passed, the loss
	/// counts toward retrySubsequentPass; before that it counts toward retryFirstPass and adds this
	/// attempt's play time. GameLevel must be a valid index into levelList.
	/// </summary>
	public void saveLoseData()
	{
		if (TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].passedCount > 0)
		{
			TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].retrySubsequentPass++;
		}
		else
		{
			TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].retryFirstPass++;
			// Play time until the first pass, measured from GlassBall.startTime.
			TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].timeSpentFirstPass += Time.time - GlassBall.startTime;
		}
		// Posting is requested after each update; whether anything is sent is decided inside
		// PostDataToServerIfOk.
		TechMgr.Analytics.PostDataToServerIfOk();
	}

	/// <summary>
	/// Same split as saveLoseData, but a first pass also stores oneStageAnyliticsAttempNumber in
	/// finalBandLevelFirstPass.
	/// </summary>
	public void saveWinData()
	{
		if (TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].passedCount > 0)
		{
			TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].retrySubsequentPass++;
		}
		else
		{
			TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].finalBandLevelFirstPass = oneStageAnyliticsAttempNumber;
			TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].retryFirstPass++;
			TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].timeSpentFirstPass += Time.time - GlassBall.startTime;
		}
		// Incremented last, so the check above sees the count from before this win: a first win
		// with passedCount 0 takes the else branch and leaves passedCount at 1, and later wins
		// count as subsequent passes.
		TechMgr.Datastore.GameDb.levelList[TechMgr.Datastore.GameDb.GameLevel].passedCount++;
		TechMgr.Analytics.PostDataToServerIfOk();
	}

	/// <summary>
	/// Adds one endless-run record. nowCupType and nextCupType are turned into names through the
	/// same nine-entry table, and any other code leaves the name empty. The record also holds the
	/// score, the new-high flag, the current cup's three hazard flags, the counts passed in and
	/// endlessGiftRate.
	/// </summary>
	public void saveEndlessData(bool ifNewHigh, int combo, int rocket, int balloon)
	{
		string reachCupTop = string.Empty;
		string reachCupBottom = string.Empty;
		switch (GlassBallInfinity.nowCupType)
		{
		case 0:
			reachCupTop = "First";
			break;
		case 1:
			reachCupTop = "End";
			break;
		case 2:
			reachCupTop = "Basic";
			break;
		case 3:
			reachCupTop = "DoubleFloor";
			break;
		case 4:
			reachCupTop = "FastWheel";
			break;
		case 5:
			reachCupTop = "Tilt";
			break;
		case 6:
			reachCupTop = "Champagne";
			break;
		case 7:
			reachCupTop = "DoubleMoving";
			break;
		case 8:
			reachCupTop = "Curtain";
			break;
		}
		switch (GlassBallInfinity.nextCupType)
		{
		case 0:
			reachCupBottom = "First";
			break;
		case 1:
			reachCupBottom = "End";
			break;
		case 2:
			reachCupBottom = "Basic";
			break;
		case 3:
			reachCupBottom = "DoubleFloor";
			break;
		case 4:
			reachCupBottom = "FastWheel";
			break;
		case 5:
			reachCupBottom = "Tilt";
			break;
		case 6:
			reachCupBottom = "Champagne";
			break;
		case 7:
			reachCupBottom = "DoubleMoving";
			break;
		case 8:
			reachCupBottom = "Curtain";
			break;
		}
		// The name from nextCupType goes into reachCupTop, and the name from nowCupType goes into
		// reachCupBottom.
		TechMgr.Datastore.GameDb.endlessRetrySessionList.Add(new GameDb.endlessRetrySession
		{
			score = GlassBallInfinity.gamePoint,
			newHigh = ifNewHigh,
			reachCupTop = reachCupBottom,
			ifDark = GlassBallInfinity.instance.TheCup.transform.GetComponent<PlayerCup>().ifDark,
			ifWind = GlassBallInfinity.instance.TheCup.transform.GetComponent<PlayerCup>().ifWind,
			ifEdge = GlassBallInfinity.instance.TheCup.transform.GetComponent<PlayerCup>().ifEdge,
			comboCount = combo,
			rocketCount = rocket,
			balloonCount = balloon,
			giftRate = TechMgr.Datastore.GameDb.endlessGiftRate,
			reachCupBottom = reachCupTop
		});
		// At most one boss counter goes up per call: the next cup under the same FloorData is
		// checked only when the current cup is not in a boss, and bossType indexes dieInBossCount.
		if (GlassBallInfinity.instance.TheCup.transform.GetComponent<PlayerCup>().inBoss)
		{
			TechMgr.Datastore.GameDb.dieInBossCount[GlassBallInfinity.instance.TheCup.transform.GetComponent<PlayerCup>().bossType]++;
		}
		else if (GlassBallInfinity.instance.TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<PlayerCup>().inBoss)
		{
			TechMgr.Datastore.GameDb.dieInBossCount[GlassBallInfinity.instance.TheCup.GetComponentInParent<FloorData>().nextCup.GetComponent<PlayerCup>().bossType]++;
		}
		TechMgr.Analytics.PostDataToServerIfOk();
	}

	/// <summary>
	/// Adds one level-mode attempt record. The whole-game retry counter is raised first, so
	/// retryNumber counts attempts from 1. This floor-type table uses a different order from the
	/// endless one.
	/// </summary>
	public void saveRetryData(bool ifWin)
	{
		string reachCupTop = string.Empty;
		string reachCupBottom = string.Empty;
		TechMgr.Datastore.GameDb.totalRetryTimeWholeGame++;
		// The floor just reached is at nowCupNumber - 1, so nowCupNumber must be at least 1, and
		// on a loss the next floor at nowCupNumber must also exist.
		switch (Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList[GlassBall.nowCupNumber - 1].FloorType)
		{
		case 0:
			reachCupTop = "First";
			break;
		case 1:
			reachCupTop = "End";
			break;
		case 2:
			reachCupTop = "Basic";
			break;
		case 3:
			reachCupTop = "Champagne";
			break;
		case 4:
			reachCupTop = "FastWheel";
			break;
		case 5:
			reachCupTop = "DoubleMoving";
			break;
		case 6:
			reachCupTop = "DoubleFloor";
			break;
		case 7:
			reachCupTop = "Tilt";
			break;
		case 8:
			reachCupTop = "Curtain";
			break;
		}
		if (!ifWin)
		{
			switch (Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList[GlassBall.nowCupNumber].FloorType)
			{
			case 0:
				reachCupBottom = "First";
				break;
			case 1:
				reachCupBottom = "End";
				break;
			case 2:
				reachCupBottom = "Basic";
				break;
			case 3:
				reachCupBottom = "Champagne";
				break;
			case 4:
				reachCupBottom = "FastWheel";
				break;
			case 5:
				reachCupBottom = "DoubleMoving";
				break;
			case 6:
				reachCupBottom = "DoubleFloor";
				break;
			case 7:
				reachCupBottom = "Tilt";
				break;
			case 8:
				reachCupBottom = "Curtain";
				break;
			}
		}
		// A win stores FloorList.Count - nowCupNumber as the floor reached, so 10 floors with
		// nowCupNumber 1 gives 9, and it stores the literal WIN as the top cup. A loss stores
		// nowCupNumber itself and the next floor's name.
		if (ifWin)
		{
			TechMgr.Datastore.GameDb.retrySessionList.Add(new GameDb.retrySession
			{
				retryNumber = TechMgr.Datastore.GameDb.totalRetryTimeWholeGame,
				levelNumber = TechMgr.Datastore.GameDb.GameLevel,
				reachFloorNumber = Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList.Count - GlassBall.nowCupNumber,
				reachCupBottom = reachCupTop,
				reachCupTop = "WIN",
				isFail = !ifWin,
				ifDark = GlassBall.instance.TheCup.transform.GetComponent<PlayerCup>().ifDark,
				ifWind = GlassBall.instance.TheCup.transform.GetComponent<PlayerCup>().ifWind,
				ifEdge = GlassBall.instance.TheCup.transform.GetComponent<PlayerCup>().ifEdge,
				speed = rubberBandingExtraTime,
				cupSize = rubberBandingExtraSize
			});
		}
		else
		{
			TechMgr.Datastore.GameDb.retrySessionList.Add(new GameDb.retrySession
			{
				retryNumber = TechMgr.Datastore.GameDb.totalRetryTimeWholeGame,
				levelNumber = TechMgr.Datastore.GameDb.GameLevel,
				reachFloorNumber = GlassBall.nowCupNumber,
				reachCupBottom = reachCupTop,
				reachCupTop = reachCupBottom,
				isFail = !ifWin,
				ifDark = GlassBall.instance.TheCup.transform.GetComponent<PlayerCup>().ifDark,
				ifWind = GlassBall.instance.TheCup.transform.GetComponent<PlayerCup>().ifWind,
				ifEdge = GlassBall.instance.TheCup.transform.GetComponent<PlayerCup>().ifEdge,
				speed = rubberBandingExtraTime,
				cupSize = rubberBandingExtraSize
			});
		}
	}

	/// <summary>
	/// Raises UnlockedLevel to GameLevel and never lowers it: UnlockedLevel 4 with GameLevel 6
	/// becomes 6, while GameLevel 3 leaves it at 4.
	/// </summary>
	public void UnlockLevel()
	{
		if (TechMgr.Datastore.GameDb.GameLevel > TechMgr.Datastore.GameDb.UnlockedLevel)
		{
			TechMgr.Datastore.GameDb.UnlockedLevel = TechMgr.Datastore.GameDb.GameLevel;
		}
	}

	/// <summary>
	/// Waits a frame, then slides the blocking image down to y 0 over 0.5 s. After that same 0.5 s
	/// it hides this object, swaps which scene view is active and ends the ad session.
	/// </summary>
	private IEnumerator GoHomeAni()
	{
		yield return new WaitForEndOfFrame();
		HomeSceneBlockImage.SetActive(true);
		LeanTween.moveY(HomeSceneBlockImage, 0f, 0.5f).setEase(LeanTweenType.easeOutSine);
		yield return new WaitForSeconds(0.5f);
		// Nothing below yields, so the remaining lines still run after this object is deactivated.
		base.gameObject.SetActive(false);
		Singleton<GameMgr>.Instance.TheGameScene.GetComponent<GameScene>().SetViewActive(false);
		Singleton<GameMgr>.Instance.TheHomeScene.GetComponent<HomeScene>().SetViewActive(true);
		AdUtils.finishSession();
	}

	/// <summary>
	/// Squeezes the text shut along x over 0.1 s, swaps in New Best and pops it back with an
	/// elastic ease. It also sweeps the light to three times its width while fading it from opaque
	/// to clear.
	/// </summary>
	public IEnumerator ShowNewHigh()
	{
		LeanTween.scale(NewHighText, new Vector3(0f, 1f, 1f), 0.1f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.1f);
		instance.NewHighText.transform.GetComponent<Text>().text = "New Best";
		LeanTween.scale(NewHighText, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);
		LeanTween.scaleX(NewHighLight, 3f, 0.5f).setEase(LeanTweenType.easeOutCirc);
		// A zero-length tween makes the light fully opaque, so the fade below always starts from
		// 1.
		LeanTween.alpha((RectTransform)NewHighLight.transform, 1f, 0f);
		LeanTween.alpha((RectTransform)NewHighLight.transform, 0f, 0.6f).setEase(LeanTweenType.easeInOutSine);
		// After seven seconds the same squeeze swaps the text to show the stored best score.
		yield return new WaitForSeconds(7f);
		LeanTween.scale(NewHighText, new Vector3(0f, 1f, 1f), 0.1f).setEase(LeanTweenType.easeInOutSine);
		yield return new WaitForSeconds(0.1f);
		instance.NewHighText.transform.GetComponent<Text>().text = "Best: " + TechMgr.Datastore.GameDb.endlessHighestScore;
		LeanTween.scale(NewHighText, Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);
	}

	/// <summary>
	/// Turns on the level creation point and the level menu board one frame after the view opens.
	/// </summary>
	private IEnumerator startLevel()
	{
		yield return new WaitForEndOfFrame();
		CreateLevelPoint.SetActive(true);
		LevelMenuBoard.SetActive(true);
		yield return new WaitForEndOfFrame();
	}

	/// <summary>
	/// The string argument is not used.
	/// </summary>
	public void QuitGame(string s)
	{
		Application.Quit();
	}
}
