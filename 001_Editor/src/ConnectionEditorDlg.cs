/*
 * Implements a dialog that shows one plan view beside three stacked cross-section views of a
 * LandXML alignment, each section paired with a vertex selector, and lets the user step or play
 * through chainages and edit connections between vertices. The start chainage and alignment reach
 * it through the shared Model singleton, either from the command line in Main or from the
 * alignment constructor. OnLoad reads that state, optionally parses the file, builds the layer
 * toolbox and hands every view and action button to a MainCtrl. Afterwards the toolbar handlers
 * only call MainCtrl and repaint. Disposing the form clears the singleton.
 */
namespace Editor
{
	using System;
	using System.Drawing;
	using System.Collections;
    using System.ComponentModel;
	using System.Windows.Forms;
    using ZENLARIX.LandXml;

    public class ConnectionEditorDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// Null until OnLoad builds and wires it, which is why OnClosing and panelXZ_Resize check
        /// it before use.
        /// </summary>
        private Editor.MainCtrl m_MainCtrl;
        private System.Windows.Forms.ToolStripStatusLabel tsStatusLabel;
        private System.Windows.Forms.Panel panelXY;
        private Editor.DrawXYCtrl drawXYCtrl;
        private System.Windows.Forms.Panel panelXZ;
        private System.Windows.Forms.Panel panel3;
        private Editor.SelectVertexCtrl selectVertexCtrl3;
        private Editor.DrawXZCtrl drawXZCtrl3;
        private System.Windows.Forms.Panel panel2;
        private Editor.SelectVertexCtrl selectVertexCtrl2;
        private Editor.DrawXZCtrl drawXZCtrl2;
        private System.Windows.Forms.Panel panel1;
        private Editor.SelectVertexCtrl selectVertexCtrl1;
        private Editor.DrawXZCtrl drawXZCtrl1;
        private System.Windows.Forms.ToolStrip tsZoom;
        private System.Windows.Forms.ToolStripButton tsZoomIn;
        private System.Windows.Forms.ToolStripButton tsZoomOut;
        private System.Windows.Forms.ToolStripButton tsZoomAll;
        private System.Windows.Forms.ToolStripButton tsLayers;
        private System.Windows.Forms.ToolStripButton tsChFirst;
        private System.Windows.Forms.ToolStripButton tsChBack;
        private System.Windows.Forms.ToolStripButton tsChPlay;
        private System.Windows.Forms.ToolStripButton tsChNext;
        private System.Windows.Forms.ToolStripButton tsChLast;
        private System.Windows.Forms.ToolStripButton tsConnect;
        private System.Windows.Forms.ToolStripButton tsDisconnect;
        private System.Windows.Forms.ToolStripButton tsContinue;
        private System.Windows.Forms.ToolStripButton tsDiscontinue;
        /// <summary>
        /// Stays null when the alignment has no cross sections; tsLayers_Click then creates it on
        /// first use.
        /// </summary>
        private LayersToolBox layerDialog;

        public ConnectionEditorDlg()
        {
            InitializeComponent();
            Localizate();
        }

