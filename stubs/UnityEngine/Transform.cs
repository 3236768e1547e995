// Stand-in for the Unity engine's Transform: the parent/child tree and local and world placement (no rotation math but about z).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> m_Children = new List<Transform>();
        Transform m_Parent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent
        {
            get { return m_Parent; }
            set
            {
                if (ReferenceEquals(m_Parent, value)) return;
                bool was = gameObject.activeInHierarchy;
                if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
                // localPosition is kept as it was, so the world position shifts, unlike Unity,
                // where setting parent keeps the world position.
                m_Parent = value;
                if ((object)value != null) value.m_Children.Add(this);
                EngineLoop.ActiveChanged(gameObject, was);
            }
        }

        public Transform root { get { Transform t = this; while ((object)t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }
        public Transform GetChild(int index) { return m_Children[index]; }

        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.m_Children.Find(c => !c.m_Destroyed && c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }

        Vector3 WorldScale { get { return (object)m_Parent == null ? localScale : Vector3.Scale(m_Parent.WorldScale, localScale); } }

        public Vector3 position
        {
            // The parent's rotation is never applied here, unlike Unity.
            get { return (object)m_Parent == null ? localPosition : m_Parent.position + Vector3.Scale(m_Parent.WorldScale, localPosition); }
            set
            {
                if ((object)m_Parent == null) { localPosition = value; return; }
                Vector3 s = m_Parent.WorldScale, d = value - m_Parent.position;
                localPosition = new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
            }
        }

        // Turns about an axis through point; only the z axis (the screen's) moves the position.
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            float rad = angle * Mathf.Deg2Rad * (axis.z < 0 ? -1 : 1);
            Vector3 d = position - point;
            if (axis.z != 0)
            {
                position = point + new Vector3(d.x * Mathf.Cos(rad) - d.y * Mathf.Sin(rad), d.x * Mathf.Sin(rad) + d.y * Mathf.Cos(rad), d.z);
            }
            Vector3 e = localEulerAngles;
            localEulerAngles = new Vector3(e.x + axis.x * angle, e.y + axis.y * angle, e.z + axis.z * angle);
        }
    }
}
