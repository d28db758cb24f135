/*
 * Each frame sets the horizontal offset of _MainTex to -scrollSpeed × elapsed time, scrolling the
 * texture steadily.
 */
using UnityEngine;

public class ScrollTextureOffset : MonoBehaviour
{
    public Renderer targetRenderer;

    public float scrollSpeed = 0.5f;

    void Update()
    {
        float offset = Time.time * -1f * scrollSpeed;
        targetRenderer.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }
}
