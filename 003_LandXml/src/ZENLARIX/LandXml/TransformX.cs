namespace ZENLARIX.LandXml
{
	/// <summary>
	/// Maps a world X value to a screen X value.
	/// </summary>
	public delegate float TransformX(double value);
}