        /// <summary>
        /// The chained this() call builds the controls first. The values are only stored in Model
        /// here and are read in OnLoad, so they must be set before the form is shown.
        /// </summary>
        public ConnectionEditorDlg(ZENLARIX.LandXml.XmlAlignment alignmet, double chainage)
            : this()
        {
            Model.Instance.ChainageStart = chainage;
            Model.Instance.XmlAlignment = alignmet;
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            // The shared Model is cleared only on an explicit Dispose, not on the finalizer path.
            // Anything still reading Model.Instance after this form is disposed sees the cleared
            // state.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                Model.Instance.Clear();
            }
            base.Dispose(disposing);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            // Stops any chainage playback started by the play button before the form closes.
            if (m_MainCtrl != null)
            {
                m_MainCtrl.Stop();
            }
        }

        #region Localizate
        /// <summary>
        /// Tooltips are looked up by key in Loc. Two keys differ from the button names: tsChLast
        /// uses "ChEnd" and tsDiscontinue uses "Break".
        /// </summary>
        public void Localizate()
        {
            Loc loc = Loc.Instance;
            this.Text = loc.GetString("ConnectionEditor");
            this.tsZoomIn.ToolTipText = loc.GetString("ZoomIn");
            this.tsZoomOut.ToolTipText = loc.GetString("ZoomOut");
            this.tsZoomAll.ToolTipText = loc.GetString("ZoomAll");
            this.tsLayers.ToolTipText = loc.GetString("Layers");
            this.tsChFirst.ToolTipText = loc.GetString("ChFirst");
            this.tsChBack.ToolTipText = loc.GetString("ChBack");
            this.tsChPlay.ToolTipText = loc.GetString("ChPlay");
            this.tsChNext.ToolTipText = loc.GetString("ChNext");
            this.tsChLast.ToolTipText = loc.GetString("ChEnd");
            this.tsConnect.ToolTipText = loc.GetString("Connect");
            this.tsDisconnect.ToolTipText = loc.GetString("Disconnect");
            this.tsContinue.ToolTipText = loc.GetString("Continue");
            this.tsDiscontinue.ToolTipText = loc.GetString("Break");
        }
        #endregion

        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripContainer toolStripContainer;
        private System.Windows.Forms.SplitContainer splitContainer;
        private System.Windows.Forms.ToolStrip tsChainages;
        private System.Windows.Forms.ToolStrip tsActions;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.ComponentModel.IContainer components;

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectionEditorDlg));
            Editor.ChangeSelectedVertexEventArgs changeSelectedVertexEventArgs1 = new Editor.ChangeSelectedVertexEventArgs();
            Editor.ChangeSelectedVertexEventArgs changeSelectedVertexEventArgs2 = new Editor.ChangeSelectedVertexEventArgs();
            Editor.ChangeSelectedVertexEventArgs changeSelectedVertexEventArgs3 = new Editor.ChangeSelectedVertexEventArgs();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.tsStatusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripContainer = new System.Windows.Forms.ToolStripContainer();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.panelXY = new System.Windows.Forms.Panel();
            this.panelXZ = new System.Windows.Forms.Panel();
            this.panel3 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tsZoom = new System.Windows.Forms.ToolStrip();
            this.tsZoomIn = new System.Windows.Forms.ToolStripButton();
            this.tsZoomOut = new System.Windows.Forms.ToolStripButton();
            this.tsZoomAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsLayers = new System.Windows.Forms.ToolStripButton();
            this.tsChainages = new System.Windows.Forms.ToolStrip();
            this.tsChFirst = new System.Windows.Forms.ToolStripButton();
            this.tsChBack = new System.Windows.Forms.ToolStripButton();
            this.tsChPlay = new System.Windows.Forms.ToolStripButton();
            this.tsChNext = new System.Windows.Forms.ToolStripButton();
            this.tsChLast = new System.Windows.Forms.ToolStripButton();
            this.tsActions = new System.Windows.Forms.ToolStrip();
            this.tsConnect = new System.Windows.Forms.ToolStripButton();
            this.tsDisconnect = new System.Windows.Forms.ToolStripButton();
            this.tsContinue = new System.Windows.Forms.ToolStripButton();
            this.tsDiscontinue = new System.Windows.Forms.ToolStripButton();
            this.drawXYCtrl = new Editor.DrawXYCtrl();
            this.selectVertexCtrl3 = new Editor.SelectVertexCtrl();
            this.drawXZCtrl3 = new Editor.DrawXZCtrl();
            this.selectVertexCtrl2 = new Editor.SelectVertexCtrl();
            this.drawXZCtrl2 = new Editor.DrawXZCtrl();
            this.selectVertexCtrl1 = new Editor.SelectVertexCtrl();
            this.drawXZCtrl1 = new Editor.DrawXZCtrl();
            this.statusStrip.SuspendLayout();
            this.toolStripContainer.ContentPanel.SuspendLayout();
            this.toolStripContainer.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer.SuspendLayout();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            this.panelXY.SuspendLayout();
            this.panelXZ.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tsZoom.SuspendLayout();
            this.tsChainages.SuspendLayout();
            this.tsActions.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStatusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 438);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(742, 22);
            this.statusStrip.TabIndex = 6;
            // 
            // tsStatusLabel
            // 
            this.tsStatusLabel.Name = "tsStatusLabel";
            this.tsStatusLabel.Size = new System.Drawing.Size(72, 17);
            this.tsStatusLabel.Text = "tsStatusLabel";
            // 
            // toolStripContainer
            // 
            this.toolStripContainer.BottomToolStripPanelVisible = false;
            // 
            // toolStripContainer.ContentPanel
            // 
            this.toolStripContainer.ContentPanel.Controls.Add(this.splitContainer);
            this.toolStripContainer.ContentPanel.Size = new System.Drawing.Size(742, 413);
            this.toolStripContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer.LeftToolStripPanelVisible = false;
            this.toolStripContainer.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer.Name = "toolStripContainer";
            this.toolStripContainer.RightToolStripPanelVisible = false;
            this.toolStripContainer.Size = new System.Drawing.Size(742, 438);
            this.toolStripContainer.TabIndex = 7;
            this.toolStripContainer.Text = "toolStripContainer1";
            // 
            // toolStripContainer.TopToolStripPanel
            // 
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.tsZoom);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.tsChainages);
            this.toolStripContainer.TopToolStripPanel.Controls.Add(this.tsActions);
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 0);
            this.splitContainer.Name = "splitContainer1";
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.panelXY);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.panelXZ);
            this.splitContainer.Size = new System.Drawing.Size(742, 413);
            this.splitContainer.SplitterDistance = 180;
            this.splitContainer.TabIndex = 0;
            this.splitContainer.TabStop = false;
            // 
            // panelXY
            // 
            this.panelXY.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelXY.Controls.Add(this.drawXYCtrl);
            this.panelXY.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelXY.Location = new System.Drawing.Point(0, 0);
            this.panelXY.Name = "panelXY";
            this.panelXY.Size = new System.Drawing.Size(180, 413);
            this.panelXY.TabIndex = 3;
            // 
            // panelXZ
            // 
            this.panelXZ.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelXZ.Controls.Add(this.panel3);
            this.panelXZ.Controls.Add(this.panel2);
            this.panelXZ.Controls.Add(this.panel1);
            this.panelXZ.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelXZ.Location = new System.Drawing.Point(0, 0);
            this.panelXZ.Name = "panelXZ";
            this.panelXZ.Size = new System.Drawing.Size(558, 413);
            this.panelXZ.TabIndex = 5;
            this.panelXZ.Resize += new System.EventHandler(this.panelXZ_Resize);
            // 
            // panel3
            // 
            this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel3.Controls.Add(this.selectVertexCtrl3);
            this.panel3.Controls.Add(this.drawXZCtrl3);
            this.panel3.Location = new System.Drawing.Point(5, 275);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(546, 130);
            this.panel3.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Controls.Add(this.selectVertexCtrl2);
            this.panel2.Controls.Add(this.drawXZCtrl2);
            this.panel2.Location = new System.Drawing.Point(5, 140);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(546, 130);
            this.panel2.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Controls.Add(this.selectVertexCtrl1);
            this.panel1.Controls.Add(this.drawXZCtrl1);
            this.panel1.Location = new System.Drawing.Point(5, 5);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(546, 130);
            this.panel1.TabIndex = 0;
            // 
            // tsZoom
            // 
            this.tsZoom.Dock = System.Windows.Forms.DockStyle.None;
            this.tsZoom.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsZoomIn,
            this.tsZoomOut,
            this.tsZoomAll,
            this.toolStripSeparator1,
            this.tsLayers});
            this.tsZoom.Location = new System.Drawing.Point(4, 0);
            this.tsZoom.Name = "tsZoom";
            this.tsZoom.Size = new System.Drawing.Size(108, 25);
            this.tsZoom.TabIndex = 0;
            // 
            // tsZoomIn
            // 
            this.tsZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsZoomIn.Image = ((System.Drawing.Image)(resources.GetObject("tsZoomIn.Image")));
            this.tsZoomIn.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsZoomIn.Name = "tsZoomIn";
            this.tsZoomIn.Size = new System.Drawing.Size(23, 22);
            this.tsZoomIn.Click += new System.EventHandler(this.tsZoomIn_Click);
            // 
            // tsZoomOut
            // 
            this.tsZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsZoomOut.Image = ((System.Drawing.Image)(resources.GetObject("tsZoomOut.Image")));
            this.tsZoomOut.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsZoomOut.Name = "tsZoomOut";
            this.tsZoomOut.Size = new System.Drawing.Size(23, 22);
            this.tsZoomOut.Text = "toolStripButton2";
            this.tsZoomOut.Click += new System.EventHandler(this.tsZoomOut_Click);
            // 
            // tsZoomAll
            // 
            this.tsZoomAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsZoomAll.Image = ((System.Drawing.Image)(resources.GetObject("tsZoomAll.Image")));
            this.tsZoomAll.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsZoomAll.Name = "tsZoomAll";
            this.tsZoomAll.Size = new System.Drawing.Size(23, 22);
            this.tsZoomAll.Text = "toolStripButton3";
            this.tsZoomAll.Click += new System.EventHandler(this.tsZoomAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // tsLayers
            // 
            this.tsLayers.CheckOnClick = true;
            this.tsLayers.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsLayers.Image = ((System.Drawing.Image)(resources.GetObject("tsLayers.Image")));
            this.tsLayers.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsLayers.Name = "tsLayers";
            this.tsLayers.Size = new System.Drawing.Size(23, 22);
            this.tsLayers.Click += new System.EventHandler(this.tsLayers_Click);
            // 
            // tsChainages
            // 
            this.tsChainages.Dock = System.Windows.Forms.DockStyle.None;
            this.tsChainages.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsChFirst,
            this.tsChBack,
            this.tsChPlay,
            this.tsChNext,
            this.tsChLast});
            this.tsChainages.Location = new System.Drawing.Point(112, 0);
            this.tsChainages.Name = "tsChainages";
            this.tsChainages.Size = new System.Drawing.Size(125, 25);
            this.tsChainages.TabIndex = 1;
            // 
            // tsChFirst
            // 
            this.tsChFirst.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChFirst.Image = ((System.Drawing.Image)(resources.GetObject("tsChFirst.Image")));
            this.tsChFirst.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChFirst.Name = "tsChFirst";
            this.tsChFirst.Size = new System.Drawing.Size(23, 22);
            this.tsChFirst.Click += new System.EventHandler(this.tsChFirst_Click);
            // 
            // tsChBack
            // 
            this.tsChBack.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChBack.Image = ((System.Drawing.Image)(resources.GetObject("tsChBack.Image")));
            this.tsChBack.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChBack.Name = "tsChBack";
            this.tsChBack.Size = new System.Drawing.Size(23, 22);
            this.tsChBack.Click += new System.EventHandler(this.tsChBack_Click);
            // 
            // tsChPlay
            // 
            this.tsChPlay.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChPlay.Image = ((System.Drawing.Image)(resources.GetObject("tsChPlay.Image")));
            this.tsChPlay.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChPlay.Name = "tsChPlay";
            this.tsChPlay.Size = new System.Drawing.Size(23, 22);
            this.tsChPlay.Tag = "play";
            this.tsChPlay.Click += new System.EventHandler(this.tsChPlay_Click);
            // 
            // tsChNext
            // 
            this.tsChNext.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChNext.Image = ((System.Drawing.Image)(resources.GetObject("tsChNext.Image")));
            this.tsChNext.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChNext.Name = "tsChNext";
            this.tsChNext.Size = new System.Drawing.Size(23, 22);
            this.tsChNext.Click += new System.EventHandler(this.tsChNext_Click);
            // 
            // tsChLast
            // 
            this.tsChLast.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsChLast.Image = ((System.Drawing.Image)(resources.GetObject("tsChLast.Image")));
            this.tsChLast.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsChLast.Name = "tsChLast";
            this.tsChLast.Size = new System.Drawing.Size(23, 22);
            this.tsChLast.Click += new System.EventHandler(this.tsChLast_Click);
            // 
            // tsActions
            // 
            this.tsActions.Dock = System.Windows.Forms.DockStyle.None;
            this.tsActions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsConnect,
            this.tsDisconnect,
            this.tsContinue,
            this.tsDiscontinue});
            this.tsActions.Location = new System.Drawing.Point(239, 0);
            this.tsActions.Name = "tsActions";
            this.tsActions.Size = new System.Drawing.Size(102, 25);
            this.tsActions.TabIndex = 2;
            this.tsActions.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsActions_ItemClicked);
            // 
            // tsConnect
            // 
            this.tsConnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsConnect.Image = ((System.Drawing.Image)(resources.GetObject("tsConnect.Image")));
            this.tsConnect.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsConnect.Name = "tsConnect";
            this.tsConnect.Size = new System.Drawing.Size(23, 22);
            // 
            // tsDisconnect
            // 
            this.tsDisconnect.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDisconnect.Image = ((System.Drawing.Image)(resources.GetObject("tsDisconnect.Image")));
            this.tsDisconnect.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsDisconnect.Name = "tsDisconnect";
            this.tsDisconnect.Size = new System.Drawing.Size(23, 22);
            // 
            // tsContinue
            // 
            this.tsContinue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsContinue.Image = ((System.Drawing.Image)(resources.GetObject("tsContinue.Image")));
            this.tsContinue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsContinue.Name = "tsContinue";
            this.tsContinue.Size = new System.Drawing.Size(23, 22);
            // 
            // tsDiscontinue
            // 
            this.tsDiscontinue.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsDiscontinue.Image = ((System.Drawing.Image)(resources.GetObject("tsDiscontinue.Image")));
            this.tsDiscontinue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tsDiscontinue.Name = "tsDiscontinue";
            this.tsDiscontinue.Size = new System.Drawing.Size(23, 22);
            // 
            // drawXYCtrl
            // 
            this.drawXYCtrl.AxisYFixed = true;
            this.drawXYCtrl.BackColor = System.Drawing.SystemColors.Window;
            this.drawXYCtrl.CrChainage1 = null;
            this.drawXYCtrl.CrChainage2 = null;
            this.drawXYCtrl.CrChainage3 = null;
            this.drawXYCtrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.drawXYCtrl.Location = new System.Drawing.Point(0, 0);
            this.drawXYCtrl.MinSize = 0.01F;
            this.drawXYCtrl.Name = "drawXYCtrl";
            this.drawXYCtrl.ScrollMaxX = 0;
            this.drawXYCtrl.ScrollMaxY = 0;
            this.drawXYCtrl.ScrollMinX = 0;
            this.drawXYCtrl.ScrollMinY = 0;
            this.drawXYCtrl.Size = new System.Drawing.Size(176, 409);
            this.drawXYCtrl.StatusLabel = this.tsStatusLabel;
            this.drawXYCtrl.TabIndex = 0;
            this.drawXYCtrl.TabStop = false;
            this.drawXYCtrl.VertexSelected1 = null;
            this.drawXYCtrl.VertexSelected2 = null;
            this.drawXYCtrl.VertexSelected3 = null;
            // 
            // selectVertexCtrl3
            // 
            this.selectVertexCtrl3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectVertexCtrl3.Chainage = "txtChainage";
            this.selectVertexCtrl3.CrVertexCollection = null;
            this.selectVertexCtrl3.Location = new System.Drawing.Point(359, 5);
            this.selectVertexCtrl3.Name = "selectVertexCtrl3";
            this.selectVertexCtrl3.Size = new System.Drawing.Size(180, 100);
            this.selectVertexCtrl3.TabIndex = 1;
            this.selectVertexCtrl3.VertexHeight = "650.001";
            this.selectVertexCtrl3.VertexName = "L1:1";
            this.selectVertexCtrl3.VertexOffSet = "-100.001";
            // 
            // drawXZCtrl3
            // 
            this.drawXZCtrl3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.drawXZCtrl3.AxisYFixed = false;
            this.drawXZCtrl3.BackColor = System.Drawing.SystemColors.Window;
            this.drawXZCtrl3.CrChainage = null;
            this.drawXZCtrl3.Location = new System.Drawing.Point(5, 5);
            this.drawXZCtrl3.MinSize = 0.01F;
            this.drawXZCtrl3.Name = "drawXZCtrl3";
            this.drawXZCtrl3.ScrollMaxX = 0;
            this.drawXZCtrl3.ScrollMaxY = 0;
            this.drawXZCtrl3.ScrollMinX = 0;
            this.drawXZCtrl3.ScrollMinY = 0;
            this.drawXZCtrl3.Size = new System.Drawing.Size(349, 118);
            this.drawXZCtrl3.StatusLabel = this.tsStatusLabel;
            this.drawXZCtrl3.TabIndex = 0;
            this.drawXZCtrl3.TabStop = false;
            changeSelectedVertexEventArgs1.CrChainage = null;
            changeSelectedVertexEventArgs1.CrLayer = null;
            changeSelectedVertexEventArgs1.CrVertex = null;
            this.drawXZCtrl3.VertexSelected = changeSelectedVertexEventArgs1;
            // 
            // selectVertexCtrl2
            // 
            this.selectVertexCtrl2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectVertexCtrl2.Chainage = "txtChainage";
            this.selectVertexCtrl2.CrVertexCollection = null;
            this.selectVertexCtrl2.Location = new System.Drawing.Point(359, 5);
            this.selectVertexCtrl2.Name = "selectVertexCtrl2";
            this.selectVertexCtrl2.Size = new System.Drawing.Size(180, 85);
            this.selectVertexCtrl2.TabIndex = 1;
            this.selectVertexCtrl2.VertexHeight = "650.001";
            this.selectVertexCtrl2.VertexName = "L1:1";
            this.selectVertexCtrl2.VertexOffSet = "-100.001";
            // 
            // drawXZCtrl2
            // 
            this.drawXZCtrl2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.drawXZCtrl2.AxisYFixed = false;
            this.drawXZCtrl2.BackColor = System.Drawing.SystemColors.Window;
            this.drawXZCtrl2.CrChainage = null;
            this.drawXZCtrl2.Location = new System.Drawing.Point(5, 5);
            this.drawXZCtrl2.MinSize = 0.01F;
            this.drawXZCtrl2.Name = "drawXZCtrl2";
            this.drawXZCtrl2.ScrollMaxX = 0;
            this.drawXZCtrl2.ScrollMaxY = 0;
            this.drawXZCtrl2.ScrollMinX = 0;
            this.drawXZCtrl2.ScrollMinY = 0;
            this.drawXZCtrl2.Size = new System.Drawing.Size(349, 118);
            this.drawXZCtrl2.StatusLabel = this.tsStatusLabel;
            this.drawXZCtrl2.TabIndex = 0;
            this.drawXZCtrl2.TabStop = false;
            changeSelectedVertexEventArgs2.CrChainage = null;
            changeSelectedVertexEventArgs2.CrLayer = null;
            changeSelectedVertexEventArgs2.CrVertex = null;
            this.drawXZCtrl2.VertexSelected = changeSelectedVertexEventArgs2;
            // 
            // selectVertexCtrl1
            // 
            this.selectVertexCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.selectVertexCtrl1.Chainage = "txtChainage";
            this.selectVertexCtrl1.CrVertexCollection = null;
            this.selectVertexCtrl1.Location = new System.Drawing.Point(359, 5);
            this.selectVertexCtrl1.Name = "selectVertexCtrl1";
            this.selectVertexCtrl1.Size = new System.Drawing.Size(180, 85);
            this.selectVertexCtrl1.TabIndex = 1;
            this.selectVertexCtrl1.VertexHeight = "650.001";
            this.selectVertexCtrl1.VertexName = "L1:1";
            this.selectVertexCtrl1.VertexOffSet = "-100.001";
            // 
            // drawXZCtrl1
            // 
            this.drawXZCtrl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.drawXZCtrl1.AxisYFixed = false;
            this.drawXZCtrl1.BackColor = System.Drawing.SystemColors.Window;
            this.drawXZCtrl1.CrChainage = null;
            this.drawXZCtrl1.Location = new System.Drawing.Point(5, 5);
            this.drawXZCtrl1.MinSize = 0.01F;
            this.drawXZCtrl1.Name = "drawXZCtrl1";
            this.drawXZCtrl1.ScrollMaxX = 0;
            this.drawXZCtrl1.ScrollMaxY = 0;
            this.drawXZCtrl1.ScrollMinX = 0;
            this.drawXZCtrl1.ScrollMinY = 0;
            this.drawXZCtrl1.Size = new System.Drawing.Size(349, 118);
            this.drawXZCtrl1.StatusLabel = this.tsStatusLabel;
            this.drawXZCtrl1.TabIndex = 0;
            this.drawXZCtrl1.TabStop = false;
            changeSelectedVertexEventArgs3.CrChainage = null;
            changeSelectedVertexEventArgs3.CrLayer = null;
            changeSelectedVertexEventArgs3.CrVertex = null;
            this.drawXZCtrl1.VertexSelected = changeSelectedVertexEventArgs3;
            // 
            // ConnectionEditorDlg
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(742, 460);
            this.Controls.Add(this.toolStripContainer);
            this.Controls.Add(this.statusStrip);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ConnectionEditorDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Connection Editor";
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.toolStripContainer.ContentPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer.TopToolStripPanel.PerformLayout();
            this.toolStripContainer.ResumeLayout(false);
            this.toolStripContainer.PerformLayout();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            this.splitContainer.ResumeLayout(false);
            this.panelXY.ResumeLayout(false);
            this.panelXZ.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tsZoom.ResumeLayout(false);
            this.tsZoom.PerformLayout();
            this.tsChainages.ResumeLayout(false);
            this.tsChainages.PerformLayout();
            this.tsActions.ResumeLayout(false);
            this.tsActions.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
        static int Main(string[] args)
        {
            // Each switch consumes the argument after it. Unknown arguments are skipped one at a
            // time.
            if (args.Length > 0)
            {
                // The bound stops one short of the end, so a switch always has a value after it,
                // and a switch given as the last argument is ignored.
                for (int i = 0; i < args.Length - 1; ++i)
                {
                    switch (args[i])
                    {
                        case "--Chainage":
                            ++i;
                            // XmlConvert parses with invariant formatting, so "120.5" is accepted
                            // regardless of the user's locale. Malformed text throws before the
                            // form is created.
                            Model.Instance.ChainageStart =
                                System.Xml.XmlConvert.ToDouble(args[i]);
                            break;

                        case "--LandXmlFile":
                            ++i;
                            // A file path may arrive split at spaces. The following arguments are
                            // joined back with single spaces up to the next "--" switch. For
                            // example, "--LandXmlFile", "My", "Road.xml", "--Chainage", "120"
                            // gives "My Road.xml" and a chainage of 120.
                            Model.Instance.LandXmlFile += args[i];
                            while (i + 1 < args.Length && !args[i + 1].StartsWith("--"))
                            {
                                ++i;
                                Model.Instance.LandXmlFile += " " + args[i];
                            }
                            break;
                    }
                }
            }

			// Blocks until the dialog closes. The exit code is always 0.
			Application.Run(new ConnectionEditorDlg());

            return 0;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // In the designer there is no model data to load, so all the setup below is skipped.
            if (this.DesignMode)
            {
                return;
            }

            if (Model.Instance.LandXmlFile != null)
            {
                // A file named on the command line replaces any alignment passed to the
                // constructor. Either source must have set XmlAlignment by the next step, because
                // it is dereferenced without a check.
                ParserLandXML parser = new ParserLandXML(Model.Instance.LandXmlFile);
                parser.Parse();
                Model.Instance.XmlAlignment = parser.XmlAlignment;
            }

            // Layer
            if (Model.Instance.XmlAlignment.CrossSects != null)
            {
                ArrayList items = new ArrayList(Model.Instance.XmlAlignment.CrossSects.LayerNameCollection.Count);
                // Layer.Reset runs before the new Layer objects are created from the section layer
                // names, which are kept in their collection order.
                Layer.Reset();
                foreach (string name in Model.Instance.XmlAlignment.CrossSects.LayerNameCollection)
                {
                    items.Add(new Layer(name));
                }
                this.layerDialog = new LayersToolBox();
                this.layerDialog.HeightMax = 300;
                this.layerDialog.EventHandler += new LayersToolBox.LayersToolBoxEventHandler(layerDialog_OnEvent);
                this.layerDialog.Items = items;
                // The toolbox is registered in Model so other code can reach the layer list.
                // tsLayers_Click relies on this reference to carry the layers over to a recreated
                // toolbox.
                Model.Instance.LayersCtrl = this.layerDialog;
            }

            // Controller
            m_MainCtrl = new MainCtrl();
            // Every view and button is assigned before SetUp. The section views and vertex
            // selectors are added in 1, 2, 3 order so that each pair shares the same index.
            m_MainCtrl.XmlAlignment = Model.Instance.XmlAlignment;
            m_MainCtrl.DrawXYCtrl = drawXYCtrl;
            m_MainCtrl.DrawXZCtrlCollection.Add(drawXZCtrl1);
            m_MainCtrl.DrawXZCtrlCollection.Add(drawXZCtrl2);
            m_MainCtrl.DrawXZCtrlCollection.Add(drawXZCtrl3);
            m_MainCtrl.SelectVertexCtrlCollection.Add(selectVertexCtrl1);
            m_MainCtrl.SelectVertexCtrlCollection.Add(selectVertexCtrl2);
            m_MainCtrl.SelectVertexCtrlCollection.Add(selectVertexCtrl3);
            m_MainCtrl.ConnectCtrl = tsConnect;
            m_MainCtrl.DisConnectCtrl = tsDisconnect;
            m_MainCtrl.ContinueCtrl = tsContinue;
            m_MainCtrl.BreakCtrl = tsDiscontinue;
            m_MainCtrl.SetUp();

            // A NaN start chainage means no start was given, so the controller starts at the first
            // chainage instead.
            if (double.IsNaN(Model.Instance.ChainageStart))
            {
                m_MainCtrl.ChainageFirst();
            }
            else
            {
                m_MainCtrl.Chainage(Model.Instance.ChainageStart);
                m_MainCtrl.UpdateControls();
            }
        }

        /// <summary>
        /// FocusLost and a solo click with solo switched on both hide the box and uncheck tsLayers,
        /// keeping the toggle button in step with the toolbox's visibility.
        /// </summary>
        void layerDialog_OnEvent(object sender, LayersToolBox.LayersToolBoxEventArgs e)
        {
            switch (e.FormEventRaised)
            {
                case LayersToolBox.LayersToolBoxEventArgs.FormEvent.Hide:
                    // The drawing controls are invalidated one by one (the form's own Invalidate()
                    // does not repaint its child controls), so the plan view and the sections are
                    // redrawn with the layers as the box left them.
                    this.drawXYCtrl.Invalidate();
                    this.drawXZCtrl1.Invalidate();
                    this.drawXZCtrl2.Invalidate();
                    this.drawXZCtrl3.Invalidate();
                    break;
                // Clicking outside the toolbox closes it, as a drop-down would.
                case LayersToolBox.LayersToolBoxEventArgs.FormEvent.FocusLost:
                    this.tsLayers.Checked = false;
                    this.layerDialog.Hide();
                    break;
            }

            if (e.ButtonClicked == LayersToolBox.LayersToolBoxEventArgs.Button.Solo
                && layerDialog.IsSoloOn)
            {
                this.tsLayers.Checked = false;
                this.layerDialog.Hide();
            }
        }

		protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hlpevent)
		{
			// Marking the request handled stops it from passing on to the parent control.
			Help.ShowHelp(this, "LGO_Combined.chm", HelpNavigator.Topic, "/D2F/Design_to_Field__Connection_Editor.htm");
			hlpevent.Handled = true;
		}

        #region Tool-Strip's Event
        private void tsZoomIn_Click(object sender, EventArgs e)
        {
            // Zoom in and zoom out act as a pair of exclusive toggles. The pressed mode is reset
            // first and set again only if this button ends up checked, so clicking a checked
            // button leaves no zoom mode active.
            Model.Instance.ButtonPressed = Model.ToolBarButton.None;
            if (this.tsZoomIn.Checked)
            {
                this.tsZoomIn.Checked = false;
            }
            else
            {
                this.tsZoomIn.Checked = true;
                this.tsZoomOut.Checked = false;
            }
            // Zoom In
            if (tsZoomIn.Checked)
            {
                Model.Instance.ButtonPressed = Model.ToolBarButton.ZoomIn;
            }
        }

        private void tsZoomOut_Click(object sender, EventArgs e)
        {
            // Mirror of tsZoomIn_Click with the roles of the two buttons swapped.
            Model.Instance.ButtonPressed = Model.ToolBarButton.None;
            if (this.tsZoomOut.Checked)
            {
                this.tsZoomOut.Checked = false;
            }
            else
            {
                this.tsZoomOut.Checked = true;
                this.tsZoomIn.Checked = false;
            }
            // Zoom Out
            if (tsZoomOut.Checked)
            {
                Model.Instance.ButtonPressed = Model.ToolBarButton.ZoomOut;
            }
        }

        private void tsZoomAll_Click(object sender, EventArgs e)
        {
            // Zoom-all is done by having the controller refresh all views.
            m_MainCtrl.UpdateControls();
        }

        private void tsLayers_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already flipped Checked before this handler runs, so Checked is the
            // state the user just asked for.
            if (this.tsLayers.Checked)
            {
                // Hiding keeps the toolbox for reuse, but once disposed it is rebuilt with the
                // same height limit and handler.
                if (this.layerDialog == null || this.layerDialog.IsDisposed)
                {
                    this.layerDialog = new LayersToolBox();
                    this.layerDialog.HeightMax = 300;
                    this.layerDialog.EventHandler += new LayersToolBox.LayersToolBoxEventHandler(layerDialog_OnEvent);
                    // The new toolbox takes over the layers and the model's reference.
                    if (Model.Instance.LayersCtrl != null)
                    {
                        this.layerDialog.Items = Model.Instance.LayersCtrl.Items;
                        Model.Instance.LayersCtrl = this.layerDialog;
                    }
                }
                // Places the toolbox just below the layers button, converted to screen
                // coordinates.
                this.layerDialog.Location = this.PointToScreen(new Point(tsLayers.Bounds.Left, tsLayers.Bounds.Bottom));
                this.layerDialog.Show();
            }
            else
            {
                if (this.layerDialog != null)
                {
                    this.layerDialog.Hide();
                }
            }
        }

        /// <summary>
        /// Each chainage step is followed by UpdateControls so all views redraw at the new
        /// chainage.
        /// </summary>
        private void tsChFirst_Click(object sender, EventArgs e)
        {
            m_MainCtrl.ChainageFirst();
            m_MainCtrl.UpdateControls();
        }

        private void tsChBack_Click(object sender, EventArgs e)
        {
            m_MainCtrl.ChainageBack();
            m_MainCtrl.UpdateControls();
        }

        private void tsChPlay_Click(object sender, EventArgs e)
        {
            // The button's Tag holds its current mode. Each click swaps the Tag and icon and
            // starts or stops playback in the controller.
            if ((string)this.tsChPlay.Tag == "play")
            {	// play
                this.tsChPlay.Tag = "stop";
                this.tsChPlay.Image = Resource.Stop.ToBitmap();
                m_MainCtrl.Play(1000);
            }
            else
            {	// stop
                this.tsChPlay.Tag = "play";
                this.tsChPlay.Image = Resource.Play.ToBitmap();
                m_MainCtrl.Stop();
            }
        }

        private void tsChNext_Click(object sender, EventArgs e)
        {
            m_MainCtrl.ChainageNext();
            m_MainCtrl.UpdateControls();
        }

        private void tsChLast_Click(object sender, EventArgs e)
        {
            m_MainCtrl.ChainageLast();
            m_MainCtrl.UpdateControls();
        }

        /// <summary>
        /// Only one action runs per click. The connection buttons are then refreshed from the
        /// controller's new state and the plan view is repainted.
        /// </summary>
        private void tsActions_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == tsConnect)
            {
                m_MainCtrl.Connect();
            }
            else if (e.ClickedItem == tsDisconnect)
            {
                m_MainCtrl.Disconnect();
            }
            else if (e.ClickedItem == tsContinue)
            {
                m_MainCtrl.Continue();
            }
            else if (e.ClickedItem == tsDiscontinue)
            {
                m_MainCtrl.Break();
            }
            m_MainCtrl.UpdateConnectionCtrl();
            this.drawXYCtrl.Invalidate();
            this.Invalidate();
        }

        private void panelXZ_Resize(object sender, EventArgs e)
        {
            // Splits the height among the three section panels with 5-pixel gaps above, between
            // and below them, four gaps being 20 pixels. For a height of 413, each panel is (413 -
            // 20) / 3 = 131 pixels. With panel1 at top 5, panel2 goes to 141 and panel3 to 277,
            // ending at 408.
            int height = ((panelXZ.Height - 20) / 3);
            panel1.Height = height;
            panel2.Height = height;
            panel3.Height = height;
            panel2.Top = panel1.Top + panel1.Height + 5;
            panel3.Top = panel2.Top + panel2.Height + 5;
            // Resize can fire during layout before OnLoad has created the controller.
            if (this.m_MainCtrl != null)
            {
                this.m_MainCtrl.UpdateControls();
            }
        }
        #endregion
    }
}
