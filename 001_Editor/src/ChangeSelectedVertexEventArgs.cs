/*
 * Event arguments naming a chainage, layer and vertex for a vertex selection; DrawXZCtrl reuses
 * one instance and may set all three to null.
 */
using System;
using ZENLARIX.LandXml;

namespace Editor
{
	public class ChangeSelectedVertexEventArgs : EventArgs
	{
		private CrChainage m_CrChainage;
		private CrLayer m_CrLayer;
		private CrVertex m_CrVertex;
		public CrChainage CrChainage
		{
			get	{ return m_CrChainage; }
			set	{ m_CrChainage = value; }
		}
		public CrLayer CrLayer
		{
			get	{ return m_CrLayer; }
			set	{ m_CrLayer = value; }
		}
		public CrVertex CrVertex
		{
			get	{ return m_CrVertex; }
			set	{ m_CrVertex = value; }
		}
	}
}
