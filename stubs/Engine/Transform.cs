// Stand-in for the Unity engine: Transform and RectTransform. Every GameObject's transform is a RectTransform.
// World position = parent's position + localPosition (no rotation or scale math).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTr;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        [NonSerialized] Dictionary<int, Transform> placeholders;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            get => parentTr == null ? localPosition : parentTr.position + localPosition;
            set => localPosition = parentTr == null ? value : value - parentTr.position;
        }

        public Transform parent { get => parentTr; set => SetParent(value, true); }
        public int childCount => children.Count;

        public void SetParent(Transform newParent) => SetParent(newParent, true);
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (newParent == this) return;
            if (parentTr != null && !parentTr.children.Contains(this)) parentTr = null; // a placeholder taking a real place
            if (ReferenceEquals(parentTr, newParent)) return;
            var world = position;
            var oldScene = go.RootScene;
            if (parentTr != null) parentTr.children.Remove(this);
            else go.scene?.roots.Remove(go);
            parentTr = newParent;
            if (newParent != null) { newParent.children.Add(this); go.scene = null; }
            else { go.scene = oldScene; oldScene?.roots.Add(go); }
            if (worldPositionStays) position = world;
            Engine.Sync(go);
        }

        // past the last child: a blank placeholder, remembered per index, not counted and not found
        public Transform GetChild(int index)
        {
            if (index >= 0 && index < children.Count) return children[index];
            if (index < 0) throw new IndexOutOfRangeException("Transform child out of bounds");
            placeholders ??= new Dictionary<int, Transform>();
            if (!placeholders.TryGetValue(index, out var p) || p.destroyed)
            {
                var g = new GameObject("Placeholder " + index, null);
                g.transform.parentTr = this;
                placeholders[index] = p = g.transform;
            }
            return p;
        }

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform hit = null;
                foreach (var c in t.children) if (c.go.name == part) { hit = c; break; }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            var list = parentTr != null ? parentTr.children : null;
            if (list == null)
            {
                var roots = go.scene?.roots;
                if (roots == null) return;
                roots.Remove(go); roots.Insert(Math.Clamp(index, 0, roots.Count), go); return;
            }
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void Translate(Vector3 translation) => localPosition += translation;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 offsetMax;
    }
}
