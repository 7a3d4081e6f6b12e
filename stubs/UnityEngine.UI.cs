// Stand-in for Unity's UI (UnityEngine.UI): Graphic (color, material), Image, Button and
// CanvasScaler. They only hold their values; nothing is drawn.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Material materialField;

        public Color color { get; set; } = Color.white;

        /// <summary>A blank material is made on first use when none was set.</summary>
        public Material material
        {
            get => materialField ??= new Material { name = name + " material" };
            set => materialField = value;
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }

        public Sprite overrideSprite { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
}
