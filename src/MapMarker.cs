/*
 * Marks a world object on the minimap; MapCanvasController moves its icon and hides it out of
 * range unless AlwaysActive is set.
 */
using UnityEngine;

[AddComponentMenu("MiniMap/Map marker")]
public class MapMarker : MonoBehaviour
{
	public bool AlwaysActive;
	public RectTransform MarkerIcon;	//The Icon Under The MarkerGroup
}
