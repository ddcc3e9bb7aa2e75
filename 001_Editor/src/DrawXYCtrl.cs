/*
 * Draws up to three cross-section chainages as horizontal rows in one world plane. Each vertex
 * offset is an X value, and the rows sit at world Y 100, 200 and 300. OnPaint draws, for every
 * checked layer, the connection lines between neighbouring rows, then a cross at every vertex,
 * then a selection icon over each selected vertex. OnMouseUp maps a click back to a row and a
 * nearby vertex, stores it as the selection and raises that row's event. The ChangeSelectedVertexN
 * handlers take selections made elsewhere, and UpdateControls fits the world view and scroll
 * limits to the chainages.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

using ZENLARIX.Geometry;
using ZENLARIX.LandXml;

namespace Editor
{
	public class DrawXYCtrl : DrawCtrl
	{
		/// <summary>
		/// Raised from OnMouseUp when a click picks a vertex on row 1 (world Y 100); the events
		/// numbered 2 and 3 serve rows 200 and 300 the same way.
		/// </summary>
		public event ChangeSelectedVertexHandler SelectedVertexChanged1;
		public event ChangeSelectedVertexHandler SelectedVertexChanged2;
		public event ChangeSelectedVertexHandler SelectedVertexChanged3;

		private ArrayList m_VisibleLayerCollection;
		/// <summary>
		/// Shown on row Y 100; CrChainage2 uses Y 200 and CrChainage3 uses Y 300. Only this one
		/// must be set before UpdateControls does anything.
		/// </summary>
		private CrChainage m_CrChainage1;
		private CrChainage m_CrChainage2;
		private CrChainage m_CrChainage3;
		/// <summary>
		/// Per-row selected vertex, drawn with the Selected icon at that row's Y.
		/// </summary>
		private CrVertex m_VertexSelected1;
		private CrVertex m_VertexSelected2;
		private CrVertex m_VertexSelected3;

		/// <summary>
		/// Takes a selection made outside this control and repaints. It does not raise
		/// SelectedVertexChanged1, so the change is not echoed back to the sender.
		/// </summary>
		public void ChangeSelectedVertex1(object sender, ChangeSelectedVertexEventArgs e)
		{
			m_VertexSelected1 = e.CrVertex;
			this.Invalidate();
		}

		public void ChangeSelectedVertex2(object sender, ChangeSelectedVertexEventArgs e)
		{
			m_VertexSelected2 = e.CrVertex;
			this.Invalidate();
		}

		public void ChangeSelectedVertex3(object sender, ChangeSelectedVertexEventArgs e)
		{
			m_VertexSelected3 = e.CrVertex;
			this.Invalidate();
		}

		public ArrayList VisibleLayerCollection
		{
			set { m_VisibleLayerCollection = value; }
		}
		public CrChainage CrChainage1
		{
			get { return m_CrChainage1; }
			set { m_CrChainage1 = value; }
		}
		public CrChainage CrChainage2
		{
			get { return m_CrChainage2; }
			set { m_CrChainage2 = value; }
		}
		public CrChainage CrChainage3
		{
			get { return m_CrChainage3; }
			set { m_CrChainage3 = value; }
		}
		public CrVertex VertexSelected1
		{
			get { return m_VertexSelected1; }
			set { m_VertexSelected1 = value; }
		}
		public CrVertex VertexSelected2
		{
			get { return m_VertexSelected2; }
			set { m_VertexSelected2 = value; }
		}
		public CrVertex VertexSelected3
		{
			get { return m_VertexSelected3; }
			set { m_VertexSelected3 = value; }
		}


		public DrawXYCtrl()
		{
			InitializeComponent();
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// DrawXYCtrl
			// 
			this.Name = "DrawXYCtrl";
			this.Size = new System.Drawing.Size(296, 328);
			this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.OnMouseUp);
			this.ResumeLayout(false);

		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);
		}

		/// <summary>
		/// Refits the world rectangle and scroll limits on every resize.
		/// </summary>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			this.UpdateControls();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			// The checked layer list decides what is drawn, so without it only the base painting
			// happens.
			if(Model.Instance.LayersCtrl == null)
				return;

			Graphics g = e.Graphics;

			XmlGeometryCollection connectionLines = new XmlGeometryCollection();

			// i is the world Y of the current row, and the switch picks its chainage. Each
			// connection runs from the previous row (i - 100) to this row. For CrChainage2 (i =
			// 200), a link from back offset 4.0 to front offset 6.5 becomes a line from (4.0, 100)
			// to (6.5, 200).
			for(int i = 100; i <= 300; i += 100)
			{
				CrChainage oCrChainage = null;

				switch(i)
				{
					case 100:
						oCrChainage = this.CrChainage1;
						break;

					case 200:
						oCrChainage = this.CrChainage2;
						break;

					case 300:
						oCrChainage = this.CrChainage3;
						break;
				}

				if(oCrChainage != null)
				{
					foreach(int indexChecked in Model.Instance.LayersCtrl.CheckedIndices)
					{
						Layer layer = (Layer)Model.Instance.LayersCtrl.Items[indexChecked];
						CrLayer crLayer = oCrChainage.GetLayer(layer.Name);

						if(crLayer != null)
						{
							if (crLayer.CrConnections != null)
							{
								if (crLayer.CrConnections.InterpolateCollection != null)
								{
									foreach(CrVertexConnection conn in crLayer.CrConnections.InterpolateCollection)
									{
										XmlLine line = new XmlLine();
										line.Geometry.PointStart = new Point3D(conn.CrVertexBack.Offset, i - 100.0);
										line.Geometry.PointEnd = new Point3D(conn.CrVertexFront.Offset, i);
										connectionLines.Add(line);
									}
								}

								if (crLayer.CrConnections.LinkCollection != null)
								{
									foreach(CrVertexConnection conn in crLayer.CrConnections.LinkCollection)
									{
										XmlLine line = new XmlLine();
										line.Geometry.PointStart = new Point3D(conn.CrVertexBack.Offset, i - 100.0);
										line.Geometry.PointEnd = new Point3D(conn.CrVertexFront.Offset, i);
										connectionLines.Add(line);
									}
								}

								// Continue connections use the back vertex offset at both ends, so
								// they draw as vertical lines at a constant offset.
								if (crLayer.CrConnections.ContinueCollection != null)
								{
									foreach(CrVertexConnection conn in crLayer.CrConnections.ContinueCollection)
									{
										XmlLine line = new XmlLine();
										line.Geometry.PointStart = new Point3D(conn.CrVertexBack.Offset, i - 100.0);
										line.Geometry.PointEnd = new Point3D(conn.CrVertexBack.Offset, i);
										connectionLines.Add(line);
									}
								}

								// Lines are drawn with the current layer's pen. The collection is
								// then cleared, so it holds only one layer's lines at a time.
								XmlDrawProperties dp = new XmlDrawProperties();
								dp.TransformX = new TransformX (m_Panel.AxisX.World2Screen );
								dp.TransformY = new TransformY (m_Panel.AxisY.World2Screen );
								dp.Pen = layer.Pen;

								foreach (IXmlGeometry oXmlGeo in connectionLines)
								{
									oXmlGeo.Draw(g, dp);
								}

								connectionLines.Clear();
								dp.Dispose();
							}
						}
					}
				}
			}

			// Draw SelectedVertex.
			{
				// Second pass after all lines, so crosses and icons are painted on top of them.
				for(int i = 100; i <= 300; i += 100)
				{
					CrChainage oCrChainage = null;

					switch(i)
					{
						case 100:
							oCrChainage = this.CrChainage1;
							break;

						case 200:
							oCrChainage = this.CrChainage2;
							break;

						case 300:
							oCrChainage = this.CrChainage3;
							break;
					}

					if(oCrChainage != null)
					{
						foreach(int indexChecked in Model.Instance.LayersCtrl.CheckedIndices)
						{
							Layer layer = (Layer)Model.Instance.LayersCtrl.Items[indexChecked];
							CrLayer crLayer = oCrChainage.GetLayer(layer.Name);

							if(crLayer != null)
							{
								foreach(CrVertex vtx in crLayer.CrVertexCollection)
								{
									float x = m_Panel.AxisX.World2Screen(vtx.Offset);
									float y = m_Panel.AxisY.World2Screen(i);

									ZENLARIX.LandXml.MakeIcons.DrawCross(g, (int)x , (int)y , Pens.Black);
								}
							}
						}
					}
				}

				// The icon is shifted 8 pixels left and up from the vertex's screen point.
				if(m_VertexSelected1 != null)
				{
					float x = m_Panel.AxisX.World2Screen(m_VertexSelected1.Offset);
					float y = m_Panel.AxisY.World2Screen(100);
					g.DrawIcon(Resource.Selected, (int)x - 8, (int)y - 8);
				}

				if(m_VertexSelected2 != null)
				{
					float x = m_Panel.AxisX.World2Screen(m_VertexSelected2.Offset);
					float y = m_Panel.AxisY.World2Screen(200);
					g.DrawIcon(Resource.Selected, (int)x - 8, (int)y - 8);
				}

				if(m_VertexSelected3 != null)
				{
					float x = m_Panel.AxisX.World2Screen(m_VertexSelected3.Offset);
					float y = m_Panel.AxisY.World2Screen(300);
					g.DrawIcon(Resource.Selected, (int)x - 8, (int)y - 8);
				}
			}
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			// No vertex is picked when m_MouseProcesed is set.
			if(m_MouseProcesed)
				return;

			// The row is chosen from the click's world Y, strictly within 10 units of 100, 200 or
			// 300. A click mapping to Y 195.3 picks CrChainage2, while Y 150 returns at once.
			foreach(int indexChecked in Model.Instance.LayersCtrl.CheckedIndices)
				{
					string layerName = Model.Instance.LayersCtrl.Items[indexChecked].ToString();

					double y = m_Panel.AxisY.Screen2World(e.Y);
					CrChainage crChainage = null;
					if((y < 110) && (y > 90))
					{
						crChainage = this.CrChainage1;
					}
					else if((y < 210) && (y > 190))
					{
						crChainage = this.CrChainage2;
					}
					else if((y < 310) && (y > 290))
					{
						crChainage = this.CrChainage3;
					}

					// Also returns when the band's chainage is null, so later checked layers are
					// not tried.
					if(crChainage == null)
						return;

					CrLayer crLayer = crChainage.GetLayer(layerName);

					if(crLayer != null)
					{
						foreach(CrVertex vtx in crLayer.CrVertexCollection)
						{
							float x = m_Panel.AxisX.World2Screen(vtx.Offset);

							// Matches any vertex within 5 pixels on screen X. Every match updates
							// the selection and raises the event, so with several matches across
							// layers the last one wins.
							if (( x + 5 >= e.X ) && ( x - 5 <= e.X ))
							{
								ChangeSelectedVertexEventArgs selectedEventArgs = new ChangeSelectedVertexEventArgs();
								selectedEventArgs.CrChainage = crChainage;
								selectedEventArgs.CrLayer = crLayer;
								selectedEventArgs.CrVertex = vtx;

								// The row is found by reference. If two slots hold the same
								// chainage object, the first matching branch takes it.
								if (crChainage == CrChainage1)
								{
									m_VertexSelected1 = vtx;
									if (SelectedVertexChanged1 != null)
										SelectedVertexChanged1(this, selectedEventArgs);
								}
								else if (crChainage == CrChainage2)
								{
									m_VertexSelected2 = vtx;
									if (SelectedVertexChanged2 != null)
										SelectedVertexChanged2(this, selectedEventArgs);
								}
								else if (crChainage == CrChainage3)
								{
									m_VertexSelected3 = vtx;
									if (SelectedVertexChanged3 != null)
										SelectedVertexChanged3(this, selectedEventArgs);
								}
							}
						}
					}
				}
		}

		/// <summary>
		/// Combines the bounds of each non-null chainage with +=, using MainCtrl.ComputeBoundRect.
		/// </summary>
		private ZENLARIX.Geometry.RectangleD ComputeBoundRect()
		{
			ZENLARIX.Geometry.RectangleD rect = new ZENLARIX.Geometry.RectangleD(double.MaxValue, double.MinValue,
				double.MinValue, double.MaxValue);

			if(m_CrChainage1 != null)
			{
				rect += MainCtrl.ComputeBoundRect(m_CrChainage1);
			}

			if(m_CrChainage2 != null)
			{
				rect += MainCtrl.ComputeBoundRect(m_CrChainage2);
			}

			if(m_CrChainage3 != null)
			{
				rect += MainCtrl.ComputeBoundRect(m_CrChainage3);
			}

			// The vertical extent is fixed to 50..350 whatever the chainages' own bounds are. This
			// keeps the rows at 100, 200 and 300 in view with 50 units of margin.
			rect.Top = 50.0;
			rect.Bottom = 350.0;

			return rect;
		}

		public void UpdateControls()
		{
			// Does nothing until CrChainage1 is set, even if the other two are.
			if(m_CrChainage1 == null)
				return ;

			ZENLARIX.Geometry.RectangleD boundRect = ComputeBoundRect();

			double distX = boundRect.Width;

			// Widens the view by 15% of the width on each side: a width of 40 gives 6 units of
			// margin left and right, for a total width of 52.
			boundRect.Left -= distX * 0.15;
			boundRect.Right += distX * 0.15;

			m_Panel.ResizeWorld(boundRect);

			// The scroll margin is a quarter of the larger dimension. With the fixed 300-unit
			// height it is at least 75, so a width of 52 gives 75 beyond each axis limit.
			double dist = Math.Max(Math.Abs(boundRect.Width),
				Math.Abs(boundRect.Height));

			dist *= 0.25;

			ScrollMinX = m_Panel.AxisX.Min - dist;
			ScrollMaxX = m_Panel.AxisX.Max + dist;
			ScrollMinY = m_Panel.AxisY.Min - dist;
			ScrollMaxY = m_Panel.AxisY.Max + dist;

			this.Invalidate();
		}
	}
}
