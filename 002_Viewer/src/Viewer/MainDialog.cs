/*
 * Entry point and main window of the viewer. Main turns the command-line arguments into jobs in a
 * static Model, optionally places the window, runs the form, and afterwards deletes job files that
 * have no extension. OnLoad parses every job and fits the drawing. The toolbar handlers switch
 * zoom modes, show the layer popup and the settings dialog, run the cross-section editor, and
 * export or save. Dragging in XML files replaces all jobs. Almost every handler works on the first
 * job of the shared model only.
 */
#region Using directives

using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;

using ZENLARIX.Utils;
using ZENLARIX.LandXml;
using ZENLARIX.Controls;

using Editor;

#endregion

namespace Viewer
{
	public class MainDialog : System.Windows.Forms.Form
	{
        #region Properties
		/// <summary>
		/// Created in Main before the form is built, so OnLoad and every handler can rely on it.
		/// </summary>
		static Model m_appModel = null;
        public static Model Model
        {
            get
            {
                return m_appModel;
            }
        }
		#endregion Properties
		
		private System.ComponentModel.IContainer components;
        /// <summary>
        /// Created on the first layer click and built again whenever it has been disposed, which
        /// OnDragDrop does after loading new files.
        /// </summary>
        private VisibleEnableToolBox layerDialog = null;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusLabel;
        private System.Windows.Forms.ToolStripProgressBar tsProgressBar;
        private System.Windows.Forms.ToolStripContainer toolStripContainer1;
        private Viewer.DrawCtl.DrawCtl drawCtl1;
        private ToolStripButton tsZoomIn;
        private ToolStripButton tsZoomOut;
        private ToolStripButton tsZoomAll;
        private ToolStripButton tsLayer;
        private ToolStripButton tsSetting;
        private ToolStripButton tsCrossSection;
        private ToolStripButton tsExport;
        private ToolStripButton tsSave;
        private ToolStripStatusLabel tsCopywrite;

