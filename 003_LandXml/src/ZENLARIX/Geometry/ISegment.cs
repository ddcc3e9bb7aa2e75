namespace ZENLARIX.Geometry
{
	/// <summary>
	/// A chain of plan elements, measured by station from its start.
	/// </summary>
	public interface ISegment
	{
		Point3D PointStart { get; }

		/// <summary>
		/// Nearest point of the chain to the given point, its station and the distance to it.
		/// </summary>
		void ProjectPoint(out Point3D projected, out double station, out double offset, Point3D point);
	}
}
