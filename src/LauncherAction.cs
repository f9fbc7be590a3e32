/*
 * Runs a launcher that builds a stack of four itsMayfly0 pieces on a rising guide, then keeps
 * launching pooled MayflyMotor objects. In itsPhase 1 to 4, Update builds the stack. Phase 5 is a
 * hold. In phase 6 the guide rises, and each climb of 0.25 starts a launch of the single
 * itsMayfly1 child. A launch runs itsMayfly1 through four timed rotations. It then passes its
 * position and itsLaunchSpeed to a MayflyMotor through Setup and Sortie, and parks itsMayfly1
 * again. After five launches it waits itsInterval in phase 5; enough type-5 hits destroy it.
 */
using UnityEngine;
using System;

[Serializable]
public class LauncherAction : MonoBehaviour
{
	// static var
	static Vector3[] itsLaunchEulerTable;
	static float[] itsLaunchTimingTable;

	// original
	public GameObject itsMayfly0 = null;
	public GameObject itsMayfly1 = null;
	public GameObject itsMayfly3 = null;
	public float itsInterval = 0.0f;
	public int itsMaxLife;
	public GameObject itsExplosion = null;

	// work
	Transform itsTransform;
	Transform itsParent;
	Transform itsLaunchGuide;
	Transform itsLaunchTop;
	int itsPhase;
	int itsLife;
	float itsHoldTime;
	int itsLaunchCountShort;
	GameObject itsMayfly1Instance;
	float itsLaunchTime;
	int itsLaunchIndex;
	Vector3 itsLaunchSpeed;
	MayflyMotor[] itsMayfly3Table;
	int itsMayfly3Index;
	bool itsMayfly3Mode;
	
	public virtual void Awake()
	{
		if (itsLaunchEulerTable == null) {
			itsLaunchEulerTable         = new Vector3[4];
			itsLaunchEulerTable[0]	    = new Vector3(0, 0, 0);
			itsLaunchEulerTable[1]	    = new Vector3(120, 0, 0);
			itsLaunchEulerTable[2]	    = new Vector3(240, 0, 0);
			itsLaunchEulerTable[3]	    = new Vector3(0, 0, 0);
			itsLaunchTimingTable        = new float[4];
			itsLaunchTimingTable[0]     = 0.0f;
			itsLaunchTimingTable[1]     = 0.04f;
			itsLaunchTimingTable[2]     = 0.14f;
			itsLaunchTimingTable[3]     = 0.24f;
		}
		
		itsTransform = transform;
		itsPhase = 0;
		itsLife = itsMaxLife;
		itsHoldTime = float.PositiveInfinity;
		itsLaunchCountShort = 0;
		// 4 means no launch is running, so the fire block skips it; phase 6 starts a launch by
		// setting it to 0.
		itsLaunchIndex = 4;
		// Pool of at most 50 launched objects, filled in order, then reused from slot 0 once
		// itsMayfly3Mode turns false.
		itsMayfly3Table = new MayflyMotor[50];
		itsMayfly3Index = 0;
		itsMayfly3Mode = true;
	}

	public virtual void Start()
	{
		itsParent = itsTransform.parent;
		itsLaunchGuide = (new GameObject("LaunchGuide")).transform;
		itsLaunchGuide.parent = itsTransform;
		itsLaunchGuide.localPosition = new Vector3(0, -0.75f, 0);
		itsLaunchGuide.localRotation = Quaternion.identity;
		// Kept parked 50 units back along z whenever no launch is running.
		itsMayfly1Instance = Instantiate(itsMayfly1, itsTransform.position + new Vector3(0, 0, -50), Quaternion.identity) as GameObject;
		itsMayfly1Instance.transform.parent = itsTransform;
		itsLaunchSpeed = itsTransform.TransformDirection(new Vector3(-2.4f, 1.0f, 0));
		itsPhase = 1;
	}

