/*
 * One editable path: a LineRenderer redrawn each frame through a list of point objects cloned from
 * the child 路径点, with buttons to add a point or to remove the path through its WayEditorCtrl.
 * Every path starts with two points from Awake, which SetInfo overwrites before appending the
 * rest, and GetInfo reads back the parent position and each point's world position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class WayEditor : MonoBehaviour {
	public WayEditorCtrl wayCtrl;
	private LineRenderer line;
	private Transform point;
	private static Color[] colors = { Color.white, Color.cyan, Color.green, Color.yellow, Color.blue, Color.red };
	private List<Transform> points = new List<Transform>();

	private Button addPointBtn;
	private Button destoryBtn;
	private void Awake() {
		line = GetComponent<LineRenderer>();
		line.material = new Material(Shader.Find("Legacy Shaders/Particles/Additive"));
		Color color = colors[Random.Range(0, colors.Length)];
		line.startColor = color;
		line.endColor = color;
		point = this.transform.Find("路径点");
		addPointBtn = transform.Find("UI/增加节点").GetComponent<Button>();
		destoryBtn = transform.Find("UI/删除该路线").GetComponent<Button>();
		destoryBtn.onClick.AddListener(() => { wayCtrl.RemoveWay(this); });
		addPointBtn.onClick.AddListener(() => { AddPoint(-Vector3.up); });

		// These starting points sit at world y -2 and -3; SetInfo relies on both existing.
		AddPoint(-Vector3.up*2);
		AddPoint(-Vector3.up*3);
	}

	// The material made in Awake belongs to this path alone.
	private void OnDestroy() {
		Destroy(line.material);
	}

	private void Update() {
		line.positionCount = points.Count;
		for (int i = 0; i < points.Count; i++) {
			line.SetPosition(i, points[i].position);
		}
	}
	/// <summary>
	/// 这是供外界调用的
	/// </summary>
	/// <param name="position"></param>
	public void OnDrag(Vector3 position) {
		position.z = transform.position.z;
		transform.position = position;
	}
	public void SetInfo(WayInfo wayInfo) {
		if (wayInfo.poss.Length <= 1) {
			Debug.LogError("路线数据长度错误：" + wayInfo.poss.Length);
			return;
		}
		// The parent moves first; the points are its children, so placing them before the move
		// would shift them away from the saved positions.
		transform.position = wayInfo.father;
		points[0].position = wayInfo.poss[0];
		points[1].position = wayInfo.poss[1];
		for (int i = 2; i < wayInfo.poss.Length; i++) {
			AddPoint(wayInfo.poss[i]);
		}
	}
	public WayInfo GetInfo() {
		WayInfo wayInfo = new WayInfo();
		wayInfo.father = transform.position;
		List<Vector3> temp = new List<Vector3>();
		foreach (var item in points) {
			temp.Add(item.position);
		}
		wayInfo.poss = temp.ToArray();
		return wayInfo;
	}
	public void AddPoint(Vector3 v) {
		Transform newPoint = GameObject.Instantiate(point);
		newPoint.SetParent(this.transform, false);
		newPoint.position = v;
		newPoint.gameObject.SetActive(true);
		points.Add(newPoint);
		// Rescaling on each add keeps the first point drawn at 0.3 scale.
		points[0].localScale =  Vector3.one*0.3f;
	}
}
