// Engine stand-in (stubs/UnityEngine): Unity's maths types, as Unity documents them.
using System;
using System.Globalization;

namespace UnityEngine {
	public static class Mathf {
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public const float Deg2Rad = PI / 180f;
		public const float Rad2Deg = 180f / PI;

		public static float Abs(float f) { return Math.Abs(f); }
		public static float Sign(float f) { return f >= 0f ? 1f : -1f; }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Tan(float f) { return (float)Math.Tan(f); }
		public static float Acos(float f) { return (float)Math.Acos(f); }
		public static float Atan2(float y, float x) { return (float)Math.Atan2(y, x); }
		public static float Floor(float f) { return (float)Math.Floor(f); }
		public static float Min(float a, float b) { return a < b ? a : b; }
		public static float Max(float a, float b) { return a > b ? a : b; }
		public static float Clamp(float value, float min, float max) { return value < min ? min : value > max ? max : value; }
		public static float Clamp01(float value) { return Clamp(value, 0f, 1f); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Random {
		static System.Random rng = new System.Random();

		/// <summary>
		/// A seed yields System.Random's sequence here, not the sequence Unity produces for the
		/// same seed.
		/// </summary>
		public static void InitState(int seed) { rng = new System.Random(seed); }

		// 0 to 1, both ends included.
		public static float value { get { return (float)(rng.Next() / (double)(int.MaxValue - 1)); } }

		// Both ends included.
		public static float Range(float min, float max) { return min + (max - min) * value; }

		// max excluded; min when both are equal; swapped when min is above max.
		public static int Range(int min, int max) {
			if (min == max) return min;
			if (min > max) { int t = min; min = max; max = t; }
			return rng.Next(min, max);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
		public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
		public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
		public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }

		public float sqrMagnitude { get { return x * x + y * y + z * z; } }
		public float magnitude { get { return Mathf.Sqrt(sqrMagnitude); } }

		// Zero when too short to give a direction.
		public Vector3 normalized {
			get {
				float m = magnitude;
				return m > 1e-5f ? this / m : zero;
			}
		}

		public void Normalize() { this = normalized; }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator -(Vector3 a) { return new Vector3(-a.x, -a.y, -a.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }

		// Approximate, as in Unity: equal when closer than 1e-5.
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).sqrMagnitude < 1e-10f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }

		public override bool Equals(object other) {
			return other is Vector3 v && x.Equals(v.x) && y.Equals(v.y) && z.Equals(v.z);
		}
		public override int GetHashCode() { return HashCode.Combine(x, y, z); }

		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public static Vector3 Cross(Vector3 a, Vector3 b) {
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }

		// Unsigned angle in degrees, 0 when either vector is zero.
		public static float Angle(Vector3 from, Vector3 to) {
			float d = (float)Math.Sqrt((double)from.sqrMagnitude * to.sqrMagnitude);
			if (d < 1e-15f) return 0f;
			return Mathf.Acos(Mathf.Clamp(Dot(from, to) / d, -1f, 1f)) * Mathf.Rad2Deg;
		}

		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp01(t); }

