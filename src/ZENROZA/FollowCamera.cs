using UnityEngine;

namespace ZENROZA
{
    /// <summary>
    /// While FollowDrag is on, dragging the pointer pans this camera so the sea follows the finger.
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class FollowCamera : MonoBehaviour
    {
        public bool FollowDrag;

        Vector3 lastPointer;

        void Update()
        {
            if (Input.GetMouseButtonDown(0)) lastPointer = Input.mousePosition;
            if (!Input.GetMouseButton(0)) return;
            var pointer = Input.mousePosition;
            if (FollowDrag)
            {
                // Pixels to world units: the orthographic size is half the screen's height.
                float unitsPerPixel = 2f * GetComponent<Camera>().orthographicSize / Screen.height;
                var delta = (pointer - lastPointer) * unitsPerPixel;
                transform.position = new Vector3(transform.position.x - delta.x, transform.position.y - delta.y, transform.position.z);
            }
            lastPointer = pointer;
        }
    }
}
