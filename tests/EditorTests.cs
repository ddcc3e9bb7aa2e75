/*
 * xUnit tests of the cross-section connection editor and the alignment geometry, all built on
 * crosssections.xml. OpenEditor wires a MainCtrl by hand to a shown form with one plan view, three
 * section views with vertex boxes and four toolbar buttons, then steps to the first chainage.
 * Select fakes a vertex click in one view. The tests then read the button states and the
 * connection lists, which Names turns into text. The Model singleton is cleared before and after
 * each editor.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Editor;
using ZENLARIX.Geometry;
using ZENLARIX.LandXml;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The Connection Editor on tests/data/crosssections.xml: alignment "Road", a line north from
	/// (E 1000, N 2000) at station 100 to station 160, then a clockwise arc of radius 50 about
	/// (1050, 2060); sections at 110, 130, 150 (no CL), 180 (no Subgrade) and 200 (stored
	/// connections: EL,EL and the link CL,C2).
	/// </summary>
	public class EditorTests : IDisposable
	{
		Form m_Form;
		MainCtrl m_Ctrl;
		/// <summary>
		/// One section view and one vertex box per shown section; index 0 is the leftmost of the
		/// three.
		/// </summary>
		DrawXZCtrl[] m_XZ = new DrawXZCtrl[3];
		SelectVertexCtrl[] m_Boxes = new SelectVertexCtrl[3];
		/// <summary>
		/// The controller only toggles Enabled on these buttons, and the tests read that state.
		/// </summary>
		ToolStripButton m_Connect = new ToolStripButton(), m_Disconnect = new ToolStripButton();
		ToolStripButton m_Continue = new ToolStripButton(), m_Break = new ToolStripButton();

		static XmlAlignment Parse()
		{
			// The data file is looked up beside the test assembly, so it must be copied to the
			// output folder.
			ParserLandXML parser = new ParserLandXML(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "crosssections.xml"));
			parser.Parse();
			return parser.XmlAlignment;
		}

		/// <summary>As ConnectionEditorDlg.OnLoad joins them, on the first chainages.</summary>
		XmlCrossSects OpenEditor()
		{
			// Model.Instance is static and shared by every test, so it is cleared before each
			// editor is built.
			Model.Instance.Clear();
			XmlAlignment alignment = Parse();
			ArrayList items = new ArrayList();
			Editor.Layer.Reset();
			// One layer item per cross-section layer name, in order (Pavement, Subgrade), handed
			// to the toolbox the model uses.
			foreach (string name in alignment.CrossSects.LayerNameCollection)
				items.Add(new Editor.Layer(name));
			LayersToolBox layers = new LayersToolBox();
			layers.Items = items;
			Model.Instance.LayersCtrl = layers;
			m_Form = new Form();
			m_Ctrl = new MainCtrl();
			m_Ctrl.XmlAlignment = alignment;
			DrawXYCtrl xy = new DrawXYCtrl();
			xy.AxisYFixed = true;
			m_Form.Controls.Add(xy);
			m_Ctrl.DrawXYCtrl = xy;
			for (int i = 0; i < 3; i++)
			{
				m_XZ[i] = new DrawXZCtrl();
				m_Boxes[i] = new SelectVertexCtrl();
				m_Form.Controls.Add(m_XZ[i]);
				m_Form.Controls.Add(m_Boxes[i]);
				m_Ctrl.DrawXZCtrlCollection.Add(m_XZ[i]);
				m_Ctrl.SelectVertexCtrlCollection.Add(m_Boxes[i]);
			}
			m_Ctrl.ConnectCtrl = m_Connect;
			m_Ctrl.DisConnectCtrl = m_Disconnect;
			m_Ctrl.ContinueCtrl = m_Continue;
			m_Ctrl.BreakCtrl = m_Break;
			m_Form.Show();
			// SetUp runs only after every view, box and button is assigned and the form is shown;
			// a false result fails the test.
			Assert.True(m_Ctrl.SetUp());
			// After this, views 0, 1 and 2 show the sections at 110, 130 and 150.
			m_Ctrl.ChainageFirst();
			return alignment.CrossSects;
		}

		/// <summary>
		/// LayersCtrl is disposed only when OpenEditor built a form; the model is cleared either
		/// way, so the next test starts empty.
		/// </summary>
		public void Dispose()
		{
			if (m_Form != null)
			{
				m_Form.Dispose();
				Model.Instance.LayersCtrl.Dispose();
			}
			Model.Instance.Clear();
		}

		/// <summary>
		/// The chainage argument is an index into ChainageCollection (0 is 110, 4 is 200), not a
		/// station.
		/// </summary>
		static CrLayer Layer(XmlCrossSects cs, int chainage, string layer)
		{
			return ((CrChainage)cs.ChainageCollection[chainage]).GetLayer(layer);
		}

		/// <summary>
		/// Returns null when no vertex has that name, which the rename test relies on.
		/// </summary>
		static CrVertex Vertex(CrChainage chainage, string layer, string name)
		{
			foreach (CrVertex vertex in chainage.GetLayer(layer).CrVertexCollection)
				if (vertex.Name == name)
					return vertex;
			return null;
		}

		/// <summary>A click on a vertex of the section shown in view 0, 1 or 2.</summary>
		void Select(int view, string layer, string name)
		{
			// Builds the args a click would raise and passes them to the view's own handler, with
			// the view as sender.
			ChangeSelectedVertexEventArgs e = new ChangeSelectedVertexEventArgs();
			e.CrChainage = m_XZ[view].CrChainage;
			e.CrLayer = e.CrChainage.GetLayer(layer);
			e.CrVertex = Vertex(e.CrChainage, layer, name);
			m_XZ[view].ChangeSelectedVertex(m_XZ[view], e);
		}

		/// <summary>"back,front" of each connection, space-separated.</summary>
		static string Names(IEnumerable connections)
		{
			// A null front prints as nothing, so a continued vertex reads "CL,", and an empty list
			// gives "".
			string names = "";
			foreach (CrVertexConnection c in connections)
				names += " " + c.CrVertexBack.Name + "," + (c.CrVertexFront == null ? "" : c.CrVertexFront.Name);
			return names.Trim();
		}

		[Fact]
		public void ReadingConnectsSameNamedVerticesUnlessConnectionsAreStored()
		{
			// Only parses the file; no editor or model is involved.
			XmlCrossSects cs = Parse().CrossSects;
			Assert.Equal(new object[] { "Pavement", "Subgrade" }, new ArrayList(cs.LayerNameCollection).ToArray());
			Assert.Null(Layer(cs, 0, "Pavement").CrConnections);
			// Index 1 (130) joins back to 110 by name, because EL, CL and ER exist in both
			// sections.
			Assert.Equal("EL,EL CL,CL ER,ER", Names(Layer(cs, 1, "Pavement").CrConnections.InterpolateCollection));
			// CL is missing at 150; Subgrade is missing at 180, so 200 has no Subgrade connections.
			Assert.Equal("EL,EL ER,ER", Names(Layer(cs, 2, "Pavement").CrConnections.InterpolateCollection));
			Assert.Null(Layer(cs, 4, "Subgrade").CrConnections);
			// Stored connections replace the by-name ones: only EL,EL is interpolated, and CL is
			// linked to C2.
			CrConnections stored = Layer(cs, 4, "Pavement").CrConnections;
			Assert.Equal("EL,EL", Names(stored.InterpolateCollection));
			Assert.Equal("CL,C2", Names(stored.LinkCollection));
		}

		[Fact]
		public void ConnectThenDisconnect()
		{
			XmlCrossSects cs = OpenEditor();
			CrConnections connections = Layer(cs, 1, "Pavement").CrConnections;
			// ER in view 0 and a Subgrade vertex in view 1 are in different layers, so both
			// buttons stay off.
			Select(0, "Pavement", "ER");
			Select(1, "Subgrade", "SL");
			Assert.False(m_Connect.Enabled || m_Disconnect.Enabled);
			Select(1, "Pavement", "CL");
			Assert.True(m_Connect.Enabled && !m_Disconnect.Enabled);
			// UpdateConnectionCtrl runs after each action, so the button states are recomputed
			// before they are checked.
			m_Ctrl.Connect();
			m_Ctrl.UpdateConnectionCtrl();
			// The link is stored on section 130, with ER of 110 as back and CL of 130 as front.
			Assert.Equal("ER,CL", Names(connections.LinkCollection));
			Assert.True(!m_Connect.Enabled && m_Disconnect.Enabled);
			m_Ctrl.Disconnect();
			m_Ctrl.UpdateConnectionCtrl();
			Assert.Equal("", Names(connections.LinkCollection));
			Assert.True(m_Connect.Enabled && !m_Disconnect.Enabled);
			// An interpolated pair is disconnected as well.
			Select(1, "Pavement", "ER");
			m_Ctrl.Disconnect();
			Assert.Equal("EL,EL CL,CL", Names(connections.InterpolateCollection));
		}

		[Fact]
		public void ContinueThenBreak()
		{
			XmlCrossSects cs = OpenEditor();
			// Continue from CL at 130 is stored on 150. That section has no CL, so the entry has
			// no front.
			CrConnections next = Layer(cs, 2, "Pavement").CrConnections;
			Select(1, "Pavement", "CL");
			Assert.True(m_Continue.Enabled && !m_Break.Enabled);
			m_Ctrl.Continue();
			m_Ctrl.UpdateConnectionCtrl();
			Assert.Equal("CL,", Names(next.ContinueCollection));
			Assert.True(!m_Continue.Enabled && m_Break.Enabled);
			m_Ctrl.Break();
			m_Ctrl.UpdateConnectionCtrl();
			Assert.Equal("", Names(next.ContinueCollection));
			Assert.True(m_Continue.Enabled && !m_Break.Enabled);
		}

		[Fact]
		public void RenameInABoxRenamesItsVertexInEverySectionOfTheLayer()
		{
			XmlCrossSects cs = OpenEditor();
			// With a pair selected, the box of the first section renames its own vertex.
			Select(0, "Pavement", "EL");
			Select(1, "Pavement", "ER");
			// The event comes from box 0, so the new name goes to EL. Every section's EL (offset
			// -3.5) becomes EdgeL, and ER is untouched.
			m_Ctrl.SelectVertexEventRaised(m_Boxes[0], new SelectVertexCtrl.SelectVertexEventArgs("EdgeL"));
			foreach (CrChainage chainage in cs.ChainageCollection)
			{
				Assert.Equal(-3.5, Vertex(chainage, "Pavement", "EdgeL").Offset);
				Assert.Null(Vertex(chainage, "Pavement", "EL"));
				Assert.NotNull(Vertex(chainage, "Pavement", "ER"));
			}
		}

		[Fact]
		public void GenerateStringLinesPlacesVerticesOnTheLineAndTheArc()
		{
			XmlAlignment alignment = Parse();
			alignment.ComputeCrossSection();
			XmlPlanFeature feature = (XmlPlanFeature)alignment.CrossSects.GenerateStringLines("Pavement");
			XmlGeometryCollection lines = ((XmlCoordGeom)feature.CoordGeomCollection[0]).GeometryCollection;
			Assert.Equal(9, lines.Count);
			// EL at 110, 3.5 left of a line heading north; ER at 180, 20 along the arc, 3.5 right
			// (towards the centre of the clockwise arc); C2 at 200 on the alignment.
			AssertPoint(996.5, 2010, 100.03, ((XmlLine)lines[0]).Geometry.PointStart);
			AssertPoint(1003.5, 2030, 100.23, ((XmlLine)lines[2]).Geometry.PointEnd);
			// The line meets the arc at (1000, 2060), which lies at angle π from the centre. Going
			// 20 along a radius-50 arc is 0.4 rad, so the angle is π-0.4. The right offset of 3.5
			// shrinks the radius to 46.5. C2 at 200 is 40 along, at π-0.8.
			AssertPoint(1050 + 46.5 * Math.Cos(Math.PI - 0.4), 2060 + 46.5 * Math.Sin(Math.PI - 0.4), 100.73, ((XmlLine)lines[6]).Geometry.PointEnd);
			AssertPoint(1050 + 50 * Math.Cos(Math.PI - 0.8), 2060 + 50 * Math.Sin(Math.PI - 0.8), 101, ((XmlLine)lines[8]).Geometry.PointEnd);
		}

		static void AssertPoint(double x, double y, double z, Point3D p)
		{
			Assert.Equal(x, p.X, 6);
			Assert.Equal(y, p.Y, 6);
			Assert.Equal(z, p.Z, 6);
		}

		[Fact]
		public void ProjectPointGivesStationAndDistanceOnTheChain()
		{
			ISegment chain = (ISegment)Parse().GetGeometry();
			Point3D projected;
			double station, offset;
			// (1005, 2030) is 30 north of the start at station 100 and 5 east of the northward
			// line. That gives station 130, with offset +5 on the right.
			chain.ProjectPoint(out projected, out station, out offset, new Point3D(1005, 2030));
			Assert.Equal(130, station, 6);
			Assert.Equal(5, offset, 6);
			AssertPoint(1000, 2030, 0, projected);
			// A point at radius 40 and angle π-0.8 projects to 40 along the arc, so the station is
			// 160+40 = 200 and the offset is 50-40 = 10.
			chain.ProjectPoint(out projected, out station, out offset, new Point3D(1050 + 40 * Math.Cos(Math.PI - 0.8), 2060 + 40 * Math.Sin(Math.PI - 0.8)));
			Assert.Equal(200, station, 6);
			Assert.Equal(10, offset, 6);
		}

		[Fact]
		public void ViewFitKeepsTheWholeWorldRectangle()
		{
			// 20 by 10 in a 4:1 panel widens to 40 by 10, and to 80 by 10 in an 8:1 panel; a panel
			// without height keeps the world. The plan view (fixed Y, rows 50..350 downwards)
			// keeps its rows and its width.
			PanelDraw panel = new PanelDraw(new System.Drawing.Rectangle(0, 0, 400, 100));
			panel.ResizeWorld(new RectangleD(0, 20, 10, 0));
			Assert.Equal(new double[] { -10, 30, 10, 0 }, new double[] { panel.PanelWorld.Left, panel.PanelWorld.Right, panel.PanelWorld.Top, panel.PanelWorld.Bottom });
			// The width grows about the centre x = 10: a width of 40 gives -10..30, and 80 gives
			// -30..50.
			panel.ResizePix(new System.Drawing.Rectangle(0, 0, 800, 0));
			panel.ResizePix(new System.Drawing.Rectangle(0, 0, 800, 100));
			Assert.Equal(new double[] { -30, 50, 10, 0 }, new double[] { panel.AxisX.Min, panel.AxisX.Max, panel.AxisY.Max, panel.AxisY.Min });
			panel.IsAxisYFixed = true;
			panel.ResizeWorld(new RectangleD(0, 20, 50, 350));
			Assert.Equal(new double[] { 0, 20, 50, 350 }, new double[] { panel.PanelWorld.Left, panel.PanelWorld.Right, panel.PanelWorld.Top, panel.PanelWorld.Bottom });
		}

		[Fact]
		public void ChainageAndChainageNextStep()
		{
			XmlCrossSects cs = OpenEditor();
			// Station 140 lies between sections, and view 0 then shows the section at 150.
			Assert.True(m_Ctrl.Chainage(140));
			m_Ctrl.UpdateControls();
			Assert.Equal(150, m_XZ[0].CrChainage.Chainage);
			// The last chainage is never the first of the three shown.
			Assert.False(m_Ctrl.Chainage(200));
			m_Ctrl.ChainageFirst();
			Assert.True(m_Ctrl.ChainageNext());
			Assert.True(m_Ctrl.ChainageNext());
			Assert.True(m_Ctrl.ChainageNext());
			Assert.Equal(180, m_XZ[0].CrChainage.Chainage);
			Assert.Equal(200, m_XZ[1].CrChainage.Chainage);
			// Only 200 follows 180, so the third view is empty and a further step returns false.
			Assert.Null(m_XZ[2].CrChainage);
			Assert.False(m_Ctrl.ChainageNext());
			// A chainage without data in a shown layer is stepped over: with Pavement hidden, 180.
			((Editor.Layer)Model.Instance.LayersCtrl.Items[0]).IsVisible = false;
			m_Ctrl.Chainage(150);
			Assert.True(m_Ctrl.ChainageNext());
			Assert.Equal(200, m_XZ[0].CrChainage.Chainage);
			// An alignment with a single section shows it as the last one.
			cs.ChainageCollection.RemoveRange(1, 4);
			m_Ctrl.ChainageLast();
			Assert.Equal(110, m_XZ[0].CrChainage.Chainage);
		}

		[Fact]
		public void LayerBoxButtonsReachTheLayersAtOnce()
		{
			// Needs no model or file: the toolbox is built straight from two layer items.
			ArrayList items = new ArrayList();
			items.Add(new Editor.Layer("Pavement"));
			items.Add(new Editor.Layer("Subgrade"));
			using (LayersToolBox box = new LayersToolBox())
			{
				box.Items = items;
				box.Show();
				// Five controls a row: show, join, solo, colour, name.
				Control.ControlCollection buttons = box.Controls[0].Controls;
				((Button)buttons[1]).PerformClick();
				((Button)buttons[5]).PerformClick();
				Assert.Equal(new object[] { 0 }, box.CheckedIndices.ToArray());
				// Solo on and off again gives back the states the buttons set.
				((Button)buttons[2]).PerformClick();
				((Button)buttons[2]).PerformClick();
				Assert.False(((Editor.Layer)items[0]).JoinSides);
				Assert.False(((Editor.Layer)items[1]).IsVisible);
			}
		}

		[Fact]
		public void LayerBoxOpenedAgainAfterItWasClosedListsTheLayers()
		{
			// The dialog builds its own layers toolbox. Disposing it acts as a close, and the
			// toolbar click must then create a new one listing both layers.
			Model.Instance.Clear();
			using (ConnectionEditorDlg dialog = new ConnectionEditorDlg(Parse(), double.NaN))
			{
				dialog.Show();
				Model.Instance.LayersCtrl.Dispose();
				// The button and its click handler are private and are reached by name through
				// reflection, so renaming either breaks this test.
				ToolStripButton layers = (ToolStripButton)typeof(ConnectionEditorDlg).GetField("tsLayers", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dialog);
				layers.Checked = true;
				typeof(ConnectionEditorDlg).GetMethod("tsLayers_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(dialog, new object[] { layers, EventArgs.Empty });
				Assert.False(Model.Instance.LayersCtrl.IsDisposed);
				Assert.Equal(2, Model.Instance.LayersCtrl.Items.Count);
				Model.Instance.LayersCtrl.Dispose();
			}
		}
	}
}
