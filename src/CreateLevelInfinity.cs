/*
 * Runs the endless mode's level swaps and its game-over screen. Start resets the level count and
 * runs LevelUp once. LevelUp freezes the outgoing level's ball and cups, builds a fresh copy of
 * the level prefab off to the right, slides it in, then destroys the old one. RestartLevel instead
 * marks the ball as passed and fades in the white game-over panel with the score and best score,
 * showing the result button last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreateLevelInfinity : MonoBehaviour {

	public static CreateLevelInfinity instance;
	public GameObject WhiteImage;
	public GameObject InfinityLevel;
	public GameObject LevelBlock;
	public GameObject LevelBlockText, LevelBlockText2;
	public static GameObject CurrentLevel, PrevLevel;
	public GameObject ResultButton;
	public GameObject GameOverPoint, HighPoint, GameOverTitle;
	public GameObject[] FloorPrefab;
	public GameObject[] CocktailFloorPrefab;
	public static bool ifLevelUpStall = false;
	public static int thisGameLevel = 0;
	public static Color myRed = new Color(255f / 255f, 100f / 255f, 100f / 255f, 1);

	// Use this for initialization
	void Awake () {
		// Awake sets the static instance so other scripts can reach this object from their Start,
		// and turns the shared UI on.
		instance = this;
        GameScene.instance.UIObjects.SetActive(true);
    }
    void Start () {
		thisGameLevel = 0;
		StartCoroutine(LevelUp());
	}

	public void RestartLevel(){
		GlassBallInfinity.instance.transform.tag = "PassBall";
		StartCoroutine(WhiteAni());
	}

	IEnumerator LevelUp(){
		GameScene.oneStageAnyliticsAttempNumber = 0;
        GameScene.oneStageAttempNumber += 1;
		// The attempt counter was just set to 0, so the label reads "Try : 0" whenever a level
		// starts.
		GameScene.instance.TopTryText.transform.GetComponent<Text>().text = string.Format("Try : {0}", GameScene.oneStageAnyliticsAttempNumber);
		GameScene.rubberBandingExtraTime = 0;


		ifLevelUpStall = true;

		// Skipped on the first call, when no level exists yet. Later calls stop every cup and
		// cancel every running tween, then keep the old level in PrevLevel for removal.
		if(CurrentLevel != null){
			GlassBallInfinity.instance.transform.tag = "PassBall";
			if(GlassBallInfinity.instance.Hand != null){
				GlassBallInfinity.instance.Hand.SetActive(false);
			}
			foreach (GameObject Cup in GameObject.FindGameObjectsWithTag("Cup")){
				Cup.transform.GetComponent<PlayerCup>().Stop = true;
			}
			LeanTween.cancelAll();
			PrevLevel = CurrentLevel;
		}

		yield return new WaitForEndOfFrame();
		// The new level starts one screen-aspect unit to the right and slides to x 0 in 0.3 s. The
		// old level is destroyed at once, not after the slide.
		CurrentLevel = Instantiate(InfinityLevel, transform);
		CurrentLevel.transform.localPosition = new Vector3(Tuner.screenAspect, 0, 0);
		LeanTween.moveLocalX(CurrentLevel, 0, 0.3f).setEase(LeanTweenType.easeInOutSine);
		Destroy(PrevLevel);
	}


	IEnumerator WhiteAni(){
		yield return new WaitForSeconds(0.2f);
		GameOverPoint.transform.GetComponent<Text>().text = "<size= 420>" + GlassBallInfinity.gamePoint.ToString() + "</size>";
        HighPoint.transform.GetComponent<Text>().text = "BEST: " + TechMgr.Datastore.GameDb.endlessHighestScore;
		WhiteImage.SetActive(true);
		LeanTween.alpha(WhiteImage.transform.GetComponent<RectTransform>(), 0.97f, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.textAlpha(GameOverPoint.transform.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.textAlpha(HighPoint.transform.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
		LeanTween.textAlpha(GameOverTitle.transform.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
		// The result button appears 0.5 s after RestartLevel, when the 0.3 s fades have ended.
		yield return new WaitForSeconds (0.3f);
		ResultButton.SetActive (true);
	}

}