		public MainDialog()
		{
			InitializeComponent();
			Localizate();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Flushes and closes the trace listener that Main attached to the temp trace file.
				Trace.Flush();
				Trace.Close();
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Runs from the constructor after InitializeComponent, because the toolbar items must
		/// already exist. Export and Save get their Text, since they show no image; the image
		/// buttons get tooltips instead.
		/// </summary>
		public void Localizate()
		{
			Loc loc = Loc.Instance;
			Text = loc.GetString("Tittle");
			tsZoomIn.ToolTipText = loc.GetString("tsZoomIn_tt");
			tsZoomOut.ToolTipText = loc.GetString("tsZoomOut_tt");
			tsZoomAll.ToolTipText = loc.GetString("tsZoomAll_tt");
			tsSetting.ToolTipText = loc.GetString("tsSettings_tt");
			tsLayer.ToolTipText = loc.GetString("tsLayers_tt");
            tsCrossSection.ToolTipText = loc.GetString("tsCrSecEditor_tt");
            tsExport.Text = loc.GetString("tsExport");
            tsSave.Text = loc.GetString("tsSave");
        }

		/// <summary>
		/// The form, the container, its content panel and the drawing control all get the same drag
		/// handlers, so a drop anywhere on the window reaches OnDragDrop.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ToolStrip tsZoom;
            System.Windows.Forms.ToolStripSeparator tsSeparator1;
            System.Windows.Forms.ToolStripSeparator tsSeparator2;
            System.Windows.Forms.ToolStrip tsUtils;
            System.Windows.Forms.ToolStripSeparator tsSeparator4;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            this.tsZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsZoomOut = new System.Windows.Forms.ToolStripButton();
            this.tsZoomAll = new System.Windows.Forms.ToolStripButton();
            this.tsLayer = new System.Windows.Forms.ToolStripButton();
            this.tsSetting = new System.Windows.Forms.ToolStripButton();
            this.tsCrossSection = new System.Windows.Forms.ToolStripButton();
            this.tsExport = new System.Windows.Forms.ToolStripButton();
            this.tsSave = new System.Windows.Forms.ToolStripButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.tsCopywrite = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.drawCtl1 = new Viewer.DrawCtl.DrawCtl();
            tsZoom = new System.Windows.Forms.ToolStrip();
            tsSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            tsSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            tsUtils = new System.Windows.Forms.ToolStrip();
            tsSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            tsZoom.SuspendLayout();
            tsUtils.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tsZoom
            // 
            tsZoom.Dock = System.Windows.Forms.DockStyle.None;
            tsZoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsZoomIn,
            this.tsZoomOut,
            this.tsZoomAll,
            tsSeparator1,
            this.tsLayer,
            tsSeparator2,
            this.tsSetting});
            tsZoom.Location = new System.Drawing.Point(3, 0);
            tsZoom.Name = "tsZoom";
            tsZoom.Size = new System.Drawing.Size(137, 25);
            tsZoom.TabIndex = 2;
            // 
            // tsZoomIn
            // 
            this.tsZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("tsZoomIn.Image")));
            this.tsZoomIn.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsZoomIn.Name = "tsZoomIn";
            this.tsZoomIn.Size = new System.Drawing.Size(23, 22);
            this.tsZoomIn.Text = "Zoom In";
            this.tsZoomIn.Click += new System.EventHandler(this.tsZoomIn_Click);
            // 
            // tsZoomOut
            // 
            this.tsZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("tsZoomOut.Image")));
            this.tsZoomOut.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsZoomOut.Name = "tsZoomOut";
            this.tsZoomOut.Size = new System.Drawing.Size(23, 22);
            this.tsZoomOut.Text = "Zoom Out";
            this.tsZoomOut.Click += new System.EventHandler(this.tsZoomOut_Click);
            // 
            // tsZoomAll
            // 
            this.tsZoomAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsZoomAll.Image = ((System.Drawing.Image)(resources.GetObject("tsZoomAll.Image")));
            this.tsZoomAll.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsZoomAll.Name = "tsZoomAll";
            this.tsZoomAll.Size = new System.Drawing.Size(23, 22);
            this.tsZoomAll.Text = "Zoom All";
            this.tsZoomAll.Click += new System.EventHandler(this.tsZoomAll_Click);
            // 
            // tsSeparator1
            // 
            tsSeparator1.Name = "tsSeparator1";
            tsSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsLayer
            // 
            this.tsLayer.CheckOnClick = true;
            this.tsLayer.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsLayer.Image = ((System.Drawing.Image)(resources.GetObject("tsLayer.Image")));
            this.tsLayer.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsLayer.Name = "tsLayer";
            this.tsLayer.Size = new System.Drawing.Size(23, 22);
            this.tsLayer.Text = "Layers";
            this.tsLayer.Click += new System.EventHandler(this.tsLayer_Click);
            // 
            // tsSeparator2
            // 
            tsSeparator2.Name = "tsSeparator2";
            tsSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // tsSetting
            // 
            this.tsSetting.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsSetting.Image = ((System.Drawing.Image)(resources.GetObject("tsSetting.Image")));
            this.tsSetting.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsSetting.Name = "tsSetting";
            this.tsSetting.Size = new System.Drawing.Size(23, 22);
            this.tsSetting.Text = "Graphical properties";
            this.tsSetting.Click += new System.EventHandler(this.tsSetting_Click);
            // 
            // tsUtils
            // 
            tsUtils.AutoSize = true;
            tsUtils.Dock = System.Windows.Forms.DockStyle.None;
            tsUtils.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsCrossSection,
            tsSeparator4,
            this.tsExport,
            this.tsSave});
            tsUtils.Location = new System.Drawing.Point(152, 0);
            tsUtils.Name = "tsUtils";
            tsUtils.Size = new System.Drawing.Size(153, 25);
            tsUtils.TabIndex = 4;
            // 
            // tsCrossSection
            // 
            this.tsCrossSection.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsCrossSection.Image = ((System.Drawing.Image)(resources.GetObject("tsCrossSection.Image")));
            this.tsCrossSection.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsCrossSection.Name = "tsCrossSection";
            this.tsCrossSection.Size = new System.Drawing.Size(23, 22);
            this.tsCrossSection.Text = "Cross Section Editor";
            this.tsCrossSection.Click += new System.EventHandler(this.tsCrossSection_Click);
            // 
            // tsSeparator4
            // 
            tsSeparator4.Name = "toolStripSeparator1";
            tsSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // tsExport
            // 
            this.tsExport.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsExport.Name = "tsExport";
            this.tsExport.AutoSize = true;
            this.tsExport.Text = "Export";
            this.tsExport.Click += new System.EventHandler(this.tsExport_Click);
            // 
            // tsSave
            // 
            this.tsSave.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsSave.Name = "tsSave";
            this.tsSave.AutoSize = true;
            this.tsSave.Text = "Save";
            this.tsSave.Click += new System.EventHandler(this.tsSave_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatusLabel,
            this.tsProgressBar,
            this.tsCopywrite});
            this.statusStrip.Location = new System.Drawing.Point(0, 428);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(669, 22);
            this.statusStrip.TabIndex = 2;
            this.statusStrip.Text = "statusStrip";
            // 
            // tsStatusLabel
            // 
            this.tsStatusLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.tsStatusLabel.Name = "tsStatusLabel";
            this.tsStatusLabel.Size = new System.Drawing.Size(430, 17);
            this.tsStatusLabel.Spring = true;
            this.tsStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsProgressBar
            // 
            this.tsProgressBar.Name = "tsProgressBar";
            this.tsProgressBar.Size = new System.Drawing.Size(100, 16);
            // 
            // tsCopywrite
            // 
            this.tsCopywrite.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsCopywrite.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.tsCopywrite.Name = "tsCopywrite";
            this.tsCopywrite.Size = new System.Drawing.Size(122, 17);
            this.tsCopywrite.Text = "© Alrinor Geosystems AG";
            // 
            // toolStripContainer1
            // 
            this.toolStripContainer1.AllowDrop = true;
            // 
            // toolStripContainer1.BottomToolStripPanel
            // 
            this.toolStripContainer1.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.AllowDrop = true;
            this.toolStripContainer1.ContentPanel.Controls.Add(this.drawCtl1);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(669, 403);
            this.toolStripContainer1.ContentPanel.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.toolStripContainer1.ContentPanel.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.RightToolStripPanelVisible = false;
            this.toolStripContainer1.Size = new System.Drawing.Size(669, 428);
            this.toolStripContainer1.TabIndex = 3;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(tsZoom);
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(tsUtils);
            this.toolStripContainer1.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.toolStripContainer1.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            // 
            // drawCtl1
            // 
            this.drawCtl1.AllowDrop = true;
            this.drawCtl1.BackColor = System.Drawing.SystemColors.Window;
            this.drawCtl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drawCtl1.GrephicalSetting = null;
            this.drawCtl1.Location = new System.Drawing.Point(0, 0);
            this.drawCtl1.Model = null;
            this.drawCtl1.Name = "drawCtl1";
            this.drawCtl1.ScrollMaxX = 0D;
            this.drawCtl1.ScrollMaxY = 0D;
            this.drawCtl1.ScrollMinX = 0D;
            this.drawCtl1.ScrollMinY = 0D;
            this.drawCtl1.Size = new System.Drawing.Size(669, 403);
            this.drawCtl1.TabIndex = 2;
            this.drawCtl1.Tag = "";
            this.drawCtl1.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.drawCtl1.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            // 
            // MainDialog
            // 
            this.AllowDrop = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(669, 450);
            this.Controls.Add(this.toolStripContainer1);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainDialog";
            this.Text = "Design2Field";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.OnDragDrop);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.OnDragEnter);
            tsZoom.ResumeLayout(false);
            tsZoom.PerformLayout();
            tsUtils.ResumeLayout(false);
            tsUtils.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		/// <summary>
		/// The status label and progress bar are handed over before parsing, so the drawing control
		/// can report into them. With no jobs, the cross-section button keeps its designer
		/// visibility, which is visible.
		/// </summary>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			drawCtl1.StatusLabel = tsStatusLabel;
			drawCtl1.StatusProgress = tsProgressBar;
            drawCtl1.Model = m_appModel;
            JobCollection jc = m_appModel.JobCollection;
            foreach (Job job in jc)
            {
                job.ParseLandXml();
            }
            if (m_appModel.JobCollection.Count > 0)
            {
                Log.Message( m_appModel.JobCollection[0].Filename );
                // The type is read after ParseLandXml, and only the first job decides whether the
                // cross-section editor is offered.
                if (m_appModel.JobCollection[0].Type != Job.JobType.RoadCrossSection)
                {
                    tsCrossSection.Visible = false;
                }
                else
                {
                    tsCrossSection.Visible = true;
                }
            }
			drawCtl1.ZoomAllJobs();
		}

		protected override void OnHelpRequested(HelpEventArgs hlpevent)
		{
			Help.ShowHelp( this, "LGO_Combined.chm", HelpNavigator.Topic, "/D2F/Design_to_Field.htm");
			hlpevent.Handled = true;
		}

		/// <summary>
		/// Zoom in and zoom out are kept mutually exclusive. Clicking the checked button clears it
		/// and leaves both off; clicking the other one switches the mode over. Both flags are
		/// passed on every time.
		/// </summary>
		void tsZoomIn_Click(object sender, EventArgs e)
		{
			if( tsZoomIn.Checked )
				tsZoomIn.Checked = false;
			else
			{
				tsZoomIn.Checked = true;
				tsZoomOut.Checked = false;
			}
			drawCtl1.ZoomIn = tsZoomIn.Checked;
			drawCtl1.ZoomOut = tsZoomOut.Checked;
		}

		void tsZoomOut_Click(object sender, EventArgs e)
		{
			if( tsZoomOut.Checked )
				tsZoomOut.Checked = false;
			else
			{
				tsZoomOut.Checked = true;
				tsZoomIn.Checked = false;
			}
			drawCtl1.ZoomIn = tsZoomIn.Checked;
			drawCtl1.ZoomOut = tsZoomOut.Checked;
		}

		void tsZoomAll_Click(object sender, EventArgs e)
		{
			drawCtl1.ZoomAllJobs();
			// Fitting the view does not repaint by itself here, so Invalidate follows.
			drawCtl1.Invalidate();
		}

		/// <summary>
		/// tsLayer has CheckOnClick, so Checked already shows the new state when Click fires. The
		/// popup lists only the first job's layers and opens just below the button. With no jobs,
		/// the button stays checked and nothing is shown.
		/// </summary>
		void tsLayer_Click(object sender, EventArgs e)
		{
            if (tsLayer.Checked)
			{
                JobCollection jc= m_appModel.JobCollection;
                if (jc.Count > 0)
                {
                    if (layerDialog == null || layerDialog.IsDisposed)
                    {
                        layerDialog = new VisibleEnableToolBox();
                        layerDialog.HeightMax = 300;
                        layerDialog.EventHandler += new VisibleEnableToolBox.VisibleEnableEventHandler(layerDialog_OnEvent);
                        layerDialog.Collection = jc[0].LayerCollection;
                    }
                    layerDialog.Location = this.PointToScreen(new Point(
                        tsLayer.Bounds.Left,
                        tsLayer.Bounds.Bottom));
                    layerDialog.Show();
                }
			}
			else if (layerDialog != null)
			{
				layerDialog.Hide();
			}
		}

		void tsSetting_Click(object sender, EventArgs e)
		{
			// The dialog receives the drawing control's settings object, and the drawing is
			// repainted only when the dialog ends with OK.
			using( Viewer.DrawCtl.GraphicalSettingDlg dlg = new Viewer.DrawCtl.GraphicalSettingDlg( drawCtl1.GrephicalSetting ) )
			{
				if( DialogResult.OK == dlg.ShowDialog() )
				{
					drawCtl1.Invalidate();
				}
			}
		}

		/// <summary>
		/// Hiding the popup repaints the drawing. Losing focus, or a Solo click that leaves solo
		/// on, also unchecks the layer button and hides the popup, so the button and the popup stay
		/// in step.
		/// </summary>
		private void layerDialog_OnEvent(Object sender, VisibleEnableEventArgs e)
		{
			switch (e.FormEventRaised)
			{
				case VisibleEnableEventArgs.FormEvent.Hide:
					drawCtl1.Invalidate();
					break;
				case VisibleEnableEventArgs.FormEvent.FocusLost:
					tsLayer.Checked = false;
					layerDialog.Hide();
					break;
			}
            if (e.ButtonClicked == VisibleEnableEventArgs.Button.Solo && layerDialog.IsSoloOn)
            {
                tsLayer.Checked = false;
                layerDialog.Hide();
            }
		}

        void tsCrossSection_Click(object sender, EventArgs e)
        {
            JobCollection jc = m_appModel.JobCollection;
            // The alignment is taken from the first geometry of the first layer of the first job.
            // The editor opens only when that object is an XmlAlignment that has cross sections.
            XmlAlignment xmlAlignment = (jc[0].LayerCollection[0].GeometryCollection[0] as XmlAlignment);
            if (xmlAlignment != null && xmlAlignment.CrossSects != null)
            {   
                using (ConnectionEditorDlg form = new ConnectionEditorDlg(xmlAlignment, 0))
                {
                    // The editor is placed over the main window at the same size.
                    form.Top = this.Top;
                    form.Left = this.Left;
                    form.Width = this.Width;
                    form.Height = this.Height;
                    form.ShowDialog();
                }
                GC.Collect();
                // Everything after the editor runs whatever the dialog result was. The cross
                // sections are marked as modified, recomputed, and then the cross-section layers
                // are rebuilt from them.
                m_appModel.JobCollection[0].ModifiedCollection.Add(xmlAlignment.CrossSects);
                xmlAlignment.ComputeCrossSection();

                // delete all layers which are cross section layers
                for (int i = 0; i < jc[0].LayerCollection.Count; i++)
                {
                    Layer layer = jc[0].LayerCollection[i];
                    if (layer.IsCrossSectionLayer)
                    {
                        jc[0].LayerCollection.Delete(layer.Name);
                        // After a delete, the next layer sits at the same index. For layers [A,
                        // X1, X2], deleting X1 at i=1 moves X2 to 1, and the decrement makes the
                        // loop check index 1 again.
                        i--;
                    }
                }
                foreach (String s in xmlAlignment.CrossSects.LayerNameCollection)
                {
                    jc[0].LayerCollection.Add(s).GeometryCollection.Add(xmlAlignment.CrossSects.GenerateStringLines(s));
                    // Flags the layer just added, taken as the last one in the collection, so the
                    // next edit can find and replace it.
                    jc[0].LayerCollection[jc[0].LayerCollection.Count - 1].IsCrossSectionLayer = true;
                }

                drawCtl1.Invalidate();
            }
        }

        void tsExport_Click(object sender, EventArgs e)
        {
            JobCollection jc = m_appModel.JobCollection;
            // With no job loaded there is nothing to export.
            if (jc.Count == 0)
                return;
            // The first job's file is copied to a temp file. Every job then exports into that
            // copy, and the Export form works on it before the copy is deleted. A failed delete is
            // only logged.
            String sourceFile = jc[0].Filename;
            String modelFile = Path.GetTempFileName();
            File.Copy( sourceFile, modelFile, true);
            foreach (Job job in jc)
            {
                job.Export( modelFile, tsProgressBar);
            }
            GC.Collect();
            using (Export form = new Export(modelFile))
            {
                form.ShowDialog();
                form.Save( );
            }
            try
            {
                File.Delete(modelFile);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "tsExport_Click");
            }
        }

        void tsSave_Click(object sender, EventArgs e)
        {
            JobCollection jc = m_appModel.JobCollection;
            // With no job loaded there is nothing to save.
            if (jc.Count == 0)
                return;
            String sourceFile = jc[0].Filename;
            
            // The jobs write into this temp copy, which then replaces the chosen file, so saving
            // onto the loaded file does not empty it before it is read.
            String tempFile = Path.GetTempFileName();
            // The temp copy is made before the dialog is shown, so a cancel has to delete it.
            File.Copy(sourceFile, tempFile, true);

            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
 
            saveFileDialog1.CheckFileExists = false;
            saveFileDialog1.OverwritePrompt = true;
            saveFileDialog1.Filter = "LandXml (*.xml)|*.xml";

            DialogResult dr=saveFileDialog1.ShowDialog();
            if (dr == DialogResult.Cancel)
            {
                File.Delete(tempFile);
                return;
            }
            // A save that stopped on an error leaves the chosen file as it was.
            bool saved = true;
            foreach (Job job in jc)
            {
                if (!job.Save( tempFile, tsProgressBar))
                    saved = false;
            }
            if (saved)
                File.Copy(tempFile, saveFileDialog1.FileName, true);
            File.Delete(tempFile);
            GC.Collect();
        }

        /// <summary>
        /// Copy is allowed only when every dropped item ends in .xml, in any letter case. For a.xml
        /// and b.TXT, the result is None.
        /// </summary>
        void OnDragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.Copy;
                String[] filenames = (String[])e.Data.GetData(DataFormats.FileDrop);
                foreach (String filename in filenames)
                {
                    if (Path.GetExtension(filename).ToLower() != ".xml")
                    {
                        e.Effect = DragDropEffects.None;
                    }
                }
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        void OnDragDrop(object sender, DragEventArgs e)
        {
            JobCollection jc = m_appModel.JobCollection;
            // A drop replaces all loaded jobs. Each file gets a new job that is parsed at once,
            // and the button visibility and zoom are updated after each file.
            jc.Clear();
            String[] filenames = (String[])e.Data.GetData(DataFormats.FileDrop);
            foreach (String s in filenames)
            {
                jc.Add();
                jc[jc.Count - 1].Filename = s;
                jc[jc.Count - 1].ParseLandXml();
                if (m_appModel.JobCollection.Count > 0)
                {
                    if (m_appModel.JobCollection[0].Type != Job.JobType.RoadCrossSection)
                    {
                        tsCrossSection.Visible = false;
                    }
                    else
                    {
                        tsCrossSection.Visible = true;
                    }
                }

                if (layerDialog != null)
                {
                    // Disposing the popup makes the next layer click build a new one with the new
                    // jobs' layers.
                    layerDialog.Dispose();
                }

                drawCtl1.ZoomAllJobs();
            }
        }

        [STAThread]
        static int Main(String[] args)
        {
            int x1 = 0;
            int y1 = 0;
            int x2 = 0;
            int y2 = 0;

            // Set up Trace
            String tmptracefile = Path.GetTempPath() + "ZENLARIX_Viewer.txt";
            if (File.Exists(tmptracefile))
            {
                try
                {
                    File.Delete(tmptracefile);
                }
                catch(IOException)
                {
                    tmptracefile = Path.GetTempFileName();
                }
            }
            Trace.Listeners.Add(new TextWriterTraceListener(tmptracefile));
			// Created before the form, because the form's OnLoad reads it.
			m_appModel = new Model();
            Trace.WriteLine( "=====> Version " + System.Windows.Forms.Application.ProductVersion);
            String s = string.Empty;
            int i;
            for (i = 0; i < args.Length; i++)
            {
                s = s + args[i] + " ";
            }
            Trace.WriteLine("CommandLine = " + s);

            // Start application
            if (args.Length > 0)
            {
                String strFilename = string.Empty;
                // Index of the job that the next file name belongs to. -1 means no job exists yet.
                int jobid = -1;
                //parcing arguments
                for (i = 0; i < args.Length; i++)
                {   
                    // Each "--" flag starts a job. File name words that came before it go to the
                    // previous job first.
                    if (args[i].StartsWith("--"))
                    {
                        if (!string.IsNullOrEmpty(strFilename))
                        {
                            m_appModel.JobCollection[jobid].Filename = strFilename;
                            strFilename = string.Empty;
                        }
                        m_appModel.JobCollection.Add();
                        jobid++;
                        // An unrecognised "--" flag still adds a job, whose type stays whatever
                        // Add gives it.
                        switch (args[i])
                        {
                            case "--dtm":
                                m_appModel.JobCollection[jobid].Type = Job.JobType.Dtm;
                                break;
                            case "--pla":
                                m_appModel.JobCollection[jobid].Type = Job.JobType.Pla;
                                break;
                            case "--road":
                                m_appModel.JobCollection[jobid].Type = Job.JobType.Road;
                                break;
                            case "--rail":
                                m_appModel.JobCollection[jobid].Type = Job.JobType.Rail;
                                break;
                            case "--tunnel":
                                m_appModel.JobCollection[jobid].Type = Job.JobType.Tunnel;
                                break;
                        }                      
                    }
                    else if (args[i].StartsWith("-"))
                    {
                        // Each position option reads the next argument as an int, so a value that
                        // is not a number or is missing throws. Unknown single-dash options are
                        // ignored.
                        switch (args[i])
                        {
                            case "-x1":
                                x1 = int.Parse(args[++i]);
                                break;
                            case "-y1":
                                y1 = int.Parse(args[++i]);
                                break;
                            case "-x2":
                                x2 = int.Parse(args[++i]);
                                break;
                            case "-y2":
                                y2 = int.Parse(args[++i]);
                                break;
                        }
                    }
                    else
                    {
                        // Words not starting with "-" are joined with spaces, so a path split over
                        // several arguments is rebuilt. A file named before any "--" flag (as when
                        // a file is opened by association) gets a job of its own, of unknown type.
                        if (jobid < 0)
                        {
                            m_appModel.JobCollection.Add();
                            jobid++;
                        }
                        // For example, "--road", "C:\My", "Files\a.xml" gives job 0 the type Road
                        // and the file name "C:\My Files\a.xml". That name is assigned at the next
                        // "--" or after the loop.
                        if (strFilename.Length > 0)
                            strFilename = strFilename + " ";
                        strFilename = strFilename + args[i];
                    }
                }
                // last one
                if (strFilename.Length > 0)
                {
                    // Assigns the file name still pending after the last argument.
                    m_appModel.JobCollection[jobid].Filename = strFilename;
                }
            }
            MainDialog d = new MainDialog();

            // The bounds are applied only when all four values are nonzero, and StartPosition is
            // Manual, so they are kept. For example, -x1 100 -y1 50 -x2 900 -y2 650 gives Left
            // 100, Top 50, Width 800, Height 600.
            if (x1 != 0 && y1 != 0 && x2 != 0 && y2 != 0)
            {
                d.Left = x1;
                d.Top = y1;
                d.Width = x2 - x1;
                d.Height = y2 - y1;
            }
            Application.Run(d);
            // Runs after the window has closed. Each job file whose name has no extension is
            // deleted and the deletion is traced.
            foreach (Job job in m_appModel.JobCollection)
            {
                if (Path.GetExtension(job.Filename) == string.Empty)
                {
                    File.Delete(job.Filename);
                    Trace.WriteLine("Delete File:" + job.Filename);
                }
            }
            return 0;
        }
	}
}
