/*
 * Tests for the viewer that read sample LandXml files into jobs and check how layers, units and
 * bounds come out. They also drive the WinForms dialogs through their private handlers by
 * reflection, draw a parsed model onto a bitmap and test its pixels, and check that graphical
 * settings are written out and read back. Tests that go through the dialog share MainDialog's
 * static model, so each one replaces or resets it first. Every test starts from the constructor,
 * which points the settings at the tests' own folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Viewer;
using ZENLARIX.Controls;
using ZENLARIX.Geometry;
using ZENLARIX.LandXml;
using Xunit;

namespace Tests
{
	public class ViewerTests
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so this runs before every test; Use returns
		/// early after its first call, so the folder is emptied only once per run.
		/// </summary>
		public ViewerTests()
		{
			TemporarySettings.Use();
		}

		/// <summary>
		/// Samples are resolved against the test assembly's base directory, so the data folder has
		/// to sit beside the built tests.
		/// </summary>
		static string Data(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
		}

		/// <summary>
		/// Fails the test at once when ParseLandXml returns false, so later asserts never look at a
		/// half-read job; passing Unknown lets the parse choose the job type.
		/// </summary>
		static Job Parse(string file, Job.JobType type)
		{
			Job job = new Job(file, type);
			Assert.True(job.ParseLandXml());
			return job;
		}

		/// <summary>
		/// Gives "name:count" for each layer, in collection order, separated by spaces, e.g. "0:0
		/// Ground:1 Design:1" where the default layer "0" holds nothing; an empty collection gives
		/// "".
		/// </summary>
		static string Names(LayerCollection layers)
		{
			string names = "";
			foreach (Layer layer in layers)
				names += layer.Name + ":" + layer.GeometryCollection.Count + " ";
			return names.Trim();
		}

		[Fact]
		public void SurfaceJobHasALayerPerSurfaceInFeet()
		{
			Job job = Parse(Data("surface.xml"), Job.JobType.Unknown);
			Assert.Equal(Job.JobType.Dtm, job.Type);
			Assert.Equal(XmlUnits.LinearUnit.FTINTL, job.Units);
			Assert.Equal("0:0 Ground:1 Design:1", Names(job.LayerCollection));
			// Layer "0" is empty, so its bounds are the empty rectangle rather than a zero-size
			// one at the origin.
			Assert.True(job.LayerCollection[0].GeometryCollection.BoundRect.IsEmpty);
			// "N E Z" texts: eastings 1000..1100, northings 2000..2100.
			RectangleD ground = job.LayerCollection["Ground"].GeometryCollection.BoundRect;
			// Top is the larger northing and Bottom the smaller one, so Left, Right, Top, Bottom
			// read 1000, 1100, 2100, 2000.
			Assert.Equal(new double[] { 1000, 1100, 2100, 2000 }, new double[] { ground.Left, ground.Right, ground.Top, ground.Bottom });
		}

		[Fact]
		public void PlanJobPutsPointsByCodeAndFeaturesByLayerFeature()
		{
			Job job = Parse(Data("plan.xml"), Job.JobType.Unknown);
			Assert.Equal(Job.JobType.Pla, job.Type);
			Assert.Equal(XmlUnits.LinearUnit.METER, job.Units);
			Assert.Equal("0:1 TREE:2 Fence:1 Lots:1", Names(job.LayerCollection));
			// The point without a code lands on the default layer "0".
			Assert.Equal("S1", job.LayerCollection[0].GeometryCollection[0].Name);
			Assert.Equal(2, ((XmlCoordGeom)job.LayerCollection["Fence"].GeometryCollection[0]).GeometryCollection.Count);
			// The ccw curve bulges north of its chord at northing 1080 by its radius 30.
			RectangleD lot = job.LayerCollection["Lots"].GeometryCollection.BoundRect;
			Assert.Equal("Lot1", job.LayerCollection["Lots"].GeometryCollection[0].Name);
			// The third argument is the number of decimal places, because the arc's extremes come
			// from trigonometry and need not be exact.
			Assert.Equal(620, lot.Left, 6);
			Assert.Equal(680, lot.Right, 6);
			Assert.Equal(1110, lot.Top, 6);
			Assert.Equal(1020, lot.Bottom, 6);
		}

		[Fact]
		public void StringLineLayersComeFromTheLayersFeature()
		{
			Job job = Parse(Data("stringlines.xml"), Job.JobType.Road);
			// Asking for Road narrows to the string-line kind once the file has been read.
			Assert.Equal(Job.JobType.RoadStringLines, job.Type);
			Assert.Equal("0:0 Road:2 Kerb:1", Names(job.LayerCollection));
			Layer road = job.LayerCollection["Road"];
			Assert.True(road.IsEnable && job.LayerCollection["Kerb"].IsEnable);
			Assert.Equal("CL", road.GeometryCollection[0].Name);
			Assert.True(road.GeometryCollection[0].IsEnable);
			Assert.False(road.GeometryCollection[1].IsEnable);
			// The cw curve of CL is a quarter circle of radius 50.
			XmlCoordGeom chain = (XmlCoordGeom)((XmlAlignment)road.GeometryCollection[0]).GetGeometry();
			// A quarter of the circumference 2·π·50 is 25·π, about 78.54.
			Assert.Equal(25 * Math.PI, ((XmlCurve)chain.GeometryCollection[1]).Geometry.Length, 6);

			// A layer marked Disabled is read as not enabled.
			string disabled = Path.GetTempFileName();
			// Replace changes every occurrence, so the check below that Road stays enabled holds
			// only while Kerb's layer feature is the one carrying this text.
			File.WriteAllText(disabled, File.ReadAllText(Data("stringlines.xml")).Replace("\"Disabled\" value=\"false\"", "\"Disabled\" value=\"true\""));
			job = Parse(disabled, Job.JobType.Road);
			File.Delete(disabled);
			Assert.False(job.LayerCollection["Kerb"].IsEnable);
			Assert.True(job.LayerCollection["Road"].IsEnable);
		}

		[Fact]
		public void UseAsCentrelineNamesTheAlignment()
		{
			Model model = new Model();
			model.JobCollection.Add();
			model.JobCollection[0].Filename = Data("stringlines.xml");
			model.JobCollection[0].Type = Job.JobType.Road;
			model.JobCollection[0].ParseLandXml();
			XmlAlignment er = (XmlAlignment)model.JobCollection[0].LayerCollection["Kerb"].GetXmlGeometry("ER");
			using (Viewer.DrawCtl.DrawCtl drawing = new Viewer.DrawCtl.DrawCtl())
			{
				drawing.Model = model;
				// Right-click on ER, then the menu item.
				((XmlGeometryCollection)typeof(Viewer.DrawCtl.DrawCtl).GetField("m_SelectedCollection", Private).GetValue(drawing)).Add(er);
				// The menu item carries the program's own localized text for the entry, read from
				// its resources.
				ToolStripItemClickedEventArgs e = new ToolStripItemClickedEventArgs(new ToolStripMenuItem(new System.Resources.ResourceManager("Viewer.Loc", typeof(MainDialog).Assembly).GetString("msUseAsCenterline")));
				typeof(Viewer.DrawCtl.DrawCtl).GetMethod("msInfo_ItemClicked", Private).Invoke(drawing, new object[] { drawing, e });
			}
			XmlFeature layers = XmlUtils.SearchFeature(((XmlAlignments)er.Parent).FeatureCollection, "RR Stringline Layers");
			// The layers feature must be marked modified, so that a later save writes the change.
			Assert.True(model.JobCollection[0].ModifiedCollection.Contains(layers));
			// ER's own layer names it, and no layer feature is added for another layer.
			Assert.Equal("ER", XmlUtils.SearchProperty(XmlUtils.SearchFeature(layers.XmlFeatureCollection, "Kerb").XmlPropertyCollection, "Centreline").Value);
			Assert.Null(XmlUtils.SearchFeature(layers.XmlFeatureCollection, "0"));
		}

		[Fact]
		public void DrawingInksVisibleLayersAfterTheLayerBoxCloses()
		{
			Model model = new Model();
			model.JobCollection.Add();
			Job job = model.JobCollection[0];
			job.Filename = Data("plan.xml");
			job.ParseLandXml();

			// Hide "Lots" and disable "Fence" in the layer box, as the user does.
			using (VisibleEnableToolBox box = new VisibleEnableToolBox())
			{
				box.Collection = job.LayerCollection;
				box.Show();
				// The buttons are taken as four to a row; with rows following the layer order 0,
				// TREE, Fence, Lots, index 2*4+1 falls in the Fence row, 3*4 in the Lots row and
				// 1*4+2 in the TREE row.
				Control.ControlCollection buttons = box.Controls[0].Controls;
				((Button)buttons[2 * 4 + 1]).PerformClick();
				// "Select all Layers" shows every layer and keeps the enable states.
				typeof(VisibleEnableToolBox).GetMethod("mnuSelectLayers_Click", Private).Invoke(box, new object[] { box, EventArgs.Empty });
				((Button)buttons[3 * 4]).PerformClick();
				// Solo on and off again gives back the states the buttons set.
				((Button)buttons[1 * 4 + 2]).PerformClick();
				((Button)buttons[1 * 4 + 2]).PerformClick();
				box.Hide();
			}
			Assert.False(job.LayerCollection["Lots"].IsVisible);
			Assert.False(job.LayerCollection["Fence"].IsEnable);
			Assert.True(job.LayerCollection["Fence"].IsVisible);

			// World 480..700 x 990..1210 on 220 x 220 pixels, one metre a pixel, transformed as DrawCtl does.
			PanelDraw panel = new PanelDraw(new Rectangle(0, 0, 220, 220));
			// The arguments are left, right, top, bottom, as in the fit test below.
			panel.ResizeWorld(new RectangleD(480, 700, 1210, 990));
			// The scales have to be computed before World2Screen is handed to the transforms, or
			// points map with a stale scale.
			panel.AxisX.ComputeScale();
			panel.AxisY.ComputeScale();
			GraphicalSetting setting = new GraphicalSetting();
			setting.PanelDraw = panel;
			setting.GeometryProperties.TransformX = new TransformX(panel.AxisX.World2Screen);
			setting.GeometryProperties.TransformY = new TransformY(panel.AxisY.World2Screen);
			using (Bitmap bitmap = new Bitmap(220, 220))
			{
				using (Graphics g = Graphics.FromImage(bitmap))
				{
					g.Clear(Color.White);
					model.JobCollection.Draw(g, setting);
				}
				// Pixel x is easting minus 480 and pixel y is 1210 minus northing, since screen y
				// grows downward from the top edge; T2 at 560, 1080 lands on pixel 80, 130.
				Assert.True(Ink(bitmap, 560 - 480, 1210 - 1080));		// point T2
				Assert.True(Ink(bitmap, 550 - 480, 1210 - 1000));		// fence line
				Assert.False(Ink(bitmap, 650 - 480, 1210 - 1020));		// parcel line, hidden
				Assert.False(Ink(bitmap, 650 - 480, 1210 - 1110));		// parcel arc, hidden
			}
		}

		/// <summary>
		/// Looks at the 3×3 block around the pixel, so an off-by-one rounding of the transform
		/// still counts as ink. Callers must stay one pixel inside the bitmap, or GetPixel throws.
		/// </summary>
		static bool Ink(Bitmap bitmap, int x, int y)
		{
			for (int i = x - 1; i <= x + 1; i++)
				for (int j = y - 1; j <= y + 1; j++)
					if (bitmap.GetPixel(i, j).ToArgb() != Color.White.ToArgb())
						return true;
			return false;
		}

		[Fact]
		public void StartMakesAJobOfEachFile()
		{
			// A file without a flag, as when it is opened by association, and two flagged files.
			Start(Data("plan.xml"));
			// A file without a flag is still typed, here as a plan.
			Assert.Single(MainDialog.Model.JobCollection);
			Assert.Equal(Job.JobType.Pla, MainDialog.Model.JobCollection[0].Type);
			Start("--pla", Data("plan.xml"), "--dtm", Data("surface.xml"));
			// The second run leaves two jobs, not three, so MainDialog.Model holds only the jobs
			// of the last start.
			Assert.Equal(2, MainDialog.Model.JobCollection.Count);
			Assert.Equal(Job.JobType.Dtm, MainDialog.Model.JobCollection[1].Type);

			// Without a job, Save and Export do nothing.
			typeof(MainDialog).GetField("m_appModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Model());
			using (MainDialog dialog = new MainDialog())
			{
				dialog.Show();
				// The test only requires that neither handler throws; an exception would come out
				// of Invoke as TargetInvocationException and fail it.
				typeof(MainDialog).GetMethod("tsSave_Click", Private).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
				typeof(MainDialog).GetMethod("tsExport_Click", Private).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
			}
		}

		/// <summary>The program's Main, its window closed as soon as it runs.</summary>
		static void Start(params string[] args)
		{
			// A WinForms timer ticks through the message loop of this thread, so it fires while
			// Main shows its window; closing the forms after 300 ms lets the call return.
			Timer close = new Timer();
			close.Interval = 300;
			close.Tick += new EventHandler(CloseForms);
			close.Start();
			typeof(MainDialog).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { args });
			// Disposing stops the timer, so it cannot close the windows of a later test.
			close.Dispose();
		}

		static void CloseForms(object sender, EventArgs e)
		{
			// Closing a form removes it from OpenForms, so the loop counts down to avoid skipping
			// entries.
			for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
				Application.OpenForms[i].Close();
		}

		[Fact]
		public void ViewFitKeepsTheWholeWorldRectangle()
		{
			// 20 by 10 in a 4:1 panel widens to 40 by 10, and to 80 by 10 in an 8:1 panel; a panel
			// without height keeps the world.
			PanelDraw panel = new PanelDraw(new Rectangle(0, 0, 400, 100));
			// A 20 by 10 world in a 4:1 panel needs 40 across, centred on 10, giving -10..30.
			panel.ResizeWorld(new RectangleD(0, 20, 10, 0));
			Assert.Equal(new double[] { -10, 30, 10, 0 }, new double[] { panel.AxisX.Min, panel.AxisX.Max, panel.AxisY.Max, panel.AxisY.Min });
			// A zero-height panel must leave the world as it was; the 8:1 panel then needs 80
			// across around 10, giving -30..50.
			panel.ResizePix(new Rectangle(0, 0, 800, 0));
			panel.ResizePix(new Rectangle(0, 0, 800, 100));
			Assert.Equal(new double[] { -30, 50, 10, 0 }, new double[] { panel.AxisX.Min, panel.AxisX.Max, panel.AxisY.Max, panel.AxisY.Min });
		}

		[Fact]
		public void DroppedFilesReplaceTheJobs()
		{
			typeof(MainDialog).GetField("m_appModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Model());
			JobCollection jobs = MainDialog.Model.JobCollection;
			// One job already present, so the count of two at the end shows that the drop replaced
			// it instead of appending.
			jobs.Add();
			jobs[0].Filename = Data("stringlines.xml");
			using (MainDialog dialog = new MainDialog())
			{
				dialog.Show();
				// One file the dialog does not accept is enough to refuse the whole drop.
				DragEventArgs refused = Drop(dialog, "OnDragEnter", Data("plan.xml"), "job.txt");
				Assert.Equal(DragDropEffects.None, refused.Effect);
				DragEventArgs drop = Drop(dialog, "OnDragEnter", Data("plan.xml"), Data("surface.xml"));
				Assert.Equal(DragDropEffects.Copy, drop.Effect);
				Drop(dialog, "OnDragDrop", Data("plan.xml"), Data("surface.xml"));
			}
			Assert.Equal(2, jobs.Count);
			Assert.Equal(Job.JobType.Pla, jobs[0].Type);
			Assert.Equal(Job.JobType.Dtm, jobs[1].Type);
		}

		/// <summary>
		/// Flags for instance handlers; the static members elsewhere use NonPublic with Static
		/// instead.
		/// </summary>
		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		// The dialog's own drag handler, called with the dropped file names.
		static DragEventArgs Drop(MainDialog dialog, string handler, params string[] files)
		{
			// The arguments are no key state, point 10, 10, Copy allowed and effect None, so any
			// effect read afterwards was set by the handler.
			DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 10, 10, DragDropEffects.Copy, DragDropEffects.None);
			// Giving the parameter types picks the (object, DragEventArgs) handler over the form's
			// inherited protected OnDragEnter(DragEventArgs) of the same name.
			typeof(MainDialog).GetMethod(handler, Private, null, new Type[] { typeof(object), typeof(DragEventArgs) }, null).Invoke(dialog, new object[] { dialog, e });
			return e;
		}

		[Fact]
		public void GraphicalSettingsAreKeptForTheNextStart()
		{
			GraphicalSetting setting = new GraphicalSetting();
			setting.ShowScale = false;
			setting.GeometryProperties.XmlCgPoint.Visibility = DrawPropertyPoint.VisibilityFlags.ShowCode | DrawPropertyPoint.VisibilityFlags.ShowHeight;
			setting.GeometryProperties.XmlAlignment.Visibility = DrawPropertySegment.VisibilityFlags.ShowChainageText;
			setting.GeometryProperties.XmlParcel.Visibility = DrawPropertySegment.VisibilityFlags.Hide;
			// The drawing writes its settings back when it closes.
			setting.Dispose();

			// Clears the cached store, so the next GraphicalSetting reads the file as a fresh
			// start would.
			TemporarySettings.Reload();
			GraphicalSetting read = new GraphicalSetting();
			Assert.False(read.ShowScale);
			Assert.Equal(DrawPropertyPoint.VisibilityFlags.ShowCode | DrawPropertyPoint.VisibilityFlags.ShowHeight, read.GeometryProperties.XmlCgPoint.Visibility);
			Assert.Equal(DrawPropertySegment.VisibilityFlags.ShowChainageText, read.GeometryProperties.XmlAlignment.Visibility);
			Assert.Equal(DrawPropertySegment.VisibilityFlags.Hide, read.GeometryProperties.XmlParcel.Visibility);
			// A property left untouched reads back as the default, so the write changed nothing
			// besides the values set above.
			Assert.Equal(DrawPropertySegment.Default.Visibility, read.GeometryProperties.XmlPlanFeature.Visibility);
		}
	}
}
