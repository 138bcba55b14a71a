/*
 * Paints a floor object's parts from the colour table for the selected map, or in fixed greys.
 * Each method reaches the parts through FloorData on the floor and through Floor and PlayerCup in
 * its children. ColorTheCup and GrayScaleTheCup set the same parts, so either one overwrites the
 * other. ColorFirstOrLastCup sets only the main image and its shadow, plus the text for the bottom
 * floor.
 */
using UnityEngine;
using UnityEngine.UI;

public class CupColor : MonoBehaviour {

	public static CupColor instance;

	// Use this for initialization
	void Start () {
		instance = this;
	}

	public void ColorTheCup(GameObject floor){
		
		// Row targetMapID of Tuner.UIColors supplies the palette: entry 15 fills the images, 16
		// their shadows and 18 the text.
		floor.GetComponent<FloorData>().FloorImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][15];
		floor.GetComponent<FloorData>().FloorImage.GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][16];
		if(floor.GetComponent<FloorData>().FloorText != null){
			floor.GetComponent<FloorData>().FloorText.color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][18];
		}
		// The loop runs over LeftFallFloor's length and indexes RightFallFloor with the same i, so
		// the right array must be at least as long as the left one.
		for (int i = 0; i < floor.GetComponentInChildren<Floor>().LeftFallFloor.Length; i++){
			floor.GetComponentInChildren<Floor>().LeftFallFloor[i].GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][15];
			floor.GetComponentInChildren<Floor>().LeftFallFloor[i].GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][16];
			floor.GetComponentInChildren<Floor>().RightFallFloor[i].GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][15];
			floor.GetComponentInChildren<Floor>().RightFallFloor[i].GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][16];

		}

		// Only floors whose cup has ifHigh get their fake floor and double text recoloured.
		if(floor.GetComponentInChildren<PlayerCup>().ifHigh){
			floor.GetComponent<FloorData>().FakeFloor.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][15];
			floor.GetComponent<FloorData>().FakeFloor.GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][16];
			if(floor.GetComponent<FloorData>().FloorText != null){
				floor.GetComponent<FloorData>().DoubleFloorText.GetComponent<Text>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][18];
			}
		}
	}

	public void GrayScaleTheCup(GameObject floor){

		// 235/255 is about 0.92, a light grey, paired with a white shadow; the text gets 34/255,
		// about 0.13, a near-black.
		floor.GetComponent<FloorData>().FloorImage.GetComponent<Image>().color = new Color(235f/255f, 235f/255f, 235f/255f);
		floor.GetComponent<FloorData>().FloorImage.GetComponent<Shadow>().effectColor = Color.white;
		if(floor.GetComponent<FloorData>().FloorText != null){
			floor.GetComponent<FloorData>().FloorText.color = new Color(34f/255f, 34f/255f, 34f/255f);
		}
		for (int i = 0; i < floor.GetComponentInChildren<Floor>().LeftFallFloor.Length; i++){
			floor.GetComponentInChildren<Floor>().LeftFallFloor[i].GetComponent<Image>().color = new Color(235f/255f, 235f/255f, 235f/255f);
			floor.GetComponentInChildren<Floor>().LeftFallFloor[i].GetComponent<Shadow>().effectColor = Color.white;
			floor.GetComponentInChildren<Floor>().RightFallFloor[i].GetComponent<Image>().color = new Color(235f/255f, 235f/255f, 235f/255f);
			floor.GetComponentInChildren<Floor>().RightFallFloor[i].GetComponent<Shadow>().effectColor = Color.white;
		}

		if(floor.GetComponentInChildren<PlayerCup>().ifHigh){
			floor.GetComponent<FloorData>().FakeFloor.GetComponent<Image>().color = new Color(235f/255f, 235f/255f, 235f/255f);
			floor.GetComponent<FloorData>().FakeFloor.GetComponent<Shadow>().effectColor = Color.white;
			if(floor.GetComponent<FloorData>().FloorText != null){
				floor.GetComponent<FloorData>().DoubleFloorText.GetComponent<Text>().color = new Color(34f/255f, 34f/255f, 34f/255f);
			}
		}
	}

	/// <summary>
	/// With ifTop true this uses palette entries 15 and 16, the same as ColorTheCup. With false it
	/// uses 13 and 14, plus 17 for the text, and reads FloorText with no null check, so a bottom
	/// floor must have one.
	/// </summary>
	public void ColorFirstOrLastCup(GameObject floor, bool ifTop){

		if(ifTop){
			floor.GetComponent<FloorData>().FloorImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][15];
			floor.GetComponent<FloorData>().FloorImage.GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][16];
		}else{
			floor.GetComponent<FloorData>().FloorImage.GetComponent<Image>().color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][13];
			floor.GetComponent<FloorData>().FloorImage.GetComponent<Shadow>().effectColor = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][14];
			floor.GetComponent<FloorData>().FloorText.color = Tuner.UIColors[TechMgr.Datastore.GameDb.targetMapID][17];
		}

	}
}
