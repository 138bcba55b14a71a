/*
 * Drives the level-select screen's nine decorated map pages. A one-finger horizontal swipe asks
 * NoBlurCanvus to page up or down, and each page's level buttons are enabled and tinted by
 * comparing their level numbers with the saved unlocked level. Each page has three coroutine
 * families, chosen by a zero-based map ID: an open sequence that restores every decoration to the
 * pose snapshotted in Start and pops it in with elastic scale tweens, an idle loop started when
 * that sequence ends, and a restart that skips the pop-in. CloseMap stops a page's coroutines by
 * name, fades and resets its objects, hides the page after 0.3 seconds and crossfades the shared
 * background between two alternating layers. Every reset relies on each MapN_All array and its
 * MapDataListN snapshot list sharing one index order.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;

public class LevelMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so any caller that reaches this component through the static field must run
    /// after this object has awoken.
    /// </summary>
    public static LevelMenu instance;

    /// <summary>
    /// Background sprites indexed directly by TechMgr.Datastore.GameDb.targetMapID in changeBg.
    /// Target IDs 3 and 7 never read it because they get a flat colour, but every other target ID
    /// used must have an entry here.
    /// </summary>
    public Sprite[] MapBgSprite;

    /// <summary>
    /// Map 1 decorations that Map1OpenAni pops in one by one. Map1_Light and Map1_Chandelier are
    /// also swung by the looping rotations in Map1Ani, which StopMapAni(0) cancels.
    /// </summary>
    public GameObject Map1_Light;
    public GameObject Map1_LightBg;
    public GameObject Map1_Chandelier;      // 설명 : 샹들리에
    public GameObject Map1_Faucet;          // 설명 : 꼭지
    public GameObject Map1_LowCup;          // 설명 : 빈컵
    public GameObject Map1_HighCup;         // 설명 : 위스키컵
    public GameObject Map1_Wine;            // 설명 : 위스키병
    public GameObject Map1_Table;           // 설명 : 바
    public GameObject Map1_Chair;           // 설명 : 의자

    /// <summary>
    /// Map 2 decorations. Map2Ani rotates Map2_Hat and turns the first eight Map2_HatDots to the
    /// opposite angle, so that array needs at least eight entries.
    /// </summary>
    public GameObject Map2_Sun;
    public GameObject[] Map2_Cactus;
    public GameObject Map2_Hat;
    public GameObject[] Map2_HatDots;
    public GameObject[] Map2_Banner;
    public GameObject Map2_Floor;

    /// <summary>
    /// Map 3 decorations. Map3_LightBg and Map3_DarkChair2 crossfade against each other in Map3Ani,
    /// and OpenMap(2) resets both before the open sequence.
    /// </summary>
    public GameObject Map3_LightImage;
    public GameObject Map3_LightBg;
    public GameObject Map3_Chair;
    public GameObject Map3_Chair2;
    public GameObject Map3_DarkChair2;
    public GameObject Map3_Umberlla;
    public GameObject Map3_Cup;
    public GameObject Map3_Cup2;
    public GameObject Map3_Wine;
    public GameObject Map3_Plant;
    public GameObject Map3_Food;
    public GameObject Map3_Table;           // 설명 : 책상
    public GameObject Map3_Floor;

    /// <summary>
    /// Map 4 decorations. Map4OpenAni and Map4Restart index Map4_MirrorCosmic and Map4_Cosmic from
    /// 0 to 3 in pairs, and Map4Ani sweeps Map4_LightImage along fixed local coordinates.
    /// </summary>
    public GameObject Map4_Mirror;          // 설명 : 거울
    public GameObject[] Map4_MirrorCosmic;   // 설명 : 거울 우주
    public GameObject Map4_LightImage;      // 설명 : 하늘 애니메이션
    public GameObject Map4_LightImage2;
    public GameObject Map4_Mirrorhanger;
    public GameObject[] Map4_Cosmic;         // 설명 : 우주 거울
    public GameObject Map4_Table;
    public GameObject Map4_Hanger;          // 설명 : 옷걸이
    public GameObject Map4_Chair;           // 설명 : 의자
    public GameObject Map4_Floor;

    /// <summary>
    /// Map 5 decorations. Map5Ani pulses Map5_Fire by index 0 to 5 in two alternating sets, so six
    /// fires are expected.
    /// </summary>
    public GameObject Map5_LightImage;
    public GameObject Map5_LightBgImage;
    public GameObject Map5_BeerMachine;     // 설명 : 맥주 배출기계
    public GameObject Map5_Chandelier;      // 설명 : 샹들리에
    public GameObject[] Map5_Fire;          // 설명 : 불들
    public GameObject Map5_Box;             // 설명 : 상자
    public GameObject Map5_Cloth;           // 설명 : 천
    public GameObject Map5_Wine;            // 설명 : 맥주
    public GameObject Map5_Cup;             // 설명 : 잔
    public GameObject Map5_Floor;

    /// <summary>
    /// Map 6 decorations. Map6OpenAni and Map6Ani address fixed indices: Cloth 0 to 2, and Candle,
    /// Fire and Parchment 0 to 1.
    /// </summary>
    public GameObject[] Map6_Cloth;         // 설명 : 천
    public GameObject Map6_Coffin;          // 설명 : 관
    public GameObject[] Map6_Candle;        // 설명 : 촛대
    public GameObject[] Map6_Fire;          // 설명 : 불
    public GameObject[] Map6_Parchment;
    public GameObject Map6_Quill;
    public GameObject Map6_Table;           // 설명 : 테이블
    public GameObject Map6_Ink;             // 설명 : 잉크병

    /// <summary>
    /// Map 7 decorations. Map7Ani cycles colours through Map7_BulbSplit indices 0 to 2.
    /// </summary>
    public GameObject Map7_DrinkGroup;      // 설명 : 그라스
    public GameObject Map7_DrinkLeaf;       // 설명 : 나뭇잎
    public GameObject Map7_Drum;            // 설명 : 북
    public GameObject Map7_Uklele;
    public GameObject Map7_Roof;
    public GameObject Map7_Bulb;
    public GameObject[] Map7_BulbSplit;        // 설명 : 색색깔 전구
    public GameObject Map7_Table;           // 설명 : 테이블
    public GameObject Map7_Chair;           // 설명 : 의자

    /// <summary>
    /// Map 8 decorations. The clouds drift in Map8Ani, and their starting x positions are captured
    /// in getOriginalData. Index 1 of the castle, ground, ground2, tree and bridge arrays is set to
    /// 0.2 alpha whenever the map opens.
    /// </summary>
    public GameObject[] Map8_Cloud;
    public GameObject[] Map8_Mountain;
    public GameObject[] Map8_Castal;                    // 설명 : 성
    public GameObject[] Map8_Ground;
    public GameObject[] Map8_Bridge;                    // 설명 : 다리
    public GameObject[] Map8_Tree;                      // 설명 : 나무
    public GameObject Map8_Tree2;                       // 설명 : 나무
    public GameObject[] Map8_Ground2;

    /// <summary>
    /// Map 9 decorations. Map9OpenAni grows Map9_Tree 0 to 3 in turn and then tree 4, and Map9Ani
    /// swings Map9_TreeLeaf 0 to 5 and sails Map9_Boat.
    /// </summary>
    public GameObject[] Map9_Mountain;
    public GameObject[] Map9_Tree;
    public GameObject Map9_Boat;                            // 설명 : 보트
    public GameObject[] Map9_House;                         // 설명 : 집
    public GameObject[] Map9_TreeLeaf;

    /// <summary>
    /// Every object of each map that is faded, cancelled and reset when the page opens, restarts or
    /// closes. getOriginalData snapshots these arrays in this same order into MapDataList1 to
    /// MapDataList9, so reordering an array in the scene also reorders its snapshot consistently.
    /// Changing an array's length after Start would misalign the two.
    /// </summary>
    public GameObject[] Map1_All;
    public GameObject[] Map2_All;
    public GameObject[] Map3_All;
    public GameObject[] Map4_All;
    public GameObject[] Map5_All;
    public GameObject[] Map6_All;
    public GameObject[] Map7_All;
    public GameObject[] Map8_All;
    public GameObject[] Map9_All;

    /// <summary>
    /// Two full-screen background layers used alternately by changeBg. At rest only one is active,
    /// and the inactive one becomes the incoming layer at the next map change.
    /// </summary>
    public GameObject Bg1;
    public GameObject Bg2;

    /// <summary>
    /// Duration in seconds of every elastic pop-in tween in the open sequences.
    /// </summary>
    float elasticTime = 0.75f;
    /// <summary>
    /// Base stagger in seconds between pop-ins. The sequences wait multiples and halves of it, such
    /// as GapTime * 2 = 0.2 s or GapTime / 2 = 0.05 s.
    /// </summary>
    float GapTime = 0.1f;

    /// <summary>
    /// Touch positions at the start and end of a swipe, compared only on the x axis in Update.
    /// </summary>
    Vector3 fp;
    Vector3 lp;
    /// <summary>
    /// Minimum horizontal travel in pixels for a swipe, set in Start from the screen height.
    /// </summary>
    float dragDistance;

    /// <summary>
    /// Locked-button colours used by LockLevel. All three share the same partial alpha, so a locked
    /// button looks dimmed rather than hidden.
    /// </summary>
    Color alphaWhite = new Color(1, 1, 1, 0.6862745f);
    Color alphaGray = new Color(0.5882353f, 0.5882353f, 0.5882353f, 0.6862745f);
    Color alphaBlack = new Color(0, 0, 0, 0.6862745f);

    /// <summary>
    /// The pose of one map object taken before any animation runs: its local scale and its world
    /// Euler angles. Both are written back in that order on open, close and restart.
    /// </summary>
    public class MapObjOriginData
    {
        public Vector3 originScale;
        public Vector3 originRotation;
    }

    /// <summary>
    /// One snapshot list per map, filled once in getOriginalData. Entry k belongs to element k of
    /// the matching MapN_All array.
    /// </summary>
    List<MapObjOriginData> MapDataList1 = new List<MapObjOriginData>();
    List<MapObjOriginData> MapDataList2 = new List<MapObjOriginData>();
    List<MapObjOriginData> MapDataList3 = new List<MapObjOriginData>();
    List<MapObjOriginData> MapDataList4 = new List<MapObjOriginData>();
    List<MapObjOriginData> MapDataList5 = new List<MapObjOriginData>();
    List<MapObjOriginData> MapDataList6 = new List<MapObjOriginData>();
    List<MapObjOriginData> MapDataList7 = new List<MapObjOriginData>();
    List<MapObjOriginData> MapDataList8 = new List<MapObjOriginData>();
    List<MapObjOriginData> MapDataList9 = new List<MapObjOriginData>();

    /// <summary>
    /// Starting local x of each Map8_Cloud, captured in getOriginalData and restored before map 8
    /// opens or restarts. It holds nine slots, matching the nine scales in CloudLocalScale and the
    /// cloud indices 0 to 8 used in Map8Ani.
    /// </summary>
    float[] CloudLocalPositionX = new float[9];
    /// <summary>
    /// Target uniform scale for each cloud by index. Map8OpenAni tweens to these values and
    /// Map8Restart sets them directly. For example, cloud 1 ends at 1 and cloud 0 at 0.45.
    /// </summary>
    float[] CloudLocalScale = new float[] { 0.45f, 1f, 0.45f, 0.5f, 0.6f, 0.9f, 0.6f, 0.45f, 0.6f };
    
    void Awake()
    {
        // Registered in Awake rather than Start so other components can use the static reference
        // from their own Start.
        instance = this;
    }

    void Start()
    {
        // Must run before any open, close or restart touches the map objects, because every later
        // reset copies these snapshots back.
        getOriginalData();
        // Integer arithmetic on the pixel height gives 10 percent of it, rounded down. A
        // 1920-pixel screen gives 1920 * 10 / 100 = 192.
        dragDistance = Screen.height * 10 / 100;
    }

    void Update()
    {
        // Swipes count only while the map view is up and no page change is already running, so a
        // swipe during a transition is dropped rather than queued.
        if (GameScene.inMap == true && GameScene.changing == false)
        {
            // Only single-finger gestures are read. If a second finger is down on the frame the
            // first one lifts, that gesture's Ended phase is never seen and no page change
            // happens.
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    // Both points are seeded at touch-down, so the distance check on release
                    // always compares against this gesture's own start.
                    fp = touch.position;
                    lp = touch.position;
                }
                else if (touch.phase == TouchPhase.Moved)
                {
                }
                else if (touch.phase == TouchPhase.Ended)
                {
                    // Only the release point is compared, so a finger that wanders and returns
                    // near its start counts as no swipe. On a 1920-pixel screen with dragDistance
                    // 192, a touch from x=500 to x=300 travels 200 pixels and counts as a left
                    // swipe, while one ending at x=320 travels 180 pixels and is ignored.
                    lp = touch.position;
                    if (Mathf.Abs(lp.x - fp.x) > dragDistance)       // 인식 가능한 최소 거리 - 10%
                    {
                        if (lp.x > fp.x)
                        {
                            // Right swipe
                            TechMgr.Datastore.GameDb.swapChangeMap += 1;
                            // A swipe raises swapChangeMap and lowers clickChangeMap by one each,
                            // so their sum is unchanged by a swipe.
                            TechMgr.Datastore.GameDb.clickChangeMap -= 1;
                            // A finger moving rightward pages down, and a leftward one pages up.
                            NoBlurCanvus.instance.MapDown();
                        }
                        else
                        {
                            // Left swipe
                            TechMgr.Datastore.GameDb.swapChangeMap += 1;
                            TechMgr.Datastore.GameDb.clickChangeMap -= 1;
                            NoBlurCanvus.instance.MapUp();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Enables one level button and applies its unlocked colours. The button's grandparent must
    /// hold a MapGroup, and the button is found in that group's Buttons array by reference. The
    /// last button of a group gets its own colour scheme. A button not listed in Buttons is only
    /// made interactable.
    /// </summary>
    public void UnlockLevel(GameObject levelButton)
    {
        levelButton.transform.GetComponent<Button>().interactable = true;
        // The grandparent MapGroup is looked up again on every access. The loop only finds the
        // button's index and applies the colours for the matching entry.
        for (int i = 0; i < levelButton.transform.parent.parent.GetComponent<MapGroup>().Buttons.Length; i++)
        {
            if (levelButton.transform.parent.parent.GetComponent<MapGroup>().Buttons[i] == levelButton)
            {
                // The final button in the group is styled differently: every child Image, and the
                // button's own Image, takes palette entry 11 of the group's colour row before the
                // override below.
                if (i == levelButton.transform.parent.parent.GetComponent<MapGroup>().Buttons.Length - 1)
                {
                    // GetComponentsInChildren also returns the button's own Image, which is why
                    // the next statement must come after this loop to leave the button face white.
                    foreach (Image image in levelButton.transform.GetComponentsInChildren<Image>())
                    {
                        // The colour row comes from Tuner.instance.thisButtonGroup applied to the
                        // group's thisGroupNumber, and Tuner.UIColors is indexed by that row and
                        // then by slot.
                        image.color = Tuner.UIColors[Tuner.instance.thisButtonGroup(levelButton.transform.parent.parent.GetComponent<MapGroup>().thisGroupNumber)][11];
                    }
                    levelButton.transform.GetComponent<Image>().color = Color.white;
                    // In the final-button case the label takes slot 10, while ordinary buttons
                    // below use slot 9.
                    levelButton.transform.GetComponentInChildren<Text>().color = Tuner.UIColors[Tuner.instance.thisButtonGroup(levelButton.transform.parent.parent.GetComponent<MapGroup>().thisGroupNumber)][10];
                }
                else
                {
                    levelButton.transform.GetComponent<Image>().color = Color.white;
                    levelButton.transform.GetComponentInChildren<Text>().color = Tuner.UIColors[Tuner.instance.thisButtonGroup(levelButton.transform.parent.parent.GetComponent<MapGroup>().thisGroupNumber)][9];
                }
            }
        }
        // Runs once per call, after the colouring, including when the button was not found in its
        // group.
        AdUtils.finishSession();
    }

    /// <summary>
    /// Mirror of UnlockLevel: disables the button and applies the translucent locked colours, again
    /// singling out the last button in its MapGroup.
    /// </summary>
    public void LockLevel(GameObject levelButton)
    {
        levelButton.transform.GetComponent<Button>().interactable = false;
        for (int i = 0; i < levelButton.transform.parent.parent.GetComponent<MapGroup>().Buttons.Length; i++)
        {
            if (levelButton.transform.parent.parent.GetComponent<MapGroup>().Buttons[i] == levelButton)
            {
                if (i == levelButton.transform.parent.parent.GetComponent<MapGroup>().Buttons.Length - 1)
                {
                    // As in UnlockLevel, this loop also tints the button's own Image black. The
                    // next statement then overrides that Image with alphaWhite, leaving only
                    // deeper child Images in alphaBlack.
                    foreach (Image image in levelButton.transform.GetComponentsInChildren<Image>())
                    {
                        image.color = alphaBlack;
                    }
                    levelButton.transform.GetComponent<Image>().color = alphaWhite;
                    levelButton.transform.GetComponentInChildren<Text>().color = alphaWhite;
                }
                else
                {
                    levelButton.transform.GetComponent<Image>().color = alphaWhite;
                    // Ordinary locked buttons keep a translucent white face with a grey label,
                    // while the last button's label stays translucent white.
                    levelButton.transform.GetComponentInChildren<Text>().color = alphaGray;
                }
            }
        }
    }

    /// <summary>
    /// Refreshes every level button on every map page. Button j of a group stands for level
    /// thisGroupNumber + j, and it is unlocked when that level is at most GameDb.UnlockedLevel. For
    /// example, with thisGroupNumber 10 and UnlockedLevel 12, buttons 0 to 2 (levels 10 to 12)
    /// unlock and button 3 (level 13) locks.
    /// </summary>
    public void UnlockLevelAllCheck()
    {
        // The outer bound is the length of GameScene.instance.ButtonGroup, but the body indexes
        // GameScene.instance.maps, so maps needs at least that many entries.
        for (int i = 0; i < GameScene.instance.ButtonGroup.Length; i++)
        {
            for (int j = 0; j < GameScene.instance.maps[i].GetComponent<MapGroup>().Buttons.Length; j++)
            {
                if (GameScene.instance.maps[i].GetComponent<MapGroup>().thisGroupNumber + j <= TechMgr.Datastore.GameDb.UnlockedLevel)
                {
                    UnlockLevel(GameScene.instance.maps[i].GetComponent<MapGroup>().Buttons[j]);
                }
                else
                {
                    LockLevel(GameScene.instance.maps[i].GetComponent<MapGroup>().Buttons[j]);
                }
            }
        }
    }

    /// <summary>
    /// Starts the idle loop for a zero-based map ID. Coroutines are started by name because Unity's
    /// StopCoroutine(string) in StopMapAni can only stop coroutines started through the string
    /// overload. IDs outside 0 to 8 do nothing.
    /// </summary>
    public void PlayMapAni(int mapID)
    {
        switch(mapID)
        {
            case 0:
                StartCoroutine("Map1Ani");
                break;
            case 1:
                StartCoroutine("Map2Ani");
                break;
            case 2:
                StartCoroutine("Map3Ani");
                break;
            case 3:
                StartCoroutine("Map4Ani");
                break;
            case 4:
                StartCoroutine("Map5Ani");
                break;
            case 5:
                StartCoroutine("Map6Ani");
                break;
            case 6:
                StartCoroutine("Map7Ani");
                break;
            case 7:
                StartCoroutine("Map8Ani");
                break;
            case 8:
                StartCoroutine("Map9Ani");
                break;
        }
    }

    /// <summary>
    /// Stops both the idle loop and any unfinished open sequence for a map, then cancels the tweens
    /// that map's loop left running. Stopping a coroutine does not stop tweens it already launched.
    /// Ping-pong and clamp loops, such as map 1's swinging light and chandelier, map 5's background
    /// pulse or map 8's clouds, would otherwise keep going after the page closes. Maps 1 to 3 (IDs
    /// 1 to 3) have only their coroutines stopped.
    /// </summary>
    public void StopMapAni(int mapID)
    {
        switch (mapID)
        {
            case 0:
                StopCoroutine("Map1Ani");
                StopCoroutine("Map1OpenAni");
                LeanTween.cancel(Map1_Light);
                LeanTween.cancel(Map1_Chandelier);
                break;
            case 1:
                StopCoroutine("Map2Ani");
                StopCoroutine("Map2OpenAni");
                break;
            case 2:
                StopCoroutine("Map3Ani");
                StopCoroutine("Map3OpenAni");
                break;
            case 3:
                StopCoroutine("Map4Ani");
                StopCoroutine("Map4OpenAni");
                break;
            case 4:
                LeanTween.cancel(Map5_LightBgImage);
                StopCoroutine("Map5Ani");
                StopCoroutine("Map5OpenAni");
                break;
            case 5:
                LeanTween.cancel(Map6_Quill);
                StopCoroutine("Map6Ani");
                StopCoroutine("Map6OpenAni");
                break;
            case 6:
                LeanTween.cancel(Map7_DrinkLeaf);
                StopCoroutine("Map7Ani");
                StopCoroutine("Map7OpenAni");
                break;
            case 7:
                // All clouds are cancelled, since Map8Ani gives each one its own endless clamp
                // loop.
                foreach(GameObject g in Map8_Cloud)
                {
                    LeanTween.cancel(g);
                }
                StopCoroutine("Map8Ani");
                StopCoroutine("Map8OpenAni");
                break;
            case 8:
                LeanTween.cancel(Map9_Boat);
                StopCoroutine("Map9Ani");
                StopCoroutine("Map9OpenAni");
                break;
        }
    }

    /// <summary>
    /// Replays a map's idle state without the pop-in sequence, through the same name-started
    /// coroutine pattern as PlayMapAni. It expects the page's objects to be visible already,
    /// because the restart coroutines set scale to one but do not restore alpha.
    /// </summary>
    public void restartAni(int mapId)
    {
        switch(mapId)
        {
            case 0:
                StartCoroutine("Map1Restart");
                break;
            case 1:
                StartCoroutine("Map2Restart");
                break;
            case 2:
                StartCoroutine("Map3Restart");
                break;
            case 3:
                StartCoroutine("Map4Restart");
                break;
            case 4:
                StartCoroutine("Map5Restart");
                break;
            case 5:
                StartCoroutine("Map6Restart");
                break;
            case 6:
                StartCoroutine("Map7Restart");
                break;
            case 7:
                StartCoroutine("Map8Restart");
                break;
            case 8:
                StartCoroutine("Map9Restart");
                break;
        }
    }

    /// <summary>
    /// Records each map object's local scale and world Euler angles in array order, and then the
    /// start x of each Map8 cloud. The open sequences reset objects to these poses and then tween
    /// one axis up to 1, so these snapshots are the "before pop-in" pose that every open starts
    /// from.
    /// </summary>
    void getOriginalData()
    {
        foreach (GameObject g in Map1_All)
        {
            MapDataList1.Add(new MapObjOriginData()
            {
                originScale = g.transform.localScale,
                originRotation = g.transform.eulerAngles,
            });
        }

        foreach (GameObject g in Map2_All)
        {
            MapDataList2.Add(new MapObjOriginData()
            {
                originScale = g.transform.localScale,
                originRotation = g.transform.eulerAngles,
            });
        }

        foreach (GameObject g in Map3_All)
        {
            MapDataList3.Add(new MapObjOriginData()
            {
                originScale = g.transform.localScale,
                originRotation = g.transform.eulerAngles,
            });
        }

        foreach (GameObject g in Map4_All)
        {
            MapDataList4.Add(new MapObjOriginData()
            {
                originScale = g.transform.localScale,
                originRotation = g.transform.eulerAngles,
            });
        }

        foreach (GameObject g in Map5_All)
        {
            MapDataList5.Add(new MapObjOriginData()
            {
                originScale = g.transform.localScale,
                originRotation = g.transform.eulerAngles,
            });
        }

        foreach (GameObject g in Map6_All)
        {
            MapDataList6.Add(new MapObjOriginData()
            {
                originScale = g.transform.localScale,
                originRotation = g.transform.eulerAngles,
            });
        }

        foreach (GameObject g in Map7_All)
        {
            MapDataList7.Add(new MapObjOriginData()
            {
                originScale = g.transform.localScale,
                originRotation = g.transform.eulerAngles,
            });
        }

        foreach (GameObject g in Map8_All)
        {
            MapDataList8.Add(new MapObjOriginData()
            {
                originScale = g.transform.localScale,
                originRotation = g.transform.eulerAngles,
            });
        }

        foreach (GameObject g in Map9_All)
        {
            MapDataList9.Add(new MapObjOriginData()
            {
                originScale = g.transform.localScale,
                originRotation = g.transform.eulerAngles,
            });
        }

        // Walks the clouds in array order, so CloudLocalPositionX[k] belongs to Map8_Cloud[k]. A
        // tenth cloud would run past the nine-slot array.
        int ob = 0;

        foreach (GameObject g in Map8_Cloud)
        {
            CloudLocalPositionX[ob] = g.transform.localPosition.x;
            ob += 1;
        }
    }

    // 맵 버튼이 열리면서 열리는 애니메이션
    public void OpenMap(int mapID)
    {
        switch (mapID)
        {
            case 0:
                StartCoroutine("Map1OpenAni");
                break;
            case 1:
                StartCoroutine("Map2OpenAni");
                break;
            case 2:
                // Map 3's loop crossfades these two images, so they are put back to the start of
                // that crossfade (chair opaque, light transparent), and any fade still running on
                // the light is cancelled.
                Map3_DarkChair2.GetComponent<Image>().color = Color.white;
                Map3_LightBg.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                LeanTween.cancel(Map3_LightBg);
                StartCoroutine("Map3OpenAni");
                break;
            case 3:
                LeanTween.cancel(Map4_Mirrorhanger);
                // Only the alpha is forced to 0.7. The RGB of the hanger image is kept as it is.
                Map4_Mirrorhanger.GetComponent<Image>().color = new Color(Map4_Mirrorhanger.GetComponent<Image>().color.r, Map4_Mirrorhanger.GetComponent<Image>().color.g, Map4_Mirrorhanger.GetComponent<Image>().color.b, 0.7f); ;
                StartCoroutine("Map4OpenAni");
                break;
            case 4:
                // Map 5's loop pings the light background between full and 0.2 alpha. Here it is
                // made fully transparent and its pulse is cancelled, so Map5OpenAni can fade it in
                // from zero.
                Map5_LightBgImage.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                LeanTween.cancel(Map5_LightBgImage);
                StartCoroutine("Map5OpenAni");
                break;
            case 5:
                StartCoroutine("Map6OpenAni");
                break;
            case 6:
                StartCoroutine("Map7OpenAni");
                break;
            case 7:
                StartCoroutine("Map8OpenAni");
                break;
            case 8:
                StartCoroutine("Map9OpenAni");
                break;
        }

        // The button row slides in from wherever CloseMap last sent it (plus or minus
        // Tuner.screenAspect), so its 0.3 s matches the open sequences' initial 0.3 s wait.
        LeanTween.moveLocalX(GameScene.instance.maps[mapID].GetComponent<MapGroup>().ButtonGroup, 0f, 0.3f).setEase(LeanTweenType.easeOutSine);
    }

    // 맵 버튼이 닫히면서 열리는 애니메이션
    public void CloseMap(int mapID, bool toLeft)
    {
        // ObjId walks Map*_All in step with MapDataList*; a fade callback keeps the index it was
        // given, as it runs after the loop.
        int ObjId = 0;
        switch (mapID)
        {
            case 0:
                StopMapAni(0);
                // Deactivation is delayed to match the 0.3 s fades. Deactivating at once would cut
                // the fade-out short.
                LeanTween.delayedCall(0.3f, () =>
                {
                    GameScene.instance.maps[0].SetActive(false);
                });

                foreach (GameObject g in Map1_All)
                {
                    // Cancels any pop-in or idle tween on this object first, so nothing overwrites
                    // the restored pose after the fade completes.
                    LeanTween.cancel(g);

                    if (g.GetComponent<Image>() != null)
                    {
                        int id = ObjId;
                        ObjId += 1;
                        LeanTween.alpha(g.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine)
                            .setOnComplete(() =>
                            {
                                // The pose is restored only after the fade ends, so the scale and
                                // rotation do not visibly snap while the object is still visible.
                                g.transform.localScale = MapDataList1[id].originScale;
                                g.transform.eulerAngles = MapDataList1[id].originRotation;
                            });
                    }

                    else
                    {
                        // Objects without an Image cannot be faded, so their pose is restored
                        // immediately. ObjId still advances, keeping the snapshot index in step
                        // with the array.
                        g.transform.localScale = MapDataList1[ObjId].originScale;
                        g.transform.eulerAngles = MapDataList1[ObjId].originRotation;
                        ObjId += 1;
                    }
                }

                // The light keeps an endless ping-pong rotation from Map1Ani. It is cancelled and
                // zeroed here, along with its background, before being hidden, so Map1OpenAni can
                // re-show it upright.
                LeanTween.cancel(Map1_Light);
                LeanTween.cancel(Map1_LightBg);
                Map1_Light.transform.eulerAngles = Vector3.zero;
                Map1_LightBg.transform.eulerAngles = Vector3.zero;
                Map1_Light.SetActive(false);
                // The background switch is keyed on GameDb.targetMapID, not on mapID, so the
                // caller has to set the target map before closing the current one.
                changeBg();
                break;

            case 1:
                StopMapAni(1);
                LeanTween.delayedCall(0.3f, () =>
                {
                    GameScene.instance.maps[1].SetActive(false);
                });
                // The floor gets its own fade in this case, in addition to the loop below.
                LeanTween.cancel(Map2_Floor);
                LeanTween.alpha(Map2_Floor.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine);

                foreach (GameObject g in Map2_All)
                {
                    LeanTween.cancel(g);

                    if (g.GetComponent<Image>() != null)
                    {
                        int id = ObjId;
                        ObjId += 1;
                        LeanTween.alpha(g.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine)
                            .setOnComplete(() =>
                            {
                                g.transform.localScale = MapDataList2[id].originScale;
                                g.transform.eulerAngles = MapDataList2[id].originRotation;
                            });
                    }

                    else
                    {
                        g.transform.localScale = MapDataList2[ObjId].originScale;
                        g.transform.eulerAngles = MapDataList2[ObjId].originRotation;
                        ObjId += 1;
                    }
                }
                changeBg();
                break;

            case 2:
                StopMapAni(2);
                LeanTween.delayedCall(0.3f, () =>
                {
                    GameScene.instance.maps[2].SetActive(false);
                });
                // The light image is hidden at once instead of fading. Map3OpenAni and Map3Restart
                // turn it back on.
                Map3_LightImage.SetActive(false);
                LeanTween.cancel(Map3_Floor);
                LeanTween.alpha(Map3_Floor.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine);

                foreach (GameObject g in Map3_All)
                {
                    LeanTween.cancel(g);

                    if (g.GetComponent<Image>() != null)
                    {
                        int id = ObjId;
                        ObjId += 1;
                        LeanTween.alpha(g.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine)
                            .setOnComplete(() =>
                            {
                                g.transform.localScale = MapDataList3[id].originScale;
                                g.transform.eulerAngles = MapDataList3[id].originRotation;
                            });
                    }

                    else
                    {
                        g.transform.localScale = MapDataList3[ObjId].originScale;
                        g.transform.eulerAngles = MapDataList3[ObjId].originRotation;
                        ObjId += 1;
                    }
                }
                changeBg();
                break;

            case 3:
                StopMapAni(3);
                LeanTween.delayedCall(0.3f, () =>
                {
                    GameScene.instance.maps[3].SetActive(false);
                });
                LeanTween.cancel(Map4_Floor);
                LeanTween.alpha(Map4_Floor.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine);

                foreach (GameObject g in Map4_All)
                {
                    LeanTween.cancel(g);

                    if (g.GetComponent<Image>() != null)
                    {
                        int id = ObjId;
                        ObjId += 1;
                        LeanTween.alpha(g.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine)
                            .setOnComplete(() =>
                                {
                                    g.transform.localScale = MapDataList4[id].originScale;
                                    g.transform.eulerAngles = MapDataList4[id].originRotation;
                                });
                    }

                    else
                    {
                        g.transform.localScale = MapDataList4[ObjId].originScale;
                        g.transform.eulerAngles = MapDataList4[ObjId].originRotation;
                        ObjId += 1;
                    }
                }
                changeBg();
                break;

            case 4:
                StopMapAni(4);
                LeanTween.delayedCall(0.3f, () =>
                {
                    GameScene.instance.maps[4].SetActive(false);
                });
                // As with map 3, the light is hidden at once, and Map5OpenAni or Map5Restart
                // reactivates it.
                Map5_LightImage.SetActive(false);
                LeanTween.cancel(Map5_Floor);
                LeanTween.alpha(Map5_Floor.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine);

                foreach (GameObject g in Map5_All)
                {
                    LeanTween.cancel(g);

                    if (g.GetComponent<Image>() != null)
                    {
                        int id = ObjId;
                        ObjId += 1;
                        LeanTween.alpha(g.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine)
                            .setOnComplete(() =>
                            {
                                g.transform.localScale = MapDataList5[id].originScale;
                                g.transform.eulerAngles = MapDataList5[id].originRotation;
                            });
                    }

                    else
                    {
                        g.transform.localScale = MapDataList5[ObjId].originScale;
                        g.transform.eulerAngles = MapDataList5[ObjId].originRotation;
                        ObjId += 1;
                    }
                }
                changeBg();
                break;

            case 5:
                StopMapAni(5);
                LeanTween.delayedCall(0.3f, () =>
                {
                    GameScene.instance.maps[5].SetActive(false);
                });

                foreach (GameObject g in Map6_All)
                {
                    LeanTween.cancel(g);

                    if (g.GetComponent<Image>() != null)
                    {
                        int id = ObjId;
                        ObjId += 1;
                        LeanTween.alpha(g.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine)
                            .setOnComplete(() =>
                            {
                                g.transform.localScale = MapDataList6[id].originScale;
                                g.transform.eulerAngles = MapDataList6[id].originRotation;
                            });
                    }

                    else
                    {
                        g.transform.localScale = MapDataList6[ObjId].originScale;
                        g.transform.eulerAngles = MapDataList6[ObjId].originRotation;
                        ObjId += 1;
                    }
                }
                changeBg();
                break;

            case 6:
                StopMapAni(6);
                LeanTween.delayedCall(0.3f, () =>
                {
                    GameScene.instance.maps[6].SetActive(false);
                });

                foreach (GameObject g in Map7_All)
                {
                    LeanTween.cancel(g);

                    if (g.GetComponent<Image>() != null)
                    {
                        int id = ObjId;
                        ObjId += 1;
                        LeanTween.alpha(g.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine)
                            .setOnComplete(() =>
                            {
                                g.transform.localScale = MapDataList7[id].originScale;
                                g.transform.eulerAngles = MapDataList7[id].originRotation;
                            });
                    }

                    else
                    {
                        g.transform.localScale = MapDataList7[ObjId].originScale;
                        g.transform.eulerAngles = MapDataList7[ObjId].originRotation;
                        ObjId += 1;
                    }
                }
                changeBg();
                break;

            case 7:
                StopMapAni(7);
                LeanTween.delayedCall(0.3f, () =>
                {
                    GameScene.instance.maps[7].SetActive(false);
                });

                foreach (GameObject g in Map8_All)
                {
                    LeanTween.cancel(g);

                    if (g.GetComponent<Image>() != null)
                    {
                        int id = ObjId;
                        ObjId += 1;
                        LeanTween.alpha(g.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine)
                            .setOnComplete(() =>
                            {
                                g.transform.localScale = MapDataList8[id].originScale;
                                g.transform.eulerAngles = MapDataList8[id].originRotation;
                            });
                    }

                    else
                    {
                        g.transform.localScale = MapDataList8[ObjId].originScale;
                        g.transform.eulerAngles = MapDataList8[ObjId].originRotation;
                        ObjId += 1;
                    }
                }
                changeBg();
                break;

            case 8:
                StopMapAni(8);
                LeanTween.delayedCall(0.3f, () =>
                {
                    GameScene.instance.maps[8].SetActive(false);
                });

                foreach (GameObject g in Map9_All)
                {
                    LeanTween.cancel(g);

                    if (g.GetComponent<Image>() != null)
                    {
                        int id = ObjId;
                        ObjId += 1;
                        LeanTween.alpha(g.GetComponent<RectTransform>(), 0f, 0.3f).setEase(LeanTweenType.easeInOutSine)
                            .setOnComplete(() =>
                            {
                                g.transform.localScale = MapDataList9[id].originScale;
                                g.transform.eulerAngles = MapDataList9[id].originRotation;
                            });
                    }

                    else
                    {
                        g.transform.localScale = MapDataList9[ObjId].originScale;
                        g.transform.eulerAngles = MapDataList9[ObjId].originRotation;
                        ObjId += 1;
                    }
                }
                changeBg();
                break;
        }

        // Both slides take 0.3 s to match the fade and deactivation delay above.
        if (toLeft == true)
        {
            LeanTween.moveLocalX(GameScene.instance.maps[mapID].GetComponent<MapGroup>().ButtonGroup, Tuner.screenAspect, 0.3f).setEase(LeanTweenType.easeOutSine);
        }
        else
        {
            LeanTween.moveLocalX(GameScene.instance.maps[mapID].GetComponent<MapGroup>().ButtonGroup, -Tuner.screenAspect, 0.3f).setEase(LeanTweenType.easeOutSine);
        }
    }
    
    /// <summary>
    /// Crossfades the shared background to the map named by GameDb.targetMapID. Whichever of Bg1
    /// and Bg2 is active is the current layer. The other is loaded with the new look at alpha 0,
    /// activated, moved to the current layer's sibling index, and faded to full alpha over 0.3 s,
    /// and the old layer is deactivated when the fade completes. The next call runs the other
    /// branch, so the roles swap each time.
    /// </summary>
    private void changeBg()
    {
        if (Bg1.activeSelf == true)
        {
            // Target IDs 3 and 7 use a flat colour instead of a sprite. The colour starts at alpha
            // 0 because the tween below raises only the alpha.
            if (TechMgr.Datastore.GameDb.targetMapID == 3)
            {
                Bg2.GetComponent<Image>().sprite = null;
                Bg2.GetComponent<Image>().color = new Color(15f / 255f, 43f / 255f, 63f / 255f, 0f);
            }
            else if(TechMgr.Datastore.GameDb.targetMapID == 7)
            {
                Bg2.GetComponent<Image>().sprite = null;
                Bg2.GetComponent<Image>().color = new Color(39f / 255f, 51f / 255f, 29f / 255f, 0f);
            }
            else
            {
                // All other targets use their sprite tinted white at alpha 0, so MapBgSprite must
                // contain the target ID.
                Bg2.GetComponent<Image>().sprite = MapBgSprite[TechMgr.Datastore.GameDb.targetMapID];
                Bg2.GetComponent<Image>().color = new Color(1, 1, 1, 0f);
            }

            Bg2.SetActive(true);

            // SetSiblingIndex moves Bg2 to the index Bg1 holds and shifts the siblings in between.
            // When the two are adjacent, this swaps their drawing order.
            Bg2.transform.SetSiblingIndex(Bg1.transform.GetSiblingIndex());

            // Cancels an unfinished crossfade on this layer, so an earlier fade cannot finish
            // later and fight this one.
            LeanTween.cancel(Bg2);
            LeanTween.alpha(Bg2.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
            {
                // The outgoing layer is switched off only once the incoming one is fully opaque,
                // so there is never a frame with no background.
                Bg1.SetActive(false);
            });
        }
        else
        {
            if (TechMgr.Datastore.GameDb.targetMapID == 3)
            {
                Bg1.GetComponent<Image>().sprite = null;
                Bg1.GetComponent<Image>().color = new Color(15f / 255f, 43f / 255f, 63f / 255f, 0f);
            }
            else if(TechMgr.Datastore.GameDb.targetMapID == 7)
            {
                Bg1.GetComponent<Image>().sprite = null;
                Bg1.GetComponent<Image>().color = new Color(39f / 255f, 51f / 255f, 29f / 255f, 0f);
            }
            else
            {
                Bg1.GetComponent<Image>().sprite = MapBgSprite[TechMgr.Datastore.GameDb.targetMapID];
                Bg1.GetComponent<Image>().color = new Color(1, 1, 1, 0f);
            }

            Bg1.SetActive(true);

            Bg1.transform.SetSiblingIndex(Bg2.transform.GetSiblingIndex());

            LeanTween.cancel(Bg1);
            LeanTween.alpha(Bg1.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
            {
                Bg2.SetActive(false);
            });
        }
    }

    /// <summary>
    /// Idle loop for map 1. After one end-of-frame wait, the light and chandelier each swing to 3
    /// degrees over 1.5 s. From there they ping-pong toward -3 degrees over 3 s per leg with no
    /// end, until StopMapAni(0) cancels them.
    /// </summary>
    IEnumerator Map1Ani()       // 설명 : 맵 1 등장 애니메이션
    {
        // A one-pass loop that delays the tween setup until the end of the current frame.
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        LeanTween.rotateZ(Map1_Light, 3f, 1.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            LeanTween.rotateZ(Map1_Light, -3f, 3f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        });

        LeanTween.rotateZ(Map1_Chandelier, 3f, 1.5f).setEase(LeanTweenType.easeInOutSine).setOnComplete(() =>
        {
            LeanTween.rotateZ(Map1_Chandelier, -3f, 3f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        });

        // Pins the light background's world rotation at zero every frame while the light around it
        // swings. The loop runs until the coroutine is stopped by name.
        while (true)
        {
            Map1_LightBg.transform.rotation = Quaternion.Euler(Vector3.zero);
            yield return null;
        }
    }

    /// <summary>
    /// Idle loop for map 2, with a 6 s cycle. The hat tilts to 8 degrees, and 0.5 s later the first
    /// eight hat dots turn to -8 degrees locally, the opposite angle. The same pair then repeats
    /// with 13.2 degrees. Each step waits 0.5 s and then 2.5 s, so 0.5 + 2.5 + 0.5 + 2.5 = 6 s per
    /// cycle, with the 3 s tweens overlapping the next step.
    /// </summary>
    IEnumerator Map2Ani()       // 설명 : 맵 2 등장 애니메이션
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        while (true)
        {
            LeanTween.rotateZ(Map2_Hat, 8f, 3f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < 8; i++)
            {
                LeanTween.rotateLocal(Map2_HatDots[i], new Vector3(0f, 0f, -8f), 3f).setEase(LeanTweenType.easeInOutSine);
            }
            yield return new WaitForSeconds(2.5f);
            LeanTween.rotateZ(Map2_Hat, 13.2f, 3f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.5f);
            for (int i = 0; i < 8; i++)
            {
                LeanTween.rotateLocal(Map2_HatDots[i], new Vector3(0f, 0f, -13.2f), 3f).setEase(LeanTweenType.easeInOutSine);
            }
            yield return new WaitForSeconds(2.5f);
        }
    }

    /// <summary>
    /// Idle loop for map 3, with a 10 s cycle. Over 3 s the light background fades in while the
    /// dark chair fades out, the scene holds for the remaining 2 s of a 5 s wait, and then the
    /// fades reverse. Both images are first set to the cycle's starting alphas so the loop always
    /// begins from the same state.
    /// </summary>
    IEnumerator Map3Ani()       // 설명 : 맵 3 등장 애니메이션
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        Map3_LightBg.GetComponent<Image>().color = new Color(1, 1, 1, 0);
        Map3_DarkChair2.GetComponent<Image>().color = Color.white;

        while (true)
        {
            LeanTween.alpha(Map3_LightBg.GetComponent<RectTransform>(), 1f, 3f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.alpha(Map3_DarkChair2.GetComponent<RectTransform>(), 0f, 3f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(5f);
            LeanTween.alpha(Map3_LightBg.GetComponent<RectTransform>(), 0f, 3f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.alpha(Map3_DarkChair2.GetComponent<RectTransform>(), 1f, 3f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// Idle loop for map 4, repeating every 5 s. Over 0.6 s the light image stretches to scaleY 2,
    /// both light images fade to 0.1, and the light moves to local (515, -522). When that finishes,
    /// it jumps to (-534, 543), its scale and both alphas are reset instantly with zero-length
    /// tweens, and it eases to (-362, 368) in 0.2 s. The streak takes 0.8 s, and the light rests
    /// for the other 4.2 s.
    /// </summary>
    IEnumerator Map4Ani()       // 설명 : 맵 4 등장 애니메이션
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        while (true)
        {
            LeanTween.scaleY(Map4_LightImage, 2f, 0.6f);
            LeanTween.alpha(Map4_LightImage.GetComponent<RectTransform>(), 0.1f, 0.6f);
            LeanTween.alpha(Map4_LightImage2.GetComponent<RectTransform>(), 0.1f, 0.6f);
            LeanTween.moveLocal(Map4_LightImage, new Vector3(515f, -522f, 0f), 0.6f).setOnComplete(() =>
            {
                Map4_LightImage.transform.localPosition = new Vector3(-534, 543, 0);
                LeanTween.scaleY(Map4_LightImage, 1f, 0f);
                LeanTween.alpha(Map4_LightImage.GetComponent<RectTransform>(), 1f, 0f);
                LeanTween.alpha(Map4_LightImage2.GetComponent<RectTransform>(), 1f, 0f);
                LeanTween.moveLocal(Map4_LightImage, new Vector3(-362f, 368f, 0f), 0.2f).setEase(LeanTweenType.easeOutSine);
            }).setEase(LeanTweenType.easeInSine);
            yield return new WaitForSeconds(5f);
        }
    }

    /// <summary>
    /// Idle loop for map 5. The light background is set to opaque white and then pings between
    /// alpha 1 and 0.2 every 5 s, endlessly, until StopMapAni(4) cancels it. The six fires flicker
    /// in two interleaved sets over a 1.2 s cycle (0.4 + 0.2 + 0.4 + 0.2). Indices 0, 2 and 4
    /// stretch to (0.9, 1.2), then 1, 3 and 5 follow, and each set returns to scale one in the same
    /// order. Each 0.6 s scale tween overlaps the next step.
    /// </summary>
    IEnumerator Map5Ani()       // 설명 : 맵 5 등장 애니메이션
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        Map5_LightBgImage.GetComponent<Image>().color = Color.white;

        LeanTween.alpha(Map5_LightBgImage.GetComponent<RectTransform>(), 0.2f, 5f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);

        while (true)
        {
            LeanTween.scale(Map5_Fire[0], new Vector3(0.9f, 1.2f, 1f), 0.6f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.scale(Map5_Fire[2], new Vector3(0.9f, 1.2f, 1f), 0.6f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.scale(Map5_Fire[4], new Vector3(0.9f, 1.2f, 1f), 0.6f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.4f);
            LeanTween.scale(Map5_Fire[1], new Vector3(0.9f, 1.2f, 1f), 0.6f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.scale(Map5_Fire[3], new Vector3(0.9f, 1.2f, 1f), 0.6f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.scale(Map5_Fire[5], new Vector3(0.9f, 1.2f, 1f), 0.6f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.2f);
            LeanTween.scale(Map5_Fire[0], Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.scale(Map5_Fire[2], Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.scale(Map5_Fire[4], Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.4f);
            LeanTween.scale(Map5_Fire[1], Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.scale(Map5_Fire[3], Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutSine);
            LeanTween.scale(Map5_Fire[5], Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Idle loop for map 6. The quill rocks to -10 degrees and back every 3 s per leg, endlessly.
    /// The two fires flicker with the same 1.2 s stagger pattern that map 5 uses for its two sets.
    /// </summary>
    IEnumerator Map6Ani()       // 설명 : 맵 6 등장 애니메이션
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        LeanTween.rotateZ(Map6_Quill, -10f, 3f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);

        while (true)
        {
            LeanTween.scale(Map6_Fire[0], new Vector3(0.9f, 1.2f, 1f), 0.6f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.4f);
            LeanTween.scale(Map6_Fire[1], new Vector3(0.9f, 1.2f, 1f), 0.6f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.2f);
            LeanTween.scale(Map6_Fire[0], Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.4f);
            LeanTween.scale(Map6_Fire[1], Vector3.one, 0.6f).setEase(LeanTweenType.easeInOutSine);
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Idle loop for map 7. The leaf rocks to -10 degrees on a 2 s ping-pong, and the three bulbs
    /// rotate three colours (a red, white and a blue given as 0 to 255 components divided by 255)
    /// one position per second, so each bulb repeats its colour every 3 s.
    /// </summary>
    IEnumerator Map7Ani()       // 설명 : 맵 7 등장 애니메이션
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        LeanTween.rotateZ(Map7_DrinkLeaf, -10f, 2f).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);

        while (true)
        {
            Map7_BulbSplit[0].GetComponent<Image>().color = new Color(240f / 255f, 89f / 255f, 65f / 255f);
            Map7_BulbSplit[1].GetComponent<Image>().color = Color.white;
            Map7_BulbSplit[2].GetComponent<Image>().color = new Color(1f / 255f, 189f / 255f, 241f / 255f);
            yield return new WaitForSeconds(1f);
            Map7_BulbSplit[0].GetComponent<Image>().color = new Color(1f / 255f, 189f / 255f, 241f / 255f);
            Map7_BulbSplit[1].GetComponent<Image>().color = new Color(240f / 255f, 89f / 255f, 65f / 255f);
            Map7_BulbSplit[2].GetComponent<Image>().color = Color.white;
            yield return new WaitForSeconds(1f);
            Map7_BulbSplit[0].GetComponent<Image>().color = Color.white;
            Map7_BulbSplit[1].GetComponent<Image>().color = new Color(1f / 255f, 189f / 255f, 241f / 255f);
            Map7_BulbSplit[2].GetComponent<Image>().color = new Color(240f / 255f, 89f / 255f, 65f / 255f);
            yield return new WaitForSeconds(1f);
        }
    }

    /// <summary>
    /// Idle animation for map 8. It starts the tweens once and then ends without looping. Each
    /// cloud first drifts from its current x to -1200 over its own duration. On arrival it jumps to
    /// x 1200 and repeats 1200 to -1200 with setLoopClamp at a second duration. Because the first
    /// leg starts from the cloud's captured position, the clouds stay spread out. Cloud 1, for
    /// example, loops 2400 units in 48 s, or 50 units per second. StopMapAni(7) cancels all of
    /// these.
    /// </summary>
    IEnumerator Map8Ani()       // 설명 : 맵 8 등장 애니메이션
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForEndOfFrame();
        }
        {
            LeanTween.moveLocalX(Map8_Cloud[1], -1200f, 54f).setOnComplete(() =>
            {
                Map8_Cloud[1].transform.localPosition = new Vector3(1200f, Map8_Cloud[1].transform.localPosition.y);
                LeanTween.moveLocalX(Map8_Cloud[1], -1200f, 48f).setLoopClamp();
            });

            LeanTween.moveLocalX(Map8_Cloud[3], -1200f, 12f).setOnComplete(() =>
            {
                Map8_Cloud[3].transform.localPosition = new Vector3(1200f, Map8_Cloud[3].transform.localPosition.y);
                LeanTween.moveLocalX(Map8_Cloud[3], -1200f, 52f).setLoopClamp();
            });

            LeanTween.moveLocalX(Map8_Cloud[2], -1200f, 72f).setOnComplete(() =>
            {
                Map8_Cloud[2].transform.localPosition = new Vector3(1200f, Map8_Cloud[2].transform.localPosition.y);
                LeanTween.moveLocalX(Map8_Cloud[2], -1200f, 64f).setLoopClamp();
            });

            LeanTween.moveLocalX(Map8_Cloud[6], -1200f, 16f).setOnComplete(() =>
            {
                Map8_Cloud[6].transform.localPosition = new Vector3(1200f, Map8_Cloud[6].transform.localPosition.y);
                LeanTween.moveLocalX(Map8_Cloud[6], -1200f, 56f).setLoopClamp();
            });

            LeanTween.moveLocalX(Map8_Cloud[5], -1200f, 58f).setOnComplete(() =>
            {
                Map8_Cloud[5].transform.localPosition = new Vector3(1200f, Map8_Cloud[5].transform.localPosition.y);
                LeanTween.moveLocalX(Map8_Cloud[5], -1200f, 58f).setLoopClamp();
            });

            LeanTween.moveLocalX(Map8_Cloud[4], -1200f, 58f).setOnComplete(() =>
            {
                Map8_Cloud[4].transform.localPosition = new Vector3(1200f, Map8_Cloud[4].transform.localPosition.y);
                LeanTween.moveLocalX(Map8_Cloud[4], -1200f, 68f).setLoopClamp();
            });

            LeanTween.moveLocalX(Map8_Cloud[0], -1200f, 46f).setOnComplete(() =>
            {
                Map8_Cloud[0].transform.localPosition = new Vector3(1200f, Map8_Cloud[0].transform.localPosition.y);
                LeanTween.moveLocalX(Map8_Cloud[0], -1200f, 50f).setLoopClamp();
            });

            LeanTween.moveLocalX(Map8_Cloud[7], -1200f, 66f).setOnComplete(() =>
            {
                Map8_Cloud[7].transform.localPosition = new Vector3(1200f, Map8_Cloud[7].transform.localPosition.y);
                LeanTween.moveLocalX(Map8_Cloud[7], -1200f, 66f).setLoopClamp();
            });

            LeanTween.moveLocalX(Map8_Cloud[8], -1200f, 62f).setOnComplete(() =>
            {
                Map8_Cloud[8].transform.localPosition = new Vector3(1200f, Map8_Cloud[8].transform.localPosition.y);
                LeanTween.moveLocalX(Map8_Cloud[8], -1200f, 60f).setLoopClamp();
            });
        }
    }

    /// <summary>
    /// Idle animation for map 9, set up once. The six leaf groups sway on 3 s ping-pongs to 5, 7 or
    /// 10 degrees. The boat sails from its reset x of 100 to -1200 in 18 s (about 72 units per
    /// second), then repeatedly from 1200 to -1200 in 35 s (about 69 units per second).
    /// StopMapAni(8) cancels only the boat's tween.
    /// </summary>
    IEnumerator Map9Ani()       // 설명 : 맵 9 등장 애니메이션
    {
        for (int i = 0; i < 1; i++)
        {
            yield return new WaitForEndOfFrame();
        }

        LeanTween.rotateZ(Map9_TreeLeaf[0], 5, 3).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotateZ(Map9_TreeLeaf[1], 7, 3).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotateZ(Map9_TreeLeaf[2], 10, 3).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotateZ(Map9_TreeLeaf[3], 5, 3).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotateZ(Map9_TreeLeaf[4], 7, 3).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        LeanTween.rotateZ(Map9_TreeLeaf[5], 10, 3).setLoopPingPong(-1).setEase(LeanTweenType.easeInOutSine);
        LeanTween.moveLocalX(Map9_Boat, -1200f, 18f).setOnComplete(() =>
        {
            Map9_Boat.transform.localPosition = new Vector3(1200f, Map9_Boat.transform.localPosition.y);
            LeanTween.moveLocalX(Map9_Boat, -1200f, 35f).setLoopClamp();
        });
    }

    // 맵 오픈 애니메이션
    IEnumerator Map1OpenAni()
    {
        int num = 0;
        foreach (GameObject g in Map1_All)
        {
            LeanTween.cancel(g);
            // Objects without an Image keep their alpha untouched, but they are still posed, so
            // num stays in step with MapDataList1.
            if (g.GetComponent<Image>() != null)
            {
                g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 1);
            }
            g.transform.localScale = MapDataList1[num].originScale;
            g.transform.eulerAngles = MapDataList1[num].originRotation;
            num += 1;
        }

        yield return new WaitForSeconds(0.3f);
        LeanTween.scaleY(Map1_Table, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map1_Chandelier, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime * 2);
        LeanTween.scaleY(Map1_Chair, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map1_Faucet, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime * 2);
        LeanTween.scaleY(Map1_Wine, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map1_HighCup, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map1_LowCup, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        // The light is reactivated only after all pop-ins have started, because CloseMap hid it.
        // PlayMapAni then starts its swing 0.1 s later.
        Map1_Light.SetActive(true);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(0);
    }

    /// <summary>
    /// Open sequence for map 2. After the shared reset, the floor fades in over the 0.3 s wait. The
    /// sun pops in, each cactus follows 0.05 s after the previous one, and then the two banners,
    /// 0.1 s apart, before the idle loop starts.
    /// </summary>
    IEnumerator Map2OpenAni()
    {
        int num = 0;
        foreach (GameObject g in Map2_All)
        {
            LeanTween.cancel(g);
            if (g.GetComponent<Image>() != null)
            {
                g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 1);
            }
            g.transform.localScale = MapDataList2[num].originScale;
            g.transform.eulerAngles = MapDataList2[num].originRotation;
            num += 1;
        }

        LeanTween.alpha(Map2_Floor.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.3f);
        LeanTween.scaleY(Map2_Sun, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        foreach (GameObject g in Map2_Cactus)
        {
            LeanTween.scaleY(g, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
            yield return new WaitForSeconds(GapTime / 2);
        }
        LeanTween.scaleY(Map2_Banner[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map2_Banner[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(1);
    }

    /// <summary>
    /// Open sequence for map 3. After the reset and a 0.3 s floor fade, the light image comes back
    /// on. Both chairs pop to full scale together, followed by the table, the umbrella along x and
    /// the tabletop items at 0.05 s steps, before the crossfade loop starts.
    /// </summary>
    IEnumerator Map3OpenAni()
    {
        int num = 0;
        foreach (GameObject g in Map3_All)
        {
            LeanTween.cancel(g);
            if (g.GetComponent<Image>() != null)
            {
                g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 1);
            }
            g.transform.localScale = MapDataList3[num].originScale;
            g.transform.eulerAngles = MapDataList3[num].originRotation;
            num += 1;
        }

        LeanTween.alpha(Map3_Floor.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.3f);
        Map3_LightImage.SetActive(true);
        LeanTween.scale(Map3_Chair, Vector3.one, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scale(Map3_Chair2, Vector3.one, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map3_Table, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleX(Map3_Umberlla, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime * 2);
        LeanTween.scaleY(Map3_Cup, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map3_Plant, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map3_Wine, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map3_Cup, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map3_Food, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        PlayMapAni(2);
    }

    /// <summary>
    /// Open sequence for map 4. Besides the shared reset, the four mirror-cosmic images and the
    /// mirror hanger are set to 0.7 alpha. The hanger uses a zero-length tween, so it takes effect
    /// at once. The pop-ins then go table, chair, mirror, the four cosmic pairs 0.05 s apart, and
    /// hanger with mirror hanger, followed by the idle loop.
    /// </summary>
    IEnumerator Map4OpenAni()
    {
        int num = 0;
        foreach (GameObject g in Map4_All)
        {
            LeanTween.cancel(g);
            if (g.GetComponent<Image>() != null)
            {
                g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 1);
            }
            g.transform.localScale = MapDataList4[num].originScale;
            g.transform.eulerAngles = MapDataList4[num].originRotation;
            num += 1;
        }

        // The shared reset has just forced every Map4_All Image to alpha 1, so these translucent
        // pieces are set back to 0.7 afterwards. This order matters if they are also listed in
        // Map4_All.
        foreach (GameObject g in Map4_MirrorCosmic)
        {
            LeanTween.cancel(g);
            g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 0.7f);
        }

        LeanTween.cancel(Map4_Mirrorhanger);
        LeanTween.alpha(Map4_Mirrorhanger.GetComponent<RectTransform>(), 0.7f, 0).setEase(LeanTweenType.easeInOutSine);

        LeanTween.alpha(Map4_Floor.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.3f);
        LeanTween.scaleX(Map4_Table, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map4_Chair, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scale(Map4_Mirror, Vector3.one, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime * 3);
        LeanTween.scaleY(Map4_MirrorCosmic[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map4_Cosmic[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map4_MirrorCosmic[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map4_Cosmic[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map4_MirrorCosmic[2], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map4_Cosmic[2], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map4_MirrorCosmic[3], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map4_Cosmic[3], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map4_Mirrorhanger, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map4_Hanger, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(3);
    }

    /// <summary>
    /// Open sequence for map 5. After the reset and the 0.3 s floor fade, the light image is
    /// reactivated. The beer machine, box and chandelier pop in, the light background fades from
    /// the zero alpha OpenMap gave it to full over 0.3 s, and the six fires pop in 0.05 s apart,
    /// followed by the cloth, beer and cup. Map5Ani then takes over the background's alpha.
    /// </summary>
    IEnumerator Map5OpenAni()
    {
        int num = 0;
        foreach (GameObject g in Map5_All)
        {
            LeanTween.cancel(g);
            if (g.GetComponent<Image>() != null)
            {
                g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 1);
            }
            g.transform.localScale = MapDataList5[num].originScale;
            g.transform.eulerAngles = MapDataList5[num].originRotation;
            num += 1;
        }

        LeanTween.alpha(Map5_Floor.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.3f);
        Map5_LightImage.SetActive(true);
        LeanTween.scaleX(Map5_BeerMachine, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleX(Map5_BeerMachine, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map5_Box, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map5_Chandelier, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.alpha(Map5_LightBgImage.GetComponent<RectTransform>(), 1, 0.3f).setEase(LeanTweenType.easeInOutSine);
        foreach (GameObject g in Map5_Fire)
        {
            LeanTween.scaleY(g, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
            yield return new WaitForSeconds(GapTime / 2);
        }
        LeanTween.scaleY(Map5_Cloth, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map5_Wine, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map5_Cup, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(4);
    }

    /// <summary>
    /// Open sequence for map 6. After the reset and a 0.3 s wait, it pops in the cloths, the coffin
    /// along x, the table, the candle pair, the fire pair, the parchment pair, the ink and the
    /// quill, each step 0.1 s apart, then starts the idle loop.
    /// </summary>
    IEnumerator Map6OpenAni()
    {
        int num = 0;
        foreach (GameObject g in Map6_All)
        {
            LeanTween.cancel(g);
            if (g.GetComponent<Image>() != null)
            {
                g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 1);
            }
            g.transform.localScale = MapDataList6[num].originScale;
            g.transform.eulerAngles = MapDataList6[num].originRotation;
            num += 1;
        }

        yield return new WaitForSeconds(0.3f);
        LeanTween.scaleY(Map6_Cloth[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map6_Cloth[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map6_Cloth[2], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleX(Map6_Coffin, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map6_Table, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map6_Candle[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map6_Candle[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map6_Fire[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map6_Fire[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map6_Parchment[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map6_Parchment[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map6_Ink, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map6_Quill, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(5);
    }

    /// <summary>
    /// Open sequence for map 7. After the reset and a 0.3 s wait, it pops in the table, chair,
    /// roof, drum (x), ukulele (uniform), bulb (x), glass group and leaf (x), 0.1 s apart, then
    /// starts the idle loop.
    /// </summary>
    IEnumerator Map7OpenAni()
    {
        int num = 0;
        foreach (GameObject g in Map7_All)
        {
            LeanTween.cancel(g);
            if (g.GetComponent<Image>() != null)
            {
                g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 1);
            }
            g.transform.localScale = MapDataList7[num].originScale;
            g.transform.eulerAngles = MapDataList7[num].originRotation;
            num += 1;
        }

        yield return new WaitForSeconds(0.3f);
        LeanTween.scaleY(Map7_Table, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map7_Chair, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map7_Roof, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleX(Map7_Drum, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scale(Map7_Uklele, Vector3.one, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleX(Map7_Bulb, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map7_DrinkGroup, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleX(Map7_DrinkLeaf, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(6);
    }
    
    /// <summary>
    /// Open sequence for map 8. After the shared reset, the clouds go back to their captured x
    /// positions, and index 1 of the castle, ground, ground2, tree and bridge arrays is dropped to
    /// 0.2 alpha with zero-length tweens. It then pops in mountains 0 to 3 at 0.05 s steps, scales
    /// all clouds to their CloudLocalScale sizes together, and brings in ground, trees, side
    /// mountains 4 and 5 (x), castles and bridges (x) 0.1 s apart.
    /// </summary>
    IEnumerator Map8OpenAni()
    {
        int num = 0;
        foreach (GameObject g in Map8_All)
        {
            LeanTween.cancel(g);
            if (g.GetComponent<Image>() != null)
            {
                g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 1);
            }
            g.transform.localScale = MapDataList8[num].originScale;
            g.transform.eulerAngles = MapDataList8[num].originRotation;
            num += 1;
        }

        // The cloud positions must be reset here because the Map8Ani drift moved them and the
        // snapshot lists hold only scale and rotation.
        int obj = 0;
        foreach (GameObject g in Map8_Cloud)
        {
            g.transform.localPosition = new Vector3(CloudLocalPositionX[obj], g.transform.localPosition.y);
            obj += 1;
        }

        // These lowered alphas are applied after the shared reset, so they win over its forced
        // alpha of 1.
        LeanTween.cancel(Map8_Castal[1]);
        LeanTween.alpha(Map8_Castal[1].GetComponent<RectTransform>(), 0.2f, 0f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.cancel(Map8_Ground[1]);
        LeanTween.alpha(Map8_Ground[1].GetComponent<RectTransform>(), 0.2f, 0f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.cancel(Map8_Ground2[1]);
        LeanTween.alpha(Map8_Ground2[1].GetComponent<RectTransform>(), 0.2f, 0f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.cancel(Map8_Tree[1]);
        LeanTween.alpha(Map8_Tree[1].GetComponent<RectTransform>(), 0.2f, 0f).setEase(LeanTweenType.easeInOutSine);
        LeanTween.cancel(Map8_Bridge[1]);
        LeanTween.alpha(Map8_Bridge[1].GetComponent<RectTransform>(), 0.2f, 0f).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(0.3f);
        LeanTween.scaleY(Map8_Mountain[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map8_Mountain[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map8_Mountain[2], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);
        LeanTween.scaleY(Map8_Mountain[3], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime / 2);

        obj = 0;
        foreach (GameObject g in Map8_Cloud)
        {
            LeanTween.scale(g, new Vector3(CloudLocalScale[obj], CloudLocalScale[obj], 1f), elasticTime).setEase(LeanTweenType.easeOutElastic);
            obj += 1;
        }

        LeanTween.scaleY(Map8_Ground[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map8_Ground[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map8_Ground2[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map8_Ground2[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map8_Tree[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map8_Tree[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map8_Tree2, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleX(Map8_Mountain[4], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleX(Map8_Mountain[5], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map8_Castal[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map8_Castal[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleX(Map8_Bridge[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleX(Map8_Bridge[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(7);
    }

    /// <summary>
    /// Open sequence for map 9. After the reset, the boat is placed at local x 100, keeping its y
    /// and z, which is the start of its first sail in Map9Ani. It pops in both mountains, trees 0
    /// to 3 one every 0.1 s, the two houses, the boat, tree 4 and then every leaf group at once,
    /// before the idle loop starts.
    /// </summary>
    IEnumerator Map9OpenAni()
    {
        int num = 0;
        foreach (GameObject g in Map9_All)
        {
            LeanTween.cancel(g);
            if (g.GetComponent<Image>() != null)
            {
                g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 1);
            }
            g.transform.localScale = MapDataList9[num].originScale;
            g.transform.eulerAngles = MapDataList9[num].originRotation;
            num += 1;
        }

        Map9_Boat.transform.localPosition = new Vector3(100f, Map9_Boat.transform.localPosition.y, Map9_Boat.transform.localPosition.z);

        yield return new WaitForSeconds(0.3f);
        LeanTween.scaleY(Map9_Mountain[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        LeanTween.scaleY(Map9_Mountain[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        for (int i = 0 ; i < 4 ; i++)
        {
            LeanTween.scaleX(Map9_Tree[i], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
            yield return new WaitForSeconds(GapTime);
        }
        LeanTween.scaleY(Map9_House[0], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map9_House[1], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleY(Map9_Boat, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        LeanTween.scaleX(Map9_Tree[4], 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        yield return new WaitForSeconds(GapTime);
        foreach (GameObject g in Map9_TreeLeaf)
        {
            LeanTween.scaleY(g, 1, elasticTime).setEase(LeanTweenType.easeOutElastic);
        }
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(8);
    }

    // 맵 재시작 애니메이션
    IEnumerator Map1Restart()
    {
        int num = 0;
        foreach (GameObject g in Map1_All)
        {
            LeanTween.cancel(g);
            // Uses scale one rather than the snapshot scale, because one is where every pop-in
            // tween in Map1OpenAni ends.
            g.transform.localScale = Vector3.one;
            g.transform.eulerAngles = MapDataList1[num].originRotation;
            num += 1;
        }

        Map1_Light.SetActive(true);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(0);
    }

    /// <summary>
    /// Restart for map 2: snap to the finished pose, and start the idle loop after 0.1 s.
    /// </summary>
    IEnumerator Map2Restart()
    {
        int num = 0;
        foreach (GameObject g in Map2_All)
        {
            LeanTween.cancel(g);
            g.transform.localScale = Vector3.one;
            g.transform.eulerAngles = MapDataList2[num].originRotation;
            num += 1;
        }

        yield return new WaitForSeconds(GapTime);
        PlayMapAni(1);
    }

    /// <summary>
    /// Restart for map 3. It waits 0.3 s before showing the light image, then another 0.1 s before
    /// the crossfade loop begins.
    /// </summary>
    IEnumerator Map3Restart()
    {
        int num = 0;
        foreach (GameObject g in Map3_All)
        {
            LeanTween.cancel(g);
            g.transform.localScale = Vector3.one;
            g.transform.eulerAngles = MapDataList3[num].originRotation;
            num += 1;
        }

        yield return new WaitForSeconds(0.3f);
        Map3_LightImage.SetActive(true);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(2);
    }

    /// <summary>
    /// Restart for map 4. Besides the snap to the finished pose, it restores the 0.7 alphas of the
    /// mirror-cosmic images and the mirror hanger, as the open sequence does.
    /// </summary>
    IEnumerator Map4Restart()
    {
        int num = 0;
        foreach (GameObject g in Map4_All)
        {
            LeanTween.cancel(g);
            g.transform.localScale = Vector3.one;
            g.transform.eulerAngles = MapDataList4[num].originRotation;
            num += 1;
        }

        foreach (GameObject g in Map4_MirrorCosmic)
        {
            LeanTween.cancel(g);
            g.GetComponent<Image>().color = new Color(g.GetComponent<Image>().color.r, g.GetComponent<Image>().color.g, g.GetComponent<Image>().color.b, 0.7f);
        }

        LeanTween.cancel(Map4_Mirrorhanger);
        LeanTween.alpha(Map4_Mirrorhanger.GetComponent<RectTransform>(), 0.7f, 0).setEase(LeanTweenType.easeInOutSine);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(3);
    }

    /// <summary>
    /// Restart for map 5. The light image is shown again at once. The light background's alpha is
    /// left for Map5Ani, which sets it to white before pulsing.
    /// </summary>
    IEnumerator Map5Restart()
    {
        int num = 0;
        foreach (GameObject g in Map5_All)
        {
            LeanTween.cancel(g);
            g.transform.localScale = Vector3.one;
            g.transform.eulerAngles = MapDataList5[num].originRotation;
            num += 1;
        }

        Map5_LightImage.SetActive(true);
        yield return new WaitForSeconds(GapTime);
        PlayMapAni(4);
    }

    /// <summary>
    /// Restart for map 6: snap to the finished pose, and start the idle loop after 0.1 s.
    /// </summary>
    IEnumerator Map6Restart()
    {
        int num = 0;
        foreach (GameObject g in Map6_All)
        {
            LeanTween.cancel(g);
            g.transform.localScale = Vector3.one;
            g.transform.eulerAngles = MapDataList6[num].originRotation;
            num += 1;
        }

        yield return new WaitForSeconds(GapTime);
        PlayMapAni(5);

    }

    /// <summary>
    /// Restart for map 7: snap to the finished pose, and start the idle loop after 0.1 s.
    /// </summary>
    IEnumerator Map7Restart()
    {
        int num = 0;
        foreach (GameObject g in Map7_All)
        {
            LeanTween.cancel(g);
            g.transform.localScale = Vector3.one;
            g.transform.eulerAngles = MapDataList7[num].originRotation;
            num += 1;
        }

        yield return new WaitForSeconds(GapTime);
        PlayMapAni(6);
    }

    /// <summary>
    /// Restart for map 8. After the shared snap, the clouds are reset to their captured x
    /// positions, and their scales are set directly to the CloudLocalScale values that Map8OpenAni
    /// would have tweened to.
    /// </summary>
    IEnumerator Map8Restart()
    {
        int num = 0;
        foreach (GameObject g in Map8_All)
        {
            LeanTween.cancel(g);
            g.transform.localScale = Vector3.one;
            g.transform.eulerAngles = MapDataList8[num].originRotation;
            num += 1;
        }

        int obj = 0;
        foreach (GameObject g in Map8_Cloud)
        {
            g.transform.localPosition = new Vector3(CloudLocalPositionX[obj], g.transform.localPosition.y);
            g.transform.localScale = new Vector3(CloudLocalScale[obj], CloudLocalScale[obj], 1f);
            obj += 1;
        }

        yield return new WaitForSeconds(GapTime);
        PlayMapAni(7);
    }

    /// <summary>
    /// Restart for map 9. After the snap, the boat goes back to x 100 so the first leg of Map9Ani
    /// starts from the same place as after an open.
    /// </summary>
    IEnumerator Map9Restart()
    {
        int num = 0;
        foreach (GameObject g in Map9_All)
        {
            LeanTween.cancel(g);
            g.transform.localScale = Vector3.one;
            g.transform.eulerAngles = MapDataList9[num].originRotation;
            num += 1;
        }

        Map9_Boat.transform.localPosition = new Vector3(100f, Map9_Boat.transform.localPosition.y, Map9_Boat.transform.localPosition.z);

        yield return new WaitForSeconds(GapTime);
        PlayMapAni(8);
    }
}
