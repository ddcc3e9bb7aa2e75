using System.Drawing;
using System.Xml;
using ZENLARIX.Geometry;

namespace ZENLARIX.LandXml
{
	/// <summary>
	/// An element that has a name, an enabled state and a place in the drawing.
	/// </summary>
	public class XmlGeometry : XmlElement, IXmlGeometry
	{
		#region Variables
		private string m_Name = string.Empty;
		private bool m_IsEnable = true;
		private object m_Parent;
		#endregion

		#region Properties
		public string Name
		{
			get { return m_Name; }
			set { m_Name = value; }
		}

		/// <summary>
		/// A disabled element is left out of an export (WriteMethod.DoNotParse).
		/// </summary>
		public bool IsEnable
		{
			get { return m_IsEnable; }
			set { m_IsEnable = value; }
		}

		/// <summary>
		/// The element that holds this one, where it is known.
		/// </summary>
		public object Parent
		{
			get { return m_Parent; }
		}
		#endregion

		#region Constructors
		protected XmlGeometry(string tag) : base(tag)
		{
		}
		#endregion

		#region Methods
		internal void SetParent(object parent)
		{
			m_Parent = parent;
		}

		/// <summary>
		/// Takes the name from the name attribute after reading.
		/// </summary>
		protected void ReadName()
		{
			string name = GetAttribute("name");
			m_Name = name == null ? string.Empty : name;
		}

		public virtual void Draw(Graphics g, XmlDrawProperties properties)
		{
		}

		/// <summary>
		/// World extent of the element; RectangleD.Empty when it has none.
		/// </summary>
		internal virtual RectangleD GetBoundRect()
		{
			return RectangleD.Empty;
		}

		public override void Write(XmlTextWriter writer, WriteMethod method)
		{
			if (method == WriteMethod.DoNotParse && !m_IsEnable)
				return;
			if (GetAttribute("name") != null || m_Name.Length > 0)
				SetAttribute("name", m_Name);
			base.Write(writer, method);
		}
		#endregion
	}
}
