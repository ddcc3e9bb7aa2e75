namespace ZENLARIX.LandXml
{
	/// <summary>
	/// Maps a world Y value to a screen Y value.
	/// </summary>
	public delegate float TransformY(double value);
}
