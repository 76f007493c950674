/*
 * Caches the arrow's RectTransform on first use and logs an error when there is none; rotate
 * overwrites its world rotation with the given quaternion.
 */
using UnityEngine;

//attach this script to a ui "Image".  Then attach the Image component to the player map icon
[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour {

    private RectTransform _arrowRect;
    public RectTransform ArrowRect{
        get{
            if(!_arrowRect){
                _arrowRect = GetComponent<RectTransform>();
                if (!_arrowRect) {
                    Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
                }
            }
            return _arrowRect;
        }
    }    
    //Sets the rotation of the arrow
    public void rotate(Quaternion quat){
        // Replaces the rotation rather than adding to it, so callers pass the full heading on
        // every call.
        ArrowRect.rotation = quat;
    }
}
