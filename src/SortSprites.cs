/*
 * Sets the renderer's sorting order from its vertical position so that lower sprites draw in
 * front. With Static set, it does this once and then removes itself.
 */
using UnityEngine;

public class SortSprites : MonoBehaviour
{
    [SerializeField] private float offset = 0.19f;
    [SerializeField] private bool Static;

    private int SortLayerOrderBase;
    private Renderer render;

    private void Awake()
    {
        render = GetComponent<Renderer>();
    }

    private void LateUpdate()
    {
        // With the base at its default of 0, a y of 2.5 gives (int)(-2.31) = -2, and a y of -1
        // gives 1.
        render.sortingOrder = (int)(SortLayerOrderBase - transform.position.y + offset);

        if (Static)
            Destroy(this);
    }
}