		// Turns the direction by angle and blends the length linearly; t is clamped to 0..1.
		public static Vector3 Slerp(Vector3 a, Vector3 b, float t) {
			t = Mathf.Clamp01(t);
			float la = a.magnitude, lb = b.magnitude;
			if (la < 1e-6f || lb < 1e-6f) return Lerp(a, b, t);
			Vector3 na = a / la, nb = b / lb;
			float dot = Mathf.Clamp(Dot(na, nb), -1f, 1f);
			float theta = Mathf.Acos(dot) * t;
			if (theta < 1e-6f) return Lerp(a, b, t);
			Vector3 rel = nb - na * dot;
			if (rel.sqrMagnitude < 1e-12f) {
				rel = Cross(na, Mathf.Abs(na.x) < 0.9f ? right : up);
			}
			rel.Normalize();
			return (na * Mathf.Cos(theta) + rel * Mathf.Sin(theta)) * (la + (lb - la) * t);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion {
		public float x, y, z, w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(
				a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
				a.w * b.y + a.y * b.w + a.z * b.x - a.x * b.z,
				a.w * b.z + a.z * b.w + a.x * b.y - a.y * b.x,
				a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}

		public static Vector3 operator *(Quaternion q, Vector3 v) {
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			return new Vector3(
				(1f - (yy + zz)) * v.x + (xy - wz) * v.y + (xz + wy) * v.z,
				(xy + wz) * v.x + (1f - (xx + zz)) * v.y + (yz - wx) * v.z,
				(xz - wy) * v.x + (yz + wx) * v.y + (1f - (xx + yy)) * v.z);
		}

		// Approximate, as in Unity: the same rotation within rounding.
		public static bool operator ==(Quaternion a, Quaternion b) { return Dot(a, b) > 0.999999f; }
		public static bool operator !=(Quaternion a, Quaternion b) { return !(a == b); }

		public override bool Equals(object other) {
			return other is Quaternion q && x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}
		public override int GetHashCode() { return HashCode.Combine(x, y, z, w); }

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		// Degrees between two rotations, 0..180.
		public static float Angle(Quaternion a, Quaternion b) {
			float dot = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
			return dot > 0.999999f ? 0f : Mathf.Acos(dot) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion AngleAxis(float angle, Vector3 axis) {
			axis.Normalize();
			float h = angle * Mathf.Deg2Rad * 0.5f, s = Mathf.Sin(h);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, Mathf.Cos(h));
		}

		public static Quaternion Inverse(Quaternion q) {
			float n = Dot(q, q);
			if (n < 1e-20f) return q;
			return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
		}

		// Degrees; Z is applied first, then X, then Y.
		public static Quaternion Euler(float x, float y, float z) {
			return AngleAxis(y, Vector3.up) * AngleAxis(x, Vector3.right) * AngleAxis(z, Vector3.forward);
		}
		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		// Each angle in 0..360; Euler(eulerAngles) gives back the same rotation.
		public Vector3 eulerAngles {
			get {
				Quaternion q = this;
				float n = Dot(q, q);
				if (n > 1e-20f && Mathf.Abs(n - 1f) > 1e-6f) {
					float s = 1f / Mathf.Sqrt(n);
					q = new Quaternion(q.x * s, q.y * s, q.z * s, q.w * s);
				}
				float m10 = 2f * (q.x * q.y + q.w * q.z), m11 = 1f - 2f * (q.x * q.x + q.z * q.z);
				float m12 = 2f * (q.y * q.z - q.w * q.x);
				float cx = Mathf.Sqrt(m10 * m10 + m11 * m11);
				float ex = Mathf.Atan2(-m12, cx), ey, ez;
				if (cx > 1e-3f) {
					ey = Mathf.Atan2(2f * (q.x * q.z + q.w * q.y), 1f - 2f * (q.x * q.x + q.y * q.y));
					ez = Mathf.Atan2(m10, m11);
				} else {
					// Gimbal lock: X is at +-90, so Y takes the whole turn about the vertical and Z is 0.
					ey = Mathf.Atan2(-2f * (q.x * q.z - q.w * q.y), 1f - 2f * (q.y * q.y + q.z * q.z));
					ez = 0f;
				}
				return new Vector3(Wrap360(ex * Mathf.Rad2Deg), Wrap360(ey * Mathf.Rad2Deg), Wrap360(ez * Mathf.Rad2Deg));
			}
			set { this = Euler(value); }
		}

		static float Wrap360(float deg) {
			float r = deg - Mathf.Floor(deg / 360f) * 360f;
			return r >= 360f || r < 0f ? 0f : r;
		}

		// Z axis along forward, Y axis as close to upwards as it can be; identity for a zero forward.
		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards) {
			Vector3 f = forward.normalized;
			// A zero forward returns identity silently here, while Unity also logs that the
			// viewing vector is zero.
			if (f.sqrMagnitude == 0f) return identity;
			Vector3 r = Vector3.Cross(upwards, f);
			if (r.sqrMagnitude < 1e-12f) {
				// forward along upwards: the shortest turn from Vector3.forward.
				Vector3 axis = Vector3.Cross(Vector3.forward, f);
				if (axis.sqrMagnitude < 1e-12f) return f.z > 0f ? identity : new Quaternion(0f, 1f, 0f, 0f);
				return AngleAxis(Vector3.Angle(Vector3.forward, f), axis);
			}
			r.Normalize();
			Vector3 u = Vector3.Cross(f, r);
			float m00 = r.x, m01 = u.x, m02 = f.x;
			float m10 = r.y, m11 = u.y, m12 = f.y;
			float m20 = r.z, m21 = u.z, m22 = f.z;
			float trace = m00 + m11 + m22;
			if (trace > 0f) {
				float s = Mathf.Sqrt(trace + 1f) * 2f;
				return new Quaternion((m21 - m12) / s, (m02 - m20) / s, (m10 - m01) / s, 0.25f * s);
			}
			if (m00 > m11 && m00 > m22) {
				float s = Mathf.Sqrt(1f + m00 - m11 - m22) * 2f;
				return new Quaternion(0.25f * s, (m01 + m10) / s, (m02 + m20) / s, (m21 - m12) / s);
			}
			if (m11 > m22) {
				float s = Mathf.Sqrt(1f + m11 - m00 - m22) * 2f;
				return new Quaternion((m01 + m10) / s, 0.25f * s, (m12 + m21) / s, (m02 - m20) / s);
			}
			float s2 = Mathf.Sqrt(1f + m22 - m00 - m11) * 2f;
			return new Quaternion((m02 + m20) / s2, (m12 + m21) / s2, 0.25f * s2, (m10 - m01) / s2);
		}

		static Quaternion SlerpUnclamped(Quaternion a, Quaternion b, float t) {
			float dot = Dot(a, b);
			if (dot < 0f) {
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
				dot = -dot;
			}
			float wa, wb;
			if (dot > 0.9995f) {
				wa = 1f - t;
				wb = t;
			} else {
				float theta = Mathf.Acos(dot), sin = Mathf.Sin(theta);
				wa = Mathf.Sin((1f - t) * theta) / sin;
				wb = Mathf.Sin(t * theta) / sin;
			}
			Quaternion r = new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
			float n = Mathf.Sqrt(Dot(r, r));
			return n < 1e-10f ? identity : new Quaternion(r.x / n, r.y / n, r.z / n, r.w / n);
		}

		// Turns from toward to by at most maxDegreesDelta, never past to.
		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta) {
			float angle = Angle(from, to);
			if (angle == 0f) return to;
			float t = maxDegreesDelta / angle;
			return t >= 1f ? to : SlerpUnclamped(from, to, t);
		}

		public override string ToString() {
			return string.Format(CultureInfo.InvariantCulture, "({0:F5}, {1:F5}, {2:F5}, {3:F5})", x, y, z, w);
		}
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

		public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
	}

	public struct Plane {
		public Vector3 normal { get; set; }
		public float distance { get; set; }

		public Plane(Vector3 inNormal, Vector3 inPoint) {
			normal = inNormal.normalized;
			distance = -Vector3.Dot(normal, inPoint);
		}

		// Signed: positive on the side the normal points to.
		public float GetDistanceToPoint(Vector3 point) { return Vector3.Dot(normal, point) + distance; }
	}

	public struct Bounds {
		public Vector3 center { get; set; }
		public Vector3 extents { get; set; }

		public Bounds(Vector3 center, Vector3 size) {
			this.center = center;
			extents = size * 0.5f;
		}
	}

	public struct Ray {
		Vector3 dir;

		public Vector3 origin { get; set; }
		public Vector3 direction { get { return dir; } set { dir = value.normalized; } }

		public Ray(Vector3 origin, Vector3 direction) {
			this.origin = origin;
			dir = direction.normalized;
		}

		public Vector3 GetPoint(float distance) { return origin + dir * distance; }
	}
}
