using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.Networking;

#if UNITY_IOS
using UnityEngine.iOS;
#endif

public class NoBlurCanvus : MonoBehaviour
{

    public static NoBlurCanvus instance;

    public GameObject TapText;
    public GameObject[] TitleText;
    public GameObject BlandButton;
    public GameObject BlandBoard, BlockLock, BlockText;
    public GameObject[] LeftRightButton;
    public Camera MainCamera;
    public Camera HomeCamera;

    //PostCard
    public GameObject PostCard;
    public GameObject[] Banner;
    public GameObject ShareText, ShareButton, ShareCloseButton;
    public Sprite[] PostCardSprite;
    

    //John
    public GameObject JohnGroup, JohnBoard, JohnText;
    public GameObject CloseJohnButton;
    public GameObject[] John;

    //FakeFloor
    public GameObject FakeFloor;

    //RateUs
    public GameObject RateUsButton;
    public GameObject RateUsText;

    //FB
    public GameObject FBPageButton, FBGroup, FBButton, FBButtonBG, FBButtonFloor, FBCloseButton, FBTitleText, FBText;
    public GameObject[] FBCocktailImage;

    //Revive
    public GameObject ReviveGroup, ReviveText, ReviveBeer, ReviveButton, NoReviveButton;
    public GameObject[] ReviveBeerPart;

    [SerializeField] private float changeSpeed = 0.3f;

    private int nowJohnType;
    private int FBButtonID;

    private Texture PosterTex;

    public static bool Stop;


    private void Awake()
    {
        Singleton<GameMgr>.Instance.Audios.PlayBgm(Singleton<GameMgr>.Instance.Audios.MapBGM, true);

        Bland.BlurRadius = 1;
        Bland.downSample = 3;
        Bland.iteration = 3;

        if (TechMgr.Datastore.GameDb.preGame)
        {
            TechMgr.Datastore.GameDb.preGame = false;
            TechMgr.Datastore.GameDb.BuildAnalyticsList();
            Tuner.rubberBandingType = 0;
            TechMgr.Datastore.GameDb.endlessABTestType1 = 2;
            TechMgr.Datastore.GameDb.endlessABTestType2 = 1;
        }
        instance = this;
        StartCoroutine(StartAni());
    }

    /// <summary>
    /// 關開首頁
    /// </summary>
    public void CloseHome()
    {
        if (!GameScene.changing)
        {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            GameScene.instance.SceneStatus = GameScene.StayInScene.Map;
            TechMgr.Datastore.GameDb.clickTapToStart++;
            StopCoroutine("TapTextAni");
            LeanTween.cancel(TapText);
            LeftRightButtonIn();
            StartCoroutine(CloseHomeAni());
        }
    }
    public void OpenHome()
    {
        if (!GameScene.changing)
        {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            GameScene.instance.SceneStatus = GameScene.StayInScene.Home;
            StartCoroutine(OpenHomeAni());
            LeftRightButtonOut();
            AdUtils.loadInterstitialAdBetweenScreens(gameObject.name);
        }
    }

    /// <summary>
    /// 選關是否跳轉到其他地圖
    /// 重開遺跡
    /// </summary>
    /// <param name="mapID"></param>
    void chooseBeginMap(int mapID)
    {
        TechMgr.Datastore.GameDb.targetMapID = mapID;

        if (TechMgr.Datastore.GameDb.targetMapID == 3)
        {
            LevelMenu.instance.Bg2.GetComponent<Image>().sprite = null;
            LevelMenu.instance.Bg2.GetComponent<Image>().color = new Color(15f / 255, 43f / 255, 63f / 255, 1);
        }
        else if (TechMgr.Datastore.GameDb.targetMapID == 7)
        {
            LevelMenu.instance.Bg2.GetComponent<Image>().sprite = null;
            LevelMenu.instance.Bg2.GetComponent<Image>().color = new Color(39f / 255, 51f / 255, 29f / 255, 1);
        }
        else
        {
            LevelMenu.instance.Bg2.GetComponent<Image>().sprite = LevelMenu.instance.MapBgSprite[TechMgr.Datastore.GameDb.targetMapID];
            LevelMenu.instance.Bg2.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        }

        GameScene.instance.maps[mapID].transform.position = Vector3.zero;

        for (int i = 0; i < GameScene.instance.IconImage.Length; i++)
        {
            GameScene.instance.IconImage[i].GetComponent<Image>().color = Tuner.UIColors[mapID][0];
            GameScene.instance.IconShadow[i].GetComponent<Image>().color = Tuner.UIColors[mapID][1];
        }


        GameScene.instance.maps[mapID].SetActive(true);

        for (int i = 0; i < mapID; i++)
        {
            GameScene.instance.maps[i].GetComponent<MapGroup>().ButtonGroup.transform.position = new Vector3(-Tuner.screenAspect / 100, GameScene.instance.maps[i].GetComponent<MapGroup>().ButtonGroup.transform.position.y);
        }

        for (int i = mapID + 1; i < GameScene.instance.maps.Length; i++)
        {
            GameScene.instance.maps[i].GetComponent<MapGroup>().ButtonGroup.transform.position = new Vector3(Tuner.screenAspect / 100, GameScene.instance.maps[i].GetComponent<MapGroup>().ButtonGroup.transform.position.y);
        }

        LevelMenu.instance.OpenMap(mapID);
    }

