// Stand-ins for the 2DxFX sprite effect components: they only hold whether they are on.
// Nothing is drawn; the host's `show` and the tests read `enabled`.
using UnityEngine;

public class _2dxFX_GrayScale : MonoBehaviour {
}

public class _2dxFX_Outline : MonoBehaviour {
}
