/*
 * Ripples a mesh each frame: every vertex is offset along one axis by sin(Time.time·speed +
 * x+y+z)·scale, using its original coordinates, and the result is written back to the mesh.
 * Whenever the 0.06 s timer is due, the vertex at index gets double amplitude for that frame.
 */
using UnityEngine;

[System.Serializable]
public class SinusCurveModifier : MonoBehaviour {

	[System.NonSerialized] public static int AXIS_X = 0;
	[System.NonSerialized] public static int AXIS_Y = 1;
	[System.NonSerialized] public static int AXIS_Z = 2;
	
	public float scale = 1.0f;
	public float speed = 1.0f;
	
	public int axis = AXIS_Z;
	
	private float timer;
	private int index;
	
	private Vector3[] baseVertices;
	private Vector3[] currentVertices;
	
	public MeshFilter meshFilter;
	private Mesh mesh;

	public virtual void Start () {
		// In Unity, reading MeshFilter.mesh gives this object its own mesh instance, so the shared
		// asset is not edited.
		mesh = meshFilter.mesh;
		
		// Offsets are always computed from these originals, so they never accumulate.
		if (baseVertices == null) baseVertices = mesh.vertices;
		currentVertices = new Vector3[baseVertices.Length];
	}
	
	public virtual void Update () {
		if (LoopHandler.gameInPause) return;
		
		float dt = Time.deltaTime;
		if (dt > 0.0625f) dt = 0.0625f;
		
		timer += dt;
		
		for (int idx = index; idx < currentVertices.Length; idx++) {
			Vector3 vertex = baseVertices[idx];
		
			// Because timer is reset here, this branch can pass only on the first loop pass, the
			// vertex at index.
			if (timer >= 0.06f) {
				index = idx;
				timer = 0;
				
				if (axis == AXIS_X) vertex.x += Mathf.Sin(Time.time * speed + baseVertices[idx].x + baseVertices[idx].y + baseVertices[idx].z) * (scale * 2);
				else if (axis == AXIS_Y) vertex.y += Mathf.Sin(Time.time * speed + baseVertices[idx].x + baseVertices[idx].y + baseVertices[idx].z) * (scale * 2);
				else if (axis == AXIS_Z) vertex.z += Mathf.Sin(Time.time * speed + baseVertices[idx].x + baseVertices[idx].y + baseVertices[idx].z) * (scale * 2);
			} else {
				// Summing the coordinates gives each vertex its own phase. With scale 1, a vertex
				// at the origin gets +1 when Time.time·speed is π/2.
				if (axis == AXIS_X) vertex.x += Mathf.Sin(Time.time * speed + baseVertices[idx].x + baseVertices[idx].y + baseVertices[idx].z) * scale;
				else if (axis == AXIS_Y) vertex.y += Mathf.Sin(Time.time * speed + baseVertices[idx].x + baseVertices[idx].y + baseVertices[idx].z) * scale;
				else if (axis == AXIS_Z) vertex.z += Mathf.Sin(Time.time * speed + baseVertices[idx].x + baseVertices[idx].y + baseVertices[idx].z) * scale;
			}

			currentVertices[idx] = vertex;
		}
		
		if (index >= currentVertices.Length) index = 0;
		
		mesh.vertices = currentVertices;
	}
	
	public virtual void Main () { }
	
}
