/*
 * Builds the rows of a monster-wave list by cloning the template row 排, and reads them back as a
 * MonsterWave array in sibling order. ReadSceneData and NewScene both clear the rows first, then
 * add one row per wave or a single empty row.
 */
using UnityEngine;

public class SceneEditor : MonoBehaviour {
	private MonsterBoCiInfo monsterBoCiInfo;
	private void Awake() {
		monsterBoCiInfo = transform.Find("Viewport/Content/排").GetComponent<MonsterBoCiInfo>();
	}

	/// <summary>
	/// 获得该关卡下的信息
	/// </summary>
	/// <returns></returns>
	public MonsterWave[] GetInfo() {
		// GetComponentsInChildren skips inactive objects by default, so a template row kept
		// inactive is neither read here nor destroyed by Clean.
		MonsterBoCiInfo[] monsterBoCiInfos = monsterBoCiInfo.transform.parent.GetComponentsInChildren<MonsterBoCiInfo>();
		MonsterWave[]     waves            = new MonsterWave[monsterBoCiInfos.Length];
		for (int i = 0; i < monsterBoCiInfos.Length; i++) {
			waves[i] = monsterBoCiInfos[i].GetInfo();
		}
		return waves;
	}
	/// <summary>
	/// 读取
	/// </summary>
	/// <param name="ms"></param>
	public void ReadSceneData(MonsterWave[] ms) {
		Clean();
		foreach (var m in ms) {
			NewRow(m);
		}
	}
	/// <summary>
	/// 初始化一个没有内容的
	/// </summary>
	public void NewScene() {
		Clean();
		NewRow(new MonsterWave());
	}
	/// <summary>
	/// 加一条新的记录
	/// </summary>
	/// <param name="m"></param>
	private void NewRow(MonsterWave m) {
		MonsterBoCiInfo newMonsterBoCiInfo = GameObject.Instantiate(monsterBoCiInfo);
		newMonsterBoCiInfo.transform.SetParent(monsterBoCiInfo.transform.parent, false);
		newMonsterBoCiInfo.gameObject.SetActive(true);
		newMonsterBoCiInfo.SetInfo(m);
	}
	/// <summary>
	/// 清理一遍
	/// </summary>
	private void Clean() {
		foreach (MonsterBoCiInfo monsterBoci in monsterBoCiInfo.transform.parent.GetComponentsInChildren<MonsterBoCiInfo>()) {
			// Destroy only takes effect at frame end; deactivating and unparenting first takes the
			// row out of searches and layout at once, so rows added right after stand alone.
			monsterBoci.gameObject.SetActive(false);
			monsterBoci.transform.parent = null;
			GameObject.Destroy(monsterBoci.gameObject);
		}
	}
}
