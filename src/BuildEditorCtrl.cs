/*
 * Builds a palette with one cloned button image per SpriteRenderer prefab loaded from a Resources
 * folder; clicking one spawns a copy of a template BuildEditor under the scene's building
 * container. Every spawned editor is kept in buildEditors, so GetInfo can gather their ShelterInfo
 * values and ReadScene or NewScene can clear them all through Claen before rebuilding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BuildEditorCtrl:MonoBehaviour
{
	SpriteRenderer[] builds;
	Image initImage;
	BuildEditor initBuildEditor;
    List<BuildEditor> buildEditors = new List<BuildEditor>();
    private void Awake()
    {
		builds = Resources.LoadAll<SpriteRenderer>("场景建筑物");
		initImage = transform.Find("Scroll View/Viewport/Content/选择").GetComponent<Image>();

		initBuildEditor= GameObject.Find("2D场景").transform.Find("建筑物集合/建筑物").GetComponent<BuildEditor>();
		foreach (var item in builds)
		{
			AddBuild(item);
		}
	}


	void AddBuild(SpriteRenderer n)
    {
		Image image=Instantiate(initImage);
		
		image.transform.SetParent(initImage.transform.parent, false);
		image.gameObject.SetActive(true);
		Button button = image.GetComponentInChildren<Button>();
		image.sprite = n.sprite;
		// One ShelterInfo per palette entry is captured by the click handler, so every editor
		// spawned from this button reads the same name; pos and rotate keep ShelterInfo's
		// defaults.
		ShelterInfo shelterInfo = new ShelterInfo();
		shelterInfo.name = n.name;
		button.onClick.AddListener(()=> {
			CreateBuildEditor(shelterInfo);
		});
	}


	void CreateBuildEditor(ShelterInfo s)
    {
		BuildEditor buildEditor = Instantiate(initBuildEditor);
		buildEditor.editorCtrl = this;
		buildEditor.transform.SetParent(initBuildEditor.transform.parent, false);
		// Name and transform are set before the object is activated, so BuildEditor.Start already
		// has buildName when it loads the sprite.
		buildEditor.ReadScene(s);
		buildEditor.gameObject.SetActive(true);
		buildEditors.Add(buildEditor);
	}

	public void RemoveEditor(BuildEditor editor)
    {
		buildEditors.Remove(editor);
		editor.gameObject.SetActive(true);
		Destroy(editor.gameObject);
	}


	public ShelterInfo[] GetInfo()
    {
		List<ShelterInfo> infos = new List<ShelterInfo>();
        foreach (var item in buildEditors)
        {
			infos.Add(item.GetInfo());
		}
		return infos.ToArray();
    }


	public void NewScene()
    {
		Claen();
	}

	public void ReadScene(ShelterInfo[] shelterInfos)
    {
		Claen();
		foreach (var item in shelterInfos)
		{
			CreateBuildEditor(item);
		}
	}


	void Claen()
    {
		foreach (var item in buildEditors)
		{
			item.gameObject.SetActive(true);
			Destroy(item.gameObject);
		}
		buildEditors.Clear();
	}
}
