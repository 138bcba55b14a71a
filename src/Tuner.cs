using System.Collections.Generic;
using UnityEngine;
using LitJson;

public partial class Tuner : MonoBehaviour
{
    /// <summary>
    /// Static, so one copy is shared by every Tuner component, and these values stay readable
    /// without a scene reference.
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
    /// <summary>
    /// Arrays and lists declared static here stay null until something assigns them, so indexing
    /// them before setup throws.
    /// </summary>
    public static float[] rubberBandingExtraTimeMax;
    public static float[] rubberBandingMaxTry;
    public static bool Tuned;

    private string LevelCount;
    /// <summary>
    /// Initialised at declaration, so each Tuner starts with empty, non-null level and endless
    /// lists.
    /// </summary>
    public List<levelData> LevelList = new List<levelData>();
    public List<levelData> EndlessList = new List<levelData>();
    /// <summary>
    /// Nested list: each inner list holds one colour set.
    /// </summary>
    public static List<List<Color>> UIColors;
    public static string[] MapTitleText;
    public static string[] JohnOrFBText;
    public static string[] FBTitleText;
    public static string[] FBText;
    public static string[] ShareText;

}
