/*
 * Serializable data model of the level file: a SceneList holds one SceneData per level, each with
 * its monster waves, shelters, paths and rewards, stored as public fields that JsonUtility writes
 * and reads.
 */
using UnityEngine;

[System.Serializable]
public class SceneList {
	public SceneData[] sceneDatass;
}
[System.Serializable]
public class SceneData {
	public MonsterWave[] monsterWaves;
	public ShelterInfo[] shelters;
	public WayInfo[] ways;
	public AwardInfos awardInfos;
	/// <summary>
	/// 克隆
	/// </summary>
	/// <param name="sceneData"></param>
	public SceneData(SceneData sceneData) {
		// Builds new arrays of per-element clones, so adding or removing elements in the copy
		// leaves the source alone; every array in the source must be non-null. awardInfos is
		// assigned by reference, so reward edits through either object show in both.
		monsterWaves = new MonsterWave[sceneData.monsterWaves.Length];
		for (int i = 0; i < monsterWaves.Length; i++) {
			monsterWaves[i] = sceneData.monsterWaves[i].GetClone();
		}
		shelters = new ShelterInfo[sceneData.shelters.Length];
		for (int i = 0; i < shelters.Length; i++) {
			shelters[i] = sceneData.shelters[i].GetClone();
		}
		ways = new WayInfo[sceneData.ways.Length];
		for (int i = 0; i < ways.Length; i++) {
			ways[i] = sceneData.ways[i].GetClone();
		}
		awardInfos = sceneData.awardInfos;
	}

	public SceneData() {
	}
}
[System.Serializable]
public class WayInfo {
	public Vector3[] poss;
	public Vector3 father;

	public WayInfo GetClone() {
		// poss is handed over as the same array, so changing a point inside it changes the
		// original too.
		return new WayInfo() {poss = poss, father = father};
	}
}


//波次和每波的怪物数量配置
[System.Serializable]
public class MonsterWave {
	public int Ordinary;
	public int HP;
	public int Speed;
	public int Boss;
	public int Split;
	public int Shield;
	public int AddHP;
	public MonsterWave GetClone() {
		return new MonsterWave() { Ordinary = Ordinary, HP = HP, Speed = Speed, Boss = Boss, Split = Split, Shield = Shield, AddHP = AddHP };
	}
}
//建筑碰撞的配置
[System.Serializable]
public class ShelterInfo {
	public Vector3 pos;
	public Vector3 rotate;
	public string name;
	public ShelterInfo GetClone() {
		return new ShelterInfo() {pos = pos, rotate = rotate, name = name};
	}
}

[System.Serializable]
public class AwardInfo {
	public int diceID;
	public int diceNumber;
	public int boxID;
	public int boxDebris;//开箱碎片
	public int glod;
	public int diamond;
}
[System.Serializable]
public class AwardInfos {
	public AwardInfo first= new AwardInfo();
	public AwardInfo loop=new AwardInfo();
}
