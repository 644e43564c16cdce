// Stand-in for SuperScrollView's LoopListView2 and LoopListViewItem2 (Unity list plug-in, not available here):
// the list builds every item 0..count-1 through the scripts' callback (no virtualisation), from item templates
// found by name under the list's ScrollRect content.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class LoopListViewInitParam { }

    public class LoopListViewItem2 : MonoBehaviour
    {
        public int ItemIndex { get; set; } = -1;
        public int ItemId { get; set; } = -1;
        public bool IsInitHandlerCalled { get; set; }
        public string ItemPrefabName { get; set; }
        public LoopListView2 ParentListView { get; set; }
    }

    public class LoopListView2 : MonoBehaviour
    {
        Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex;
        readonly List<LoopListViewItem2> shown = new List<LoopListViewItem2>();
        // The previous build's items, taken again by NewListViewItem while the list is rebuilt.
        readonly List<LoopListViewItem2> recycled = new List<LoopListViewItem2>();
        readonly Dictionary<string, GameObject> templates = new Dictionary<string, GameObject>();

        public int ItemTotalCount { get; private set; }

        public int ShownItemCount => shown.Count;

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex,
            LoopListViewInitParam initParam = null)
        {
            this.onGetItemByIndex = onGetItemByIndex;
            ItemTotalCount = itemTotalCount;
            Rebuild();
        }

        public void SetListItemCount(int itemCount, bool resetPos = true)
        {
            ItemTotalCount = itemCount;
            Rebuild();
        }

        public void RefreshAllShownItem()
        {
            Rebuild();
        }

        public LoopListViewItem2 GetShownItemByItemIndex(int itemIndex)
        {
            return shown.Find(i => i.ItemIndex == itemIndex);
        }

        // A copy of the template named itemPrefabName (or a reused item made from it) under the content.
        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            var reused = recycled.Find(i => i.ItemPrefabName == itemPrefabName);
            if (reused != null)
            {
                recycled.Remove(reused);
                return reused;
            }
            var template = Template(itemPrefabName);
            var go = Instantiate(template, Content);
            go.SetActive(true);
            var item = go.GetComponent<LoopListViewItem2>();
            if (item == null) item = go.AddComponent<LoopListViewItem2>();
            item.ItemPrefabName = itemPrefabName;
            item.ParentListView = this;
            return item;
        }

        void Rebuild()
        {
            if (onGetItemByIndex == null) return;
            recycled.AddRange(shown);
            recycled.RemoveAll(i => i == null);
            shown.Clear();
            for (int index = 0; index < ItemTotalCount; index++)
            {
                var item = onGetItemByIndex(this, index);
                if (item == null) continue;
                item.ItemIndex = index;
                item.ItemId = index;
                item.transform.SetSiblingIndex(shown.Count);
                shown.Add(item);
            }
            foreach (var item in recycled)
            {
                item.gameObject.SetActive(false);
                Destroy(item.gameObject);
            }
            recycled.Clear();
        }

        Transform Content
        {
            get
            {
                var content = GetComponent<ScrollRect>().content;
                return content != null ? content : transform.Find("Viewport/Content");
            }
        }

        // The item template: a child of the content (or anywhere under the list) with that name, kept hidden.
        // Where the scene has none, an empty one is made, as transform.Find makes missing children.
        GameObject Template(string name)
        {
            if (templates.TryGetValue(name, out var template) && template != null) return template;
            var found = FindChild(Content, name) ?? FindChild(transform, name) ?? Content.Find(name);
            template = found.gameObject;
            template.SetActive(false);
            templates[name] = template;
            return template;
        }

        Transform FindChild(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child.name == name) return child;
            }
            for (int i = 0; i < parent.childCount; i++)
            {
                var found = FindChild(parent.GetChild(i), name);
                if (found != null) return found;
            }
            return null;
        }
    }
}
