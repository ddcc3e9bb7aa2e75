/*
 * Round-trip tests of Job Save and Export. A job is opened from a data file, changed as the viewer
 * would change it, written to a temp file, and reopened with a fresh Job. Helpers reach the road's
 * layers feature and cross sections, and print connections as I (interpolate), L (link) and C
 * (continue) tokens. Changed features and cross sections are added to ModifiedCollection before
 * saving.
 */
using System.Collections;
using System.IO;
using System.Xml;
using Viewer;
using ZENLARIX.LandXml;
using Xunit;

namespace Tests
{
	/// <summary>Save and Export as MainDialog calls them, read back with a fresh job.</summary>
	public class SaveTests
	{
		static Job Open(string file)
		{
			// Every file is opened as Road; parsing then refines the type, as the RoadStringLines
			// and RoadCrossSection asserts show.
			Job job = new Job();
			job.Filename = file;
			job.Type = Job.JobType.Road;
			Assert.True(job.ParseLandXml());
			return job;
		}

		static string Saved(Job job, bool export = false)
		{
			string file = Path.GetTempFileName();
			// With export set, Export is called instead of Save; either way the call must report
			// success.
			Assert.True(export ? job.Export(file, null) : job.Save(file, null));
			return file;
		}

		static XmlFeature Layers(Job job)
		{
			// The Alignments element is found as the parent of CL in layer Road, so the data file
			// must place it there.
			XmlAlignments alignments = (XmlAlignments)job.LayerCollection["Road"].GetXmlGeometry("CL").Parent;
			return XmlUtils.SearchFeature(alignments.FeatureCollection, "RR Stringline Layers");
		}

		static XmlCrossSects CrossSects(Job job)
		{
			// Takes the first geometry of the first layer as the alignment.
			return ((XmlAlignment)job.LayerCollection[0].GeometryCollection[0]).CrossSects;
		}

		static string Connections(Job job, int chainage, string layer)
		{
			CrConnections c = ((CrChainage)CrossSects(job).ChainageCollection[chainage]).GetLayer(layer).CrConnections;
			string text = "";
			foreach (CrVertexConnection v in c.InterpolateCollection)
				text += " I" + v.CrVertexBack.Name + "-" + v.CrVertexFront.Name;
			foreach (CrVertexConnection v in c.LinkCollection)
				text += " L" + v.CrVertexBack.Name + "-" + v.CrVertexFront.Name;
			// A continue has no front vertex, so only its back name is printed.
			foreach (CrVertexConnection v in c.ContinueCollection)
				text += " C" + v.CrVertexBack.Name;
			return text.Trim();
		}

		static XmlDocument Load(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			return doc;
		}

		static string WithoutConnections(string file)
		{
			XmlDocument doc = Load(file);
			XmlNodeList features = doc.GetElementsByTagName("Feature");
			// Walks backwards, so removing a node does not shift the ones still to visit in the
			// live list.
			for (int i = features.Count - 1; i >= 0; i--)
			{
				if (features[i].Attributes["code"].Value == "Connections")
					features[i].ParentNode.RemoveChild(features[i]);
			}
			// Comparing without the Connections features leaves the connections to be checked by
			// reading them back.
			return doc.DocumentElement.OuterXml;
		}

		[Fact]
		public void UnchangedJobSavesEquivalentFile()
		{
			string saved = Saved(Open("data/save-stringlines.xml"));
			// Compares only the root's outer XML, so the declaration and anything before the root
			// are not compared.
			Assert.Equal(Load("data/save-stringlines.xml").DocumentElement.OuterXml, Load(saved).DocumentElement.OuterXml);

			// The editor closed without changes still marks the cross sections modified.
			Job job = Open("data/save-crosssections.xml");
			job.ModifiedCollection.Add(CrossSects(job));
			saved = Saved(job);
			Assert.Equal(WithoutConnections("data/save-crosssections.xml"), WithoutConnections(saved));
			Job again = Open(saved);
			Assert.Equal(Job.JobType.RoadCrossSection, again.Type);
			Assert.Equal("IEL-EL IER-ER", Connections(again, 1, "Pavement"));
			Assert.Equal("IK1-K1 IK2-K2", Connections(again, 1, "Kerb"));
		}

		[Fact]
		public void StringLineChangesSurviveSave()
		{
			Job job = Open("data/save-stringlines.xml");
			Assert.Equal(Job.JobType.RoadStringLines, job.Type);
			job.LayerCollection["Verge"].IsEnable = false;
			job.LayerCollection["Road"].GetXmlGeometry("CL").IsEnable = false;
			// Moved to a new layer as DrawCtl does.
			Layer road = job.LayerCollection["Road"];
			// The new layer is added last, as the read-back order "0 Road Verge Ditch" shows.
			Layer ditch = job.LayerCollection.Add("Ditch");
			XmlGeometry el = road.GetXmlGeometry("EL");
			ditch.GeometryCollection.Add(el);
			road.GeometryCollection.Remove(el);
			XmlFeature feature = Layers(job);
			RRStringLineLayersManager manager = new RRStringLineLayersManager(feature);
			// The move is recorded in the layers feature as well as in the layer lists; on reading
			// back, EL is found in Ditch.
			manager.MoveStringLine("EL", "Road", "Ditch");
			manager.GetLayer("Road").AddProperty(new XmlProperty("Centreline", "CL"));
			job.ModifiedCollection.Add(feature);
			// Layer "0" has no layer feature: Export and Save add an empty one.
			job.LayerCollection["0"].IsEnable = false;
			// The export file is not read; the Save that follows must still write every layer,
			// including disabled ones.
			Saved(job, true);

			Job again = Open(Saved(job));
			string names = "";
			foreach (Layer layer in again.LayerCollection)
				names += layer.Name + " ";
			Assert.Equal("0 Road Verge Ditch ", names);
			// Road stays enabled although its CL is disabled, because layer and geometry flags are
			// kept separately.
			Assert.True(again.LayerCollection["Road"].IsEnable);
			Assert.False(again.LayerCollection["Road"].GetXmlGeometry("CL").IsEnable);
			Assert.Null(again.LayerCollection["Road"].GetXmlGeometry("EL"));
			Assert.True(again.LayerCollection["Ditch"].GetXmlGeometry("EL").IsEnable);
			Assert.False(again.LayerCollection["Verge"].IsEnable);
			manager = new RRStringLineLayersManager(Layers(again));
			Assert.Equal("CL", XmlUtils.SearchProperty(manager.GetLayer("Road").XmlPropertyCollection, "Centreline").Value);
			// Verge's centreline ER comes from the data file and is untouched by the edits.
			Assert.Equal("ER", XmlUtils.SearchProperty(manager.GetLayer("Verge").XmlPropertyCollection, "Centreline").Value);
		}

