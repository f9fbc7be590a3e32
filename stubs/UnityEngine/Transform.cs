// Stand-in for the Unity engine: Transform, a position and rotation in a parent/child hierarchy.
// Leaves out scale, Space.World and the other members the scripts do not call.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component
	{
		Vector3 itsLocalPosition;
		Quaternion itsLocalRotation = Quaternion.identity;
		Transform itsParent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get { return itsLocalPosition; } set { itsLocalPosition = value; } }
		public Quaternion localRotation { get { return itsLocalRotation; } set { itsLocalRotation = value; } }

		public Vector3 position {
			get { return (itsParent == null) ? itsLocalPosition : itsParent.TransformPoint(itsLocalPosition); }
			set { itsLocalPosition = (itsParent == null) ? value : itsParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation {
			get { return (itsParent == null) ? itsLocalRotation : itsParent.rotation * itsLocalRotation; }
			set { itsLocalRotation = (itsParent == null) ? value : itsParent.rotation.inverse * value; }
		}

		/// <summary>World angles in degrees, 0 to 360.</summary>
		public Vector3 eulerAngles {
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Transform root { get { return (itsParent == null) ? this : itsParent.root; } }
		public int childCount { get { return children.Count; } }

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent {
			get { return itsParent; }
			set {
				var aPosition = position;
				var aRotation = rotation;
				SetParentLocal(value, itsLocalPosition, itsLocalRotation);
				position = aPosition;
				rotation = aRotation;
			}
		}

		internal void SetParentLocal(Transform theParent, Vector3 thePosition, Quaternion theRotation)
		{
			if (itsParent != null) itsParent.children.Remove(this);
			itsParent = theParent;
			if (itsParent != null) itsParent.children.Add(this);
			itsLocalPosition = thePosition;
			itsLocalRotation = theRotation;
		}

		/// <summary>A direct child by name, or null.</summary>
		public Transform Find(string theName)
		{
			// A name with slashes is compared whole here; Unity's Transform.Find follows it as a
			// path through the children.
			foreach (var aChild in children) {
				if (aChild.gameObject.name == theName) return aChild;
			}
			return null;
		}

		public Vector3 TransformPoint(Vector3 thePoint) { return position + rotation * thePoint; }
		public Vector3 TransformDirection(Vector3 theDirection) { return rotation * theDirection; }
		public Vector3 InverseTransformPoint(Vector3 thePoint) { return rotation.inverse * (thePoint - position); }
		public Vector3 InverseTransformDirection(Vector3 theDirection) { return rotation.inverse * theDirection; }

		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 theTranslation) { position = position + rotation * theTranslation; }

		internal void CollectTree(List<GameObject> theList)
		{
			theList.Add(gameObject);
			foreach (var aChild in children) aChild.CollectTree(theList);
		}
	}
}
