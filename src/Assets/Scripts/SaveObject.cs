/*
 * Serializable record of one placed object: an objectId, one free-form string attribute and a
 * position split into three floats, with the Object enum numbering 31 kinds from 0 to 30. The
 * constructor splits a Vector3 and getPosition rebuilds it. The attribute getters parse the string
 * and return the given default when it is null or unparseable, so "True" gives true but "yes"
 * gives the default.
 */
using UnityEngine;

[System.Serializable]
public class SaveObject {

	public enum Object {TreeA=0, TreeB=1, TreeC=2, TreeD=3, BerryBush=4, BunnyHole=5, GrassClump=6, FallenTree=7, Butterfly=8, BigRock=9, Flower=10, Rock=11, Fox=12, Trap=13, Squirrel=14, Fireweed=15, Snare=16, FlintRock=17, Deer=18, RockGrassClumpA=19, RockGrassClumpB=20, ExtraInventory=21, FoodCache=22, DallSheep=23, RockGrassClumpC=24, AlpineFlowerGroup=25, LingonBerryBush=26, LemmingHole=27, IceHole=28, Ptarmigan=29, BanesBerryBush=30};

	public int objectId;
	public string attribute1;
	public float posX;
	public float posY;
	public float posZ;

	public SaveObject(){
	}

	public SaveObject(int objectId, string attribute1, Vector3 position){
		this.objectId = objectId;
		this.attribute1 = attribute1;
		posX = position.x;
		posY = position.y;
		posZ = position.z;
	}

	public Vector3 getPosition(){
		return new Vector3 (posX, posY, posZ);
	}

	public bool getAttribute1Bool(bool defaultValue){
		bool value;
		return bool.TryParse (attribute1, out value) ? value : defaultValue;
	}

	public int getAttribute1Int(int defaultValue){
		int value;
		return int.TryParse (attribute1, out value) ? value : defaultValue;
	}
}
