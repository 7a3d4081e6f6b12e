// Stand-in for TextMesh Pro (TMPro): TMP_Text with text, color and a font material made on first
// use; TextMeshProUGUI and TextMeshPro; ShaderUtilities' glow property ids.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : Graphic
    {
        [NonSerialized] Material fontMaterialField;

        public string text { get; set; } = "";

        /// <summary>This text's own material, made on first use (copies get their own).</summary>
        public Material fontMaterial
        {
            get => fontMaterialField ??= new Material { name = name + " font material" };
        }

        public void SetText(string sourceText) => text = sourceText;
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public static class ShaderUtilities
    {
        public static int ID_GlowColor = Shader.PropertyToID("_GlowColor");
        public static int ID_GlowPower = Shader.PropertyToID("_GlowPower");
        public static int ID_GlowOffset = Shader.PropertyToID("_GlowOffset");
        public static int ID_GlowOuter = Shader.PropertyToID("_GlowOuter");
    }
}
