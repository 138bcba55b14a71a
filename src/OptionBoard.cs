/*
 * Runs the options panel of the game scene. It opens and closes the board with slide tweens and a
 * blur ramp, toggles sound-effect and music volume, and shows an auto-scrolling credits panel.
 * Every public handler does nothing while GameScene.changing is true. The transitions set that
 * flag and clear it from a tween completion callback, so clicks made mid-animation are ignored.
 * OpenBoard saves GameScene.inMap before OpenBoardAni clears it, and the close path uses the saved
 * value to restore both the scene status and inMap.
 */
using System.Collections;
using System.Collections.Generic;
using TechMgr.Services.Firebase;
using UnityEngine;
using LitJson;
using UnityEngine.UI;

public class OptionBoard : MonoBehaviour {
    /// <summary>
    /// Assigned in Start, so it is null until this component has started.
    /// </summary>
    public static OptionBoard instance;

    public GameObject TheBoard;

    public GameObject OptionBlockItem;
    /// <summary>
    /// Index 0 is the button shown while sound is on and index 1 the one shown while muted, so the
    /// array needs at least two elements; MusicMuteButton follows the same layout.
    /// </summary>
    public GameObject[] MuteButton;
    public GameObject[] MusicMuteButton;
    public GameObject RateUsButton;

    public GameObject CreditsPanel;
    // Whether the board was opened on the map, as OpenBoardAni clears inMap.
    private bool openedInMap;
    /// <summary>
    /// Hides and moves children by fixed child index, so any reordering of this object's hierarchy
    /// changes which objects are affected. The offsets are added to world positions: two buttons
    /// shift right by 2 units and two by 4.5.
    /// </summary>
    void Start() {
        instance = this;
        RateUsButton.SetActive(false);

        this.transform.GetChild(5).GetChild(4).gameObject.SetActive(false); // Language btn
        this.transform.GetChild(8).gameObject.SetActive(false); // Check no ads
        this.transform.GetChild(13).GetChild(6).gameObject.SetActive(false); // Fb link
        this.transform.GetChild(13).GetChild(7).gameObject.SetActive(false); // Insta
        this.transform.GetChild(13).GetChild(1).transform.position = this.transform.GetChild(13).GetChild(1).transform.position + new Vector3(2f, 0, 0); // Community
        this.transform.GetChild(13).GetChild(2).transform.position = this.transform.GetChild(13).GetChild(2).transform.position + new Vector3(2f, 0, 0);  // FB
        this.transform.GetChild(13).GetChild(3).transform.position = this.transform.GetChild(13).GetChild(3).transform.position + new Vector3(4.5f, 0, 0); // Rate us
        this.transform.GetChild(13).GetChild(4).transform.position = this.transform.GetChild(13).GetChild(4).transform.position + new Vector3(4.5f, 0, 0); // Credit



    }

    public void OpenBoard() {
        if (!GameScene.changing) {
            if (TechMgr.Remote.Config.IsNewIOSApp) {
                RateUsButton.SetActive(false);
            }
            GameScene.instance.SceneStatus = GameScene.StayInScene.OptionBoard;
            // Must run before StartCoroutine below, because OpenBoardAni sets GameScene.inMap to
            // false before its first yield, and that code runs synchronously inside this call.
            openedInMap = GameScene.inMap;
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            // Counts every accepted open, including opens made while the RateUs flag hides that
            // button.
            TechMgr.Datastore.GameDb.clickOption++;
            TheBoard.SetActive(true);
            OptionBlockItem.SetActive(true);
            StartCoroutine(OpenBoardAni());
            AdUtils.loadInterstitialAdBetweenScreens(this.gameObject.name);
        }
    }

    public void CloseBoard() {
        if (!GameScene.changing) {
            // CloseBoard returns to where the board was opened: the map or the level.
            if (openedInMap) {
                GameScene.instance.SceneStatus = GameScene.StayInScene.Map;
            } else {
                GameScene.instance.SceneStatus = GameScene.StayInScene.Game;
            }
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            StartCoroutine(CloseBoardAni());
        }
    }

    #region Mute For Sound Effect
    /// <summary>
    /// Unlike the other toggles, this plays no click sound.
    /// </summary>
    public void Mute() {
        if (!GameScene.changing) {
            Singleton<GameMgr>.Instance.Audios.SetSFXVolume(0f);
            MuteButton[0].SetActive(false);
            MuteButton[1].SetActive(true);
        }
    }

    public void UnMute() {
        if (!GameScene.changing) {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            Singleton<GameMgr>.Instance.Audios.SetSFXVolume(1f);
            MuteButton[0].SetActive(true);
            MuteButton[1].SetActive(false);
        }
    }

    #endregion

    #region Mute For Music
    public void MusicMute() {
        if (!GameScene.changing) {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            Singleton<GameMgr>.Instance.Audios.SetBGMVolume(0f);
            MusicMuteButton[0].SetActive(false);
            MusicMuteButton[1].SetActive(true);
        }
    }

    public void MusicUnMute() {
        if (!GameScene.changing) {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            // Music comes back at 0.4 rather than 1, so unmuting always resets music to this level
            // instead of restoring an earlier volume.
            Singleton<GameMgr>.Instance.Audios.SetBGMVolume(0.4f);
            MusicMuteButton[1].SetActive(false);
            MusicMuteButton[0].SetActive(true);
        }
    }
    #endregion