		[Fact]
		public void ExportLeavesOutDisabledAlignmentsAndCrossSectionLayers()
		{
			Job job = Open("data/save-stringlines.xml");
			job.LayerCollection["Road"].GetXmlGeometry("EL").IsEnable = false;
			job.LayerCollection["Verge"].IsEnable = false;
			// A centreline set from the menu marks the feature, which stands before the alignments.
			new RRStringLineLayersManager(Layers(job)).GetLayer("Road").AddProperty(new XmlProperty("Centreline", "CL"));
			job.ModifiedCollection.Add(Layers(job));
			string text = File.ReadAllText(Saved(job, true));
			// Export keeps CL but drops the disabled EL and ER, the geometry of the disabled Verge
			// layer.
			Assert.Contains("name=\"CL\"", text);
			Assert.DoesNotContain("name=\"EL\"", text);
			Assert.DoesNotContain("name=\"ER\"", text);

			job = Open("data/save-crosssections.xml");
			job.LayerCollection["Kerb"].IsEnable = false;
			Job again = Open(Saved(job, true));
			// Disabling Kerb removes it from the exported cross sections' layer names, while
			// Pavement's connections remain.
			Assert.Equal(new ArrayList(new string[] { "Pavement" }), new ArrayList(CrossSects(again).LayerNameCollection));
			Assert.Equal("IEL-EL IER-ER", Connections(again, 1, "Pavement"));
		}

		[Fact]
		public void SaveAfterExportAndAgainWritesTheLatestState()
		{
			Job job = Open("data/save-stringlines.xml");
			job.LayerCollection["Verge"].IsEnable = false;
			Saved(job, true);
			// Saving after an export must still write everything. Verge's ER comes back even
			// though Export dropped it, and the later CL change reaches the file.
			Saved(job);
			job.LayerCollection["Road"].GetXmlGeometry("CL").IsEnable = false;
			Job again = Open(Saved(job));
			Assert.False(again.LayerCollection["Verge"].IsEnable);
			Assert.NotNull(again.LayerCollection["Verge"].GetXmlGeometry("ER"));
			Assert.False(again.LayerCollection["Road"].GetXmlGeometry("CL").IsEnable);
		}

		[Fact]
		public void EditedConnectionsSurviveSave()
		{
			Job job = Open("data/save-crosssections.xml");
			CrChainage chainage = (CrChainage)CrossSects(job).ChainageCollection[1];
			CrLayer back = ((CrChainage)CrossSects(job).ChainageCollection[0]).GetLayer("Pavement");
			CrLayer front = chainage.GetLayer("Pavement");
			// EL and ER are taken from section 0 by index. In section 1, indexes 1 and 2 are X1
			// and ER, as the expected result shows.
			CrVertex el = (CrVertex)back.CrVertexCollection[0], er = (CrVertex)back.CrVertexCollection[1];
			front.CrConnections.Connect((CrVertex)front.CrVertexCollection[1], el);
			front.CrConnections.Disconnect((CrVertex)front.CrVertexCollection[2], er);
			front.CrConnections.Continue(er);
			job.ModifiedCollection.Add(CrossSects(job));

			Job again = Open(Saved(job));
			// The EL to X1 link is added, the interpolated ER pair is removed and ER is continued;
			// Kerb is unchanged.
			Assert.Equal("IEL-EL LEL-X1 CER", Connections(again, 1, "Pavement"));
			Assert.Equal("IK1-K1 IK2-K2", Connections(again, 1, "Kerb"));
		}

		[Fact]
		public void RoadWithoutLayersFeatureSavesWhole()
		{
			string text = File.ReadAllText("data/comment.xml");
			// Cuts from the layers feature up to the closing Alignments tag, giving a road file
			// with no layers feature.
			int start = text.IndexOf("  <Feature code=\"RR Stringline Layers\">");
			string plain = Path.GetTempFileName();
			File.WriteAllText(plain, text.Remove(start, text.IndexOf(" </Alignments>") - start));
			string saved = Saved(Open(plain));
			Assert.Equal(Load(plain).DocumentElement.OuterXml, Load(saved).DocumentElement.OuterXml);
		}

		[Fact]
		public void CommentBeforeRootSavesWhole()
		{
			Job job = Open("data/comment.xml");
			job.LayerCollection["Road"].GetXmlGeometry("CL").IsEnable = false;
			string saved = Saved(job);
			XmlDocument doc = Load(saved);
			// The comment before the root must remain the document's first node after saving.
			Assert.IsType<XmlComment>(doc.FirstChild);
			Assert.Equal("LandXML", doc.DocumentElement.LocalName);
			Assert.False(Open(saved).LayerCollection["Road"].GetXmlGeometry("CL").IsEnable);
		}
	}
}
