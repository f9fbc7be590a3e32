// Stand-in for the Unity engine: the object model (Object, GameObject, Component, Behaviour,
// MonoBehaviour) and the coroutine yields. Leaves out layers, active flags, hide flags and
// serialization; Instantiate copies public fields only, and only GameObjects are instantiated or
// destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		public string name = string.Empty;
		internal bool isDestroyed;

		/// <summary>False for null and for a destroyed object.</summary>
		public static implicit operator bool(Object theObject) { return theObject != null && !theObject.isDestroyed; }

		/// <summary>Clones a GameObject with its children, and wakes the clone.</summary>
		public static Object Instantiate(Object theOriginal)
		{
			// Only a GameObject is accepted here, and any other Object throws
			// InvalidCastException; Unity also clones a component, together with its GameObject.
			var aSource = ((GameObject)theOriginal).transform;
			return Instantiate(theOriginal, aSource.position, aSource.rotation);
		}

		public static Object Instantiate(Object theOriginal, Vector3 thePosition, Quaternion theRotation)
		{
			var aSource = (GameObject)theOriginal;
			var aMap = new Dictionary<object, object>();
			var aClone = CloneTree(aSource, null, aMap);
			aClone.name = aSource.name + "(Clone)";
			aClone.transform.localPosition = thePosition;
			aClone.transform.localRotation = theRotation;
			foreach (var aPair in aMap) {
				if (!(aPair.Key is Component)) continue;
				foreach (var aField in aPair.Key.GetType().GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance)) {
					var aValue = aField.GetValue(aPair.Key);
					// Elements of a copied array keep pointing at the source tree, since only the
					// array itself is cloned; Unity also remaps references inside serialized
					// arrays to the clone's objects.
					if (aValue != null && aMap.ContainsKey(aValue)) aValue = aMap[aValue];
					else if (aValue is Array) aValue = ((Array)aValue).Clone();
					aField.SetValue(aPair.Value, aValue);
				}
			}
			Engine.Awaken(aClone);
			return aClone;
		}

		static GameObject CloneTree(GameObject theSource, Transform theParent, Dictionary<object, object> theMap)
		{
			var aClone = new GameObject(theSource.name);
			aClone.tag = theSource.tag;
			theMap[theSource] = aClone;
			theMap[theSource.transform] = aClone.transform;
			aClone.transform.SetParentLocal(theParent, theSource.transform.localPosition, theSource.transform.localRotation);
			foreach (var aComponent in theSource.components) {
				if (aComponent is Transform) continue;
				theMap[aComponent] = aClone.AddComponent(aComponent.GetType());
			}
			foreach (var aChild in theSource.transform.children.ToArray()) CloneTree(aChild.gameObject, aClone.transform, theMap);
			return aClone;
		}

		/// <summary>Deferred to the end of the frame; the object takes its children along.</summary>
		public static void Destroy(Object theObject)
		{
			// Passing a component throws InvalidCastException here; Unity removes just that
			// component from its GameObject.
			if (theObject) Engine.RequestDestroy((GameObject)theObject);
		}

		public static Object[] FindObjectsOfType(Type theType)
		{
			var aFound = new List<Component>();
			foreach (var aComponent in Engine.LiveComponents()) {
				if (theType.IsInstanceOfType(aComponent)) aFound.Add(aComponent);
			}
			var aArray = Array.CreateInstance(theType, aFound.Count);
			for (var i = 0; i < aFound.Count; i++) aArray.SetValue(aFound[i], i);
			return (Object[])aArray;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly List<Component> components = new List<Component>();
		internal bool isPrefab;
		Transform itsTransform;

		/// <summary>A new object is part of the running scene.</summary>
		public GameObject(string theName)
		{
			name = theName;
			itsTransform = (Transform)AddComponent(typeof(Transform));
			Engine.Register(this);
		}

		public Transform transform { get { return itsTransform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type theType)
		{
			var aComponent = (Component)Activator.CreateInstance(theType);
			aComponent.gameObject = this;
			components.Add(aComponent);
			Engine.ComponentsChanged();
			return aComponent;
		}

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		public Component GetComponent(Type theType)
		{
			foreach (var aComponent in components) {
				if (theType.IsInstanceOfType(aComponent)) return aComponent;
			}
			return null;
		}

		public void SendMessage(string theMessage, object theValue, SendMessageOptions theOptions)
		{
			Engine.Send(new[] { this }, theMessage, theValue, theOptions);
		}

		public void BroadcastMessage(string theMessage) { BroadcastMessage(theMessage, SendMessageOptions.RequireReceiver); }

		public void BroadcastMessage(string theMessage, SendMessageOptions theOptions)
		{
			var aObjects = new List<GameObject>();
			transform.CollectTree(aObjects);
			Engine.Send(aObjects, theMessage, Engine.NoValue, theOptions);
		}

		/// <summary>
		/// The name is matched whole, so a name with slashes finds nothing here; Unity reads such a
		/// name as a path down the hierarchy.
		/// </summary>
		public static GameObject Find(string theName)
		{
			foreach (var aObject in Engine.LiveObjects()) {
				if (aObject.name == theName) return aObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string theTag)
		{
			foreach (var aObject in Engine.LiveObjects()) {
				if (aObject.tag == theTag) return aObject;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type theType) { return gameObject.GetComponent(theType); }
		public void SendMessage(string theMessage, object theValue, SendMessageOptions theOptions) { gameObject.SendMessage(theMessage, theValue, theOptions); }
		public void BroadcastMessage(string theMessage, SendMessageOptions theOptions) { gameObject.BroadcastMessage(theMessage, theOptions); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool isAwake;
		internal bool isStarted;

		/// <summary>Runs the routine at once up to its first yield; it then belongs to this behaviour.</summary>
		public Coroutine StartCoroutine(IEnumerator theRoutine) { return Engine.StartCoroutine(this, theRoutine); }
		public Coroutine StartCoroutine_Auto(IEnumerator theRoutine) { return StartCoroutine(theRoutine); }

		/// <summary>
		/// Writes to standard error; Unity sends the message to its log as Debug.Log does.
		/// </summary>
		public static void print(object theMessage) { Console.Error.WriteLine(theMessage); }
	}

	public class YieldInstruction { }

	/// <summary>Resumes once that many seconds of game time have passed.</summary>
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float theSeconds) { seconds = theSeconds; }
	}

	/// <summary>Resumes after this frame's OnGUI.</summary>
	public class WaitForEndOfFrame : YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int resumeFrame;
		internal double resumeTime;
		internal bool atEndOfFrame;
		internal bool isDone;
	}
}
