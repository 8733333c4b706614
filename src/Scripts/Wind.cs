/*
 * Keeps a non-negative wind speed and, while the object is selected in the editor, draws an arrow
 * outline pointing along its local +Z axis.
 */
using UnityEngine;

public class Wind : MonoBehaviour {
	
	[MinValue(0)]
	public float m_Speed = 1;
	
	void OnDrawGizmosSelected () {
		Vector3[] Point = new Vector3[]{
			new Vector3(0, 0,  1.5F),
			new Vector3(1, 0,  0.5F),
			new Vector3(0.5F, 0,  0.5F),
			new Vector3(0.5F, 0, -1),
			new Vector3(-0.5F, 0, -1),
			new Vector3(-0.5F, 0,  0.5F),
			new Vector3(-1, 0,  0.5F),
			new Vector3(0, 0,  1.5F)
		};
		// Drawing in local space makes the arrow follow the object's position, rotation and scale.
		Gizmos.matrix = transform.localToWorldMatrix;
		int length = Point.Length;
		for (int i = 0; i < length; i ++)
			Gizmos.DrawLine (Point[i], Point[(i+1)%length]);
		// Turning 90 degrees about local Z redraws the arrow in the local YZ plane, crossing the
		// first outline.
		Gizmos.matrix *= Matrix4x4.TRS (Vector3.zero, Quaternion.Euler (0, 0, 90), Vector3.one);
		for (int i = 0; i < length; i ++)
			Gizmos.DrawLine (Point[i], Point[(i+1)%length]);
	}
	
}
