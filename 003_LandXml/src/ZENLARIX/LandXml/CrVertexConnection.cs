namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A string line between a vertex of the previous cross section (back) and one of this cross
	/// section (front); a continue connection has no front vertex.
	/// </summary>
	public class CrVertexConnection
	{
		private CrVertex m_CrVertexBack;
		private CrVertex m_CrVertexFront;

		public CrVertex CrVertexBack
		{
			get { return m_CrVertexBack; }
		}

		public CrVertex CrVertexFront
		{
			get { return m_CrVertexFront; }
		}

		internal CrVertexConnection(CrVertex back, CrVertex front)
		{
			m_CrVertexBack = back;
			m_CrVertexFront = front;
		}
	}
}
