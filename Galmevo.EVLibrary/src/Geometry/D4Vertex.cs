namespace Galmevo.EVLibrary
{
	/// <summary>
	/// A vertex of the triangulation, in single precision as GL takes it.
	/// </summary>
	public struct D4Vertex
	{
		public float X, Y, Z;

		public D4Vertex(float x, float y, float z)
		{
			X = x;
			Y = y;
			Z = z;
		}

		public static T3DVector ToT3DVector(D4Vertex v)
		{
			return new T3DVector(v.X, v.Y, v.Z);
		}
	}
}
