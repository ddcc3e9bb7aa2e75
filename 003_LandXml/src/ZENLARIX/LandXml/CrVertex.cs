/*
 * Reads a CrossSectPnt's "code" attribute as its name, and its text as offset then height. Write
 * puts the current values back into the attribute and text before the base class writes the
 * element. PlanPoint is neither read nor written.
 */
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// A cross-section vertex (CrossSectPnt): its name (code), offset and height.
	/// </summary>
	public class CrVertex : XmlElement
	{
		#region Variables
		private string m_Name;
		private double m_Offset;
		private double m_Height;
		private Point3D m_PlanPoint;
		#endregion

		#region Properties
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		public double Offset
		{
			get { return m_Offset; }
			set { m_Offset = value; }
		}

		public double Height
		{
			get { return m_Height; }
			set { m_Height = value; }
		}

		/// <summary>
		/// Position in plan, set by XmlAlignment.ComputeCrossSection.
		/// </summary>
		internal Point3D PlanPoint
		{
			get { return m_PlanPoint; }
			set { m_PlanPoint = value; }
		}
		#endregion

		public CrVertex(XmlTextReader reader)
		{
			Read(reader);
			m_Name = GetAttribute("code");
			// For example, "3.5 101.2" gives offset 3.5 and height 101.2. With fewer than two
			// values both stay 0, and any extra values are ignored.
			string[] values = XmlUtils.Split(m_Text, ' ');
			if (values.Length >= 2)
			{
				m_Offset = ToDouble(values[0]);
				m_Height = ToDouble(values[1]);
			}
		}

		public override void Write(XmlTextWriter writer, WriteMethod method)
		{
			// Refreshing the attribute and text here makes the output reflect changes made through
			// the properties.
			SetAttribute("code", m_Name);
			m_Text = ToString(m_Offset) + " " + ToString(m_Height);
			base.Write(writer, method);
		}
	}
}
