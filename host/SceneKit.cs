using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
    // What the scene builders make again and again: objects, UI objects, labels, buttons and reward items.
    public static class SceneKit
    {
        public static GameObject Obj(string name, Transform parent = null, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.SetActive(active);
            return go;
        }

        public static T Add<T>(string name, Transform parent = null, bool active = true) where T : Component
        {
            return Obj(name, parent, active).AddComponent<T>();
        }

        public static GameObject Ui(string name, Transform parent, bool active = true)
        {
            var go = Obj(name, parent, active);
            go.AddComponent<RectTransform>();
            return go;
        }

        public static T Ui<T>(string name, Transform parent, bool active = true) where T : Component
        {
            return Ui(name, parent, active).AddComponent<T>();
        }

        public static Text Label(string name, Transform parent, string text = "", bool active = true)
        {
            var label = Ui<Text>(name, parent, active);
            label.text = text;
            return label;
        }

        // A button as a scene holds it: an image, the Button and the listener wired to it.
        public static Button Button(string name, Transform parent, UnityAction onClick = null, bool active = true)
        {
            var go = Ui(name, parent, active);
            go.AddComponent<Image>();
            var button = go.AddComponent<Button>();
            if (onClick != null)
            {
                button.onClick.AddListener(onClick);
            }
            return button;
        }

        // One item of a reward or material list: icon, count and id; a material item also shows them as a material.
        public static UIRewardItem RewardItem(string name, Transform parent, bool material = false)
        {
            var item = Ui<UIRewardItem>(name, parent);
            item.icon = Ui<Image>("Icon", item.transform);
            item.countTxt = Label("Count", item.transform);
            item.itemIdTxt = Label("ItemId", item.transform);
            if (material)
            {
                var matItem = item.gameObject.AddComponent<UIMaterialItem>();
                matItem.icon = item.icon;
                matItem.count = item.countTxt;
            }
            return item;
        }
    }
}
