/*
 * Uniformly scales the object so its combined renderer bounds cover the camera's screen extents.
 */
using UnityEngine;

public class tk2dStretch : MonoBehaviour {

	public tk2dCamera cam;
	
	void Start () {
              StretchScale();
	}
	
	public void StretchScale() {
		// Resetting first means bounds are measured at unit scale.
		gameObject.transform.localScale = Vector3.one;
		
		Bounds roadBound = GetRenderBound(gameObject);
    
		Rect rect = cam.ScreenExtents;
		
		float roadRatio = roadBound.size.x / roadBound.size.y;
		float screenRatio = rect.width / rect.height;
		
		// Match the tighter axis so the other overflows, e.g. 20x10 bounds on a 16x9 screen scale
		// by 0.9 to 18x9.
		if (roadRatio > screenRatio) {
			transform.localScale *= rect.height / roadBound.size.y;
		} else {
			transform.localScale *= rect.width / roadBound.size.x;
		}
	}
        private Bounds GetRenderBound(GameObject go)
    {
        // Seeded at the object's position, which always stays inside the result.
        Bounds rendererBound = new Bounds(go.transform.position, Vector3.zero);
        Renderer[] childRenderers = go.GetComponentsInChildren<Renderer>();
        foreach (Renderer childRenderer in childRenderers)
        {
            rendererBound.Encapsulate(childRenderer.bounds);
        }

        return rendererBound;
    }

}
