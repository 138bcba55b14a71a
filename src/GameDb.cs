/*
 * Holds one game record as public fields: progress, click and boss counters, tuning tables and
 * analytics logs, so a serializer can write and restore it whole. The parameterless constructor
 * seeds every array and list with defaults. BuildAnalyticsList then fills levelList with one
 * gameData row per level. The nested classes are row types: gameData sums up a level, retrySession
 * records one level attempt and endlessRetrySession one endless run, each tagged with the same
 * dark, wind and edge flags.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class GameDb
{
    [XmlIgnore]
    public static readonly int LatestGameDbSchemaVersion;

    public int gameDbSchemaVersion;
    public int GameLevel;
    public int UnlockedLevel;
    public bool preGame;
    public int endlessABTestType1;
    public int endlessABTestType2;
    public int intoCollectionTime;
    public int totalRetryTimeWholeGame;
    public int targetMapID;
    public int comboCounts;
    public int[] SpeedupLevelLimit;
    public float[] SpeedupReduceLimit;
    public float[] SpeedupReduceFastWheelLimit;
    public List<List<int>> LevelUpPoint;
    public int[] LiqueurOpen;
    public float clickChangeMap;
    public float swapChangeMap;
    public int clickFB;
    public int clickRateUs;
    public int clickTapToStart;
    public int clickOption;
    public int reviveCount;
    public int[] sharePostCard;
    public int endlessHighestScore;
    public float endlessGiftRate;
    public int[] BossPlace;
    public List<int> createBossCount;
    public List<int> dieInBossCount;
    public int gameDBDataVersionNum;
    public bool isVirginDb;
    public List<gameData> levelList;
    public List<retrySession> retrySessionList;
    public List<endlessRetrySession> endlessRetrySessionList;

    /// <summary>
    /// XmlSerializer needs a public parameterless constructor to rebuild this type. A collection
    /// left null here would make the first index or Add on it throw NullReferenceException.
    /// </summary>
    public GameDb()
    {
        preGame = true;
        endlessABTestType1 = 2;
        endlessABTestType2 = 1;
        // Each of the three speed-up arrays has three slots, and only the level limits start
        // non-zero; an index above 2 throws IndexOutOfRangeException.
        SpeedupLevelLimit = new int[3] {0, 100, 100};
        SpeedupReduceLimit = new float[3];
        SpeedupReduceFastWheelLimit = new float[3];
        // Three rising threshold rows of 7, 7 and 4 entries; the second row is the first doubled
        // (10→20, 45→90, 90→180). A lookup must therefore bound-check against the row's own Count.
        LevelUpPoint = new List<List<int>>
        {
            new List<int> { 10, 20, 30, 45, 60, 75, 90 },
            new List<int> { 20, 40, 60, 90, 120, 150, 180 },
            new List<int> { 10, 30, 80, 120 }
        };
        LiqueurOpen = new int[9];
        sharePostCard = new int[9];
        endlessGiftRate = 0.7f;
        // Nine ascending entries from 2 to 89, all inside the 0–89 range that BuildAnalyticsList
        // gives levelNumber.
        BossPlace = new int[9] {2, 9, 19, 29, 39, 49, 59, 74, 89};
        // Both boss count lists get twenty zero counters added one by one. An index of 20 or more
        // throws ArgumentOutOfRangeException instead of growing the list.
        this.createBossCount = new List<int>();
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.createBossCount.Add(0);
        this.dieInBossCount = new List<int>();
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        this.dieInBossCount.Add(0);
        isVirginDb = true;
        levelList = new List<gameData>();
        retrySessionList = new List<retrySession>();
        endlessRetrySessionList = new List<endlessRetrySession>();
    }

    /// <summary>
    /// Appends 90 rows numbered 0 to 89 without clearing first. On an empty levelList the row at
    /// index i has levelNumber i, but a second call adds 90 more rows with the same numbers, and
    /// index and levelNumber then stop matching.
    /// </summary>
    public void BuildAnalyticsList()
    {
        for (var i = 0; i < 90; i++)
        {
            levelList.Add(new gameData
            {
                levelNumber = i
            });
        }
    }

    [Serializable]
    public class gameData
    {
        public int levelNumber;
        public int retryFirstPass;
        public int retrySubsequentPass;
        public int passedCount;
        public float finalBandLevelFirstPass;
        public float timeSpentFirstPass;
        public float enterLevelAppTime;
        public bool ifDark;
        public bool ifWind;
        public bool ifEdge;
    }

    [Serializable]
    public class retrySession
    {
        public int retryNumber;
        public int levelNumber;
        public int reachFloorNumber;
        public string reachCupTop;
        public string reachCupBottom;
        public bool isFail;
        public float speed;
        public float cupSize;
        public bool ifDark;
        public bool ifWind;
        public bool ifEdge;
    }

    [Serializable]
    public class endlessRetrySession
    {
        public int score;
        public bool newHigh;
        public float giftRate;
        public bool ifDark;
        public bool ifWind;
        public bool ifEdge;
        public int comboCount;
        public int rocketCount;
        public int balloonCount;
        public string reachCupTop;
        public string reachCupBottom;
    }

}