    public void MapUp()
    {
        if (TechMgr.Datastore.GameDb.targetMapID < 8 && !GameScene.changing)
        {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            TechMgr.Datastore.GameDb.clickChangeMap++;
            TechMgr.Datastore.GameDb.targetMapID++;

            if (TechMgr.Datastore.GameDb.targetMapID == Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel) + 1)
            {
                StopCoroutine("changeMapText");
                StopCoroutine("unLockMap");
                StartCoroutine("LockMap");
                GameScene.instance.SceneStatus = GameScene.StayInScene.LockedMap;
            }
            else if (TechMgr.Datastore.GameDb.targetMapID > Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel) + 1)
            {
                BlockText.GetComponent<Text>().text = Tuner.MapTitleText[TechMgr.Datastore.GameDb.targetMapID];
            }
            else
            {
                StopCoroutine("changeMapText");
                StartCoroutine("changeMapText");
            }

            int k = TechMgr.Datastore.GameDb.targetMapID;

            CreateLevel.instance.WhiteImage.GetComponent<Image>().color = new Color(Tuner.UIColors[k][12].r, Tuner.UIColors[k][12].g, Tuner.UIColors[k][12].b, 0);
            CreateLevel.instance.LevelBlock.GetComponent<Image>().color = new Color(Tuner.UIColors[k][12].r, Tuner.UIColors[k][12].g, Tuner.UIColors[k][12].b, 0);

            GameScene.instance.maps[k].SetActive(true);

