using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ZENROZA
{
    /// <summary>
    /// Small shared tools: the FinNum scale, random draws, tagged and named child look-ups and the
    /// one-second tap guard for buttons.
    /// </summary>
    public static class TT
    {
        /// <summary>
        /// A level on a scale of zero to three.
        /// </summary>
        public enum FinNum { Zero, One, Two, Three }

        /// <summary>
        /// The Animator parameter that tells whether a platform is producing (1) or idle (0).
        /// </summary>
        public const string FLOW_STATE = "FLOW_STATE";

        public static bool BoolRND()
        {
            return Random.Range(0, 2) == 1;
        }

        /// <summary>
        /// One, Two or Three.
        /// </summary>
        public static FinNum RandomPosFinNum()
        {
            return (FinNum)Random.Range((int)FinNum.One, (int)FinNum.Three + 1);
        }

        /// <summary>
        /// The share of the whole that a level stands for, e.g. Two gives 2/3 and Three gives 1.
        /// </summary>
        public static float FinNumPercDistrib(FinNum value)
        {
            return (float)value / (float)FinNum.Three;
        }

        public static FinNum IncreaseFinNum(FinNum value)
        {
            return value >= FinNum.Three ? FinNum.Three : value + 1;
        }

        /// <summary>
        /// The first descendant with the tag, inactive ones included; null when there is none.
        /// </summary>
        public static GameObject FindGameObjectChildWithTag(this GameObject parent, string tag)
        {
            var found = FindGameObjectsChildrenWithTag(parent, tag);
            return found.Count > 0 ? found[0] : null;
        }

        public static List<GameObject> FindGameObjectsChildrenWithTag(this GameObject parent, string tag)
        {
            var found = new List<GameObject>();
            foreach (var t in parent.GetComponentsInChildren<Transform>(true))
            {
                if (t != parent.transform && t.gameObject.tag == tag) found.Add(t.gameObject);
            }
            return found;
        }

        /// <summary>
        /// Depth-first search by name below parent, inactive children included; null when absent.
        /// </summary>
        public static Transform Search(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                var child = parent.GetChild(i);
                if (child.name == name) return child;
                var found = Search(child, name);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Turns the EventSystem off for one second, so no further tap reaches the UI meanwhile.
        /// </summary>
        public static void MakeButtonSafeForOneSec()
        {
            var eventSystem = EventSystem.current;
            if (eventSystem == null) return;
            eventSystem.enabled = false;
            DOVirtual.DelayedCall(1f, () => { if (eventSystem != null) eventSystem.enabled = true; });
        }
    }
}
