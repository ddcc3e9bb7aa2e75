/*
 * A modal dialog that gathers a job name, a folder, two chord-curve tolerances and a chainage
 * flag, then passes them with the LandXML file given to the constructor to the native Convert call
 * in Wraper.dll. The constructor restores earlier values from ApplicationStorage, and Save writes
 * them back under the same keys. Browsing, typing a name and pressing OK share m_Overwrite, which
 * decides whether OK must still ask before replacing an existing .XCF job. Validate keeps OK
 * disabled until both name and location are set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text;
using System.Xml;
using ZENLARIX.Utils;

namespace Viewer
{
	public class Export : System.Windows.Forms.Form
	{
		private const System.String ROOT = "ExportSetting.";
		/// <summary>
		/// Storage keys; the constructor and Save must read and write the same set.
		/// </summary>
		private const System.String JOBNAME = "ExportSetting.JobName";
		private const System.String JOBLOCATION = "ExportSetting.Location";
		private const System.String CHGREAT = "ExportSetting.ChGreat";
		private const System.String CCTH = "ExportSetting.ChordTolH";
		private const System.String CCTV = "ExportSetting.ChordTolV";

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.GroupBox gbSettings;
		private System.Windows.Forms.GroupBox gbTolerances;
		private System.Windows.Forms.Label lblUnit1;
		private System.Windows.Forms.MaskedTextBox mtxToleranceV;
		private System.Windows.Forms.Label lblCurveTolV;
		private System.Windows.Forms.Label lblUnit2;
		private System.Windows.Forms.MaskedTextBox mtxToleranceH;
		private System.Windows.Forms.Label lblCurveTolHz;
		private System.Windows.Forms.CheckBox chkAllowChGreater;
		private System.Windows.Forms.GroupBox gbJob;
		private System.Windows.Forms.Label lblLocationTit;
		private System.Windows.Forms.Label lblJobNameTit;
		private System.Windows.Forms.Button btnFileNew;
		private System.Windows.Forms.Label lblLocation;
		private System.Windows.Forms.TextBox txtJobName;

		/// <summary>
		/// True once replacing an existing job is accepted, either by browsing to it or by
		/// confirming the prompt in OK; it is passed to Convert as the overwrite flag.
		/// </summary>
		private bool m_Overwrite;
		/// <summary>
		/// LandXML file from the constructor; it is sent to Convert as the source and written to
		/// the trace.
		/// </summary>
		private string m_Filename;
		/// <summary>
		/// Native job browser, called with open false. It writes the chosen path into jobName, so
		/// the builder needs its capacity reserved first (512 in btnFileNew).
		/// </summary>
		[DllImport("Wraper.dll", CharSet = CharSet.Auto, SetLastError = true)]
		public static extern bool JobBrowseDlg(
			[MarshalAs(UnmanagedType.Bool)]System.Boolean open,
			[MarshalAs(UnmanagedType.LPStr)]System.Text.StringBuilder jobName,
			ref System.Int32 jobType);
		/// <summary>
		/// The integer result is not checked here, so only an exception counts as failure.
		/// </summary>
		[DllImport("Wraper.dll", SetLastError = true)]
		public static extern System.Int32 Convert(
			[MarshalAs(UnmanagedType.I4)]System.Int32 type,
			[In, MarshalAs(UnmanagedType.LPStr)]System.String landXmlFilename,
			[In, MarshalAs(UnmanagedType.LPStr)]System.String jobLocation,
			[In, MarshalAs(UnmanagedType.LPStr)]System.String jobName,
			[MarshalAs(UnmanagedType.Bool)]System.Boolean overwrite,
			[MarshalAs(UnmanagedType.R8)]System.Double toleranceH,
			[MarshalAs(UnmanagedType.R8)]System.Double toleranceV,
			[MarshalAs(UnmanagedType.Bool)]System.Boolean stationShiftUsed,
			System.IntPtr HWND);

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.gbSettings = new System.Windows.Forms.GroupBox();
			this.gbTolerances = new System.Windows.Forms.GroupBox();
			this.lblUnit1 = new System.Windows.Forms.Label();
			this.mtxToleranceV = new System.Windows.Forms.MaskedTextBox();
			this.lblCurveTolV = new System.Windows.Forms.Label();
			this.lblUnit2 = new System.Windows.Forms.Label();
			this.mtxToleranceH = new System.Windows.Forms.MaskedTextBox();
			this.lblCurveTolHz = new System.Windows.Forms.Label();
			this.chkAllowChGreater = new System.Windows.Forms.CheckBox();
			this.gbJob = new System.Windows.Forms.GroupBox();
			this.txtJobName = new System.Windows.Forms.TextBox();
			this.lblLocation = new System.Windows.Forms.Label();
			this.lblLocationTit = new System.Windows.Forms.Label();
			this.lblJobNameTit = new System.Windows.Forms.Label();
			this.btnFileNew = new System.Windows.Forms.Button();
			this.gbSettings.SuspendLayout();
			this.gbTolerances.SuspendLayout();
			this.gbJob.SuspendLayout();
			this.SuspendLayout();
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnOK.Location = new System.Drawing.Point(192, 268);
			this.btnOK.Name = "btnOK";
			this.btnOK.Size = new System.Drawing.Size(74, 26);
			this.btnOK.TabIndex = 2;
			this.btnOK.Text = "OK";
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(272, 269);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(73, 25);
			this.btnCancel.TabIndex = 3;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// gbSettings
			// 
			this.gbSettings.Controls.Add(this.gbTolerances);
			this.gbSettings.Controls.Add(this.chkAllowChGreater);
			this.gbSettings.Location = new System.Drawing.Point(17, 101);
			this.gbSettings.Name = "gbSettings";
			this.gbSettings.Size = new System.Drawing.Size(328, 158);
			this.gbSettings.TabIndex = 4;
			this.gbSettings.TabStop = false;
			this.gbSettings.Text = "Settings";
			// 
			// gbTolerances
			// 
			this.gbTolerances.Controls.Add(this.lblUnit1);
			this.gbTolerances.Controls.Add(this.mtxToleranceV);
			this.gbTolerances.Controls.Add(this.lblCurveTolV);
			this.gbTolerances.Controls.Add(this.lblUnit2);
			this.gbTolerances.Controls.Add(this.mtxToleranceH);
			this.gbTolerances.Controls.Add(this.lblCurveTolHz);
			this.gbTolerances.Location = new System.Drawing.Point(18, 60);
			this.gbTolerances.Name = "gbTolerances";
			this.gbTolerances.Size = new System.Drawing.Size(293, 83);
			this.gbTolerances.TabIndex = 3;
			this.gbTolerances.TabStop = false;
			this.gbTolerances.Text = "Chord-Curve Tolerances";
			// 
			// lblUnit1
			// 
			this.lblUnit1.AutoSize = true;
			this.lblUnit1.Location = new System.Drawing.Point(264, 56);
			this.lblUnit1.Name = "lblUnit1";
			this.lblUnit1.Size = new System.Drawing.Size(15, 13);
			this.lblUnit1.TabIndex = 5;
			this.lblUnit1.Text = "m";
			// 
			// mtxToleranceV
			// 
			this.mtxToleranceV.Culture = new System.Globalization.CultureInfo("");
			this.mtxToleranceV.Location = new System.Drawing.Point(220, 53);
			this.mtxToleranceV.Mask = "9.9999";
			this.mtxToleranceV.Name = "mtxToleranceV";
			this.mtxToleranceV.Size = new System.Drawing.Size(39, 20);
			this.mtxToleranceV.TabIndex = 4;
			this.mtxToleranceV.Text = "00001";
			this.mtxToleranceV.Validating += new System.ComponentModel.CancelEventHandler(this.mtxTolerance_Validating);
			// 
			// lblCurveTolV
			// 
			this.lblCurveTolV.AutoSize = true;
			this.lblCurveTolV.Location = new System.Drawing.Point(15, 53);
			this.lblCurveTolV.Name = "lblCurveTolV";
			this.lblCurveTolV.Size = new System.Drawing.Size(42, 13);
			this.lblCurveTolV.TabIndex = 3;
			this.lblCurveTolV.Text = "Vertical\r\n";
			// 
			// lblUnit2
			// 
			this.lblUnit2.AutoSize = true;
			this.lblUnit2.Location = new System.Drawing.Point(264, 30);
			this.lblUnit2.Name = "lblUnit2";
			this.lblUnit2.Size = new System.Drawing.Size(15, 13);
			this.lblUnit2.TabIndex = 2;
			this.lblUnit2.Text = "m";
			// 
			// mtxToleranceH
			// 
			this.mtxToleranceH.Culture = new System.Globalization.CultureInfo("");
			this.mtxToleranceH.Location = new System.Drawing.Point(220, 27);
			this.mtxToleranceH.Mask = "9.9999";
			this.mtxToleranceH.Name = "mtxToleranceH";
			this.mtxToleranceH.Size = new System.Drawing.Size(39, 20);
			this.mtxToleranceH.TabIndex = 3;
			this.mtxToleranceH.Text = "00001";
			this.mtxToleranceH.Validating += new System.ComponentModel.CancelEventHandler(this.mtxTolerance_Validating);
			// 
			// lblCurveTolHz
			// 
			this.lblCurveTolHz.AutoSize = true;
			this.lblCurveTolHz.Location = new System.Drawing.Point(15, 27);
			this.lblCurveTolHz.Name = "lblCurveTolHz";
			this.lblCurveTolHz.Size = new System.Drawing.Size(54, 13);
			this.lblCurveTolHz.TabIndex = 0;
			this.lblCurveTolHz.Text = "Horizontal";
			// 
			// chkAllowChGreater
			// 
			this.chkAllowChGreater.AutoSize = true;
			this.chkAllowChGreater.Location = new System.Drawing.Point(18, 28);
			this.chkAllowChGreater.Name = "chkAllowChGreater";
			this.chkAllowChGreater.Size = new System.Drawing.Size(225, 17);
			this.chkAllowChGreater.TabIndex = 2;
			this.chkAllowChGreater.Text = "Allow chainages greater than 214000.0 m.";
			this.chkAllowChGreater.UseVisualStyleBackColor = true;
			// 
			// gbJob
			// 
			this.gbJob.Controls.Add(this.txtJobName);
			this.gbJob.Controls.Add(this.lblLocation);
			this.gbJob.Controls.Add(this.lblLocationTit);
			this.gbJob.Controls.Add(this.lblJobNameTit);
			this.gbJob.Controls.Add(this.btnFileNew);
			this.gbJob.Location = new System.Drawing.Point(16, 9);
			this.gbJob.Name = "gbJob";
			this.gbJob.Size = new System.Drawing.Size(329, 86);
			this.gbJob.TabIndex = 5;
			this.gbJob.TabStop = false;
			this.gbJob.Text = "Job";
			// 
			// txtJobName
			// 
			this.txtJobName.Location = new System.Drawing.Point(88, 23);
			this.txtJobName.MaxLength = 27;
			this.txtJobName.Name = "txtJobName";
			this.txtJobName.Size = new System.Drawing.Size(189, 20);
			this.txtJobName.TabIndex = 1;
			this.txtJobName.TextChanged += new System.EventHandler(this.txtJobName_OnTextChanged);
			// 
			// lblLocation
			// 
			this.lblLocation.AutoSize = true;
			this.lblLocation.Location = new System.Drawing.Point(85, 56);
			this.lblLocation.Name = "lblLocation";
			this.lblLocation.Padding = new Padding(0, 0, 5, 0);
			this.lblLocation.Size = new System.Drawing.Size(51, 13);
			this.lblLocation.TabIndex = 4;
			this.lblLocation.Text = "example";
			// 
			// lblLocationTit
			// 
			this.lblLocationTit.Location = new System.Drawing.Point(16, 56);
			this.lblLocationTit.Name = "lblLocationTit";
			this.lblLocationTit.Size = new System.Drawing.Size(66, 18);
			this.lblLocationTit.TabIndex = 3;
			this.lblLocationTit.Text = "Location:";
			// 
			// lblJobNameTit
			// 
			this.lblJobNameTit.Location = new System.Drawing.Point(16, 25);
			this.lblJobNameTit.Name = "lblJobNameTit";
			this.lblJobNameTit.Size = new System.Drawing.Size(66, 18);
			this.lblJobNameTit.TabIndex = 2;
			this.lblJobNameTit.Text = "Name:";
			// 
			// btnFileNew
			// 
			this.btnFileNew.Location = new System.Drawing.Point(286, 23);
			this.btnFileNew.Name = "btnFileNew";
			this.btnFileNew.Size = new System.Drawing.Size(26, 20);
			this.btnFileNew.TabIndex = 1;
			this.btnFileNew.Text = "...";
			this.btnFileNew.UseVisualStyleBackColor = true;
			this.btnFileNew.Click += new System.EventHandler(this.btnFileNew_Click);
			// 
			// Export
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(362, 306);
			this.Controls.Add(this.gbJob);
			this.Controls.Add(this.gbSettings);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Export";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Export";
			this.gbSettings.ResumeLayout(false);
			this.gbSettings.PerformLayout();
			this.gbTolerances.ResumeLayout(false);
			this.gbTolerances.PerformLayout();
			this.gbJob.ResumeLayout(false);
			this.gbJob.PerformLayout();
			this.ResumeLayout(false);
		}

		/// <summary>
		/// Stored values are restored only when the vertical tolerance key exists. Otherwise the
		/// form keeps its designer defaults and an empty location, so OK starts disabled.
		/// </summary>
		public Export(System.String landXmlFile)
		{
			InitializeComponent();
			Localizate();
			m_Filename = landXmlFile;
			lblLocation.Text = System.String.Empty;
			ApplicationStorage appStore = ApplicationStorage.Instance();
			if (appStore[CCTV] == null)
				return;
			txtJobName.Text = (System.String)appStore[JOBNAME];
			lblLocation.Text = (System.String)appStore[JOBLOCATION];
			chkAllowChGreater.Checked = (System.Boolean)appStore[CHGREAT];
			mtxToleranceH.Text = (System.String)appStore[CCTH];
			mtxToleranceV.Text = (System.String)appStore[CCTV];
		}

		/// <summary>
		/// Replaces designer captions with Loc strings keyed by control name; both unit labels
		/// share the lblUnit text.
		/// </summary>
		public void Localizate()
		{
			Loc loc = Loc.Instance;
			this.Text = loc.GetString("frmExport");
			gbJob.Text = loc.GetString("gbJob");
			lblJobNameTit.Text = loc.GetString("lblJobNameTit");
			lblLocationTit.Text = loc.GetString("lblLocationTit");
			gbSettings.Text = loc.GetString("gbSettings");
			chkAllowChGreater.Text = loc.GetString("chkAllowChGreater");
			gbTolerances.Text = loc.GetString("gbTolerances");
			lblCurveTolHz.Text = loc.GetString("lblCurveTolHz");
			lblCurveTolV.Text = loc.GetString("lblCurveTolV");
			lblUnit1.Text = loc.GetString("lblUnit");
			lblUnit2.Text = lblUnit1.Text;
			btnOK.Text = loc.GetString("btnOK");
			btnCancel.Text = loc.GetString("btnCancel");
		}

		/// <summary>
		/// Only the first job in the model decides the layout. For Unknown, Dtm and Pla jobs the
		/// settings group is hidden and the form shrinks by the group's 158-pixel designer height.
		/// Validate then sets OK for the restored values.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			switch (MainDialog.Model.JobCollection[0].Type)
			{
				case Job.JobType.Unknown:
				case Job.JobType.Dtm:
				case Job.JobType.Pla:
					gbSettings.Visible = false;
					this.Height -= gbSettings.Height;
					break;
			}
			base.OnLoad(e);
			Validate();
		}

		protected override void OnHelpRequested(HelpEventArgs hlpevent)
		{
			Help.ShowHelp(this, "LGO_Combined.chm", HelpNavigator.Topic, "/D2F/Design_to_Field__Creating_an_on-board_job.htm");
			// Marking the request handled stops it from passing on to parent controls.
			hlpevent.Handled = true;
		}

		/// <summary>
		/// The location is saved from the label, which only browsing or the constructor fills.
		/// </summary>
		public void Save()
		{
			ApplicationStorage appStore = ApplicationStorage.Instance();
			appStore[JOBNAME] = txtJobName.Text;
			appStore[JOBLOCATION] = lblLocation.Text;
			appStore[CHGREAT] = chkAllowChGreater.Checked;
			appStore[CCTH] = mtxToleranceH.Text;
			appStore[CCTV] = mtxToleranceV.Text;
			appStore.Save();
		}

		private void Validate()
		{
			if (string.IsNullOrEmpty(lblLocation.Text) || string.IsNullOrEmpty(txtJobName.Text))
			{
				btnOK.Enabled = false;
			}
			else
			{
				btnOK.Enabled = true;
			}
		}

		/// <summary>
		/// If the native browser throws, for example when the DLL cannot be loaded, a
		/// SaveFileDialog filtered to .XCF is shown instead.
		/// </summary>
		private void btnFileNew_Click(object sender, System.EventArgs e)
		{
			StringBuilder sb = new StringBuilder(512);
			string filename = string.Empty;
			int jobType = 0;
			try
			{
				JobBrowseDlg(false, sb, ref jobType);
				filename = sb.ToString();
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Export.Convert");
				SaveFileDialog saveFileDialog = new SaveFileDialog();
				saveFileDialog.CheckFileExists = false;
				saveFileDialog.OverwritePrompt = true;
				saveFileDialog.Filter = "DBX files (*.XCF)|*.XCF";
				saveFileDialog.ShowDialog();
				filename = saveFileDialog.FileName;
			}
			// A name shorter than two characters counts as no choice; a cancelled SaveFileDialog
			// gives an empty name, so the fields stay as they were.
			if (filename.Length >= 2)
			{
				// Setting the name raises TextChanged, which clears m_Overwrite, so the existence
				// test below has to run after this line.
				txtJobName.Text = System.IO.Path.GetFileNameWithoutExtension(filename);
				lblLocation.Text = System.IO.Path.GetDirectoryName(filename);
				Validate();
				// The native browse result has no extension, so ".XCF" is appended to test for an
				// existing job. A true flag here makes OK skip the replace prompt, until the name
				// is changed.
				if (System.IO.File.Exists(filename + ".XCF"))
					m_Overwrite = true;
				else
					m_Overwrite = false;
			}
		}

		private void txtJobName_OnTextChanged(object sender, System.EventArgs e)
		{
			// Another name is another job: OK asks again before replacing it.
			m_Overwrite = false;
			Validate();
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			// Without overwrite consent the path is rebuilt from location and name. If that .XCF
			// exists the user must confirm, and Cancel leaves the dialog open.
			if (m_Overwrite == false)
			{
				string fileName = System.IO.Path.Combine(lblLocation.Text, txtJobName.Text);
				if (System.IO.File.Exists(fileName + ".XCF"))
				{
					Loc loc = Loc.Instance;
					if (MessageBox.Show(loc.GetString("msgJobExist", "Job already exists. Do you want to replace it?"), string.Empty, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
						return;
					m_Overwrite = true;
				}
			}

			// Maps the first job's type to the code Convert receives: Dtm 1, Pla 2, the road kinds
			// 3, the rail kinds 4, Tunnel 5; any other type, Unknown included, stays 0.
			int jobType = 0;
			switch (MainDialog.Model.JobCollection[0].Type)
			{
				case Job.JobType.Pla:
					jobType = 2;
					break;
				case Job.JobType.Dtm:
					jobType = 1;
					break;
				case Job.JobType.Road:
				case Job.JobType.RoadStringLines:
				case Job.JobType.RoadCrossSection:
					jobType = 3;
					break;
				case Job.JobType.Rail:
				case Job.JobType.RailSingle:
				case Job.JobType.RailDouble:
					jobType = 4;
					break;
				case Job.JobType.Tunnel:
					jobType = 5;
					break;
			}

			StringBuilder sb = new StringBuilder();
			sb.Append("Export Job:\r\n");
			sb.Append("JobName " + txtJobName.Text + "\r\n");
			sb.Append("JobType " + jobType.ToString() + "\r\n");
			sb.Append("FileName " + m_Filename + "\r\n");
			sb.Append("ToleranceH " + mtxToleranceH.Text + "\r\n");
			sb.Append("ToleranceV " + mtxToleranceV.Text + "\r\n");
			sb.Append("chkAllowChGreater " + chkAllowChGreater.Checked.ToString() + "\r\n");
			Trace.WriteLine(sb.ToString());
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				// Tolerances are parsed with XmlConvert in invariant dot format, so "0.0010" gives
				// 0.001. A parse failure falls into the catch just like a native error does.
				Convert(
					jobType,
					m_Filename,
					lblLocation.Text,
					txtJobName.Text,
					m_Overwrite,
					XmlConvert.ToDouble(mtxToleranceH.Text),
					XmlConvert.ToDouble(mtxToleranceV.Text),
					chkAllowChGreater.Checked,
					this.Handle);
			}
			catch (Exception ex)
			{
				Log.Error(ex, "Export.Convert");
				Loc loc = Loc.Instance;
				MessageBox.Show(loc.GetString("errGeneratingDB", "Error generating the on-board database."), loc.GetString("err", "Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			Cursor.Current = Cursors.Default;
			// The form closes whether or not the conversion succeeded.
			this.Close();
		}

		/// <summary>
		/// Cancel closes the form through the button's DialogResult, not through this handler.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
		}

		private void mtxTolerance_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			System.Windows.Forms.MaskedTextBox txt = sender as System.Windows.Forms.MaskedTextBox;
			if (txt == null)
				return;
			// Cancelling keeps focus in the box, so a zero or incomplete tolerance cannot be left.
			Double d;
			// Both tolerance boxes share this handler. The text must parse as an invariant float
			// above zero, so "0.0000" is rejected.
			if (!Double.TryParse(txt.Text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) || d <= 0)
			{
				e.Cancel = true;
			}
		}
	}
}