            LeftRightButtonCheck();
            LevelMenu.instance.OpenMap(k);
            LevelMenu.instance.CloseMap(k - 1, false);
            StartCoroutine(InAnimation(GameScene.instance.maps[k]));
            LeanTween.moveX(GameScene.instance.maps[k], 0f, changeSpeed).setEase(LeanTweenType.easeInOutSine);
        }
    }

    public void MapDown()
    {
        if (TechMgr.Datastore.GameDb.targetMapID > 0 && !GameScene.changing)
        {
            Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
            TechMgr.Datastore.GameDb.clickChangeMap++;
            TechMgr.Datastore.GameDb.targetMapID--;

            if (TechMgr.Datastore.GameDb.targetMapID == Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel))
            {
                StopCoroutine("changeMapText");
                StopCoroutine("LockMap");
                StartCoroutine("unLockMap");
                GameScene.instance.SceneStatus = GameScene.StayInScene.Map;
            }
            else if (TechMgr.Datastore.GameDb.targetMapID > Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel))
            {
                BlockText.GetComponent<Text>().text = Tuner.MapTitleText[TechMgr.Datastore.GameDb.targetMapID];
            }
            else
            {
                StopCoroutine("changeMapText");
                StartCoroutine("changeMapText");
            }

            int k = TechMgr.Datastore.GameDb.targetMapID;

            CreateLevel.instance.WhiteImage.GetComponent<Image>().color = new Color(Tuner.UIColors[k][12].r, Tuner.UIColors[k][12].g, Tuner.UIColors[k][12].b, 0);
            CreateLevel.instance.LevelBlock.GetComponent<Image>().color = new Color(Tuner.UIColors[k][12].r, Tuner.UIColors[k][12].g, Tuner.UIColors[k][12].b, 0);

            GameScene.instance.maps[k].SetActive(true);

            LeftRightButtonCheck();
            LevelMenu.instance.OpenMap(k);
            LevelMenu.instance.CloseMap(k + 1, true);
            StartCoroutine(InAnimation(GameScene.instance.maps[k]));
            LeanTween.moveX(GameScene.instance.maps[k], 0f, changeSpeed).setEase(LeanTweenType.easeInOutSine);
        }
    }
    public void MapToUnlockMap()
    {
        Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.ButtonClick);
        if (TechMgr.Datastore.GameDb.targetMapID > 0 && !GameScene.changing)
        {
            int t = TechMgr.Datastore.GameDb.targetMapID;
            TechMgr.Datastore.GameDb.targetMapID = Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.UnlockedLevel);

            StopCoroutine("changeMapText");
            StopCoroutine("LockMap");
            StartCoroutine("unLockMap");
            GameScene.instance.SceneStatus = GameScene.StayInScene.Map;
            int k = TechMgr.Datastore.GameDb.targetMapID;

            CreateLevel.instance.WhiteImage.GetComponent<Image>().color = new Color(Tuner.UIColors[k][12].r, Tuner.UIColors[k][12].g, Tuner.UIColors[k][12].b, 0);
            CreateLevel.instance.LevelBlock.GetComponent<Image>().color = new Color(Tuner.UIColors[k][12].r, Tuner.UIColors[k][12].g, Tuner.UIColors[k][12].b, 0);

            GameScene.instance.maps[k].SetActive(true);

            LeftRightButtonCheck();
            LevelMenu.instance.OpenMap(k);
            LevelMenu.instance.CloseMap(t, true);
            StartCoroutine(InAnimation(GameScene.instance.maps[k]));
            LeanTween.moveX(GameScene.instance.maps[k], 0f, changeSpeed).setEase(LeanTweenType.easeInOutSine);
        }
    }


    /// <summary>
    /// 分享
    /// </summary>
    public void Share()
    {
        TechMgr.Datastore.GameDb.sharePostCard[TechMgr.Datastore.GameDb.targetMapID]++;

        byte[] bytes = PostCardSprite[TechMgr.Datastore.GameDb.targetMapID].texture.EncodeToPNG();

        System.IO.File.WriteAllBytes(Application.persistentDataPath + "/Screenshot.png", bytes);

        TechMgr.NativeHelper.ShareCustomImage("Share it with your friends :)", OGPlatform.IsIOS ? TechMgr.Remote.Config.iosLink : "https://share.example/icepop", Application.persistentDataPath + "/Screenshot.png");
    }

    /// <summary>
    /// 多獲得一杯酒的動畫
    /// </summary>
    public void MapUpAndUnlockNoShare()
    {
        TechMgr.Datastore.GameDb.targetMapID += 1;

        StartCoroutine(NoShareAndUnlockMap());
    }

    /// <summary>
    /// 左右箭頭出去
    /// </summary>
    public void LeftRightButtonOut()
    {
        LeanTween.moveX(LeftRightButton[0], -((Screen.width + 400 / (Screen.height / 2272f)) / 200f), 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => { LeftRightButton[0].SetActive(false);});
        LeanTween.moveX(LeftRightButton[1], ((Screen.width + 400 / (Screen.height / 2272f)) / 200f), 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => { LeftRightButton[1].SetActive(false); });
    }
    /// <summary>
    /// 左右箭頭進來
    /// </summary>
    public void LeftRightButtonIn()
    {
        if (TechMgr.Datastore.GameDb.targetMapID != 0)
        {
            LeftRightButton[0].SetActive(true);
            LeanTween.moveX(LeftRightButton[0], -Tuner.screenAspect / 200f, 0.3f).setEase(LeanTweenType.easeInOutSine);
        }
        if (TechMgr.Datastore.GameDb.targetMapID != TechMgr.Datastore.GameDb.BossPlace.Length - 1)
        {
            LeftRightButton[1].SetActive(true);
            LeanTween.moveX(LeftRightButton[1], Tuner.screenAspect / 200f, 0.3f).setEase(LeanTweenType.easeInOutSine);
        }
    }
    /// <summary>
    /// 適時開關左右箭頭
    /// </summary>
    public void LeftRightButtonCheck()
    {
        if (TechMgr.Datastore.GameDb.targetMapID == 0)
        {
            LeanTween.moveX(LeftRightButton[0], -((Screen.width + 400 / (Screen.height / 2272f)) / 200f), 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => { LeftRightButton[0].SetActive(false); });
        }
        else
        {
            LeftRightButton[0].SetActive(true);
            LeanTween.moveX(LeftRightButton[0], -Tuner.screenAspect / 200f, 0.3f).setEase(LeanTweenType.easeInOutSine);
        }

        if (TechMgr.Datastore.GameDb.targetMapID == TechMgr.Datastore.GameDb.BossPlace.Length - 1)
        {
            LeanTween.moveX(LeftRightButton[1], ((Screen.width + 400 / (Screen.height / 2272f)) / 200f), 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() => { LeftRightButton[1].SetActive(false); });
        }
        else
        {
            LeftRightButton[1].SetActive(true);
            LeanTween.moveX(LeftRightButton[1], Tuner.screenAspect / 200f, 0.3f).setEase(LeanTweenType.easeInOutSine);
        }
    }

    /// <summary>
    /// 開jonh視窗
    /// </summary>
    /// <param name="JohnID"></param>
    public IEnumerator openJohnOrFB(int JohnID, int FBPostId = 0)
    {
        yield return new WaitForEndOfFrame();
        GameScene.instance.SceneStatus = GameScene.StayInScene.JohnOrFB;
        switch (JohnID)
        {
            // John1
            case 0:
                #region John1開啟動畫

                GameScene.changing = true;
                GameScene.inMap = false;

                BlandBoard.SetActive(true);
                BlandBoard.GetComponent<Image>().color = new Color(0, 0, 0, 0);
                LeanTween.alpha(BlandBoard.GetComponent<RectTransform>(), 0.7f, 0.2f).setEase(LeanTweenType.easeInOutSine);
                Bland.instance.enabled = true;
                LeanTween.value(MainCamera.gameObject, 0, 1, 0.3f).setOnUpdate((float value) =>
                {
                    Bland.BlurRadius = (int)value;
                });
                LeanTween.value(MainCamera.gameObject, 0, 3, 0.3f).setOnUpdate((float value) =>
                {
                    Bland.downSample = (int)value;
                });
                LeanTween.value(MainCamera.gameObject, 0, 3, 0.3f).setOnUpdate((float value) =>
                {
                    Bland.iteration = (int)value;
                });
                yield return new WaitForSeconds(0.2f);
                JohnGroup.SetActive(true);
                JohnBoard.SetActive(true);
                John[0].SetActive(true);
                nowJohnType = 0;

                JohnBoard.GetComponent<RectTransform>().sizeDelta = new Vector2(JohnBoard.GetComponent<RectTransform>().sizeDelta.x, 1500);
                JohnText.GetComponent<Text>().text = Tuner.JohnOrFBText[0];
                JohnText.GetComponent<RectTransform>().offsetMin = new Vector2(120, 300);
                JohnBoard.transform.position = new Vector3(0, 2f, 0);

                LeanTween.scaleX(John[0], 1f, 0.7f).setEase(LeanTweenType.easeOutElastic);
                yield return new WaitForSeconds(0.7f);
                LeanTween.scale(JohnBoard, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                {
                    GameScene.changing = false;
                    GameScene.inMap = false;
                });
                #endregion
                break;

            // John2
            case 1:
                #region John2開啟動畫

                GameScene.changing = true;
                GameScene.inMap = false;
                BlandBoard.SetActive(true);
                BlandBoard.GetComponent<Image>().color = new Color(0, 0, 0, 0);
                LeanTween.alpha(BlandBoard.GetComponent<RectTransform>(), 0.7f, 0.2f).setEase(LeanTweenType.easeInOutSine);
                Bland.instance.enabled = true;
                LeanTween.value(MainCamera.gameObject, 0, 1, 0.3f).setOnUpdate((float value) =>
                {
                    Bland.BlurRadius = (int)value;
                });
                LeanTween.value(MainCamera.gameObject, 0, 3, 0.3f).setOnUpdate((float value) =>
                {
                    Bland.downSample = (int)value;
                });
                LeanTween.value(MainCamera.gameObject, 0, 3, 0.3f).setOnUpdate((float value) =>
                {
                    Bland.iteration = (int)value;
                });
                yield return new WaitForSeconds(0.2f);
                JohnGroup.SetActive(true);
                JohnBoard.SetActive(true);
                John[1].SetActive(true);
                FakeFloor.SetActive(true);
                nowJohnType = 1;

                JohnBoard.GetComponent<RectTransform>().sizeDelta = new Vector2(JohnBoard.GetComponent<RectTransform>().sizeDelta.x, 590);
                JohnText.GetComponent<Text>().text = Tuner.JohnOrFBText[1];
                JohnText.GetComponent<RectTransform>().offsetMin = new Vector2(120, 200);
                JohnBoard.transform.position = new Vector3(0, 4.5f, 0);
                LeanTween.scale(JohnBoard, Vector3.one, 0.7f).setEase(LeanTweenType.easeOutElastic);
                yield return new WaitForSeconds(0.7f);
                LeanTween.scaleY(John[1], 1f, 0.7f).setEase(LeanTweenType.easeOutElastic).setOnComplete(() =>
                {
                    GameScene.inMap = false;
                    GameScene.changing = false;
                });
                #endregion
                break;
        }
    }
    /// <summary>
    /// 關閉John相關視窗
    /// </summary>
    public void closeJohnOrFB()
    {
        if (GameScene.changing) return;
        GameScene.changing = true;
        switch (nowJohnType)
        {
            // John1
            case 0:
                #region 動畫
                instance.LeftRightButtonIn();

                LeanTween.scaleX(John[0], 0, 0.3f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(JohnBoard, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
                {
                    JohnGroup.SetActive(false);
                    JohnBoard.SetActive(false);
                    John[0].SetActive(false);

                    GameScene.inMap = true;
                    LeanTween.alpha(instance.BlandBoard.GetComponent<RectTransform>(), 0, 0.2f).setEase(LeanTweenType.easeInOutSine);
                    LeanTween.value(MainCamera.gameObject, 1, 0, 0.3f).setOnUpdate((float value) =>
                    {
                        Bland.BlurRadius = (int)value;
                    });
                    LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
                    {
                        Bland.downSample = (int)value;
                    });
                    LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
                    {
                        Bland.iteration = (int)value;
                    }).setOnComplete(() =>
                    {
                        GameScene.changing = false;
                        instance.BlandBoard.SetActive(false);
                        Bland.instance.enabled = false;
                        GameScene.inMap = true;
                        GameScene.instance.SceneStatus = GameScene.StayInScene.Map;
                    });
                });
                #endregion
                break;

            // John2
            case 1:
                #region 動畫
                LeanTween.scaleY(John[1], 0, 0.3f).setEase(LeanTweenType.easeInBack);
                LeanTween.scale(JohnBoard, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
                {
                    JohnGroup.SetActive(false);
                    JohnBoard.SetActive(false);
                    John[1].SetActive(false);
                    FakeFloor.SetActive(false);

                    LeanTween.alpha(instance.BlandBoard.GetComponent<RectTransform>(), 0, 0.2f).setEase(LeanTweenType.easeInOutSine);

                    LeanTween.value(MainCamera.gameObject, 1, 0, 0.3f).setOnUpdate((float value) =>
                    {
                        Bland.BlurRadius = (int)value;
                    });
                    LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
                    {
                        Bland.downSample = (int)value;
                    });
                    LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
                    {
                        Bland.iteration = (int)value;
                    }).setOnComplete(() =>
                    {
                        GameScene.changing = false;
                        instance.BlandBoard.SetActive(false);
                        Bland.instance.enabled = false;
                        Singleton<GameMgr>.Instance.Audios.StopBgm();
                        CreateLevel.instance.createLevel();
                        GameScene.instance.SceneStatus = GameScene.StayInScene.Game;
                    });
                });
                #endregion
                break;
        }

    }

    /// <summary>
    /// 讓已过关卡的按钮状态更新
    /// </summary>
    /// <param name="map"></param>
    void MapButtonReset(GameObject map)
    {
        foreach (GameObject button in map.GetComponent<MapGroup>().Buttons)
        {
            button.GetComponentInChildren<Text>().gameObject.transform.localScale = Vector3.one;
            Destroy(button.GetComponentInChildren<EffecttRing>().gameObject);
        }
    }

    /// <summary>
    /// 粉絲專頁
    /// </summary>
    public void FBPage()
    {
        TechMgr.Datastore.GameDb.clickFB++;
        Application.OpenURL("https://www.facebook.com/ExampleGameStudio/");
    }
    public void FB()
    {
        if (!GameScene.changing) 
        { 
            switch (FBButtonID)
            {
                case 0:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL("https://www.facebook.com/ExampleGameStudio/");
                    break;
                case 1:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL(TechMgr.Remote.Config.FBPostURL_001);
                    break;
                case 2:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL(TechMgr.Remote.Config.FBPostURL_002);
                    break;
                case 3:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL(TechMgr.Remote.Config.FBPostURL_003);
                    break;
                case 4:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL(TechMgr.Remote.Config.FBPostURL_004);
                    break;
                case 5:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL(TechMgr.Remote.Config.FBPostURL_005);
                    break;
                case 6:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL(TechMgr.Remote.Config.FBPostURL_006);
                    break;
                case 7:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL(TechMgr.Remote.Config.FBPostURL_007);
                    break;
                case 8:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL(TechMgr.Remote.Config.FBPostURL_008); 
                    break;
                case 9:
                    TechMgr.Datastore.GameDb.clickFB++;
                    Application.OpenURL(TechMgr.Remote.Config.FBPostURL_009);
                    break;
            } 
        } 
    }

    /// <summary>
    /// 開關動畫＋
    /// </summary>
    /// <param name="Map"></param>
    IEnumerator InAnimation(GameObject Map)
    {
        GameScene.changing = true;

        yield return new WaitForEndOfFrame();
        yield return new WaitForSeconds(0.2f);

        for (int i = 0; i < GameScene.instance.IconImage.Length; i++)
        {
            LeanTween.color(GameScene.instance.IconImage[i].GetComponent<RectTransform>(), Tuner.UIColors[Map.GetComponent<MapGroup>().GroupId][0], 0.3f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.color(GameScene.instance.IconShadow[i].GetComponent<RectTransform>(), Tuner.UIColors[Map.GetComponent<MapGroup>().GroupId][1], 0.3f).setEase(LeanTweenType.easeInOutSine);
        }

        yield return new WaitForSeconds(0.1f);

        GameScene.changing = false;
    }

    IEnumerator OutAnimation(GameObject Map)
    {
        GameScene.changing = true;

        yield return new WaitForSeconds(0.3f);
        foreach (GameObject button in Map.GetComponent<MapGroup>().Buttons)
        {
            button.GetComponentInChildren<Text>().gameObject.transform.localScale = Vector3.one;
            Destroy(button.GetComponentInChildren<EffecttRing>().gameObject);
        }

        GameScene.changing = false;
    }

    #region 首頁及adAni
    IEnumerator OpenHomeAni()
    {
        CreateLevel.instance.stopButtonAni();
        GameScene.changing = true;

        yield return new WaitForEndOfFrame();

        LeanTween.moveY(GameScene.instance.MapUIGroup, GameScene.instance.MapUIGroup.transform.position.y + 2, 0.3f).setEase(LeanTweenType.easeInBack);
        StartCoroutine(GameScene.instance.maps[TechMgr.Datastore.GameDb.targetMapID].GetComponent<MapGroup>().CloseButton());
        yield return new WaitForSeconds(0.2f);

        GameScene.inMap = false;
        BlandButton.SetActive(true);
        LeanTween.alpha(BlandButton.GetComponent<RectTransform>(), 0.5882353f, 0.5f);
        Bland.instance.enabled = true;
        LeanTween.value(MainCamera.gameObject, 0, 1, 0.3f).setOnUpdate((float value) =>
        {
            Bland.BlurRadius = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 0, 3, 0.3f).setOnUpdate((float value) =>
        {
            Bland.downSample = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 0, 2, 0.3f).setOnUpdate((float value) =>
        {
            Bland.iteration = (int)value;
        });

        yield return new WaitForSeconds(0.2f);
        TitleText[0].SetActive(true);
        TitleText[1].SetActive(true);
        TitleText[2].SetActive(true);
        TapText.SetActive(true);
        LeanTween.moveY(TitleText[0], TitleText[0].transform.position.y - 13f, 0.5f).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveY(TapText, -8.11f, 0.4f).setEase(LeanTweenType.easeOutBack);
        StartCoroutine("TapTextAni");
        yield return new WaitForSeconds(0.05f);
        LeanTween.moveY(TitleText[1], TitleText[1].transform.position.y - 13f, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.05f);
        LeanTween.moveY(TitleText[2], TitleText[2].transform.position.y - 13f, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.5f);
        GameScene.changing = false;
    }


    IEnumerator StartAni()
    {
        yield return new WaitForEndOfFrame();

            GameScene.changing = true;

        for (int i = 0; i < TechMgr.Datastore.GameDb.BossPlace.Length; i++)
        {
            if (i == 0)
            {
                if (TechMgr.Datastore.GameDb.UnlockedLevel <= TechMgr.Datastore.GameDb.BossPlace[0])
                {
                    chooseBeginMap(0);
                    TechMgr.Datastore.GameDb.targetMapID = 0;
                }
            }
            else if (TechMgr.Datastore.GameDb.UnlockedLevel > TechMgr.Datastore.GameDb.BossPlace[i - 1] && TechMgr.Datastore.GameDb.UnlockedLevel <= TechMgr.Datastore.GameDb.BossPlace[i])
            {
                chooseBeginMap(i);
                TechMgr.Datastore.GameDb.targetMapID = i;
            }
        }

        foreach (GameObject button in GameScene.instance.maps[TechMgr.Datastore.GameDb.targetMapID].GetComponent<MapGroup>().Buttons)
        {
            button.transform.localScale = Vector3.zero;
        }

        yield return new WaitForSeconds(0.1f);

        LeanTween.moveY(TitleText[0], TitleText[0].transform.position.y - 13f, 0.5f).setEase(LeanTweenType.easeOutBack);
        LeanTween.moveY(TapText, -8.11f, 0.4f).setEase(LeanTweenType.easeOutBack);
        StartCoroutine("TapTextAni");
        yield return new WaitForSeconds(0.05f);
        LeanTween.moveY(TitleText[1], TitleText[1].transform.position.y - 13f, 0.5f).setEase(LeanTweenType.easeOutBack);
        yield return new WaitForSeconds(0.05f);
        LeanTween.moveY(TitleText[2], TitleText[2].transform.position.y - 13f, 0.5f).setEase(LeanTweenType.easeOutBack);

        yield return new WaitForSeconds(0.5f);
        GameScene.changing = false;

    }
    IEnumerator TapTextAni()
    {
        Stop = false;
        yield return new WaitForSeconds(0.5f);
        LeanTween.textAlpha(TapText.transform.GetComponent<RectTransform>(), 0.5f, 0.5f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.5f);
        while (!Stop)
        {
            LeanTween.scale(TapText, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.textAlpha(TapText.transform.GetComponent<RectTransform>(), 0.7f, 0.5f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.5f);

            LeanTween.scale(TapText, Vector3.one, 0.5f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.textAlpha(TapText.transform.GetComponent<RectTransform>(), 0.5f, 0.5f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.5f);
        }
        LeanTween.textAlpha(TapText.transform.GetComponent<RectTransform>(), 0, 0.2f).setEase(LeanTweenType.easeInOutSine);
    }

    IEnumerator CloseHomeAni()
    {
        LevelMenu.instance.UnlockLevelAllCheck();
        CreateLevel.instance.WhiteImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];

        CreateLevel.instance.LevelBlock.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][12];
        CreateLevel.instance.WhiteImage.GetComponent<Image>().color = new Color(CreateLevel.instance.WhiteImage.GetComponent<Image>().color.r, CreateLevel.instance.WhiteImage.GetComponent<Image>().color.g, CreateLevel.instance.WhiteImage.GetComponent<Image>().color.b, 0);
        CreateLevel.instance.LevelBlock.GetComponent<Image>().color = new Color(CreateLevel.instance.LevelBlock.GetComponent<Image>().color.r, CreateLevel.instance.LevelBlock.GetComponent<Image>().color.g, CreateLevel.instance.LevelBlock.GetComponent<Image>().color.b, 0);

        GameScene.changing = true;

        yield return new WaitForEndOfFrame();


        LiqueurCollection.instance.collectionButtonRedDotCheck();


        LeanTween.moveY(TitleText[0], TitleText[0].transform.position.y + 13f, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            TitleText[0].SetActive(false);
            TitleText[1].SetActive(false);
            TitleText[2].SetActive(false);
        });
        LeanTween.moveY(TitleText[1], TitleText[1].transform.position.y + 13f, 0.4f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveY(TitleText[2], TitleText[2].transform.position.y + 13f, 0.4f).setEase(LeanTweenType.easeInBack);
        LeanTween.moveY(TapText, 18f, 0.4f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            TapText.SetActive(false);
        });


        yield return new WaitForSeconds(0.1f);
        LeanTween.alpha(BlandButton.GetComponent<RectTransform>(), 0, 0.5f);


        LeanTween.value(MainCamera.gameObject, 1, 0, 0.3f).setOnUpdate((float value) =>
        {
            Bland.BlurRadius = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
        {
            Bland.downSample = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
        {
            Bland.iteration = (int)value;
        }).setOnComplete(() =>
        {
            Bland.instance.enabled = false;
        });

        yield return new WaitForSeconds(0.3f);
        LeanTween.moveY(GameScene.instance.MapUIGroup, GameScene.instance.MapUIGroup.transform.position.y - 2, 0.3f).setEase(LeanTweenType.easeOutBack);
        StartCoroutine(GameScene.instance.maps[TechMgr.Datastore.GameDb.targetMapID].GetComponent<MapGroup>().OpenButton());
        yield return new WaitForSeconds(0.2f);
        CreateLevel.instance.startButtonAni();
        BlandButton.SetActive(false);
        TapText.GetComponent<Text>().color = new Color(1, 1, 1, 0);
        GameScene.inMap = true;
        GameScene.changing = false;
        TechMgr.Ad.ShowBanner();
    }


    public IEnumerator LockMap()
    {
        BlandBoard.SetActive(true);
        Bland.instance.enabled = true;
        LeanTween.value(MainCamera.gameObject, 0, 1, 0.3f).setOnUpdate((float value) =>
        {
            Bland.BlurRadius = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 0, 3, 0.3f).setOnUpdate((float value) =>
        {
            Bland.downSample = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 0, 3, 0.3f).setOnUpdate((float value) =>
        {
            Bland.iteration = (int)value;
        });

        LeanTween.alpha(BlandBoard.GetComponent<RectTransform>(), 0.7f, 0.2f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.2f);

        BlockText.SetActive(true);

        LeanTween.scale(BlockLock, Vector3.one, 0.6f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.cancel(BlockText);
        BlockText.GetComponent<Text>().text = Tuner.MapTitleText[TechMgr.Datastore.GameDb.targetMapID];
        LeanTween.scale(BlockText, Vector3.one, 0.6f).setEase(LeanTweenType.easeOutElastic);
        LeanTween.moveY(BlockText, 0f, 0.2f).setEase(LeanTweenType.easeOutSine);
    }

    public IEnumerator NoShareAndUnlockMap()
    {       
        GameScene.changing = true;
        yield return new WaitForEndOfFrame();
        //按鈕動畫
        StopCoroutine("ShareButtonAni");
        LeanTween.cancel(ShareButton);
        LeanTween.cancel(ShareButton.transform.GetComponentInChildren<Text>().transform.gameObject);
        ShareCloseButton.SetActive(false);
        LeanTween.scale(Banner[0], Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            Banner[0].SetActive(false);
        });
        LeanTween.scale(ShareText, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            ShareText.SetActive(false);
        });
        LeanTween.scale(ShareButton, Vector3.zero, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            ShareButton.SetActive(false);
        });
        yield return new WaitForSeconds(0.1f);
        //明信片動畫
        LeanTween.cancel(PostCard);
        LeanTween.moveY(PostCard, 20f, 0.5f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            PostCard.SetActive(false);
        });
        yield return new WaitForSeconds(0.4f);
        LeanTween.alpha(BlandBoard.GetComponent<RectTransform>(), 0, 0.2f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            BlandBoard.SetActive(false);
        });
        LeanTween.value(MainCamera.gameObject, 1, 0, 0.3f).setOnUpdate((float value) =>
        {
            Bland.BlurRadius = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
        {
            Bland.downSample = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
        {
            Bland.iteration = (int)value;
        }).setOnComplete(() =>
        {
            Bland.instance.enabled = false;
        });

        yield return new WaitForSeconds(0.3f);
        int k = TechMgr.Datastore.GameDb.targetMapID;
        CreateLevel.instance.WhiteImage.GetComponent<Image>().color = new Color(Tuner.UIColors[k][12].r, Tuner.UIColors[k][12].g, Tuner.UIColors[k][12].b, 0);
        CreateLevel.instance.LevelBlock.GetComponent<Image>().color = new Color(Tuner.UIColors[k][12].r, Tuner.UIColors[k][12].g, Tuner.UIColors[k][12].b, 0);

        LiqueurCollection.instance.collectionButtonRedDotCheck();

        GameScene.instance.maps[k].SetActive(true);

        LeftRightButtonCheck();
        LevelMenu.instance.OpenMap(k);
        LevelMenu.instance.CloseMap(k - 1, false);
        StartCoroutine(InAnimation(GameScene.instance.maps[k]));
        StartCoroutine(OutAnimation(GameScene.instance.maps[k - 1]));
        LeanTween.moveX(GameScene.instance.maps[k], 0f, changeSpeed).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            CreateLevel.instance.startButtonAni();
            GameScene.inMap = true;
            GameScene.instance.SceneStatus = GameScene.StayInScene.Map;
            GameScene.changing = false;
        });
    }
    private IEnumerator unLockMap()
    {
        LeanTween.alpha(BlandBoard.GetComponent<RectTransform>(), 0, 0.2f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.scale(BlockLock, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            BlandBoard.SetActive(false);
        });
        LeanTween.cancel(BlockText);
        LeanTween.moveY(BlockText, 1.67f, 0.2f).setEase(LeanTweenType.easeOutSine);
        BlockText.GetComponent<Text>().text = Tuner.MapTitleText[TechMgr.Datastore.GameDb.targetMapID];

        LeanTween.value(MainCamera.gameObject, 1, 0, 0.3f).setOnUpdate((float value) =>
        {
            Bland.BlurRadius = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
        {
            Bland.downSample = (int)value;
        });
        LeanTween.value(MainCamera.gameObject, 3, 0, 0.3f).setOnUpdate((float value) =>
        {
            Bland.iteration = (int)value;
        }).setOnComplete(() =>
        {
            Bland.instance.enabled = false;
        });

        yield return new WaitForSeconds(0.9f);
        LeanTween.scale(BlockText, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            BlockText.SetActive(false);
        });
    }
    private IEnumerator changeMapText()
    {
        BlockText.SetActive(true);
        LeanTween.cancel(BlockText);
        LeanTween.moveY(BlockText, 1.67f, 0.2f).setEase(LeanTweenType.easeOutSine);
        BlockText.GetComponent<Text>().text = Tuner.MapTitleText[TechMgr.Datastore.GameDb.targetMapID];
        LeanTween.scale(BlockText, Vector3.one, 0.6f).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(1.2f);
        LeanTween.scale(BlockText, Vector3.zero, 0.3f).setEase(LeanTweenType.easeInBack).setOnComplete(() =>
        {
            BlockText.SetActive(false);
        });
    }

    public IEnumerator MapPassAni()
    {
        GameScene.changing = true;
        GameScene.instance.SceneStatus = GameScene.StayInScene.Share;
        BlandBoard.transform.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        BlandBoard.SetActive(true);

        foreach (GameObject button in GameScene.instance.maps[TechMgr.Datastore.GameDb.targetMapID].GetComponent<MapGroup>().Buttons)
        {
            LeanTween.scale(button, new Vector3(1.2f, 1.2f, 1.2f), 0.15f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
            {
                Singleton<GameMgr>.Instance.Audios.PlaySfx(Singleton<GameMgr>.Instance.Audios.Tick);
                if (button == GameScene.instance.maps[TechMgr.Datastore.GameDb.targetMapID].GetComponent<MapGroup>().Buttons[GameScene.instance.maps[TechMgr.Datastore.GameDb.targetMapID].GetComponent<MapGroup>().Buttons.Length - 1])
                {
                    EffectlineCreater.instance.createEffect(button, true);
                }
                else
                {
                    EffectlineCreater.instance.createEffect(button, false);
                }
                LeanTween.scale(button, Vector3.one, 0.15f).setEase(LeanTweenType.easeInSine).setOnComplete(() =>
                {
                    LeanTween.scale(button.GetComponentInChildren<Text>().gameObject, Vector3.zero, 0.15f).setEase(LeanTweenType.easeOutSine);
                });
            });
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(0.7f);

        MapUpAndUnlockNoShare();
    }


    IEnumerator ShareButtonAni()
    {     
        while (true)
        {
            LeanTween.scale(ShareButton, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeOutSine);
            LeanTween.scale(ShareButton.transform.GetComponentInChildren<Text>().transform.gameObject, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeOutSine);
            yield return new WaitForSeconds(0.5f);
            LeanTween.scale(ShareButton, Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine);
            LeanTween.scale(ShareButton.transform.GetComponentInChildren<Text>().transform.gameObject, Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine);
            yield return new WaitForSeconds(0.5f);

        }
    }

    IEnumerator RateUsButtonAni()
    {
        while (true)
        {
            LeanTween.scale(RateUsButton, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeOutSine);
            yield return new WaitForSeconds(0.5f);
            LeanTween.scale(RateUsButton, Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine);
            yield return new WaitForSeconds(0.5f);
        }
    }

    IEnumerator FBButtonAni()
    {
        while (true)
        {
            LeanTween.scale(FBButton, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeOutSine);
            yield return new WaitForSeconds(0.5f);
            LeanTween.scale(FBButton, Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine);
            yield return new WaitForSeconds(0.5f);
        }
    }
    IEnumerator FBPageButtonAni()
    {
        while (true)
        {
            LeanTween.scale(FBPageButton, new Vector3(1.1f, 1.1f, 1.1f), 0.5f).setEase(LeanTweenType.easeOutSine);
            yield return new WaitForSeconds(0.5f);
            LeanTween.scale(FBPageButton, Vector3.one, 0.5f).setEase(LeanTweenType.easeInSine);
            yield return new WaitForSeconds(0.5f);
        }
    }
    #endregion

    private void Start()
    {
        transform.GetChild(4).GetComponent<Text>().text = "点击开始游戏";
        transform.GetChild(6).GetChild(0).GetComponent<Text>().text = "观看广告继续游戏?";
        transform.GetChild(6).GetChild(2).GetChild(0).GetComponent<Text>().text = "好的";
        transform.GetChild(6).GetChild(3).GetChild(0).GetComponent<Text>().text = "不, 谢谢";
    }
}
