/*
 * On each left click, casts a ray from the camera and reads the vertex colour at the first corner
 * of the hit triangle. Every ColorEvent whose colour equals that colour raises its named event, so
 * one click can raise several events.
 */
using System;
using UnityEngine;

class MeshColorPickerEvent : MonoBehaviour
{
	[Serializable]
	public class ColorEvent
	{
		public string name = string.Empty;
		public Color color = Color.white;
	}
	public Camera cam;
	public ColorEvent[] colEvents;
	void Update () {
		if (Input.GetMouseButtonDown(0)) {
			RaycastHit hit;
			Ray ray = cam.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit, 10000.0f)) {
				MeshFilter mFilter = hit.transform.gameObject.GetComponent<MeshFilter>();
				if (mFilter != null) {
					Mesh mesh = mFilter.mesh;
					if (mesh != null && mesh.colors.Length > 0) {		
						// triangleIndex * 3 points at the triangle's first index; for example,
						// triangle 4 uses triangles[12].
						Debug.Log("Color " + mesh.colors[mesh.triangles[hit.triangleIndex * 3]] + ", ind " + hit.triangleIndex);
						for (int i=0;i<colEvents.Length;i++) {
							if (colEvents[i].color == mesh.colors[mesh.triangles[hit.triangleIndex * 3]]) {
								CEvent.Event(colEvents[i].name);
								Debug.Log("Event: " + colEvents[i].name);
							}
						}
					} else {
						Debug.Log("Mesh is NULL or has no colours!");
					}
				} else {
					Debug.Log("Not found MeshFilter!");
				}
			} else {
				Debug.Log("Not hit!");
			}
		}
	}
}
