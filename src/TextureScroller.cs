/*
 * Each frame, scrolls the main texture by moving its offset along U, V or both, as the flags
 * choose.
 */
using UnityEngine;

public class TextureScroller : MonoBehaviour
{
    public float scrollSpeed = 0.5f;
    public bool u;
    public bool v;
    public void Update()
    {
        // Wraps to between 0 and 1 for non-negative speed: at 3 seconds and speed 0.5, 1.5 % 1
        // gives 0.5.
        float offset = Time.time * scrollSpeed % 1;
        // With neither flag set, the offset is left unchanged.
        if (u && v)
            this.renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, offset));
        else if (u)
            this.renderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
        else if (v)
            this.renderer.material.SetTextureOffset("_MainTex", new Vector2(0, offset));
    }
}
