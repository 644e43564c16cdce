/*
 * Drives the level editor: loads all levels from SceneData.json in StreamingAssets, wires the
 * toolbar buttons, and moves one level at a time between the stored list and the wave, path,
 * building and reward editors. nowSceneNum is the zero-based index of the level on screen, while
 * the input field shows it one-based; an index equal to the list length marks a new level that
 * Save appends. Copies are held in waysData and cacheSceneData, and nothing reaches disk until
 * Save rewrites the file.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class SceneUICtrl : MonoBehaviour {
	private Text debugTxt;
	private BuildEditorCtrl buildEditor;
	private RewardEditorCtrl rewardEditorCtrl;
	private WayEditorCtrl wayCtrl;
	

	private string jsonPath;

	private SceneList sceneList;
	private SceneEditor sceneEditor;

	private Text SceneNum;
	private Button addWayBtn;
	private Button newBtn;
	private Button readBtn;
	private Button saveBtn;
	private Button copyBtn;//复制
	private Button stickupBtn;//粘贴
	private Button copyWayBtn;//复制路线
	private Button stickupWayBtn;//粘贴路线 
	private WayInfo[] waysData;//暂时存放的路线数据
	private InputField SceneNumInput;
	private int  nowSceneNum = 1;
	private SceneData cacheSceneData;//暂时存放的关卡数据
	void Awake() {
		jsonPath = Application.streamingAssetsPath + "/Config/SceneData.json";
		// Loading here, before any Start runs, lets Start show the level count; File.ReadAllText
		// throws if the file is missing.
		ReadSceneJson();
	}
	void Start() {
		debugTxt = transform.Find("Debug").GetComponent<Text>();
		buildEditor = GameObject.Find("Canvas/建筑配置").GetComponent<BuildEditorCtrl>();
		rewardEditorCtrl = GameObject.Find("Canvas/UI/奖励").GetComponent<RewardEditorCtrl>();
		wayCtrl = GameObject.Find("2D场景/路径集合").GetComponent<WayEditorCtrl>();
		
		sceneEditor = transform.Find("怪物波次配置").GetComponent<SceneEditor>();
		SceneNum = transform.Find("UI/关卡总数Txt").GetComponent<Text>();
		addWayBtn = transform.Find("UI/添加路径点").GetComponent<Button>();
		
		newBtn = transform.Find("UI/新建场景").GetComponent<Button>();
		readBtn = transform.Find("UI/读取场景").GetComponent<Button>();
		saveBtn = transform.Find("UI/保存").GetComponent<Button>();
		SceneNumInput = transform.Find("UI/场景数").GetComponent<InputField>();
		copyBtn = transform.Find("UI/复制").GetComponent<Button>();
		stickupBtn = transform.Find("UI/粘贴").GetComponent<Button>();
		copyWayBtn = transform.Find("UI/复制路线").GetComponent<Button>();
		stickupWayBtn = transform.Find("UI/粘贴路线").GetComponent<Button>();
		
		copyWayBtn.onClick.AddListener(CopyWay);
		stickupWayBtn.onClick.AddListener(PasteWay);
		newBtn.onClick.AddListener(NewScene);
		addWayBtn.onClick.AddListener(AddWay);
		readBtn.onClick.AddListener(ReadScene);
		saveBtn.onClick.AddListener(Save);
		copyBtn.onClick.AddListener(CopySceneData);
		stickupBtn.onClick.AddListener(WriteSceneData);

		SceneNum.text = "总数:" + sceneList.sceneDatass.Length.ToString();
		SceneNumInput.text = nowSceneNum.ToString();
		// Runs last, after every other component has finished Awake and cached its fields, loading
		// the level typed in the input, which starts as 1, meaning index 0.
		ReadScene();
	}
	/// <summary>
	/// 复制路线
	/// </summary>
	private void CopyWay() {
		waysData = wayCtrl.GetInfo();
	}
	/// <summary>
	/// 粘贴路线
	/// </summary>
	private void PasteWay() {
		wayCtrl.ReadScene(waysData);
	}
	/// <summary>
	/// 复制关卡数据
	/// </summary>
	private void CopySceneData() {
		// Copies the stored version of the level, not unsaved edits on screen; on a new level,
		// where the index equals Length, nothing is copied and any earlier copy is kept.
		if (nowSceneNum < sceneList.sceneDatass.Length) cacheSceneData = new SceneData(sceneList.sceneDatass[nowSceneNum]);
	}
	/// <summary>
	/// 粘贴关卡数据
	/// </summary>
	private void WriteSceneData() {
		if (cacheSceneData!=null) {
			// Fills the editors only; nowSceneNum is unchanged, so a later Save writes the pasted
			// data to the current level.
			ReadScene(cacheSceneData);
		}
	}
	private void NewScene() {
		// Length points one past the last level, which Save treats as append; the input shows it
		// one-based, as the level it becomes.
		nowSceneNum = sceneList.sceneDatass.Length;
		SceneNumInput.text = (nowSceneNum + 1).ToString();
		sceneEditor.NewScene();
		wayCtrl.NewScene();
		buildEditor.NewScene();
	}
	private void ReadScene(SceneData s) {
		sceneEditor.ReadSceneData(s.monsterWaves);
		wayCtrl.ReadScene(s.ways);
		buildEditor.ReadScene(s.shelters);
		rewardEditorCtrl.Write(s.awardInfos);
	}
	private void ReadScene() {
		// The input is one-based: typing 3 loads index 2, while 0 or a number past the count is
		// rejected and the current level stays.
		int newSceneNum = MyTools.ToInt(SceneNumInput.text)-1;
		if (sceneList.sceneDatass.Length<= newSceneNum||newSceneNum<0) {
			Debug.LogError("关卡数量超过配置文件" + newSceneNum);
			debugTxt.text = "关卡数超过配置文件"+newSceneNum;
			debugTxt.color = Color.red;
			return;
		}
		nowSceneNum = newSceneNum;
		ReadScene(sceneList.sceneDatass[nowSceneNum]);
	}
	private void AddWay() {
		wayCtrl.AddWay();
	}

	private void Save() {
		string newJson;
		// With 5 levels, NewScene sets index 5; Save appends, Length becomes 6, and index 5 then
		// falls into the overwrite branch on later saves.
		if (sceneList.sceneDatass.Length== nowSceneNum) {
			List<SceneData> sceneDatas = new List<SceneData>(sceneList.sceneDatass);
			SceneData one = new SceneData();
			
			one.monsterWaves = sceneEditor.GetInfo();
			one.ways = wayCtrl.GetInfo();
			one.shelters = buildEditor.GetInfo();
			one.awardInfos = rewardEditorCtrl.Read();
			sceneDatas.Add(one);
			sceneList.sceneDatass = sceneDatas.ToArray();
		}
		else  if (sceneList.sceneDatass.Length>nowSceneNum&&nowSceneNum>=0) {
			sceneList.sceneDatass[nowSceneNum].monsterWaves = sceneEditor.GetInfo();
			sceneList.sceneDatass[nowSceneNum].ways = wayCtrl.GetInfo();
			sceneList.sceneDatass[nowSceneNum].shelters = buildEditor.GetInfo();
			sceneList.sceneDatass[nowSceneNum].awardInfos = rewardEditorCtrl.Read();
		}
		else {
			Debug.LogError("场景index错误:" + nowSceneNum);
			debugTxt.text = "场景index错误" + nowSceneNum;
			debugTxt.color = Color.red;
			return;
		}
		// The whole list is serialized and replaces the file, so every level is rewritten on each
		// save.
		newJson = JsonUtility.ToJson(sceneList);
		File.WriteAllText(jsonPath, newJson);
		SceneNum.text = "总数:" + sceneList.sceneDatass.Length.ToString();
		debugTxt.text = "保存成功";
		debugTxt.color = Color.green;
	}

	private void Update() {
		Color color = debugTxt.color;
		// Alpha drops by 0.5 per second, so a fresh red or green message fades out in 2 seconds;
		// setting a new color restores alpha 1.
		color.a -= Time.deltaTime * 0.5f;
		debugTxt.color = color;
	}

	private void CreateInitJson() {
		string newJson;
		newJson = JsonUtility.ToJson(new SceneList());
		File.WriteAllText(jsonPath, newJson);
	}
	private void ReadSceneJson() {
		string oldJson;
		oldJson = File.ReadAllText(jsonPath);
		sceneList = JsonUtility.FromJson<SceneList>(oldJson);
	}
}
