/*
 * Caches the minimap's inner layer rect on first access and derives a circular map radius from its
 * local corners.
 */
using UnityEngine;

//=====================================================
// INNER MAP LAYER
//
[AddComponentMenu("MiniMap/Inner map")]
[RequireComponent(typeof (UnityEngine.UI.Image))]
public class InnerMap : MonoBehaviour
{
	private RectTransform _innerMapRect;
	public RectTransform InnerMapRect{
		get{
			if (!_innerMapRect) {
				_innerMapRect = GetComponent<RectTransform> ();
			}
			return _innerMapRect;
		}
	}

	public float getMapRadius(){
		//World space origin is at center of map so corners are at +/- (width/2) and (height/2).
		//Get distance between mapCenter and (circle) corner:
		Vector3[] corners = new Vector3[4];
		InnerMapRect.GetLocalCorners (corners);
		//we want to use X value or Y value - whiever is smallest.
		
		float mapRadius;
		// Takes the smaller half-extent, so with a centered pivot a 200x100 rect gives corners[0]
		// = (-100,-50) and a radius of 50.
		if(Mathf.Abs(corners[0].x) < Mathf.Abs(corners[0].y)){
			mapRadius = Mathf.Abs(corners[0].x);
		}
		else{
			mapRadius = Mathf.Abs(corners[0].y);
		}
		return mapRadius;
	}
}
