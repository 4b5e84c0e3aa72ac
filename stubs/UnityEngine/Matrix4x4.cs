// Stand-in for the Unity engine: Matrix4x4 (column vectors, M * v). Kept as the transpose in a
// System.Numerics matrix, which uses row vectors.
using N = System.Numerics;

namespace UnityEngine
{
	public struct Matrix4x4
	{
		N.Matrix4x4 t;
		Matrix4x4(N.Matrix4x4 t) { this.t = t; }

		public static Matrix4x4 identity => new Matrix4x4(N.Matrix4x4.Identity);

		public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s) => new Matrix4x4(
			N.Matrix4x4.CreateScale(s.x, s.y, s.z) * N.Matrix4x4.CreateFromQuaternion(new N.Quaternion(q.x, q.y, q.z, q.w))
			* N.Matrix4x4.CreateTranslation(pos.x, pos.y, pos.z));

		public Matrix4x4 inverse => N.Matrix4x4.Invert(t, out N.Matrix4x4 i) ? new Matrix4x4(i) : new Matrix4x4(new N.Matrix4x4());

		public Vector3 MultiplyPoint(Vector3 p)
		{
			N.Vector4 r = N.Vector4.Transform(new N.Vector4(p.x, p.y, p.z, 1f), t);
			return new Vector3(r.X / r.W, r.Y / r.W, r.Z / r.W);
		}

		public Vector3 MultiplyPoint3x4(Vector3 p) { N.Vector3 r = N.Vector3.Transform(new N.Vector3(p.x, p.y, p.z), t); return new Vector3(r.X, r.Y, r.Z); }
		public Vector3 MultiplyVector(Vector3 v) { N.Vector3 r = N.Vector3.TransformNormal(new N.Vector3(v.x, v.y, v.z), t); return new Vector3(r.X, r.Y, r.Z); }

		public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b) => new Matrix4x4(b.t * a.t);
		/// <summary>
		/// Compares every element exactly, while Unity compares the four columns as Vector4s, whose
		/// == allows a tiny difference.
		/// </summary>
		public static bool operator ==(Matrix4x4 a, Matrix4x4 b) => a.t == b.t;
		public static bool operator !=(Matrix4x4 a, Matrix4x4 b) => a.t != b.t;
		public override bool Equals(object o) => o is Matrix4x4 m && m.t.Equals(t);
		public override int GetHashCode() => t.GetHashCode();
	}
}
