/*
 * Sizes a speed-trend bar from DeltaSpeed divided by scale, clamped to -1..1, with the height
 * scaled by maxLenght.
 */
using UnityEngine;

public class GUI_CurrentSpeedDelta : GUI_UpdateEvery {

    UIWidget sprite;
    public float maxLenght = 50.0f;
    public float scale = 100.0f;

    Vector3 startPosition;

    void Awake()
    {
        sprite = GetComponent<UIWidget>();
        startPosition = transform.localPosition;
    }

    void UpdateEvery()
    {
       float normalized  = Mathf.Clamp( StateManager.ActiveStateManager.DeltaSpeed / scale, -1, 1);

       sprite.height = (int)( maxLenght * Mathf.Abs(normalized) );

       // Example: DeltaSpeed -50 with scale 100 gives -0.5. The height is 25, and the bar is moved
       // down by 25 from its start position.
       if (normalized > 0)
           sprite.transform.localPosition = startPosition;
       else
       {
           sprite.transform.localPosition = startPosition - (Vector3.down * (maxLenght * normalized));
       }
    }

}
