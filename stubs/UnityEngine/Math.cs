// Stand-in for the Unity engine: vectors, rotations, matrices, colours, rectangles, boxes, rays,
// Mathf and Random, with only the members the scripts and the start program use. Rotations follow
// Unity's convention (Euler angles in degrees, applied z, then x, then y); scale is left out of
// transforms.
using System;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float theX, float theY) { x = theX; y = theY; }

		public static Vector2 zero { get { return new Vector2(0, 0); } }
		public static Vector2 one { get { return new Vector2(1, 1); } }
		public float magnitude { get { return MathF.Sqrt(x * x + y * y); } }
		public Vector2 normalized { get { var aLength = magnitude; return (aLength > 1e-5f) ? this / aLength : zero; } }

		public static Vector2 Scale(Vector2 a, Vector2 b) { return new Vector2(a.x * b.x, a.y * b.y); }
		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float theX, float theY, float theZ) { x = theX; y = theY; z = theZ; }

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public float magnitude { get { return MathF.Sqrt(x * x + y * y + z * z); } }
		public Vector3 normalized { get { var aLength = magnitude; return (aLength > 1e-5f) ? this / aLength : zero; } }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		/// <summary>The angle between two directions in degrees, 0 to 180.</summary>
		public static float Angle(Vector3 from, Vector3 to)
		{
			var aLength = from.magnitude * to.magnitude;
			if (aLength < 1e-10f) return 0;
			return MathF.Acos(Math.Clamp(Dot(from, to) / aLength, -1f, 1f)) * Mathf.Rad2Deg;
		}
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float theX, float theY, float theZ, float theW) { x = theX; y = theY; z = theZ; w = theW; }

		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }

		public static Quaternion Euler(float theX, float theY, float theZ)
		{
			var aX = new Quaternion(MathF.Sin(theX * Mathf.Deg2Rad / 2), 0, 0, MathF.Cos(theX * Mathf.Deg2Rad / 2));
			var aY = new Quaternion(0, MathF.Sin(theY * Mathf.Deg2Rad / 2), 0, MathF.Cos(theY * Mathf.Deg2Rad / 2));
			var aZ = new Quaternion(0, 0, MathF.Sin(theZ * Mathf.Deg2Rad / 2), MathF.Cos(theZ * Mathf.Deg2Rad / 2));
			return aY * aX * aZ;
		}

		public static Quaternion Euler(Vector3 theAngles) { return Euler(theAngles.x, theAngles.y, theAngles.z); }

		internal Quaternion inverse { get { return new Quaternion(-x, -y, -z, w); } }

		/// <summary>Angles in degrees, each 0 to 360, that Euler turns back into this rotation.</summary>
		public Vector3 eulerAngles {
			get {
				var aRight = this * Vector3.right;
				var aUp = this * Vector3.up;
				var aForward = this * Vector3.forward;
				var aPitch = MathF.Asin(Math.Clamp(-aForward.y, -1f, 1f));
				float aYaw, aRoll;
				if (MathF.Abs(aForward.y) < 0.9999f) {
					aYaw = MathF.Atan2(aForward.x, aForward.z);
					aRoll = MathF.Atan2(aRight.y, aUp.y);
				} else {
					aYaw = MathF.Atan2(-aRight.z, aRight.x);
					aRoll = 0;
				}
				return new Vector3(Wrap(aPitch * Mathf.Rad2Deg), Wrap(aYaw * Mathf.Rad2Deg), Wrap(aRoll * Mathf.Rad2Deg));
			}
		}

		static float Wrap(float theAngle)
		{
			theAngle %= 360;
			if (theAngle < 0) theAngle += 360;
			return (theAngle > 359.9999f) ? 0 : theAngle;
		}

		public static Quaternion operator *(Quaternion a, Quaternion b)
		{
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			var aResult = q * new Quaternion(v.x, v.y, v.z, 0) * q.inverse;
			return new Vector3(aResult.x, aResult.y, aResult.z);
		}
	}

	/// <summary>Only translation, rotation and scale, applied to points.</summary>
	public struct Matrix4x4
	{
		Quaternion itsRotation;
		Vector3 itsPosition;
		Vector3 itsScale;

		public static Matrix4x4 identity { get { return TRS(Vector3.zero, Quaternion.identity, new Vector3(1, 1, 1)); } }

		public static Matrix4x4 TRS(Vector3 thePosition, Quaternion theRotation, Vector3 theScale)
		{
			var aMatrix = new Matrix4x4();
			aMatrix.itsPosition = thePosition;
			aMatrix.itsRotation = theRotation;
			aMatrix.itsScale = theScale;
			return aMatrix;
		}

		public Vector3 MultiplyPoint(Vector3 thePoint)
		{
			return itsRotation * Vector3.Scale(thePoint, itsScale) + itsPosition;
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float theR, float theG, float theB) : this(theR, theG, theB, 1) { }
		public Color(float theR, float theG, float theB, float theA) { r = theR; g = theG; b = theB; a = theA; }

		public static Color white { get { return new Color(1, 1, 1, 1); } }
	}

	public struct Rect
	{
		public float x;
		public float y;
		public float width;
		public float height;

		public Rect(float theX, float theY, float theWidth, float theHeight) { x = theX; y = theY; width = theWidth; height = theHeight; }

		public bool Contains(Vector3 thePoint)
		{
			return x <= thePoint.x && thePoint.x < x + width && y <= thePoint.y && thePoint.y < y + height;
		}

		public static bool operator ==(Rect a, Rect b) { return a.x == b.x && a.y == b.y && a.width == b.width && a.height == b.height; }
		public static bool operator !=(Rect a, Rect b) { return !(a == b); }
		public override bool Equals(object theOther) { return theOther is Rect && this == (Rect)theOther; }
		public override int GetHashCode() { return HashCode.Combine(x, y, width, height); }
	}

	/// <summary>An axis-aligned box.</summary>
	public struct Bounds
	{
		public Vector3 center;
		public Vector3 size;

		public Bounds(Vector3 theCenter, Vector3 theSize) { center = theCenter; size = theSize; }

		public Vector3 min { get { return center - size / 2; } }
		public Vector3 max { get { return center + size / 2; } }

		public bool Contains(Vector3 thePoint)
		{
			var aMin = min;
			var aMax = max;
			return aMin.x <= thePoint.x && thePoint.x <= aMax.x && aMin.y <= thePoint.y && thePoint.y <= aMax.y && aMin.z <= thePoint.z && thePoint.z <= aMax.z;
		}

		/// <summary>True when the ray meets the box; theDistance is how far along the ray it enters.</summary>
		public bool IntersectRay(Ray theRay, out float theDistance)
		{
			var aMin = min;
			var aMax = max;
			var aNear = 0f;
			var aFar = float.PositiveInfinity;
			theDistance = 0;
			for (var i = 0; i < 3; i++) {
				var aOrigin = (i == 0) ? theRay.origin.x : (i == 1) ? theRay.origin.y : theRay.origin.z;
				var aDirection = (i == 0) ? theRay.direction.x : (i == 1) ? theRay.direction.y : theRay.direction.z;
				var aLow = (i == 0) ? aMin.x : (i == 1) ? aMin.y : aMin.z;
				var aHigh = (i == 0) ? aMax.x : (i == 1) ? aMax.y : aMax.z;
				if (MathF.Abs(aDirection) < 1e-8f) {
					if (aOrigin < aLow || aOrigin > aHigh) return false;
					continue;
				}
				var aT1 = (aLow - aOrigin) / aDirection;
				var aT2 = (aHigh - aOrigin) / aDirection;
				aNear = MathF.Max(aNear, MathF.Min(aT1, aT2));
				aFar = MathF.Min(aFar, MathF.Max(aT1, aT2));
				if (aNear > aFar) return false;
			}
			theDistance = aNear;
			return true;
		}
	}

	public struct Ray
	{
		public Vector3 origin;
		public Vector3 direction;

		public Ray(Vector3 theOrigin, Vector3 theDirection) { origin = theOrigin; direction = theDirection.normalized; }
	}

	public static class Mathf
	{
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = MathF.PI / 180;
		public const float Rad2Deg = 180 / MathF.PI;

		public static float Sin(float f) { return MathF.Sin(f); }
		public static float Cos(float f) { return MathF.Cos(f); }
		public static float Sqrt(float f) { return MathF.Sqrt(f); }
		public static float Pow(float f, float p) { return MathF.Pow(f, p); }
		public static float Abs(float f) { return MathF.Abs(f); }
		/// <summary>1 for zero and above, -1 below.</summary>
		public static float Sign(float f) { return (f >= 0) ? 1 : -1; }
		public static float Round(float f) { return MathF.Round(f); }
		public static int RoundToInt(float f) { return (int)MathF.Round(f); }
		public static int FloorToInt(float f) { return (int)MathF.Floor(f); }
		public static float Min(float a, float b) { return (a < b) ? a : b; }
		public static float Max(float a, float b) { return (a > b) ? a : b; }
		public static int Min(int a, int b) { return (a < b) ? a : b; }
		public static int Max(int a, int b) { return (a > b) ? a : b; }
	}

	/// <summary>Seeded once, so a run with the same input repeats itself.</summary>
	public static class Random
	{
		static System.Random itsGenerator = new System.Random(1);

		public static void InitState(int theSeed) { itsGenerator = new System.Random(theSeed); }

		public static float Range(float theMin, float theMax) { return theMin + (float)itsGenerator.NextDouble() * (theMax - theMin); }

		public static Vector3 insideUnitSphere {
			get {
				while (true) {
					var aPoint = new Vector3(Range(-1, 1), Range(-1, 1), Range(-1, 1));
					if (aPoint.magnitude <= 1) return aPoint;
				}
			}
		}
	}
}
