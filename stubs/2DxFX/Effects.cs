// Stand-ins for the 2DxFX sprite effect components: they only hold whether they are on
// (Behaviour.enabled). Nothing is drawn.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour {
}

public class _2dxFX_Outline : MonoBehaviour {
}
