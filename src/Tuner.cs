/*
 * Loads game tuning values once, when the component wakes, from a JSON text asset into static
 * fields that other code can read without a reference to the component. Awake parses the file,
 * copies each number through a cast or ReadFloat, and turns arrays of text and hex colour strings
 * into their runtime types.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public partial class Tuner : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so a second Tuner in the scene replaces the first.
    /// </summary>
    public static Tuner instance;
    public static float screenAspect;
    public static float basicBallForce;
    public static float highBallForce;
    public static float narrowBallForce;

    public static float PlayerCupTime;
    public static float PlayerCupFastTime;
    public static float PlayerCupSize;
    public static float MovingCupTime;
    public static float PunchTime;
    public static float tileAngle;
    public static float delayTime;
    public static int flyFloor;
    public static int springFloor;
    public static int rocketFloor;
    public static int RocketRate;
    public static int SpringRate;
    public static int SpringRateUnderHigh;
    public static int comboNumber;
    public static int rubberBandingType;
    public static int infinityFloorCount;
    public static int DoubleNoFloorRate;
    public static int LeftNoFloorRate;
    public static int RightNoFloorRate;
    public static int BossStartAt;
    public static int unleashTheEvilLevel;
    public static int environmentFloor;
    public static int DoubleFloorRate;
    public static int SpecialCupRate;
    public static int AllFastWheelFloor;
    public static List<int> interstitialShowLogic;
    public static float[] rubberBandingExtraTimeMax;
    public static float[] rubberBandingMaxTry;
    public static bool Tuned;

    private string LevelCount;
    /// <summary>
    /// These empty lists only last until Awake replaces them with the parsed lists.
    /// </summary>
    public List<levelData> LevelList = new List<levelData>();
    public List<levelData> EndlessList = new List<levelData>();
    public static List<List<Color>> UIColors;
    public static string[] MapTitleText;
    public static string[] JohnOrFBText;
    public static string[] FBTitleText;
    public static string[] FBText;
    public static string[] ShareText;

    /// <summary>
    /// Reads the tuning data shipped in Resources/TunerData.json. The canvas is 1920 units high,
    /// so its width in canvas units follows the screen's shape: 1080 on a 1080 x 1920 screen.
    /// </summary>
    private void Awake()
    {
        instance = this;
        // Screen size is in pixels, so a 1080 x 2340 screen gives 1920 * 1080 / 2340, about 886.
        screenAspect = 1920f * Screen.width / Screen.height;

        // Resources.Load returns null when the asset is missing, so reading .text then throws
        // before any field is set.
        JsonData data = JsonMapper.ToObject(Resources.Load<TextAsset>("TunerData").text);
        basicBallForce = ReadFloat(data["basicBallForce"]);
        highBallForce = ReadFloat(data["highBallForce"]);
        narrowBallForce = ReadFloat(data["narrowBallForce"]);
        PlayerCupSize = ReadFloat(data["PlayerCupSize"]);
        MovingCupTime = ReadFloat(data["MovingCupTime"]);
        PunchTime = ReadFloat(data["PunchTime"]);
        tileAngle = ReadFloat(data["tileAngle"]);
        // Integer fields use a plain cast; a JSON value written with a decimal point is held as a
        // double and will not cast to int.
        flyFloor = (int)data["flyFloor"];
        springFloor = (int)data["springFloor"];
        rocketFloor = (int)data["rocketFloor"];
        RocketRate = (int)data["RocketRate"];
        SpringRate = (int)data["SpringRate"];
        SpringRateUnderHigh = (int)data["SpringRateUnderHigh"];
        comboNumber = (int)data["comboNumber"];
        rubberBandingType = (int)data["rubberBandingType"];
        infinityFloorCount = (int)data["infinityFloorCount"];
        DoubleNoFloorRate = (int)data["DoubleNoFloorRate"];
        LeftNoFloorRate = (int)data["LeftNoFloorRate"];
        RightNoFloorRate = (int)data["RightNoFloorRate"];
        BossStartAt = (int)data["BossStartAt"];
        unleashTheEvilLevel = (int)data["unleashTheEvilLevel"];
        DoubleFloorRate = (int)data["DoubleFloorRate"];
        SpecialCupRate = (int)data["SpecialCupRate"];
        AllFastWheelFloor = (int)data["AllFastWheelFloor"];
        // Filled from the remote config by GameMgr.Init.
        interstitialShowLogic = new List<int>();
        // A subtree is turned back into JSON text so the mapper can build a typed array from it.
        MapTitleText = JsonMapper.ToObject<string[]>(data["MapTitleText"].ToJson());
        JohnOrFBText = JsonMapper.ToObject<string[]>(data["JohnOrFBText"].ToJson());

        UIColors = new List<List<Color>>();
        // Each row is one list of colours, kept in file order, so a colour is found by its row
        // index and then its column index.
        foreach (string[] row in JsonMapper.ToObject<string[][]>(data["UIColors"].ToJson()))
        {
            UIColors.Add(new List<Color>(System.Array.ConvertAll(row, ReadColor)));
        }

        LevelList = JsonMapper.ToObject<List<levelData>>(data["LevelList"].ToJson());
        EndlessList = JsonMapper.ToObject<List<levelData>>(data["EndlessList"].ToJson());
        // Set only after every read above has finished, so if any read throws it does not become
        // true here.
        Tuned = true;
    }

    private static float ReadFloat(JsonData value)
    {
        // JSON numbers with no decimal point come back as ints, so both forms are accepted: 12
        // gives 12f and 12.5 gives 12.5f.
        return value.IsDouble ? (float)(double)value : (int)value;
    }

    /// <summary>
    /// "#RRGGBB" as a colour.
    /// </summary>
    private static Color ReadColor(string hex)
    {
        // For "#FF8000" this gives 0xFF8000; the shifts and byte casts keep 8 bits each, so red is
        // 255, green 128 and blue 0, and alpha is always 255.
        int rgb = System.Convert.ToInt32(hex.TrimStart('#'), 16);
        return new Color32((byte)(rgb >> 16), (byte)(rgb >> 8), (byte)rgb, 255);
    }
}
