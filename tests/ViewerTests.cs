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
		public ViewerTests()
		{
			TemporarySettings.Use();
		}

		static string Data(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
		}

		static Job Parse(string file, Job.JobType type)
		{
			Job job = new Job(file, type);
			Assert.True(job.ParseLandXml());
			return job;
		}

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
			Assert.True(job.LayerCollection[0].GeometryCollection.BoundRect.IsEmpty);
			// "N E Z" texts: eastings 1000..1100, northings 2000..2100.
			RectangleD ground = job.LayerCollection["Ground"].GeometryCollection.BoundRect;
			Assert.Equal(new double[] { 1000, 1100, 2100, 2000 }, new double[] { ground.Left, ground.Right, ground.Top, ground.Bottom });
		}

		[Fact]
		public void PlanJobPutsPointsByCodeAndFeaturesByLayerFeature()
		{
			Job job = Parse(Data("plan.xml"), Job.JobType.Unknown);
			Assert.Equal(Job.JobType.Pla, job.Type);
			Assert.Equal(XmlUnits.LinearUnit.METER, job.Units);
			Assert.Equal("0:1 TREE:2 Fence:1 Lots:1", Names(job.LayerCollection));
			Assert.Equal("S1", job.LayerCollection[0].GeometryCollection[0].Name);
			Assert.Equal(2, ((XmlCoordGeom)job.LayerCollection["Fence"].GeometryCollection[0]).GeometryCollection.Count);
			// The ccw curve bulges north of its chord at northing 1080 by its radius 30.
			RectangleD lot = job.LayerCollection["Lots"].GeometryCollection.BoundRect;
			Assert.Equal("Lot1", job.LayerCollection["Lots"].GeometryCollection[0].Name);
			Assert.Equal(620, lot.Left, 6);
			Assert.Equal(680, lot.Right, 6);
			Assert.Equal(1110, lot.Top, 6);
			Assert.Equal(1020, lot.Bottom, 6);
		}

		[Fact]
		public void StringLineLayersComeFromTheLayersFeature()
		{
			Job job = Parse(Data("stringlines.xml"), Job.JobType.Road);
			Assert.Equal(Job.JobType.RoadStringLines, job.Type);
			Assert.Equal("0:0 Road:2 Kerb:1", Names(job.LayerCollection));
			Layer road = job.LayerCollection["Road"];
			Assert.True(road.IsEnable && job.LayerCollection["Kerb"].IsEnable);
			Assert.Equal("CL", road.GeometryCollection[0].Name);
			Assert.True(road.GeometryCollection[0].IsEnable);
			Assert.False(road.GeometryCollection[1].IsEnable);
			// The cw curve of CL is a quarter circle of radius 50.
			XmlCoordGeom chain = (XmlCoordGeom)((XmlAlignment)road.GeometryCollection[0]).GetGeometry();
			Assert.Equal(25 * Math.PI, ((XmlCurve)chain.GeometryCollection[1]).Geometry.Length, 6);

			// A layer marked Disabled is read as not enabled.
			string disabled = Path.GetTempFileName();
			File.WriteAllText(disabled, File.ReadAllText(Data("stringlines.xml")).Replace("\"Disabled\" value=\"false\"", "\"Disabled\" value=\"true\""));
			job = Parse(disabled, Job.JobType.Road);
			File.Delete(disabled);
			Assert.False(job.LayerCollection["Kerb"].IsEnable);
			Assert.True(job.LayerCollection["Road"].IsEnable);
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
				Control.ControlCollection buttons = box.Controls[0].Controls;
				((Button)buttons[3 * 4]).PerformClick();
				((Button)buttons[2 * 4 + 1]).PerformClick();
				box.Hide();
			}
			Assert.False(job.LayerCollection["Lots"].IsVisible);
			Assert.False(job.LayerCollection["Fence"].IsEnable);
			Assert.True(job.LayerCollection["Fence"].IsVisible);

			// World 480..700 x 990..1210 on 220 x 220 pixels, one metre a pixel, transformed as DrawCtl does.
			PanelDraw panel = new PanelDraw(new Rectangle(0, 0, 220, 220));
			panel.ResizeWorld(new RectangleD(480, 700, 1210, 990));
			panel.AxisX.ComputeScale();
			panel.AxisY.ComputeScale();
			GraphicalSetting setting = new GraphicalSetting();
			GC.SuppressFinalize(setting);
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
				Assert.True(Ink(bitmap, 560 - 480, 1210 - 1080));		// point T2
				Assert.True(Ink(bitmap, 550 - 480, 1210 - 1000));		// fence line
				Assert.False(Ink(bitmap, 650 - 480, 1210 - 1020));		// parcel line, hidden
				Assert.False(Ink(bitmap, 650 - 480, 1210 - 1110));		// parcel arc, hidden
			}
		}

		static bool Ink(Bitmap bitmap, int x, int y)
		{
			for (int i = x - 1; i <= x + 1; i++)
				for (int j = y - 1; j <= y + 1; j++)
					if (bitmap.GetPixel(i, j).ToArgb() != Color.White.ToArgb())
						return true;
			return false;
		}

		[Fact]
		public void DroppedFilesReplaceTheJobs()
		{
			typeof(MainDialog).GetField("m_appModel", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, new Model());
			JobCollection jobs = MainDialog.Model.JobCollection;
			jobs.Add();
			jobs[0].Filename = Data("stringlines.xml");
			using (MainDialog dialog = new MainDialog())
			{
				dialog.Show();
				object drawCtl = typeof(MainDialog).GetField("drawCtl1", Private).GetValue(dialog);
				GC.SuppressFinalize(((Viewer.DrawCtl.DrawCtl)drawCtl).GrephicalSetting);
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

		const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;

		// The dialog's own drag handler, called with the dropped file names.
		static DragEventArgs Drop(MainDialog dialog, string handler, params string[] files)
		{
			DragEventArgs e = new DragEventArgs(new DataObject(DataFormats.FileDrop, files), 0, 10, 10, DragDropEffects.Copy, DragDropEffects.None);
			typeof(MainDialog).GetMethod(handler, Private, null, new Type[] { typeof(object), typeof(DragEventArgs) }, null).Invoke(dialog, new object[] { dialog, e });
			return e;
		}

		[Fact]
		public void GraphicalSettingsAreKeptForTheNextStart()
		{
			// No other settings object writes meanwhile.
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GraphicalSetting setting = new GraphicalSetting();
			setting.ShowScale = false;
			setting.GeometryProperties.XmlCgPoint.Visibility = DrawPropertyPoint.VisibilityFlags.ShowCode | DrawPropertyPoint.VisibilityFlags.ShowHeight;
			setting.GeometryProperties.XmlAlignment.Visibility = DrawPropertySegment.VisibilityFlags.ShowChainageText;
			setting.GeometryProperties.XmlParcel.Visibility = DrawPropertySegment.VisibilityFlags.Hide;
			// The program writes the settings back when the object is finalized.
			typeof(GraphicalSetting).GetMethod("Finalize", Private | BindingFlags.DeclaredOnly).Invoke(setting, null);
			GC.SuppressFinalize(setting);

			TemporarySettings.Reload();
			GraphicalSetting read = new GraphicalSetting();
			GC.SuppressFinalize(read);
			Assert.False(read.ShowScale);
			Assert.Equal(DrawPropertyPoint.VisibilityFlags.ShowCode | DrawPropertyPoint.VisibilityFlags.ShowHeight, read.GeometryProperties.XmlCgPoint.Visibility);
			Assert.Equal(DrawPropertySegment.VisibilityFlags.ShowChainageText, read.GeometryProperties.XmlAlignment.Visibility);
			Assert.Equal(DrawPropertySegment.VisibilityFlags.Hide, read.GeometryProperties.XmlParcel.Visibility);
			Assert.Equal(DrawPropertySegment.Default.Visibility, read.GeometryProperties.XmlPlanFeature.Visibility);
		}
	}
}
