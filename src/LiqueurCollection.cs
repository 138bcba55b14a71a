/*
 * Drives the cocktail collection board: it slides the board in and out, syncs each entry's button
 * and images with the saved LiqueurOpen state, animates entries that are waiting to be revealed,
 * and keeps the red-dot badge count in step. LiqueurOpen holds 2 for a revealed entry, 1 for one
 * waiting to be revealed, and anything else for a locked one. Opening and closing share the
 * GameScene.changing flag, so a request made while a slide is running is ignored until that
 * tween's completion clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LiqueurCollection : MonoBehaviour {
    /// <summary>
    /// Set in Start; openLiqueur reaches the badge update through it.
    /// </summary>
    public static LiqueurCollection instance;
    public GameObject CollectionBoard;
    public GameObject CloseButton;
    /// <summary>
    /// LiqueurButton, LiqueurImage and BlankLiqueurImage are parallel arrays indexed by entry
    /// number, matching LiqueurOpen; showLiqueurCheck walks LiqueurButton.Length, so the other two
    /// arrays and LiqueurOpen must be at least that long.
    /// </summary>
    public GameObject[] LiqueurButton;
    public GameObject[] LiqueurImage;
    public GameObject[] BlankLiqueurImage;
    private Color myGray = new Color(0.2078431f, 0.2078431f, 0.2078431f);

    private void Start() {
        // Sets the board title, registers the singleton, then hides this component's own object
        // until it is needed.
        transform.GetChild(0).GetComponent<Text>().text = "鸡尾酒菜单";
        instance = this;
        gameObject.SetActive(false);
    }

    public void showLiqueurCheck() {
        for (int z = 0; z < LiqueurButton.Length; z++) {
            if (TechMgr.Datastore.GameDb.LiqueurOpen[z] == 2) {
                LiqueurButton[z].transform.GetComponent<Button>().interactable = true;
                LiqueurImage[z].SetActive(true);
                BlankLiqueurImage[z].SetActive(false);
            } else if (TechMgr.Datastore.GameDb.LiqueurOpen[z] == 1) {
                // Pending entries are revealed by a coroutine instead of being set here, and
                // several can run at once, one for each pending index.
                StartCoroutine(openLiqueur(z));
            } else {
                LiqueurButton[z].transform.GetComponent<Button>().interactable = false;
                LiqueurImage[z].SetActive(false);
                BlankLiqueurImage[z].SetActive(true);
            }
        }
    }

    public IEnumerator openLiqueur(int target) {
        // Scaling the picture to zero before enabling it lets the elastic tween grow it from
        // nothing instead of popping in at full size.
        LiqueurImage[target].transform.localScale = Vector3.zero;
        BlankLiqueurImage[target].SetActive(false);
        yield return new WaitForSeconds(0.8f);
        LiqueurButton[target].transform.GetComponent<Button>().interactable = true;
        LiqueurImage[target].SetActive(true);
        LeanTween.scale(LiqueurImage[target], Vector3.one, 0.8f).setEase(LeanTweenType.easeOutElastic);
        // Marking the entry 2 before recounting drops it from the badge: with three entries
        // pending, the three reveals finishing take the count to 2, then 1, then 0, which shrinks
        // the badge away.
        TechMgr.Datastore.GameDb.LiqueurOpen[target] = 2;
        LiqueurCollection.instance.collectionButtonRedDotCheck();
    }

    public void showLiqueurCollection() {
        if (!GameScene.changing) {
            GameScene.changing = true;
            GameScene.instance.SceneStatus = GameScene.StayInScene.Collection;
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            // Counts only openings that actually start, since the changing guard skips the rest.
            TechMgr.Datastore.GameDb.intoCollectionTime++;
            GameScene.inMap = false;
            NoBlurCanvus.instance.LeftRightButtonOut();
            CollectionBoard.SetActive(true);
            // Slides the board to y 1.5 over 0.7 s; only when it lands do
            // TechMgr.Backdoor.EnableKnob run and the changing flag clear.
            LeanTween.moveY(CollectionBoard, 0 + 1.5f, 0.7f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => {
                TechMgr.Backdoor.EnableKnob();
                GameScene.changing = false;
            });
            TechMgr.Analytics.PostDataToServerIfOk();
            // Entry states are refreshed after the slide starts, so pending reveals play while the
            // board is still moving in.
            showLiqueurCheck();
            AdUtils.loadInterstitialAdBetweenScreens(this.gameObject.name);
        }
    }

    public void closeLiqueurCollection() {
        if (!GameScene.changing) {
            GameScene.changing = true;
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            // Slides the board up to y 25, then deactivates it and restores the scene status: Map,
            // with the side buttons brought back, if the game is over, otherwise Game.
            LeanTween.moveY(CollectionBoard, 0 + 25, 0.7f).setEase(LeanTweenType.easeInBack).setOnComplete(() => {
                TechMgr.Backdoor.DisableKnob();
                CollectionBoard.SetActive(false);
                GameScene.changing = false;
                if (GameScene.GameOver) {
                    GameScene.inMap = true;
                    GameScene.instance.SceneStatus = GameScene.StayInScene.Map;
                    NoBlurCanvus.instance.LeftRightButtonIn();
                } else {
                    GameScene.instance.SceneStatus = GameScene.StayInScene.Game;
                }
            });
        }
    }

    /// <summary>
    /// Counts pending entries (value 1); a nonzero count pulses both badges to double size and back
    /// and writes the count into both texts, while zero shrinks both badges and deactivates them
    /// after 0.3 s.
    /// </summary>
    public void collectionButtonRedDotCheck() {
        int haveOpen = 0;
        for (int z = 0; z < TechMgr.Datastore.GameDb.LiqueurOpen.Length; z++) {
            if (TechMgr.Datastore.GameDb.LiqueurOpen[z] == 1) {
                haveOpen++;
            }
        }

        if (haveOpen > 0) {
            LeanTween.scale(GameScene.instance.LiqueurRedDot[0], new Vector3(2, 2, 2), 0.3f).setEase(LeanTweenType.easeOutSine).setOnComplete(() => {
                LeanTween.scale(GameScene.instance.LiqueurRedDot[0], Vector3.one, 1.0f).setEase(LeanTweenType.easeOutSine);
            });
            LeanTween.scale(GameScene.instance.LiqueurRedDot[1], new Vector3(2, 2, 2), 0.3f).setEase(LeanTweenType.easeOutSine).setOnComplete(() => {
                LeanTween.scale(GameScene.instance.LiqueurRedDot[1], Vector3.one, 1.0f).setEase(LeanTweenType.easeInSine);
            });
            GameScene.instance.LiqueurRedDot[0].SetActive(true);
            GameScene.instance.LiqueurRedDot[1].SetActive(true);
            GameScene.instance.LiqueurRedDotText[0].GetComponent<Text>().text = haveOpen.ToString();
            GameScene.instance.LiqueurRedDotText[1].GetComponent<Text>().text = haveOpen.ToString();
        } else {
            LeanTween.scale(GameScene.instance.LiqueurRedDot[0], Vector3.zero, 0.3f).setEase(LeanTweenType.easeOutSine).setOnComplete(() => {
                GameScene.instance.LiqueurRedDot[0].SetActive(false);
                GameScene.instance.LiqueurRedDot[1].SetActive(false);
            });
            LeanTween.scale(GameScene.instance.LiqueurRedDot[1], Vector3.zero, 0.3f).setEase(LeanTweenType.easeOutSine);
        }
    }
}
