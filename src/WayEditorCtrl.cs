/*
 * Keeps the list of live paths, cloned from the template child 路径 under the template's parent;
 * ReadScene and NewScene clear it and rebuild one path per WayInfo or a single blank path, and
 * GetInfo reads them back in list order.
 */
using System.Collections.Generic;
using UnityEngine;

public class WayEditorCtrl : MonoBehaviour {
	List<WayEditor> wayEditors = new List<WayEditor>();
	private WayEditor initWay;
	public void Awake() {
		initWay = transform.Find("路径").GetComponent<WayEditor>();
	}

	/// <summary>
	/// 读取这点信息
	/// </summary>
	/// <param name="ws"></param>
	public void ReadScene(WayInfo[] ws) {
		Clean();
		foreach (var item in ws) {
			AddWay().SetInfo(item);
		}
	}

	public WayInfo[] GetInfo() {
		List<WayInfo> ws = new List<WayInfo>();
		foreach (WayEditor wayEditor in wayEditors) {
			ws.Add(wayEditor.GetInfo());
		}
		return ws.ToArray();
	}
	/// <summary>
	/// 清理一遍
	/// </summary>
	private void Clean() {
		foreach (WayEditor w in wayEditors) {
			// Deactivating hides the path at once, since Destroy waits until frame end.
			w.gameObject.SetActive(false);
			GameObject.Destroy(w.gameObject);
		}
		wayEditors.Clear();
	}
	public void RemoveWay(WayEditor way) {
		// Dropping it from the list keeps GetInfo from saving a destroyed path.
		wayEditors.Remove(way);
		GameObject.Destroy(way.gameObject);
	}
	public WayEditor AddWay() {
		WayEditor way = GameObject.Instantiate(initWay);
		way.wayCtrl = this;
		way.gameObject.SetActive(true);
		way.transform.SetParent(initWay.transform.parent, false);
		wayEditors.Add(way);
		return way;
	}
	/// <summary>
	/// 没有任何信息的
	/// </summary>
	public void NewScene() {
		Clean();
		AddWay();
	}
}
