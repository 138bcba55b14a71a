/*
 * Builds a level's stack of floors from the entry in Tuner.instance.LevelList picked by the saved
 * GameLevel, instantiating prefabs from CreateLevel.instance at this object's position and then
 * moving each one under this object's parent. BuildFirst places the starting floor and then starts
 * BuildFloor(3), and calling BuildFloor again continues from the shared nowFloorCount. After each
 * floor this object moves up 5.4 units, so its position marks where the next floor goes. Each new
 * cup is added to cupList and set as the nextCup of the floor built before it, and wind zones,
 * dark, edge and side-gap settings come from the level and floor entries.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildFloors : MonoBehaviour
{
	/// <summary>
	/// Set in Start, so it is null until this component's Start has run.
	/// </summary>
	public static BuildFloors instance;

	public GameObject TheGlassBall;      
	public GameObject SpecialText;
	public GameObject SpecialImage;

	/// <summary>
	/// Cups in build order: the starting floor's cup first, then one per floor built, ending with
	/// the final floor's cup.
	/// </summary>
	public List<GameObject> cupList = new List<GameObject>();
	/// <summary>
	/// Every wind zone created by BuildFloor, in creation order.
	/// </summary>
	public List<GameObject> windZoneList = new List<GameObject> ();

	/// <summary>
	/// The most recently built floor. The next floor's cup is written into its FloorData.nextCup
	/// before this field moves on, which links the cups bottom to top.
	/// </summary>
	public GameObject nowFloor;

	public GameObject DarkArea;
	/// <summary>
	/// Only indices 0, 1 and 2 are used, when the dark area starts.
	/// </summary>
	public GameObject[] DarkAreaImage; 

	/// <summary>
	/// The number the next floor label will show. BuildFirst sets it and BuildFloor counts it down
	/// by one per label.
	/// </summary>
	int floorText;
	/// <summary>
	/// Side of the last wind zone created. It is kept between loop passes and calls, and is read
	/// only for floors that have wind and a random position.
	/// </summary>
	bool nowWindIsLeft;
	/// <summary>
	/// Index into FloorList of the next floor to build. Being static, it is shared by all
	/// instances, and Start resets it to 1.
	/// </summary>
	public static int nowFloorCount;

	private void Start ()
	{
		instance = this;  
		nowFloorCount = 1;   		
	}

	public IEnumerator BuildFirst()
	{		
		GameObject tempFloor;

		// Waits for the end of the frame before reading the level data and building.
		yield return new WaitForEndOfFrame ();

		SpecialText.transform.GetComponent<Text>().text = Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].specialName;

		// Every floor except the starting one and the final one gets one number, and a type 6
		// floor takes two (see the DoubleFloorText step in BuildFloor). Example: 10 floors with
		// one of type 6 gives 8 + 1 = 9, so the starting floor shows "10" and the others count
		// down from 9 to 1.
		floorText = Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList.Count - 2;

		for (int i = 0; i < Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList.Count; i++) 
		{
			if (Tuner.instance.LevelList[TechMgr.Datastore.GameDb.GameLevel].FloorList[i].FloorType == 6) 
			{
				floorText++;
			}
		}

		// The starting floor always uses FloorPrefab[0], whatever FloorList[0] holds. It is built
		// as a child of this object, so it appears at the current position.
		tempFloor = Instantiate (CreateLevel.instance.FloorPrefab [0], this.transform);	
		cupList.Add (tempFloor.GetComponent<FloorData> ().Cup);
		// Centers the cup horizontally and keeps its prefab y and z.
		tempFloor.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (0, tempFloor.GetComponent<FloorData> ().Cup.transform.localPosition.y, tempFloor.GetComponent<FloorData> ().Cup.transform.localPosition.z);
		tempFloor.GetComponent<FloorData> ().cupType = 0;
		// Moves the floor out from under this object so it stays put when this object climbs.
		// Sibling index 0 puts it first among its siblings, before earlier floors.
		tempFloor.transform.SetParent (transform.parent);
		tempFloor.transform.SetSiblingIndex (0);
		tempFloor.GetComponent<FloorData> ().FloorText.text = (floorText + 1).ToString ();
		// FloorPoint gets the count without the +1 that the label shows.
		tempFloor.GetComponent<FloorData> ().FloorPoint = floorText;
		// false marks this as the first cup; BuildFloor passes true for the final one.
		CupColor.instance.ColorFirstOrLastCup (tempFloor, false);
		nowFloor = tempFloor;

		// Moves the build position up one floor.
		transform.Translate (0, 5.4f, 0);

		yield return new WaitForEndOfFrame();

		// Builds the next three floors, starting at index nowFloorCount (1 after Start).
		StartCoroutine(BuildFloor (3));
	
		//每格cup等於etc設定上的5.4f
	}

	/// <summary>
	/// Builds up to howManyFloor floors, from index nowFloorCount onward. It stops early after
	/// building the final floor, at index FloorList.Count - 1. Example: with nowFloorCount 1 and
	/// howManyFloor 3, it builds indices 1, 2 and 3, and nowFloorCount ends at 4.
	/// </summary>
	public IEnumerator BuildFloor(int howManyFloor)
	{
		int howManyFloorbuildThisTime = 0;
		// Computed once on entry, so incrementing nowFloorCount inside the loop does not move the
		// end point. i and nowFloorCount go up together.
		int lastFloor = nowFloorCount + howManyFloor;

		for ( int i = nowFloorCount; i < lastFloor; i++)
		{
			// The last FloorList entry becomes the final floor. It gets none of the wind, dark,
			// edge, label or climb steps below, and the loop ends right after it.
			if (i == Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList.Count - 1) 
			{				
				// 【cocktail】
				if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].isBoss) 
				{
					// Here this variable holds the cocktailType index into CocktailFloorPrefab.
					howManyFloorbuildThisTime = Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].cocktailType;

					GameObject FinalFloor = Instantiate(CreateLevel.instance.CocktailFloorPrefab[howManyFloorbuildThisTime], this.transform);	
					cupList.Add(FinalFloor.GetComponent<FloorData>().Cup);

					if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifRandom == false) {
						// The horizontal rule used throughout: place runs from -100 to 100 and is
						// scaled by (screenAspect - cup width) / 200. Example: screenAspect 1080
						// and cup width 280 give a factor of 4, so place 50 gives x 200 and place
						// ±100 gives ±400.
						FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].place * (Tuner.screenAspect - FinalFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.y, FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.z);
					} else 
					{
						// Random.Range with int arguments excludes the upper bound, so this picks
						// a whole number from -100 to 100 inclusive.
						FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-100, 101) * (Tuner.screenAspect - FinalFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.y, FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.z);
					}

					FinalFloor.transform.SetParent (this.transform.parent);
					FinalFloor.transform.SetSiblingIndex (0);					

					// Counted here because the break below skips the increment at the end of the
					// loop.
					nowFloorCount++;

					CupColor.instance.ColorFirstOrLastCup (FinalFloor, true);


					nowFloor.GetComponent<FloorData>().nextCup = FinalFloor.GetComponent<FloorData>().Cup;
					nowFloor = FinalFloor;
				}
				else
				{
					// For a non-boss level the final floor is FloorPrefab[1], and its cup is
					// placed the same way as the cocktail cup.
					GameObject FinalFloor = Instantiate (CreateLevel.instance.FloorPrefab [1], this.transform);	
					cupList.Add (FinalFloor.GetComponent<FloorData> ().Cup);

					if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifRandom == false) {
						FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].place * (Tuner.screenAspect - FinalFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.y, FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.z);
					} else 
					{
						FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-100, 101) * (Tuner.screenAspect - FinalFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.y, FinalFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.z);
					}

					FinalFloor.transform.SetParent (this.transform.parent);
					FinalFloor.transform.SetSiblingIndex (0);					

					nowFloorCount++;

					CupColor.instance.ColorFirstOrLastCup (FinalFloor, true);

					nowFloor.GetComponent<FloorData> ().nextCup = FinalFloor.GetComponent<FloorData> ().Cup;
					nowFloor = FinalFloor;
				}

				break;
			}
		
			// 【Wind】
			// Back and Forth
			if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifWind || Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].ifWind) 
			{
				// Zigzag uses the parity of the FloorList index. Even indices get WindZone[0]
				// (left) and odd ones get WindZone[1].
				if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].windZoneZigzag) 
				{
					if (i % 2 == 0) 
					{
						nowWindIsLeft = true;

						GameObject tempWindZone = Instantiate (CreateLevel.instance.WindZone [0], this.transform);
						tempWindZone.transform.SetParent (this.transform.parent);
						// A high sibling index places the wind zone after the floors, which are
						// inserted at index 0.
						tempWindZone.transform.SetSiblingIndex (99);
						windZoneList.Add(tempWindZone);
					}
					else
					{
						nowWindIsLeft = false;

						GameObject tempWindZone = Instantiate (CreateLevel.instance.WindZone [1], this.transform);
						tempWindZone.transform.SetParent (this.transform.parent);
						tempWindZone.transform.SetSiblingIndex (99);
						windZoneList.Add(tempWindZone);
					}				
				}// Random
				else if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifRandomWind) 
				{
					// Range(0, 2) gives 0 or 1, so each side is equally likely.
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						nowWindIsLeft = true;

						GameObject tempWindZone = Instantiate (CreateLevel.instance.WindZone [0], this.transform);
						tempWindZone.transform.SetParent (this.transform.parent);
						tempWindZone.transform.SetSiblingIndex (99);
						windZoneList.Add(tempWindZone);
					}
					else
					{
						nowWindIsLeft = false;

						GameObject tempWindZone = Instantiate (CreateLevel.instance.WindZone [1], this.transform);
						tempWindZone.transform.SetParent (this.transform.parent);
						tempWindZone.transform.SetSiblingIndex (99);						
						windZoneList.Add(tempWindZone);
					}		
				}
				else if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].windToLeft) 
				{
					nowWindIsLeft = true;

					GameObject tempWindZone = Instantiate (CreateLevel.instance.WindZone [0], this.transform);
					tempWindZone.transform.SetParent (this.transform.parent);
					tempWindZone.transform.SetSiblingIndex (99);
					windZoneList.Add(tempWindZone);
				}
				else 
				{
					nowWindIsLeft = false;

					GameObject tempWindZone = Instantiate (CreateLevel.instance.WindZone [1], this.transform);
					tempWindZone.transform.SetParent (this.transform.parent);
					tempWindZone.transform.SetSiblingIndex (99);
					windZoneList.Add(tempWindZone);
				}												
			}


			// 【Dark】
			GameObject tempFloor = Instantiate (CreateLevel.instance.FloorPrefab [Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].FloorType], this.transform);	

			if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifDark) 
			{					
				tempFloor.transform.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifDark = true;
			}

			// In a dark level, a floor is dark only if an earlier entry (j < i) is marked
			// darkStartplace. The marked floor itself is not darkened here.
			if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].ifDark) 
			{
				bool ifDarkAlready = false;

				for (int j = 0; j < i; j++) 
				{
					if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [j].darkStartplace) 
					{
						ifDarkAlready = true;
					}
				}

				if (ifDarkAlready) 
				{					
					tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().ifDark = true;
				}
			}

			// 【Wind】
			if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifWind || Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].ifWind) 
			{
				tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().ifWind = true;
			}
		
			if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifEdge || Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].ifEdge) 
			{
				tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().ifEdge = true;
			}

			// nowFloorCount is still 1 only while building the first floor after the starting one.
			// The special label and image are attached to that floor's cup.
			if (nowFloorCount == 1) 
			{
				// The image is shown only when the level has a special name, but it is still moved
				// onto the cup below either way.
				if (SpecialText.transform.GetComponent<Text> ().text != string.Empty) 
				{
					SpecialImage.SetActive (true);
				}

				// Puts the label 3.4 units above the cup. The label is parented to the cup before
				// the cup's x is set further down, so it moves with the cup.
				SpecialText.transform.position = new Vector3 (tempFloor.transform.GetComponent<FloorData>().Cup.transform.position.x, tempFloor.transform.GetComponent<FloorData>().Cup.transform.position.y + 3.4f, tempFloor.transform.GetComponent<FloorData>().Cup.transform.position.z);
				// The x scale is the reciprocal of the summed sizes. Example: a sum of 1.25 gives
				// 0.8.
				SpecialText.transform.localScale = new Vector3(1f / (Tuner.PlayerCupSize + GameScene.rubberBandingExtraSize), 1, 1);
				SpecialText.transform.SetParent(tempFloor.transform.GetComponent<FloorData>().Cup.transform);

				// The offsets differ only by this exact special name: 0.6 and 2.6 for it, 1.1 and
				// 2 otherwise. The x offset is divided by the same size sum.
				if (SpecialText.transform.GetComponent<Text> ().text == "Narrow Glass") 
				{
					SpecialImage.transform.SetParent (tempFloor.transform.GetComponent<FloorData> ().Cup.transform);
					SpecialImage.transform.localScale = new Vector3 (1f / (Tuner.PlayerCupSize + GameScene.rubberBandingExtraSize), 1, 1);
					SpecialImage.transform.position = new Vector3 ((tempFloor.transform.GetComponent<FloorData> ().Cup.transform.position.x + 0.6f) / (Tuner.PlayerCupSize + GameScene.rubberBandingExtraSize), tempFloor.transform.GetComponent<FloorData> ().Cup.transform.position.y + 2.6f, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.position.z);
					SpecialImage.transform.SetSiblingIndex (0);
				} 
				else 
				{
					SpecialImage.transform.SetParent (tempFloor.transform.GetComponent<FloorData> ().Cup.transform);
					SpecialImage.transform.localScale = new Vector3 (1f / (Tuner.PlayerCupSize + GameScene.rubberBandingExtraSize), 1, 1);
					SpecialImage.transform.position = new Vector3 ((tempFloor.transform.GetComponent<FloorData> ().Cup.transform.position.x + 1.1f) / (Tuner.PlayerCupSize + GameScene.rubberBandingExtraSize), tempFloor.transform.GetComponent<FloorData> ().Cup.transform.position.y + 2f, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.position.z);
					SpecialImage.transform.SetSiblingIndex (0);
				}
			}

			cupList.Add(tempFloor.transform.GetComponent<FloorData>().Cup);
			// A fixed place wins. Otherwise a floor with wind gets a narrowed random range, and
			// any other floor gets the full -100 to 100 range.
			if ( Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifRandom == false )
			{
				tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].place * (Tuner.screenAspect - tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.y, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.z);
			}
			// 【Random】
			else if(Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifWind || Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].ifWind)
			{
				// With wind to the left, the top of the range is cut to 60 (type 3) or 70. With
				// wind to the right, the bottom is raised to -60 or -70. Example: Range(-100, 61)
				// gives -100 to 60.
				if (nowWindIsLeft) 
				{
					if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].FloorType == 3) 
					{
						tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-100, 61) * (Tuner.screenAspect - tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.y, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.z);
					} 
					else
					{
						tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-100, 71) * (Tuner.screenAspect - tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.y, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.z);
					}
				} 
				else
				{
					if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].FloorType == 3) 
					{
						tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-60, 101) * (Tuner.screenAspect - tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.y, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.z);
					} 
					else
					{
						tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-70, 101) * (Tuner.screenAspect - tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.y, tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition.z);
					}
				}
			}
			else
			{
				tempFloor.transform.GetComponent<FloorData> ().Cup.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-100, 101) * (Tuner.screenAspect- tempFloor.transform.GetComponent<FloorData>().Cup.GetComponent<RectTransform>().sizeDelta.x) / 200, tempFloor.transform.GetComponent<FloorData>().Cup.transform.localPosition.y, tempFloor.transform.GetComponent<FloorData>().Cup.transform.localPosition.z);
			}


		
			// Reparenting and setting index 0 happen after placement, for the same reason as on
			// the starting floor.
			tempFloor.transform.SetParent(transform.parent);
			tempFloor.transform.SetSiblingIndex(0);

			nowFloorCount++;

			// Colors middle floors. The first and final cups use ColorFirstOrLastCup instead.
			CupColor.instance.ColorTheCup (tempFloor);

			// On the first call, nowFloor is the floor from BuildFirst, so BuildFirst must run
			// before BuildFloor.
			nowFloor.GetComponent<FloorData>().nextCup = tempFloor.GetComponent<FloorData>().Cup;
			nowFloor = tempFloor;

			// Type 8 floors carry a SpecialObj tinted with entry 12 of the level's button-group
			// color set.
			if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].FloorType == 8) 
			{
				tempFloor.transform.GetComponent<FloorData>().SpecialObj.transform.GetComponent<Image> ().color = Tuner.UIColors [Tuner.instance.thisButtonGroup(TechMgr.Datastore.GameDb.GameLevel)] [12];

				if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].specialIfRandom) 
				{
					// The y is set in local units before reparenting: 540 per nextFloor plus 150.
					// Example: nextFloor 2 gives 1230.
					tempFloor.transform.GetComponent<FloorData> ().SpecialObj.transform.localPosition = new Vector3 (UnityEngine.Random.Range (-100, 101) * (Tuner.screenAspect - tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, (540 * Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].nextFloor) + 150, tempFloor.transform.GetComponent<FloorData> ().SpecialObj.transform.localPosition.z);
				} 
				else 
				{
					tempFloor.transform.GetComponent<FloorData> ().SpecialObj.transform.localPosition = new Vector3 (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].specialPlace * (Tuner.screenAspect - tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<RectTransform> ().sizeDelta.x) / 200, (540 * Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].nextFloor) + 150, tempFloor.transform.GetComponent<FloorData> ().SpecialObj.transform.localPosition.z);
				}
				// Detached from the floor and moved after it in sibling order, like the wind
				// zones.
				tempFloor.transform.GetComponent<FloorData> ().SpecialObj.transform.SetParent (this.transform.parent);
				tempFloor.transform.GetComponent<FloorData> ().SpecialObj.transform.SetSiblingIndex (99);
			}

			// Each floor moves the build position up 5.4 units, and a type 6 floor moves it up
			// twice, taking the space of two floors.
			transform.Translate (0, 5.4f, 0);			

			if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].FloorType == 6) 
			{
				transform.Translate (0, 5.4f, 0);
			}

			if (i != Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList.Count - 1) 
			{				
				// Shows the current count and then counts down. A type 6 floor also labels its
				// DoubleFloorText with the next lower number, which matches the extra count added
				// in BuildFirst.
				tempFloor.GetComponent<FloorData> ().FloorText.text = string.Format("{0}", floorText);
				floorText--;

				if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].FloorType == 6) 
				{
					tempFloor.GetComponent<FloorData> ().DoubleFloorText.GetComponent<Text> ().text = string.Format ("{0}", floorText);
					floorText--;
				}			
			}

			// Edge floors get a floor 0.7 wide and are marked fallable. Which sides are missing
			// comes from a random roll or from fallType.
			if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifEdge || Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].ifEdge) 
			{
				tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().Floor.transform.localScale = new Vector3 (0.7f, 1, 1);
				tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().fallable = true;

				if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].ifRandomFall) 
				{
					if (tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().fallable) 
					{
						// Rolls a whole number from 0 to 99 and compares it with running sums of
						// the three rates. Example: with rates of 10, 20 and 20, a roll of 5 gives
						// 3 (both sides gone), 25 gives 2 (left gone), 45 gives 1 (right gone),
						// and 60 or more gives 0.
						tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallableRate = UnityEngine.Random.Range (0, 100);

						// In every branch, a side whose ifLeftFalled or ifRightFalled is true has
						// its fall group hidden, and a side that is still standing is shown.
						if (tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallableRate < Tuner.DoubleNoFloorRate) 
						{
							tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallable = 3;

							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = true;
							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = true;

							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(false);
							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(false);
						} 
						else if (tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallableRate < Tuner.DoubleNoFloorRate + Tuner.LeftNoFloorRate) 
						{
							tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallable = 2;

							tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup>().ifLeftFalled = true;
							tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup>().ifRightFalled = false;

							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(false);
							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(true);
						}
						else if (tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallableRate < Tuner.DoubleNoFloorRate + Tuner.LeftNoFloorRate + Tuner.RightNoFloorRate) 
						{
							tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallable = 1;

							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = false;
							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = true;

							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(true);
							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(false);
						} 
						else 
						{
							tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallable = 0;

							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(true);
							tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(true);
						}
					}
				}
				else if(Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].fallType == 0)
				{
					tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallable = 0;

					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(true);
					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(true);
				}
				else if(Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].fallType == 1)
				{
					tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallable = 1;

					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = false;
					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = true;

					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(true);
					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(false);
				}
				else if(Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].fallType == 2)
				{
					tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallable = 2;

					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = true;
					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = false;

					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(false);
					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(true);
				}
				else if(Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].fallType == 3)
				{
					tempFloor.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().LeftRightFallable = 3;

					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifLeftFalled = true;
					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().ifRightFalled = true;

					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().LeftFallFloorGroup.SetActive(false);
					tempFloor.GetComponent<FloorData>().Cup.GetComponent<PlayerCup>().Floor.GetComponent<Floor>().RightFallFloorGroup.SetActive(false);
				}
			}

			// The floor marked darkStartplace turns off the fade image, flags its cup and moves
			// DarkArea to the build position. That position has already moved up past this floor,
			// so the dark area begins one step above it.
			if (Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].ifDark && Tuner.instance.LevelList [TechMgr.Datastore.GameDb.GameLevel].FloorList [i].darkStartplace) 
			{
				GameScene.instance.FadeImage.SetActive (false);
				tempFloor.transform.GetComponent<FloorData> ().Cup.GetComponent<PlayerCup> ().levelDarkStartHere = true;

				DarkArea.transform.position = transform.position;

				DarkAreaBar.darkAreaExist = true;
				DarkAreaBar.fading = false;

				// A duration of 0 applies the alpha right away: 0.9607843 for the first two images
				// and fully opaque for the third.
				LeanTween.alpha (DarkAreaImage[0].GetComponent<RectTransform> (), 0.9607843f, 0);
				LeanTween.alpha (DarkAreaImage[1].GetComponent<RectTransform> (), 0.9607843f, 0);
				LeanTween.alpha (DarkAreaImage[2].GetComponent<RectTransform> (), 1f, 0);
			}
		}

		// Waits for the end of the frame once all the floors in this call are built.
		yield return new WaitForEndOfFrame ();
	}
}
