/*
 * Holds level and floor tuning records and derives cup timing and level-select positions from
 * them. CupSpeed reads timing from LevelList at GameLevel. CupSpeedInfinity ramps timing with the
 * endless score under the A/B variant in endlessABTestType2. The button helpers place a level
 * within groups bounded by BossPlace.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class Tuner : MonoBehaviour
{
	public class floorData
	{
		public bool ifRandom = true;
		public bool specialIfRandom = true;
		public bool ifRandomFall = true;
		public bool ifRandomFloorType = false;
		public bool ifRandomWind = true;
		public bool windToLeft;
		public bool darkStartplace;
		public int fallType;
		public int FloorType = 2;
		public bool ifDark; 
		public bool ifWind = false;
		public bool ifEdge;    
		public float nextFloor;
		public float specialPlace;
		public float place;
	}

	public class levelData
	{
		public bool isBoss;
		public bool ifDark;
		public bool ifWind;
		public bool ifEdge;
		public int cocktailType;
		public bool windZoneZigzag;
		public float BasicSpeed = 1.5f;
		public float CupSize = 1f;
		public float FastCupSpeed = 1f;
		public string specialName = "";
		public List<floorData> FloorList = new List<floorData>();
	}

	public void CupSpeed ()
	{
		PlayerCupTime = LevelList [ TechMgr.Datastore.GameDb.GameLevel].BasicSpeed;
		PlayerCupFastTime = LevelList [ TechMgr.Datastore.GameDb.GameLevel].FastCupSpeed;
	}

	public void CupSpeedInfinity ()
	{ 
		if (GlassBallInfinity.gamePoint < TechMgr.Datastore.GameDb.SpeedupLevelLimit[TechMgr.Datastore.GameDb.endlessABTestType2]) {
			// Timing falls linearly with score. For example, limit 100, reduce 0.5 and gamePoint
			// 50 give 2 - 0.5*(50/100) = 1.75. The float casts stop integer division from
			// truncating the ratio.
			PlayerCupTime = 2 - TechMgr.Datastore.GameDb.SpeedupReduceLimit[TechMgr.Datastore.GameDb.endlessABTestType2] * ((float)GlassBallInfinity.gamePoint / (float)TechMgr.Datastore.GameDb.SpeedupLevelLimit[TechMgr.Datastore.GameDb.endlessABTestType2]);
			PlayerCupFastTime = 1.2f - TechMgr.Datastore.GameDb.SpeedupReduceFastWheelLimit[TechMgr.Datastore.GameDb.endlessABTestType2] * ((float)GlassBallInfinity.gamePoint / (float)TechMgr.Datastore.GameDb.SpeedupLevelLimit[TechMgr.Datastore.GameDb.endlessABTestType2]);
		} else {
			// Past the limit, the value stays at the ramp's end point, so there is no jump.
			PlayerCupTime = 2 - TechMgr.Datastore.GameDb.SpeedupReduceLimit[TechMgr.Datastore.GameDb.endlessABTestType2];
			PlayerCupFastTime = 1.2f - TechMgr.Datastore.GameDb.SpeedupReduceFastWheelLimit[TechMgr.Datastore.GameDb.endlessABTestType2];
		}
	}

	public int thisButtonGroup (int levelNumber)
	{
		// With BossPlace {10,20,30}, level 15 matches i=0 and gets group 1. Levels past the last
		// entry fall through to group 0.
		if (levelNumber <= TechMgr.Datastore.GameDb.BossPlace [0]) {
			return 0;
		}
		for (int i = 0; i < TechMgr.Datastore.GameDb.BossPlace.Length - 1; i++) {
			if (levelNumber > TechMgr.Datastore.GameDb.BossPlace [i] && levelNumber <= TechMgr.Datastore.GameDb.BossPlace [i + 1]) {
				return i + 1;
			}
		}
		return 0;
	}

	public int thisButtonNumber (int levelNumber)
	{
		if (levelNumber <= TechMgr.Datastore.GameDb.BossPlace [0]) {
			return levelNumber;        
		}
		for (int i = 0; i < TechMgr.Datastore.GameDb.BossPlace.Length - 1; i++) {
			if (levelNumber > TechMgr.Datastore.GameDb.BossPlace [i] && levelNumber <= TechMgr.Datastore.GameDb.BossPlace [i + 1]) {
				// Numbering restarts after each boss. With BossPlace {10,20,30}, level 11 gives
				// 11-10-1 = 0 and level 20 gives 9.
				return levelNumber - TechMgr.Datastore.GameDb.BossPlace [i] - 1;
			}
		}
		return 0;
	}
}
