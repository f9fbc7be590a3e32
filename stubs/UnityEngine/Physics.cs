// Stand-in for the Unity engine: a plain physics and particle model, not Unity's. Boxes are
// axis-aligned (rotation is ignored); bodies have mass 1, no gravity and move in x and y only;
// a body stops at a box it runs into instead of bouncing. Left out: other collider shapes,
// triggers, joints, layers, friction and particle rendering.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public float drag;
		public bool isKinematic;
		internal Vector3 force;

		/// <summary>Added to the velocity over the next fixed step.</summary>
		public void AddForce(Vector3 theForce) { force = force + theForce; }
	}

	public class Collider : Behaviour
	{
		static int itsCount;
		internal readonly int id = ++itsCount;

		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>The rigidbody this collider moves with: its own, else its nearest parent's.</summary>
		internal Rigidbody body {
			get {
				for (var aTransform = transform; aTransform != null; aTransform = aTransform.parent) {
					var aBody = aTransform.GetComponent<Rigidbody>();
					if (aBody) return aBody;
				}
				return null;
			}
		}
	}

	/// <summary>A box of size around its transform's position.</summary>
	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		public override Bounds bounds { get { return new Bounds(transform.position, size); } }
	}

	public class Collision
	{
		/// <summary>The other object's collider.</summary>
		public Collider collider { get; internal set; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		/// <summary>The transform of the collider's rigidbody, else of the collider.</summary>
		public Transform transform { get; internal set; }
		public float distance { get; internal set; }
	}

	public static class Physics
	{
		const float Epsilon = 1e-4f;
		static Dictionary<(int, int), (Collider, Collider)> itsContacts = new Dictionary<(int, int), (Collider, Collider)>();

		internal static void Reset() { itsContacts.Clear(); }

		/// <summary>The enabled colliders of the scene.</summary>
		internal static List<Collider> Colliders()
		{
			var aList = new List<Collider>();
			foreach (var aComponent in Engine.LiveComponents()) {
				var aCollider = aComponent as Collider;
				if (aCollider != null && aCollider.enabled) aList.Add(aCollider);
			}
			return aList;
		}

		/// <summary>Boxes that share some volume, not just a face.</summary>
		internal static bool Overlaps(Bounds a, Bounds b)
		{
			Vector3 aMin = a.min, aMax = a.max, bMin = b.min, bMax = b.max;
			return aMin.x < bMax.x - Epsilon && bMin.x < aMax.x - Epsilon && aMin.y < bMax.y - Epsilon && bMin.y < aMax.y - Epsilon && aMin.z < bMax.z - Epsilon && bMin.z < aMax.z - Epsilon;
		}

		/// <summary>One fixed step: forces and drag, moves that stop at boxes not already
		/// entered, then the collision messages of the contacts that begin, stay and end.</summary>
		internal static void Simulate(float theStep)
		{
			var aColliders = Colliders();
			var aTouched = new Dictionary<(int, int), (Collider, Collider)>();
			foreach (var aComponent in Engine.LiveComponents()) {
				var aBody = aComponent as Rigidbody;
				if (aBody == null || aBody.isDestroyed) continue;
				var aVelocity = aBody.velocity + aBody.force * theStep;
				aBody.force = Vector3.zero;
				if (aBody.isKinematic) continue;
				aVelocity = aVelocity * Math.Max(0, 1 - aBody.drag * theStep);
				var aOwn = aBody.GetComponent<Collider>();
				for (var aAxis = 0; aAxis < 2; aAxis++) {
					var aMove = ((aAxis == 0) ? aVelocity.x : aVelocity.y) * theStep;
					if (aMove == 0) continue;
					if (aOwn && aOwn.enabled) {
						var aStart = aOwn.bounds;
						var aMoved = aStart;
						aMoved.center = aStart.center + Axis(aAxis, aMove);
						var isStopped = false;
						foreach (var aOther in aColliders) {
							var aBox = aOther.bounds;
							if (aOther == aOwn || aOther.body == aBody || Overlaps(aStart, aBox) || !Overlaps(aMoved, aBox)) continue;
							var aGap = (aMove > 0) ? Get(aBox.min, aAxis) - Get(aStart.max, aAxis) : Get(aBox.max, aAxis) - Get(aStart.min, aAxis);
							aMove = (aMove > 0) ? Math.Max(0, Math.Min(aMove, aGap)) : Math.Min(0, Math.Max(aMove, aGap));
							aTouched[Key(aOwn, aOther)] = (aOwn, aOther);
							isStopped = true;
						}
						if (isStopped) {
							if (aAxis == 0) aVelocity.x = 0; else aVelocity.y = 0;
						}
					}
					aBody.transform.position = aBody.transform.position + Axis(aAxis, aMove);
				}
				aBody.velocity = aVelocity;
			}
			foreach (var aComponent in Engine.LiveComponents()) {
				var aBody = aComponent as Rigidbody;
				var aOwn = (aBody == null) ? null : aBody.GetComponent<Collider>();
				if (!aOwn || !aOwn.enabled) continue;
				var aOwnBox = aOwn.bounds;
				foreach (var aOther in aColliders) {
					if (aOther != aOwn && aOther.body != aBody && Overlaps(aOwnBox, aOther.bounds)) aTouched[Key(aOwn, aOther)] = (aOwn, aOther);
				}
			}
			var aLast = itsContacts;
			itsContacts = aTouched;
			foreach (var aPair in aTouched) {
				var aMessage = aLast.ContainsKey(aPair.Key) ? "OnCollisionStay" : "OnCollisionEnter";
				Engine.Send(new[] { aPair.Value.Item1.gameObject }, aMessage, new Collision { collider = aPair.Value.Item2 }, SendMessageOptions.DontRequireReceiver);
				Engine.Send(new[] { aPair.Value.Item2.gameObject }, aMessage, new Collision { collider = aPair.Value.Item1 }, SendMessageOptions.DontRequireReceiver);
			}
			foreach (var aPair in aLast) {
				if (aTouched.ContainsKey(aPair.Key)) continue;
				if (aPair.Value.Item1) Engine.Send(new[] { aPair.Value.Item1.gameObject }, "OnCollisionExit", Engine.NoValue, SendMessageOptions.DontRequireReceiver);
				if (aPair.Value.Item2) Engine.Send(new[] { aPair.Value.Item2.gameObject }, "OnCollisionExit", Engine.NoValue, SendMessageOptions.DontRequireReceiver);
			}
		}

		static (int, int) Key(Collider a, Collider b) { return (Math.Min(a.id, b.id), Math.Max(a.id, b.id)); }
		static Vector3 Axis(int theAxis, float theValue) { return (theAxis == 0) ? new Vector3(theValue, 0, 0) : new Vector3(0, theValue, 0); }
		static float Get(Vector3 theVector, int theAxis) { return (theAxis == 0) ? theVector.x : theVector.y; }

		public static RaycastHit[] RaycastAll(Vector3 theOrigin, Vector3 theDirection, float theDistance)
		{
			var aHits = new List<RaycastHit>();
			foreach (var aCollider in Colliders()) {
				if (aCollider.bounds.IntersectRay(new Ray(theOrigin, theDirection), out var aDistance) && aDistance <= theDistance) aHits.Add(Hit(aCollider, aDistance));
			}
			return aHits.ToArray();
		}

		/// <summary>The nearest box, grown by the radius, that the ray meets within the distance;
		/// boxes that hold the start point are passed over.</summary>
		public static bool SphereCast(Vector3 theOrigin, float theRadius, Vector3 theDirection, out RaycastHit theHit, float theDistance)
		{
			theHit = new RaycastHit();
			var isHit = false;
			foreach (var aCollider in Colliders()) {
				var aBounds = aCollider.bounds;
				aBounds.size = aBounds.size + new Vector3(2, 2, 2) * theRadius;
				if (aBounds.Contains(theOrigin) || !aBounds.IntersectRay(new Ray(theOrigin, theDirection), out var aDistance) || aDistance > theDistance) continue;
				if (!isHit || aDistance < theHit.distance) theHit = Hit(aCollider, aDistance);
				isHit = true;
			}
			return isHit;
		}

		static RaycastHit Hit(Collider theCollider, float theDistance)
		{
			var aBody = theCollider.body;
			return new RaycastHit { collider = theCollider, transform = aBody ? aBody.transform : theCollider.transform, distance = theDistance };
		}
	}

	public struct Particle
	{
		public Vector3 position;
		public Vector3 velocity;
		public float size;
		/// <summary>Seconds left to live.</summary>
		public float energy;
		public Color color;
	}

	/// <summary>Particles fly straight until their energy runs out. With collides set (host side),
	/// a particle whose path enters a box from outside dies there and the emitter's scripts get
	/// OnParticleCollision with the box's object.</summary>
	public class ParticleEmitter : Component
	{
		public bool collides;
		readonly List<Particle> itsParticles = new List<Particle>();

		public int particleCount { get { return itsParticles.Count; } }
		public Particle[] particles { get { return itsParticles.ToArray(); } }

		public void Emit(Vector3 thePosition, Vector3 theVelocity, float theSize, float theEnergy, Color theColor)
		{
			itsParticles.Add(new Particle { position = thePosition, velocity = theVelocity, size = theSize, energy = theEnergy, color = theColor });
		}

		public void ClearParticles() { itsParticles.Clear(); }

		internal void Simulate(float theStep)
		{
			var aBoxes = new List<(Collider, Bounds)>();
			if (collides) {
				foreach (var aCollider in Physics.Colliders()) aBoxes.Add((aCollider, aCollider.bounds));
			}
			var aLast = itsParticles.ToArray();
			itsParticles.Clear();
			foreach (var aParticle in aLast) {
				var aMoved = aParticle;
				aMoved.energy -= theStep;
				if (aMoved.energy <= 0) continue;
				var aPath = aParticle.velocity * theStep;
				Collider aHit = null;
				var aNearest = aPath.magnitude;
				foreach (var aBox in aBoxes) {
					if (!aBox.Item2.Contains(aParticle.position) && aBox.Item2.IntersectRay(new Ray(aParticle.position, aPath), out var aDistance) && aDistance <= aNearest) {
						aHit = aBox.Item1;
						aNearest = aDistance;
					}
				}
				if (aHit != null) {
					Engine.Send(new[] { gameObject }, "OnParticleCollision", aHit.gameObject, SendMessageOptions.DontRequireReceiver);
					continue;
				}
				aMoved.position = aParticle.position + aPath;
				itsParticles.Add(aMoved);
			}
		}
	}
}
