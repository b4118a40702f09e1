// Stand-in for Unity's Transform and RectTransform: a tree of objects with plain positions.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        Self
    }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        internal Transform _parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>
        /// Kept per object and never combined with the parent's, so it serves as both the local and
        /// the world rotation. Unity's rotation is the world rotation built from the parents.
        /// </summary>
        public Quaternion rotation = new Quaternion(0, 0, 0, 1);

        internal Transform() { }

        internal void CopyFrom(Transform t)
        {
            _parent = t._parent;
            children.AddRange(t.children);
            localPosition = t.localPosition;
            localScale = t.localScale;
            rotation = t.rotation;
            if (_parent is not null)
            {
                _parent.children[_parent.children.IndexOf(t)] = this;
            }
            foreach (Transform c in children)
            {
                c._parent = this;
            }
        }

        // World position: the parent's position plus the local offset (no rotation or scale).
        public Vector3 position
        {
            get => _parent is null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent is null ? value : value - _parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public Transform parent
        {
            get => _parent;
            set => SetParent(value);
        }

        public void SetParent(Transform newParent)
        {
            Vector3 world = position;
            SetParentKeepLocal(newParent);
            position = world;
        }

        internal void SetParentKeepLocal(Transform newParent)
        {
            bool wasInScene = gameObject.InScene;
            Attach(newParent);
            if (!wasInScene && gameObject.InScene && gameObject.activeInHierarchy)
            {
                EngineLoop.Activate(gameObject, true);
            }
        }

        // Moves this object under newParent (null: a root of the scene), running no messages.
        internal void Attach(Transform newParent)
        {
            if (_parent is not null)
            {
                _parent.children.Remove(this);
            }
            else
            {
                EngineLoop.RemoveRoot(gameObject);
            }
            _parent = newParent;
            if (newParent is not null)
            {
                newParent.children.Add(this);
            }
            else
            {
                EngineLoop.AddRoot(gameObject);
            }
        }

        internal override void OnCloned()
        {
            children = new List<Transform>();
            _parent = null;
        }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, while Unity reorders root objects among the
            // scene's roots.
            if (_parent is null)
            {
                return;
            }
            _parent.children.Remove(this);
            _parent.children.Insert(System.Math.Clamp(index, 0, _parent.children.Count), this);
        }

        // Finds a child (including inactive ones) by name or by a path "a/b/c".
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.Find(c => c.gameObject.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            rotation = rotation * Quaternion.Euler(eulers);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;

        internal RectTransform() { }
    }
}
