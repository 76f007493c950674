/*
 * Exposes the group's RectTransform, fetched once and cached, as a shared parent rect for a set of
 * minimap markers.
 */
using UnityEngine;

//MarkerGroup:  A group of markers (MapMarker).  Maybe you want to toggle some icons on/off
//
//Attach this script to a UI empty game object.		
[AddComponentMenu("MiniMap/Marker Group")]
[RequireComponent(typeof (RectTransform))]
public class MarkerGroup : MonoBehaviour {
	
	private RectTransform _rectTransform;
	
	public RectTransform MarkerGroupRect{
		get{
			// Fetches again if the cached reference was destroyed.
			if(!_rectTransform){
				_rectTransform = GetComponent<RectTransform>();
			}
			return _rectTransform;
		}
	}
}
