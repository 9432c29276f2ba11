/*
 * Static geometry helpers: square view-cone tests in an object's local space, a nearest-vertex
 * search over a mesh, dropping a point onto a collider with a downward ray, levelled turning and
 * sampling the active terrain's height.
 */
using UnityEngine;

public class TALVOLIOUtils : MonoBehaviour {
	/// <summary>
	/// The cone's half-width at depth z is z/2, about 26.6 degrees off axis each way. Any point
	/// behind the transform (negative z) fails.
	/// </summary>
	public static bool isPointInSimpleFrustum45( Transform xform, Vector3 point ) {
		Vector3 p = xform.InverseTransformPoint(point);

		if (Mathf.Abs(p.x) > p.z/2) {	// Horizontal
			return false;
		}

		if (Mathf.Abs(p.y) > p.z/2) {	// Vertical
			return false;
		}

		return true;
	}

	/// <summary>
	/// The half-width equals the depth, 45 degrees each way: local (3,0,4) passes and (5,0,4)
	/// fails.
	/// </summary>
	public static bool isPointInSimpleFrustum90( Transform xform, Vector3 point ) {
        Vector3 p = xform.InverseTransformPoint(point);

		if (Mathf.Abs(p.x) > p.z) {	// Horizontal
			return false;
		}
		
		if (Mathf.Abs(p.y) > p.z) {	// Vertical
			return false;
		}
		return true;
	}

	/// <summary>
	/// The general form: factor 2 matches the 45 version and factor 1 the 90 version, and larger
	/// factors narrow the cone.
	/// </summary>
	public static bool isPointInSimpleFrustum( Transform xform, Vector3 point, float factor ) {
		Vector3 p = xform.InverseTransformPoint(point);
		
		if (Mathf.Abs(p.x) > p.z/factor) {	// Horizontal
			return false;
		}
		
		if (Mathf.Abs(p.y) > p.z/factor) {	// Vertical
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Checks every vertex of the MeshFilter's mesh in local space by squared distance and returns
	/// the closest in world space; an empty mesh yields the transform's origin.
	/// </summary>
	public static Vector3 NearestVertexTo (Transform xform, Vector3 point) {
        point = xform.InverseTransformPoint(point);
        Mesh mesh = xform.gameObject.GetComponent<MeshFilter>().mesh;
		float minDistanceSqr = Mathf.Infinity;
		Vector3 nearestVertex = Vector3.zero;
		foreach (Vector3 vertex in mesh.vertices) {
			Vector3 diff = point - vertex;
			float dist = diff.sqrMagnitude;
			if (dist < minDistanceSqr) {
				minDistanceSqr = dist;
				nearestVertex = vertex;
			}
		}
        return xform.TransformPoint(nearestVertex);
    }

		
    public static bool PlaceObject(GameObject dest, Vector3 pt, out Vector3 outPt) {
		RaycastHit hit;
		Ray ray;
		ray = new Ray();
		outPt = pt;
		// The ray starts at y 1000 above the given x and z and reaches 1000 units down, so only
		// surfaces between y 0 and 1000 can be hit. On a miss, outPt is the input point and the
		// method returns false.
		pt.y = 1000f;
		ray.origin = pt;
		ray.direction = new Vector3(0f, -1f, 0f);
		 if (dest.collider.Raycast(ray, out hit, 1000f)) {
        outPt = hit.point;
        return true;
        } 
		return false;
	}

	public static void TurnTowards(GameObject go, Vector3 pos) {
		// The target is levelled to the object's own height so LookAt only yaws it.
		pos.y = go.transform.position.y;
		go.transform.LookAt(pos);
	}

    /// <summary>
    /// Returns SampleHeight's value, which is relative to the terrain's position, or 0 when no
    /// terrain is active.
    /// </summary>
    public static float PlaceOnTerrain ( Vector3 pt ) {
        Terrain terrain = Terrain.activeTerrain;

        if (terrain != null)
        {
            float height = terrain.SampleHeight(pt);
            Debug.Log("Sample Height: " + height);
            return height;
		}
		Debug.Log ("WTF");
		return 0f;
	}
}
