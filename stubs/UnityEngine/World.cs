// Stand-in for the Unity engine's physics, navigation, terrain, camera and renderer, kept plain:
// colliders are axis-aligned boxes, the ground is the active terrain's flat surface, agents walk
// straight, and the camera only turns screen points into rays and back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			if (!bounds.IntersectRay(ray, out float d) || d > maxDistance) return false;
			hit = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = this };
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
	}

	public class TerrainCollider : Collider
	{
		public override Bounds bounds
		{
			get
			{
				Vector3 s = GetComponent<Terrain>().size;
				return new Bounds(transform.position + new Vector3(s.x, s.y - 1, s.z) / 2, new Vector3(s.x, s.y + 1, s.z));
			}
		}
	}

	public class CharacterController : Collider
	{
		public float height = 2, radius = 0.5f;
		HashSet<Collider> inside = new HashSet<Collider>();
		public override Bounds bounds { get { return new Bounds(transform.position, new Vector3(radius * 2, height, radius * 2)); } }

		// Moves, stays on or above the terrain, and sends OnTriggerEnter to each trigger box
		// newly entered.
		public void Move(Vector3 motion)
		{
			Vector3 p = transform.position + motion;
			Terrain t = Terrain.activeTerrain;
			if (t != null) p.y = Mathf.Max(p.y, t.transform.position.y + t.size.y + height / 2);
			transform.position = p;
			Bounds me = bounds;
			foreach (Collider c in Physics.Colliders().Where(c => c.isTrigger && c.bounds.Intersects(me)).ToList())
				if (inside.Add(c)) c.gameObject.SendMessage("OnTriggerEnter", this, SendMessageOptions.DontRequireReceiver);
			inside.RemoveWhere(c => !c || !c.bounds.Intersects(me));
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		const int IgnoreRaycast = 2;

		internal static IEnumerable<Collider> Colliders()
		{
			return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled);
		}

		// Nearest box first; a box the ray starts inside is skipped, as is the Ignore Raycast layer.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance = Mathf.Infinity)
		{
			hit = new RaycastHit { distance = Mathf.Infinity };
			Ray ray = new Ray(origin, direction);
			foreach (Collider c in Colliders())
				if (c.gameObject.layer != IgnoreRaycast && c.Raycast(ray, out RaycastHit h, maxDistance) && h.distance < hit.distance) hit = h;
			return hit.collider != null;
		}

		public static bool Linecast(Vector3 start, Vector3 end)
		{
			return Raycast(start, end - start, out RaycastHit hit, Vector3.Distance(start, end));
		}
	}

	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
	public struct NavMeshHit { public Vector3 position; }

	public static class NavMesh
	{
		// Puts the point on the active terrain's surface, within its extent.
		public static bool SamplePosition(Vector3 source, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			Terrain t = Terrain.activeTerrain;
			hit = new NavMeshHit { position = source };
			if (t == null) return false;
			Vector3 o = t.transform.position;
			hit.position = new Vector3(Mathf.Clamp(source.x, o.x, o.x + t.size.x), o.y + t.size.y, Mathf.Clamp(source.z, o.z, o.z + t.size.z));
			return true;
		}
	}

	// Walks straight toward its destination, at its own height, until within stoppingDistance. As
	// in Unity, a path set is ready at the agent's next update, and Stop holds it until Resume.
	public class NavMeshAgent : Behaviour
	{
		Vector3 destination;
		bool pathPending, stopped;
		public float speed = 3.5f;
		public float stoppingDistance;
		public bool hasPath { get; private set; }
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public float remainingDistance { get { return hasPath ? Vector3.Distance(transform.position, destination) : 0; } }

		public bool SetDestination(Vector3 target)
		{
			NavMesh.SamplePosition(target, out NavMeshHit hit, 100, -1);
			destination = hit.position;
			pathPending = true;
			return true;
		}
		public void Stop() { hasPath = false; stopped = true; }
		public void Resume() { stopped = false; }
		public bool Warp(Vector3 position) { transform.position = position; return true; }

		void Update()
		{
			hasPath |= pathPending;
			pathPending = false;
			if (stopped || !hasPath || remainingDistance <= stoppingDistance) return;
			Vector3 target = destination;
			target.y = transform.position.y;
			transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
		}
	}

	// A flat terrain: size.x and size.z its extent from its corner, size.y its surface's height.
	public class Terrain : Behaviour
	{
		public Vector3 size = new Vector3(100, 0, 100);
		public static Terrain activeTerrain { get { return (Terrain)Object.FindObjectOfType(typeof(Terrain)); } }
		public float SampleHeight(Vector3 worldPosition) { return size.y; }
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60;
		public float farClipPlane = 1000;
		public Color backgroundColor;
		public float[] layerCullDistances = new float[32];
		public bool orthographic;
		public float orthographicSize = 5;
		public Rect rect = new Rect(0, 0, 1, 1);

		public static Camera main
		{
			get { return Engine.objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad); }

		public Ray ScreenPointToRay(Vector3 screen)
		{
			float aspect = (float)Screen.width / Screen.height;
			float nx = screen.x / Screen.width * 2 - 1, ny = screen.y / Screen.height * 2 - 1;
			if (orthographic)
				return new Ray(transform.position + transform.right * (nx * orthographicSize * aspect) + transform.up * (ny * orthographicSize), transform.forward);
			float h = HalfHeight(1);
			return new Ray(transform.position, transform.forward + transform.right * (nx * h * aspect) + transform.up * (ny * h));
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 p = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float aspect = (float)Screen.width / Screen.height, h = HalfHeight(p.z);
			return new Vector3((p.x / (h * aspect) + 1) / 2 * Screen.width, (p.y / h + 1) / 2 * Screen.height, p.z);
		}
	}

	// Its bounds lie around its transform.
	public class Renderer : Component
	{
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class Mesh : Object { public Vector3[] vertices = new Vector3[0]; }
	public class MeshFilter : Component { public Mesh mesh; }
}
