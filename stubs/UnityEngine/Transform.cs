// Stand-in for Unity's Transform and RectTransform: a parent/child tree with local position, scale
// and rotation; world position = parent's position + parent's scale * localPosition (rotation is
// not applied to positions). A RectTransform's anchoredPosition is its local x, y.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Vector3 lossyScale => parentT is null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);

        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition);
            set
            {
                if (parentT is null) { localPosition = value; return; }
                Vector3 s = parentT.lossyScale, d = value - parentT.position;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        /// <summary>Euler angles add up along the parents (exact for 2D rotations about z).</summary>
        public Quaternion rotation
        {
            get => parentT is null ? localRotation : Quaternion.Euler(parentT.rotation.eulerAngles + localRotation.eulerAngles);
            set => localRotation = parentT is null ? value : Quaternion.Euler(value.eulerAngles - parentT.rotation.eulerAngles);
        }

        public Transform parent => parentT;

        public Transform root
        {
            get
            {
                var t = this;
                while (!(t.parentT is null)) t = t.parentT;
                return t;
            }
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        /// <summary>An object that becomes active in the hierarchy this way gets its pending Awake calls.</summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Reparent(p, worldPositionStays);
            if (gameObject.activeInHierarchy) StubRuntime.WakeHierarchy(gameObject);
        }

        internal void Reparent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            if (!(parentT is null)) parentT.children.Remove(this);
            parentT = p;
            if (!(p is null)) p.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRotation;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }
}
