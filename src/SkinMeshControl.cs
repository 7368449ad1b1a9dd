/*
 * Deforms a mesh so that parts of it follow child colliders. Start pins each vertex lying in a
 * collider's bounds to that collider, keeping its position in collider space. It then links each
 * pinned vertex to triangle neighbours that are neither pinned nor inside the helper's bounds,
 * recording their rest offsets. Each physics step, pinned vertices move with their colliders, and
 * linked neighbours ease toward the pinned vertex minus their offset. The helper is used only
 * during Start and is destroyed at its end.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkinMeshControl : MonoBehaviour
{
	public GameObject sourceGO;
	public GameObject helper;
	private Mesh sourceMesh;
	private List<BonePoint> bonePoints;
	private Vector3[] vertises;
	private Collider[] boneColliders;
	public float springKoff = 5.0f;
	
	void Start ()
	{
		MeshFilter msF = sourceGO.GetComponent(typeof(MeshFilter)) as MeshFilter;
		// The mesh property gives this object its own copy, so the edits below change only this
		// object.
		sourceMesh = msF.mesh;
		if (sourceMesh == null) {
			Debug.Log("mesh not found");
			return;
		} 
		// This includes colliders on this object itself. A vertex inside several colliders' bounds
		// yields one bone point per collider.
		Component[] colliders = GetComponentsInChildren(typeof(Collider)); 
		bonePoints = new List<BonePoint>();
		List<BonePoint> notBonePoints = new List<BonePoint>(); 
		foreach (Collider o in colliders) {
			if (o == null) continue;
			for (int j=0;j<sourceMesh.vertexCount;j++) {				
				Vector3 point = sourceGO.transform.TransformPoint(sourceMesh.vertices[j]);
				// Bounds are axis-aligned world boxes, so a vertex can be inside a rotated
				// collider's box but outside its shape.
				if (o.bounds.Contains(point)) {
					// The point is kept in the collider's local space, which FixedUpdate maps back
					// each step so the vertex follows the collider.
					bonePoints.Add(new BonePoint(point,j,o.transform.InverseTransformPoint(point),o));
				} else {
					notBonePoints.Add(new BonePoint(point,j,Vector3.zero,null));
				}
			} 
		}
		// Steps through the triangles three indices at a time. In each triangle holding a bone
		// vertex, the other two corners are linked to that bone if eligible, once per triangle
		// they share.
		for (int i=0;i<sourceMesh.triangles.Length;i+=3) {
			for (int j=0;j<bonePoints.Count;j++) {
				if (sourceMesh.triangles[i] == bonePoints[j].vertexIndex) {
					if (CheckToContains(sourceMesh.triangles[i + 1])) AddBonePoint(j,i + 1);
					if (CheckToContains(sourceMesh.triangles[i + 2])) AddBonePoint(j,i + 2);
				} else if (sourceMesh.triangles[i + 1] == bonePoints[j].vertexIndex) {
					if (CheckToContains(sourceMesh.triangles[i])) AddBonePoint(j,i);
					if (CheckToContains(sourceMesh.triangles[i + 2])) AddBonePoint(j,i + 2);
				} else if (sourceMesh.triangles[i + 2] == bonePoints[j].vertexIndex) {
					if (CheckToContains(sourceMesh.triangles[i + 1])) AddBonePoint(j,i + 1);
					if (CheckToContains(sourceMesh.triangles[i])) AddBonePoint(j,i);
				} 
			}
		}
		Debug.Log("bone count " + bonePoints.Count);
		// The helper must exist until CheckToContains is done with it, so it is removed only after
		// linking.
		Destroy(helper);
	}
	private void AddBonePoint (int mainIndx, int currIndx) {
		// The rest offset from neighbour to bone vertex in mesh space. For example, a bone at
		// (1,0,0) and a neighbour at (1,-0.5,0) give (0,0.5,0).
		Vector3 d = sourceMesh.vertices[bonePoints[mainIndx].vertexIndex] - sourceMesh.vertices[sourceMesh.triangles[currIndx]];
		bonePoints[mainIndx].soIndexes.Add(new SoBonePoint(sourceMesh.triangles[currIndx],d));
	}
	
	/// <summary>
	/// A vertex is eligible only outside the helper collider's world bounds and when it is not a
	/// bone vertex itself.
	/// </summary>
	private bool CheckToContains (int idx) {
		if (helper.collider.bounds.Contains(sourceGO.transform.TransformPoint(sourceMesh.vertices[idx]))) {
			return false;	
		}
		for (int i=0;i<bonePoints.Count;i++) {
			if (idx == bonePoints[i].vertexIndex) return false;
		}
		return true;
	}
	
	private void OnDrawGizmos () {
		if (bonePoints == null) return;
		Color c = Gizmos.color;
		for (int i=0;i<bonePoints.Count;i++) {
			Gizmos.color = Color.green;
			// Green marks bone vertices at their initial world positions, and yellow marks linked
			// neighbours at their current positions.
			Gizmos.DrawSphere(bonePoints[i].position, 0.05f);
			for (int j=0;j<bonePoints[i].soIndexes.Count;j++) {
				Gizmos.color = Color.yellow;
				Gizmos.DrawSphere(sourceGO.transform.TransformPoint(sourceMesh.vertices[bonePoints[i].soIndexes[j].vertexIndex]), 0.05f);
			}
		}
		Gizmos.color = c;
	}
	void FixedUpdate () {
		if (bonePoints == null) {			
			return;
		}
		// vertices returns a copy, so the edits take effect only when assigned back below.
		Vector3[] verts = sourceMesh.vertices;
		for (int i=0;i<bonePoints.Count;i++) {			
			// Maps collider-local to world and then to mesh-local, so the bone vertex tracks its
			// collider.
			verts[bonePoints[i].vertexIndex] = sourceGO.transform.InverseTransformPoint(bonePoints[i].attachedCollider.transform.TransformPoint(bonePoints[i].aPosition));
			for (int j=0;j<bonePoints[i].soIndexes.Count;j++) {
				// In FixedUpdate deltaTime is the fixed step, so with 0.02 and springKoff 5 a
				// neighbour closes 10% of its gap per step. Since Lerp clamps, a factor of 1 or
				// more snaps it straight there.
				verts[bonePoints[i].soIndexes[j].vertexIndex] = Vector3.Lerp(verts[bonePoints[i].soIndexes[j].vertexIndex],verts[bonePoints[i].vertexIndex] - bonePoints[i].soIndexes[j].distance,Time.deltaTime * springKoff);
			}
		}
		sourceMesh.vertices = verts;
		sourceMesh.RecalculateBounds();
		// Bounds and normals are recomputed so culling and lighting match the moved vertices.
		sourceMesh.RecalculateNormals();
		verts= null;
	}
}
/// <summary>
/// Holds one pinned vertex: its initial world position, its mesh index, its collider-space
/// position, its collider and its linked neighbours.
/// </summary>
public class BonePoint
{
	public Vector3 position;
	public int vertexIndex;
	public List<SoBonePoint> soIndexes;
	public Vector3 aPosition;
	public Collider attachedCollider;
	
	public BonePoint () {}
	public BonePoint (Vector3 _pos, int _indx, Vector3 _aPos, Collider _collider) {
		this.position = _pos;
		this.vertexIndex = _indx;
		this.soIndexes = new List<SoBonePoint>();
		this.aPosition = _aPos;
		this.attachedCollider = _collider;
	}
}
public class SoBonePoint
{
	public int vertexIndex;
	public Vector3 distance;
	public SoBonePoint(){}
	public SoBonePoint(int idx, Vector3 _distance) {
		this.vertexIndex = idx;
		this.distance = _distance;
	}
}
