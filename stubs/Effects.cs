// Stand-in for the asset-store image effects the game switches: Colorful's Glitch (only enabled is
// used) and 2DxFX's _2dxFX_Distortion (its wave offsets and speed are only held).
using UnityEngine;

namespace Colorful
{
    public class Glitch : MonoBehaviour { }
}

public class _2dxFX_Distortion : MonoBehaviour
{
    public float _OffsetX;
    public float _OffsetY;
    public float AutoPlaySpeedX;
}
