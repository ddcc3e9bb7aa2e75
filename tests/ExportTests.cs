/*
 * Tests the Viewer.Export dialog through its named child controls, found by a recursive search.
 * The constructor calls TemporarySettings.Use before each test, and the first test checks that the
 * choices saved by one form appear in the next form.
 */
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests
{
	public class ExportTests
	{
		public ExportTests()
		{
			TemporarySettings.Use();
		}

		[Fact]
		public void NextExportDialogShowsTheSavedChoices()
		{
			bool flag;
			using (Viewer.Export form = new Viewer.Export("road.xml"))
			{
				Find(form, "txtJobName").Text = "Job7";
				Find(form, "lblLocation").Text = "/tmp/jobs";
				CheckBox check = (CheckBox)Find(form, "chkAllowChGreater");
				// Flipping the current state makes the check meaningful whatever value an earlier
				// run saved.
				check.Checked = flag = !check.Checked;
				Find(form, "mtxToleranceH").Text = "0.05";
				Find(form, "mtxToleranceV").Text = "0.002";
				form.Save();
			}
			using (Viewer.Export form = new Viewer.Export("road.xml"))
			{
				Assert.Equal("Job7", Find(form, "txtJobName").Text);
				Assert.Equal("/tmp/jobs", Find(form, "lblLocation").Text);
				Assert.Equal(flag, ((CheckBox)Find(form, "chkAllowChGreater")).Checked);
				Assert.Equal("0.05", Find(form, "mtxToleranceH").Text);
				Assert.Equal("0.002", Find(form, "mtxToleranceV").Text);
			}
		}

		[Fact]
		public void AnotherJobNameAsksAgainAndAnIncompleteToleranceIsRefused()
		{
			using (Viewer.Export form = new Viewer.Export("road.xml"))
			{
				// Browsing to an existing job lets OK replace it, until another name is typed.
				Find(form, "txtJobName").Text = "Job1";
				// m_Overwrite is private, so it is set by reflection the way a browse to an
				// existing job would set it. Typing a different name must clear it.
				FieldInfo overwrite = typeof(Viewer.Export).GetField("m_Overwrite", BindingFlags.NonPublic | BindingFlags.Instance);
				overwrite.SetValue(form, true);
				Find(form, "txtJobName").Text = "Job2";
				Assert.False((bool)overwrite.GetValue(form));

				Control tolerance = Find(form, "mtxToleranceH");
				tolerance.Text = "";
				CancelEventArgs e = new CancelEventArgs();
				// An empty tolerance must fail validation: the private Validating handler is
				// invoked directly and has to set Cancel.
				typeof(Viewer.Export).GetMethod("mtxTolerance_Validating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { tolerance, e });
				Assert.True(e.Cancel);
			}
		}

		static Control Find(Form form, string name)
		{
			// Takes the first match at any depth; a missing name throws IndexOutOfRangeException.
			return form.Controls.Find(name, true)[0];
		}
	}
}