	public virtual void Update()
	{
		GameObject theInstance = null;

		if (itsPhase < 5) {
			// move the launch guide
			if (itsLaunchGuide.localPosition.y >= -1.00f + (0.25f * itsPhase)) {
				theInstance = Instantiate(itsMayfly0, itsLaunchGuide.TransformPoint(new Vector3(0, 0.625f - (0.25f * itsPhase), 0)), Quaternion.identity) as GameObject;
				theInstance.transform.parent = itsLaunchGuide;
				if (itsPhase == 1) itsLaunchTop = theInstance.transform;
				itsPhase++;
			} else {
			}
			if (itsPhase < 5) {
				itsLaunchGuide.Translate(Vector3.up * 0.75f * Time.deltaTime);
			} else {
				itsLaunchGuide.localPosition = Vector3.zero;
				itsHoldTime = Time.time + 2.0f;
			}
		} else {
			// fire
			if (itsLaunchIndex < 4) {
				// Advances at most one table entry per frame, so a long frame delays later
				// rotations rather than skipping them.
				if (itsLaunchTimingTable[itsLaunchIndex] < Time.time - itsLaunchTime) {
					itsMayfly1Instance.transform.Find("FacePlaneHub").eulerAngles = itsLaunchEulerTable[itsLaunchIndex];
					itsLaunchIndex++;
				}
				if (itsLaunchIndex < 4) {
					itsMayfly1Instance.transform.Translate(itsLaunchSpeed * Time.deltaTime);
				} else {
					itsMayfly1Instance.collider.enabled = false;
					if (itsMayfly3Mode) {
						itsMayfly3Table[itsMayfly3Index] = (Instantiate(itsMayfly3, itsTransform.position, Quaternion.identity) as GameObject).GetComponent<MayflyMotor>();
						itsMayfly3Table[itsMayfly3Index].Setup(itsMayfly3Index);
						itsMayfly3Table[itsMayfly3Index].transform.parent = itsParent;
					}
					itsMayfly3Table[itsMayfly3Index].Sortie(itsMayfly1Instance.transform.position, itsLaunchSpeed);
					if (itsMayfly3Index < 49) {
						itsMayfly3Index++;
					} else {
						itsMayfly3Index = 0;
						itsMayfly3Mode = false;
					}
					itsMayfly1Instance.transform.position = itsTransform.position + new Vector3(0, 0, -50);
				}
			}
			if (itsPhase == 5) {
				if (itsHoldTime < Time.time) {
					itsLaunchCountShort = 0;
					itsPhase = 6;
				} else {
				}
			} else {
				// A new launch waits until the previous one has finished.
				if (itsLaunchGuide.localPosition.y >= 0.25f && itsLaunchIndex > 3) {
					itsMayfly1Instance.transform.position = itsLaunchTop.position + itsLaunchGuide.TransformDirection(itsLaunchSpeed * Time.deltaTime);
					itsLaunchGuide.localPosition = new Vector3(0, itsLaunchGuide.localPosition.y - 0.25f, 0);
					itsMayfly1Instance.collider.enabled = true;
					itsLaunchCountShort++;
					itsLaunchTime = Time.time;
					itsLaunchIndex = 0;
				} else {
				}
				// move the launch guide
				if (itsLaunchCountShort < 5) {
					itsLaunchGuide.Translate(Vector3.up * Time.deltaTime);
				} else {
					itsLaunchGuide.localPosition = Vector3.zero;
					itsHoldTime = Time.time + itsInterval;
					itsPhase = 5;
				}
			}
		}
	}

	public virtual void ObjectCollided(int theTargetType)
	{
		if (theTargetType == 5 && itsPhase < 9) {
			if (itsLife > 1) {
				itsLife--;
			} else {
				itsPhase = 9;
				Instantiate(itsExplosion, itsTransform.position, Quaternion.identity);
				Destroy(gameObject);
			}
		}
	}

}
