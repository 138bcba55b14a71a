/*
 * Holds a serializable snapshot of game analytics: per-level records, retry sessions, endless-mode
 * scores and A/B test variants, boss counters and UI click counters. Fields keep their
 * initializers until __UpdateCustomFieldsBeforeUploading runs and copies each value from
 * TechMgr.Datastore.GameDb, so that method must be called before the object is read or serialized.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class AnalyticsDB {
    
    /// <summary>
    /// The update stores whatever collection objects GameDb exposes in this and the other list
    /// fields, and makes no copy here.
    /// </summary>
    public List<GameDb.gameData> LevelList = new List<GameDb.gameData>();
    public List<GameDb.retrySession> retrySessionList = new List<GameDb.retrySession>();
	public int endlessABTestType1 = 0; 
	public int endlessABTestType2 = 0; 
    public int highestLevel = 0;
    public int endlessHighestScore = 0;
    public List<GameDb.endlessRetrySession> endlessRetrySessionList = new List<GameDb.endlessRetrySession>();
    public int intoCollectionTime = 0;
    public List<int> createBossCount = new List<int>();
    public List<int> dieInBossCount = new List<int>();
    public float clickChangeMap = 0;
    public float swapChangeMap = 0;
    public int clickFB = 0;
    /// <summary>
    /// Starts as nine zeros, but the update replaces it with GameDb's array, whose length is not
    /// fixed here.
    /// </summary>
    public int[] sharePostCard = new int[9];
    //新加入分析資料
    public int clickRateUs = 0;
    public int clickTapToStart = 0;
    public int clickOption = 0;
    public int reviveCount = 0;
    //新加入分析資料結束
    public void __UpdateCustomFieldsBeforeUploading()
    {
        LevelList = TechMgr.Datastore.GameDb.levelList;
        retrySessionList = TechMgr.Datastore.GameDb.retrySessionList;
		endlessABTestType1 = TechMgr.Datastore.GameDb.endlessABTestType1; 
		endlessABTestType2 = TechMgr.Datastore.GameDb.endlessABTestType2; 
        // highestLevel is filled from UnlockedLevel.
        highestLevel = TechMgr.Datastore.GameDb.UnlockedLevel;
        endlessHighestScore = TechMgr.Datastore.GameDb.endlessHighestScore;
        endlessRetrySessionList = TechMgr.Datastore.GameDb.endlessRetrySessionList;
        intoCollectionTime = TechMgr.Datastore.GameDb.intoCollectionTime;
        createBossCount = TechMgr.Datastore.GameDb.createBossCount;
		dieInBossCount = TechMgr.Datastore.GameDb.dieInBossCount; 
		clickChangeMap = TechMgr.Datastore.GameDb.clickChangeMap; 
		swapChangeMap = TechMgr.Datastore.GameDb.swapChangeMap; 
        clickFB = TechMgr.Datastore.GameDb.clickFB;
        sharePostCard = TechMgr.Datastore.GameDb.sharePostCard;
        //新加入分析資料
        clickRateUs = TechMgr.Datastore.GameDb.clickRateUs;
        clickTapToStart = TechMgr.Datastore.GameDb.clickTapToStart;
        clickOption = TechMgr.Datastore.GameDb.clickOption;
        reviveCount = TechMgr.Datastore.GameDb.reviveCount;
        //新加入分析資料結束
    }
}
