/*
 * Each frame places every MapMarker's icon at the marker's ground-plane offset from the player,
 * scaled so that radarDistance reaches the inner map's edge, hides markers beyond
 * maxRadarDistance unless they are AlwaysActive, and turns the arrow with the player's heading.
 */
using UnityEngine;

[AddComponentMenu("MiniMap/Map canvas controller")]
public class MapCanvasController : MonoBehaviour
{
	public float radarDistance = 100;
	public float maxRadarDistance = 500;

	public InnerMap innerMap;
	public MarkerGroup markerGroup;
	public MapArrow mapArrow;

	private Transform playerTransform;

	void Start()
	{
		playerTransform = GameObject.FindGameObjectWithTag("Player").transform;
	}

	void Update()
	{
		float mapRadius = innerMap.getMapRadius();
		MapMarker[] markers = FindObjectsOfType<MapMarker>();

		for (int i = 0; i < markers.Length; i++)
		{
			Vector3 offset = markers[i].transform.position - playerTransform.position;
			Vector2 ground = new Vector2(offset.x, offset.z);
			Vector2 iconPos = ground * (mapRadius / radarDistance);
			if (iconPos.magnitude > mapRadius)
			{
				iconPos = iconPos.normalized * mapRadius;
			}

			if (markers[i].MarkerIcon.parent != markerGroup.MarkerGroupRect)
			{
				markers[i].MarkerIcon.SetParent(markerGroup.MarkerGroupRect, false);
			}
			markers[i].MarkerIcon.localPosition = iconPos;
			markers[i].MarkerIcon.gameObject.SetActive(markers[i].AlwaysActive || ground.magnitude <= maxRadarDistance);
		}

		mapArrow.rotate(Quaternion.Euler(0, 0, -playerTransform.eulerAngles.y));
	}
}