    #region Open Àbout Board Windows
    public void OpenCredit() {
        if (!GameScene.changing) {
            GameScene.instance.SceneStatus = GameScene.StayInScene.Credits;
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            // Stays true until the credits alpha tween completes after 0.5 seconds. That is the
            // only place on this path that clears it.
            GameScene.changing = true;
            // 14.36 is the same off-screen height CloseBoardAni uses, and the board is deactivated
            // only once the slide ends.
            LeanTween.moveY(TheBoard, 14.36f, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() => {
                TheBoard.SetActive(false);
            });
            // In a ScrollRect, 1 is the top, so the credits always start from their beginning.
            CreditsPanel.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
            CreditsPanel.SetActive(true);

            // "Cover" when clicking open (Map still there to avoid spawn)
            LeanTween.moveY(GameScene.instance.MapUIGroup, 13.36f, 0.3f).setEase(LeanTweenType.easeInBack);
            // The map is chosen by targetMapID, which must be a valid index into
            // GameScene.instance.maps.
            StartCoroutine(GameScene.instance.maps[TechMgr.Datastore.GameDb.targetMapID].GetComponent<MapGroup>().CloseButton());
            LeanTween.alpha(CreditsPanel.GetComponent<RectTransform>(), 0.7f, 0.5f).setOnComplete(() => {
                GameScene.changing = false;
                // Scrolls the credits from top (1) to bottom (0) over 20 seconds once the fade-in
                // finishes. CloseCredit cancels this tween if it is still running.
                LeanTween.value(CreditsPanel, (value) => {
                    CreditsPanel.GetComponent<ScrollRect>().verticalNormalizedPosition = value;
                }, 1f, 0f, 20f);
            }).setEase(LeanTweenType.easeInOutSine);

        }
    }

    public void CloseCredit() {
        if (!GameScene.changing) {
            GameScene.instance.SceneStatus = GameScene.StayInScene.OptionBoard;
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            GameScene.changing = true;
            TheBoard.SetActive(true);
            OptionBlockItem.SetActive(true);
            // 8.26 matches the open height in OpenBoardAni, so the board returns to its normal
            // open position.
            LeanTween.moveY(TheBoard, 8.26f, 0.5f).setEase(LeanTweenType.easeOutBack);
            LeanTween.cancel(CreditsPanel);
            // The map UI goes back to 11.36, 2 units below the 13.36 cover height used in
            // OpenCredit. changing clears after this 0.3-second tween, while the 0.5-second board
            // slide is still running.
            LeanTween.moveY(GameScene.instance.MapUIGroup, 11.36f, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(() => {
                GameScene.changing = false;
            });
            StartCoroutine(GameScene.instance.maps[TechMgr.Datastore.GameDb.targetMapID].GetComponent<MapGroup>().OpenButton());
            CreditsPanel.SetActive(false);
            // Resets the alpha to 0 so the next OpenCredit fades in again from 0 to 0.7.
            CreditsPanel.transform.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        }
    }
    #endregion

    #region Facebook Link
    public void FB() {
        if (!GameScene.changing) {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            TechMgr.Datastore.GameDb.clickFB++;
            // Counts the click and then opens the page in the external browser.
            Application.OpenURL("https://www.facebook.com/ExampleGamePage/");
        }
    }
    #endregion

    #region Rate Us (Open Rate Us Board On Game Scene)
    public void RateUs() {
        if (!GameScene.changing) {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            TechMgr.Datastore.GameDb.clickRateUs++;
            TechMgr.RateUs.ShowRateUs();
        }
    }
    #endregion


    /// <summary>
    /// Sets changing before the frame wait so that input is blocked at once. changing clears when
    /// the 0.5-second board slide completes.
    /// </summary>
    IEnumerator OpenBoardAni() {
        GameScene.changing = true;
        GameScene.inMap = false;
        yield return new WaitForEndOfFrame();
        if (GameScene.isInLevelMode && GameScene.GameOver) {
            NoBlurCanvus.instance.LeftRightButtonOut();
        }
        LeanTween.moveY(TheBoard, 8.26f, 0.5f).setEase(LeanTweenType.easeOutBack).setOnComplete(() => {
            GameScene.changing = false;
        });
        Bland.instance.enabled = true;
        // Each value is truncated to int, so BlurRadius stays 0 until the very end of the
        // 0.3-second tween and then becomes 1. downSample and iteration step 0, 1, 2, 3 at roughly
        // each third of the tween.
        LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 0, 1f, 0.3f).setOnUpdate((float value) => {
            Bland.BlurRadius = (int)value;
        });
        LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 0, 3f, 0.3f).setOnUpdate((float value) => {
            Bland.downSample = (int)value;
        });
        LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 0, 3f, 0.3f).setOnUpdate((float value) => {
            Bland.iteration = (int)value;
        });

    }

    IEnumerator CloseBoardAni() {
        GameScene.changing = true;
        yield
        return new WaitForEndOfFrame();
        // Mirrors the LeftRightButtonOut call in OpenBoardAni, under the same level-mode and
        // game-over condition.
        if (GameScene.isInLevelMode && GameScene.GameOver) {
            NoBlurCanvus.instance.LeftRightButtonIn();
        }
        // Deactivation, restoring inMap and disabling the Bland component all wait for this
        // 0.5-second slide, although the blur values reach 0 after 0.3 seconds.
        LeanTween.moveY(TheBoard, 14.36f, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() => {
            TheBoard.SetActive(false);
            OptionBlockItem.SetActive(false);
            GameScene.changing = false;
            // Restores the value OpenBoard captured, undoing the reset made in OpenBoardAni.
            GameScene.inMap = openedInMap;
            Bland.instance.enabled = false;
        });
        LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 1, 0f, 0.3f).setOnUpdate((float value) => {
            Bland.BlurRadius = (int)value;
        });
        LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 3, 0f, 0.3f).setOnUpdate((float value) => {
            Bland.downSample = (int)value;
        });
        LeanTween.value(NoBlurCanvus.instance.MainCamera.gameObject, 3, 0f, 0.3f).setOnUpdate((float value) => {
            Bland.iteration = (int)value;
        });

    }
}
