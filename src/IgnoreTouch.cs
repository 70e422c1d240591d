/*
 * A Button whose IsRaycastLocationValid always returns false, so UI raycasts never hit it.
 */
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.EventSystems;

//スクロールしているときにレイキャストを受け付けにしないようにするためのもの
public class IgnoreTouch : Button, ICanvasRaycastFilter
{
    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        return false;
    }
}
