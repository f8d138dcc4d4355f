using System;

namespace Eldetro.Common
{
	/// <summary>
	/// A 3D vector of floats with value semantics. Y is up; the heading turns about Y (0 along +Z,
	/// growing towards +X) and the pitch rises towards +Y. Angles are in radians, except in the
	/// RotateDeg*Ortho methods, which take degrees and turn by whole quarter turns only.
	/// </summary>
	public struct vec3
	{
		public float X, Y, Z;

		public vec3(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public vec3(vec3 other)
			: this(other.X, other.Y, other.Z)
		{
		}

		public static vec3 operator +(vec3 a, vec3 b) { return new vec3(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
		public static vec3 operator -(vec3 a, vec3 b) { return new vec3(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
		public static vec3 operator -(vec3 a) { return new vec3(-a.X, -a.Y, -a.Z); }
		public static vec3 operator *(vec3 a, float f) { return new vec3(a.X * f, a.Y * f, a.Z * f); }
		public static vec3 operator /(vec3 a, float f) { return new vec3(a.X / f, a.Y / f, a.Z / f); }
		/// <summary>
		/// The dot product.
		/// </summary>
		public static float operator *(vec3 a, vec3 b) { return a.X * b.X + a.Y * b.Y + a.Z * b.Z; }
		public static bool operator ==(vec3 a, vec3 b) { return a.X == b.X && a.Y == b.Y && a.Z == b.Z; }
		public static bool operator !=(vec3 a, vec3 b) { return !(a == b); }

		public override bool Equals(object obj) { return obj is vec3 && (vec3)obj == this; }
		public override int GetHashCode() { return X.GetHashCode() ^ (Y.GetHashCode() * 397) ^ (Z.GetHashCode() * 7919); }

		public vec3 CrossP(vec3 b) { return new vec3(Y * b.Z - Z * b.Y, Z * b.X - X * b.Z, X * b.Y - Y * b.X); }
		public float SquaredLength() { return this * this; }
		public float Length() { return (float)Math.Sqrt(SquaredLength()); }
		public void Negate() { this = -this; }

		public float Heading() { return (float)Math.Atan2(X, Z); }
		public float Pitch() { return (float)Math.Atan2(Y, Math.Sqrt(X * X + Z * Z)); }

		/// <summary>
		/// The angle between this vector and v, from 0 to pi; ifZero when either has no length.
		/// </summary>
		public float Angle(vec3 v, float ifZero)
		{
			double lengths = Math.Sqrt((double)SquaredLength() * v.SquaredLength());
			if (lengths == 0) return ifZero;
			return (float)Math.Acos(Math.Max(-1.0, Math.Min(1.0, (this * v) / lengths)));
		}

		/// <summary>
		/// The unit vector whose Heading() and Pitch() are the given angles.
		/// </summary>
		public static vec3 DirectionVector(float heading, float pitch)
		{
			double c = Math.Cos(pitch);
			return new vec3((float)(Math.Sin(heading) * c), (float)Math.Sin(pitch), (float)(Math.Cos(heading) * c));
		}

		/// <summary>
		/// Turns about Y so that the heading grows by a.
		/// </summary>
		public void RotateH(float a) { turn(ref Z, ref X, Math.Cos(a), Math.Sin(a)); }
		/// <summary>
		/// Turns about X so that a vector along +Z pitches up by a.
		/// </summary>
		public void RotateP(float a) { turn(ref Z, ref Y, Math.Cos(a), Math.Sin(a)); }
		/// <summary>
		/// Turns about Z, from +X towards +Y.
		/// </summary>
		public void RotateB(float a) { turn(ref X, ref Y, Math.Cos(a), Math.Sin(a)); }
		/// <summary>
		/// Bank first, then pitch, then heading.
		/// </summary>
		public void Rotate(float h, float p, float b)
		{
			RotateB(b);
			RotateP(p);
			RotateH(h);
		}

		public void RotateDegHOrtho(float d) { turn(ref Z, ref X, quarterCos(d), quarterSin(d)); }
		public void RotateDegPOrtho(float d) { turn(ref Z, ref Y, quarterCos(d), quarterSin(d)); }
		public void RotateDegBOrtho(float d) { turn(ref X, ref Y, quarterCos(d), quarterSin(d)); }
		public void RotateDegOrtho(float h, float p, float b)
		{
			RotateDegBOrtho(b);
			RotateDegPOrtho(p);
			RotateDegHOrtho(h);
		}

		/// <summary>
		/// Turns the plane (a, b) so that +a goes towards +b.
		/// </summary>
		private static void turn(ref float a, ref float b, double cos, double sin)
		{
			double na = a * cos - b * sin;
			double nb = a * sin + b * cos;
			a = (float)na;
			b = (float)nb;
		}

		/// <summary>
		/// Exact sine and cosine of the nearest whole quarter turn to d degrees.
		/// </summary>
		private static int quarters(float d) { return (int)(((long)Math.Round(d / 90.0) % 4 + 4) % 4); }
		private static double quarterSin(float d) { return new[] { 0, 1, 0, -1 }[quarters(d)]; }
		private static double quarterCos(float d) { return new[] { 1, 0, -1, 0 }[quarters(d)]; }
	}
}
