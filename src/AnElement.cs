/*
 * Sizes and places a screen-anchored element once, at start, in its parent's local space. The
 * element's on-screen size stays fixed whatever the screen shape or the parent's world scale.
 * Start first deactivates the object on a platform whose flag is off. It then picks a phone or
 * tablet scale, divides out the parent's lossyScale and the screen aspect, and snaps the position
 * to the chosen horizontal and vertical edges. The edge snapping treats local positions 0 to 1 as
 * the parent's span.
 */
using UnityEngine;

public class AnElement : MonoBehaviour {

    public eAnControlAlign Align = eAnControlAlign.CENTER;
    public eAnControlVAlign VAlign = eAnControlVAlign.CENTER;

    public float Offset = 0;
    public float OffsetH = 0;
    public float VOffset = 0;

    public bool PlatformIOS = true;
    public bool PlatformANDROID = true;
    public bool PlatformSTANDALONE = true;

    public eAnControlScaleType ScaleType = eAnControlScaleType.SCALEBYHEIGHT;
    public float ScaleFactor = 1;
    public float ScaleTabletFactor = 1f;
    protected float scale = 1;

    /// <summary>
    /// Empty virtual hook so subclasses can override Awake; Start does all the layout.
    /// </summary>
    protected virtual void Awake() {
        
    }

    protected void InitializePlatform() {
        // Each platform follows its own flag; any other platform is standalone.
        if (!Application.isPlaying) return;

        // Runs only in play mode; when the current platform's flag is false, the whole object and
        // its children are switched off.
        if (!(Application.platform == RuntimePlatform.Android ? PlatformANDROID : Application.platform == RuntimePlatform.IPhonePlayer ? PlatformIOS : PlatformSTANDALONE)) {
            gameObject.SetActiveRecursively(false);
        }
    }

    public virtual void Start() {
        InitializePlatform();

        if (Master.IsTablet) {
            scale = ScaleTabletFactor;
        } else {
            scale = ScaleFactor;
        }

        float OffsetXn = Offset;

        if (ScaleType == eAnControlScaleType.SCALEBYWIDTH) {
            // Width is the fixed axis here and height is multiplied by the screen aspect. Both are
            // divided by the parent's world scale so the parent's own scaling does not stretch the
            // element.
            transform.localScale = new Vector3(scale / transform.parent.lossyScale.x, scale * Screen.width / Screen.height / transform.parent.lossyScale.y, 1);
        } else if (ScaleType == eAnControlScaleType.SCALEBYHEIGHT) {
            // Height is the fixed axis. With scale 0.2 on a 1920x1080 screen and parent lossyScale
            // 1, x is 0.2*1080/1920 = 0.1125 and y is 0.2.
            transform.localScale = new Vector3(scale * Screen.height / Screen.width / transform.parent.lossyScale.x, scale / transform.parent.lossyScale.y, 1);
            // OffsetH is divided by the aspect ratio, so it shrinks on wider screens. On 1920x1080
            // an OffsetH of 0.1 adds about 0.056 to Offset.
            OffsetXn = Offset + OffsetH / ((float)Screen.width / Screen.height);
        }



        //Adjust position on scale
        if (Align == eAnControlAlign.LEFT) {
            // Half the width plus the offset puts the left edge at OffsetXn. With width 0.1125 and
            // offset 0, x is about 0.056.
            transform.localPosition = new Vector3(transform.localScale.x / 2 + OffsetXn, transform.localPosition.y, transform.localPosition.z);
        } else if (Align == eAnControlAlign.RIGHT) {
            transform.localPosition = new Vector3(1 - (transform.localScale.x / 2 + OffsetXn), transform.localPosition.y, transform.localPosition.z);
        }

        if (VAlign == eAnControlVAlign.TOP) {
            // Keeps the top edge VOffset below 1. With height 0.2 and VOffset 0, y is 0.9.
            transform.localPosition = new Vector3(transform.localPosition.x, 1 - transform.localScale.y / 2 - VOffset, transform.localPosition.z);
        } else if (VAlign == eAnControlVAlign.BOTTOM) {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localScale.y / 2 + VOffset, transform.localPosition.z);
        }
    }
}
