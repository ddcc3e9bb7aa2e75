// GraphicalSettingDlg.cs

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using ZENLARIX.LandXml;


namespace Viewer.DrawCtl
{
	/// <summary>
	/// Diálogo para la edición de Propiedades de visualización gráfica
	/// </summary>
	public class GraphicalSettingDlg : System.Windows.Forms.Form
	{	
		#region Atributos

		/// <summary>
		/// Settings object handed in by the caller; the dialog only writes to it in btnOK_Click, so
		/// closing with Cancel or the window's close box leaves it as it was.
		/// </summary>
		private GraphicalSetting m_Properties;	// Objeto que guarda las propiedades que se van a editar

		#endregion

		#region Controles

		private System.Windows.Forms.Button    btnOK;
		private System.Windows.Forms.Button    btnCancel;
		/// <summary>
		/// Pages are added in the order General, Points, Alignments, Areas, and
		/// tabControl_SelectedIndexChange relies on that order for its indexes 0 to 3.
		/// </summary>
		private System.Windows.Forms.TabControl tabControl;
		private System.Windows.Forms.TabPage   tabGeneral;
		private System.Windows.Forms.TabPage   tabPoints;
		private System.Windows.Forms.TabPage   tabAlignments;
		private System.Windows.Forms.TabPage   tabAreas;
		
		private System.Windows.Forms.CheckBox  chkGenScale;
		
		/// <summary>
		/// The four point boxes, like the alignment and area boxes, each map to one visibility
		/// flag; toggling any of them redraws that page's preview.
		/// </summary>
		private System.Windows.Forms.CheckBox  chkPntName;
		private System.Windows.Forms.CheckBox  chkPntCode;
		private System.Windows.Forms.CheckBox  chkPntHeight;
		private System.Windows.Forms.CheckBox  chkPntDesc;

		private System.Windows.Forms.CheckBox  chkAlgName;
		private System.Windows.Forms.CheckBox  chkAlgStart;
		private System.Windows.Forms.CheckBox  chkAlgChText;

		private System.Windows.Forms.CheckBox  chkAreaName;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#endregion

		#region Constructor y destructor

        /// <summary>
        /// Constructor sin parámetros
        /// </summary>
        protected GraphicalSettingDlg()
        {
        }

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="prop"> Propiedades iniciales </param>
        public GraphicalSettingDlg(GraphicalSetting prop)
		{
			// Must run before Localizate, which sets Text on the controls created here and would
			// fail on null fields otherwise.
			InitializeComponent();

            // Replaces the English captions set by the designer code with localized strings.
            Localizate();

			// The controls are not filled from prop here; OnLoad does that when the form is first
			// shown.
			m_Properties = prop;
		}
		
		/// <summary>
		/// Destructor
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only explicit disposal releases the container; from a finalizer (disposing false)
			// just the base cleanup runs.
			if( disposing )
			{
                // InitializeComponent never creates this container, so it stays null unless
                // something else assigns it.
                if (components != null)
                {
                    components.Dispose();
                }
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Localization
        /// <summary>
        /// Método que carga los textos de los controles
        /// </summary>
        public void Localizate()
        {
            // Obtenemos la referencia al Singleton de localización
            Loc loc = Loc.Instance;

            this.Text       = loc.GetString("GraphicalSettingsDlg");

            btnOK.Text      = loc.GetString("btnOK");
            btnCancel.Text  = loc.GetString("btnCancel");

            tabGeneral.Text = loc.GetString("tabGeneral");

            tabPoints.Text     = loc.GetString("tabPoints");
            tabAlignments.Text = loc.GetString("tabAlignments");
            tabAreas.Text      = loc.GetString("tabAreas");

            // The point, area and alignment check box keys are reused by the preview methods as
            // sample labels, so the drawn text matches the captions the user sees.
            chkGenScale.Text     = loc.GetString("chkGenScale");

            chkPntName.Text      = loc.GetString("chkPntName");
            chkPntCode.Text      = loc.GetString("chkPntCode");
            chkPntDesc.Text      = loc.GetString("chkPntDesc");
            chkPntHeight.Text    = loc.GetString("chkPntHeight");

            chkAlgName.Text      = loc.GetString("chkAlgName");
            chkAlgStart.Text     = loc.GetString("chkAlgStart");
            chkAlgChText.Text    = loc.GetString("chkAlgChText");

            chkAreaName.Text     = loc.GetString("chkAreaName");
        }
		#endregion

		#region Generated Code

        /// <summary>
        /// Método de Windows Forms para inicializar los controles del diálogo
        /// </summary>
        private void InitializeComponent()
        {
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabGeneral = new System.Windows.Forms.TabPage();
            this.chkGenScale = new System.Windows.Forms.CheckBox();
            this.tabPoints = new System.Windows.Forms.TabPage();
            this.chkPntDesc = new System.Windows.Forms.CheckBox();
            this.chkPntHeight = new System.Windows.Forms.CheckBox();
            this.chkPntCode = new System.Windows.Forms.CheckBox();
            this.chkPntName = new System.Windows.Forms.CheckBox();
            this.tabAlignments = new System.Windows.Forms.TabPage();
            this.chkAlgChText = new System.Windows.Forms.CheckBox();
            this.chkAlgName = new System.Windows.Forms.CheckBox();
            this.chkAlgStart = new System.Windows.Forms.CheckBox();
            this.tabAreas = new System.Windows.Forms.TabPage();
            this.chkAreaName = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.tabGeneral.SuspendLayout();
            this.tabPoints.SuspendLayout();
            this.tabAlignments.SuspendLayout();
            this.tabAreas.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.tabGeneral);
            this.tabControl.Controls.Add(this.tabPoints);
            this.tabControl.Controls.Add(this.tabAlignments);
            this.tabControl.Controls.Add(this.tabAreas);
            this.tabControl.Location = new System.Drawing.Point(8, 8);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(408, 192);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChange);
            // 
            // tabGeneral
            // 
            this.tabGeneral.Controls.Add(this.chkGenScale);
            this.tabGeneral.Location = new System.Drawing.Point(4, 22);
            this.tabGeneral.Name = "tabGeneral";
            this.tabGeneral.Size = new System.Drawing.Size(400, 166);
            this.tabGeneral.TabIndex = 1;
            this.tabGeneral.Text = "General";
            // 
            // chkGenScale
            // 
            this.chkGenScale.Location = new System.Drawing.Point(16, 24);
            this.chkGenScale.Name = "chkGenScale";
            this.chkGenScale.Size = new System.Drawing.Size(144, 16);
            this.chkGenScale.TabIndex = 0;
            this.chkGenScale.Text = "Scale";
            // 
            // tabPoints
            // 
            this.tabPoints.Controls.Add(this.chkPntDesc);
            this.tabPoints.Controls.Add(this.chkPntHeight);
            this.tabPoints.Controls.Add(this.chkPntCode);
            this.tabPoints.Controls.Add(this.chkPntName);
            this.tabPoints.Location = new System.Drawing.Point(4, 22);
            this.tabPoints.Name = "tabPoints";
            this.tabPoints.Size = new System.Drawing.Size(400, 166);
            this.tabPoints.TabIndex = 0;
            this.tabPoints.Text = "Points";
            this.tabPoints.Paint += new System.Windows.Forms.PaintEventHandler(this.PointCheckedChanged);
            // 
            // chkPntDesc
            // 
            this.chkPntDesc.Location = new System.Drawing.Point(16, 120);
            this.chkPntDesc.Name = "chkPntDesc";
            this.chkPntDesc.Size = new System.Drawing.Size(168, 16);
            this.chkPntDesc.TabIndex = 3;
            this.chkPntDesc.Text = "Description";
            this.chkPntDesc.CheckedChanged += new System.EventHandler(this.PointCheckedChanged);
            // 
            // chkPntHeight
            // 
            this.chkPntHeight.Location = new System.Drawing.Point(16, 88);
            this.chkPntHeight.Name = "chkPntHeight";
            this.chkPntHeight.Size = new System.Drawing.Size(168, 16);
            this.chkPntHeight.TabIndex = 2;
            this.chkPntHeight.Text = "Height";
            this.chkPntHeight.CheckedChanged += new System.EventHandler(this.PointCheckedChanged);
            // 
            // chkPntCode
            // 
            this.chkPntCode.Location = new System.Drawing.Point(16, 56);
            this.chkPntCode.Name = "chkPntCode";
            this.chkPntCode.Size = new System.Drawing.Size(168, 16);
            this.chkPntCode.TabIndex = 1;
            this.chkPntCode.Text = "Code";
            this.chkPntCode.CheckedChanged += new System.EventHandler(this.PointCheckedChanged);
            // 
            // chkPntName
            // 
            this.chkPntName.Location = new System.Drawing.Point(16, 24);
            this.chkPntName.Name = "chkPntName";
            this.chkPntName.Size = new System.Drawing.Size(168, 16);
            this.chkPntName.TabIndex = 0;
            this.chkPntName.Text = "Name";
            this.chkPntName.CheckedChanged += new System.EventHandler(this.PointCheckedChanged);
            // 
            // tabAlignments
            // 
            this.tabAlignments.Controls.Add(this.chkAlgChText);
            this.tabAlignments.Controls.Add(this.chkAlgName);
            this.tabAlignments.Controls.Add(this.chkAlgStart);
            this.tabAlignments.Location = new System.Drawing.Point(4, 22);
            this.tabAlignments.Name = "tabAlignments";
            this.tabAlignments.Size = new System.Drawing.Size(400, 166);
            this.tabAlignments.TabIndex = 2;
            this.tabAlignments.Text = "Alignments";
            this.tabAlignments.Paint += new System.Windows.Forms.PaintEventHandler(this.AlignmentCheckedChanged);
            // 
            // chkAlgChText
            // 
            this.chkAlgChText.Location = new System.Drawing.Point(16, 88);
            this.chkAlgChText.Name = "chkAlgChText";
            this.chkAlgChText.Size = new System.Drawing.Size(168, 16);
            this.chkAlgChText.TabIndex = 2;
            this.chkAlgChText.Text = "Chainage text";
            this.chkAlgChText.CheckedChanged += new System.EventHandler(this.AlignmentCheckedChanged);
            // 
            // chkAlgName
            // 
            this.chkAlgName.Location = new System.Drawing.Point(16, 24);
            this.chkAlgName.Name = "chkAlgName";
            this.chkAlgName.Size = new System.Drawing.Size(168, 16);
            this.chkAlgName.TabIndex = 1;
            this.chkAlgName.Text = "Name";
            this.chkAlgName.CheckedChanged += new System.EventHandler(this.AlignmentCheckedChanged);
            // 
            // chkAlgStart
            // 
            this.chkAlgStart.Location = new System.Drawing.Point(16, 56);
            this.chkAlgStart.Name = "chkAlgStart";
            this.chkAlgStart.Size = new System.Drawing.Size(168, 16);
            this.chkAlgStart.TabIndex = 0;
            this.chkAlgStart.Text = "Start element";
            this.chkAlgStart.CheckedChanged += new System.EventHandler(this.AlignmentCheckedChanged);
            // 
            // tabAreas
            // 
            this.tabAreas.Controls.Add(this.chkAreaName);
            this.tabAreas.Location = new System.Drawing.Point(4, 22);
            this.tabAreas.Name = "tabAreas";
            this.tabAreas.Size = new System.Drawing.Size(400, 166);
            this.tabAreas.TabIndex = 3;
            this.tabAreas.Text = "Areas";
            this.tabAreas.Paint += new System.Windows.Forms.PaintEventHandler(this.AreaCheckedChaged);
            // 
            // chkAreaName
            // 
            this.chkAreaName.Location = new System.Drawing.Point(16, 24);
            this.chkAreaName.Name = "chkAreaName";
            this.chkAreaName.Size = new System.Drawing.Size(168, 16);
            this.chkAreaName.TabIndex = 1;
            this.chkAreaName.Text = "Name";
            this.chkAreaName.CheckedChanged += new System.EventHandler(this.AreaCheckedChaged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(256, 208);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(72, 24);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(336, 208);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Cancel";
            // 
            // GraphicalSettingDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(426, 239);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GraphicalSettingDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Graphical settings";
            this.tabControl.ResumeLayout(false);
            this.tabGeneral.ResumeLayout(false);
            this.tabPoints.ResumeLayout(false);
            this.tabAlignments.ResumeLayout(false);
            this.tabAreas.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion

		#region Event handlers

        /// <summary>
        /// Suceso de carga del diálogo
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // Actualización de las propiedades
            UpdateControls(m_Properties);

            // LLamada al método base
            base.OnLoad (e);
        }

        /// <summary>
		/// Manejador de tecla de ayuda
		/// </summary>
		protected override void OnHelpRequested(System.Windows.Forms.HelpEventArgs hlpevent)
		{   
			// Opens a fixed topic of a compiled help file relative to this form.
			Help.ShowHelp(this, "LGO_Combined.chm", HelpNavigator.Topic,
							"/D2F/Design_to_Field__Graphical_Settings.htm");
			// Marks the request as handled so the help event does not go on to the parent
			// controls.
			hlpevent.Handled = true;
		}
        /// <summary>
        /// Wired both to the CheckedChanged of every point box and to tabPoints.Paint, so the
        /// preview, drawn with CreateGraphics and therefore not kept by the control, is drawn again
        /// whenever the page repaints.
        /// </summary>
        private void PointCheckedChanged(object sender, EventArgs e)
        {
            DrawPointExample();
        }
        private void AlignmentCheckedChanged(object sender, EventArgs e)
        {
            DrawAlignmentExample();
        }
        private void AreaCheckedChaged(object sender, EventArgs e)
        {
            DrawAreaExample();
        }

		#endregion

		#region Private methods

        /// <summary>
        /// Each box is checked only when its flag bit is set; for example, point Visibility of
        /// ShowName|ShowHeight checks Name and Height and clears Code and Description. Setting
        /// Checked can raise CheckedChanged and so redraw the previews.
        /// </summary>
        private void UpdateControls(GraphicalSetting prop)
        {
            // Actualización de los parámetros
            chkGenScale.Checked = prop.ShowScale;
            
            // Point flags come from DrawPropertyPoint, while areas and alignments both use
            // DrawPropertySegment flags.
            chkPntName.Checked   = (prop.GeometryProperties.XmlCgPoint.Visibility & DrawPropertyPoint.VisibilityFlags.ShowName) == DrawPropertyPoint.VisibilityFlags.ShowName;
            chkPntCode.Checked   = (prop.GeometryProperties.XmlCgPoint.Visibility & DrawPropertyPoint.VisibilityFlags.ShowCode) == DrawPropertyPoint.VisibilityFlags.ShowCode;
            chkPntHeight.Checked = (prop.GeometryProperties.XmlCgPoint.Visibility & DrawPropertyPoint.VisibilityFlags.ShowHeight) == DrawPropertyPoint.VisibilityFlags.ShowHeight;
            chkPntDesc.Checked   = (prop.GeometryProperties.XmlCgPoint.Visibility & DrawPropertyPoint.VisibilityFlags.ShowDescription) == DrawPropertyPoint.VisibilityFlags.ShowDescription;

            chkAreaName.Checked  = (prop.GeometryProperties.XmlParcel.Visibility & DrawPropertySegment.VisibilityFlags.ShowName) == DrawPropertySegment.VisibilityFlags.ShowName;

            chkAlgName.Checked   = (prop.GeometryProperties.XmlAlignment.Visibility & DrawPropertySegment.VisibilityFlags.ShowName) == DrawPropertySegment.VisibilityFlags.ShowName;
            chkAlgStart.Checked  = (prop.GeometryProperties.XmlAlignment.Visibility & DrawPropertySegment.VisibilityFlags.ShowSymbolStart) == DrawPropertySegment.VisibilityFlags.ShowSymbolStart;
            chkAlgChText.Checked = (prop.GeometryProperties.XmlAlignment.Visibility & DrawPropertySegment.VisibilityFlags.ShowChainageText) == DrawPropertySegment.VisibilityFlags.ShowChainageText;
            
        }

        /// <summary>
        /// Used both for the previews, on a fresh local GraphicalSetting, and for the final commit
        /// on m_Properties, so the preview shows exactly what OK would save.
        /// </summary>
        private void UpdateProperties (ref GraphicalSetting prop)
        {
            // The ShowScale setting is never shown in a preview, since no preview reads it.
            prop.ShowScale = chkGenScale.Checked;

            // Visibility is rebuilt from Hide and one flag is added per checked box, so any other
            // flag the object held before is dropped.
            prop.GeometryProperties.XmlCgPoint.Visibility = DrawPropertyPoint.VisibilityFlags.Hide;
            if (chkPntName.Checked)
                prop.GeometryProperties.XmlCgPoint.Visibility |= DrawPropertyPoint.VisibilityFlags.ShowName;
            if (chkPntCode.Checked)
                prop.GeometryProperties.XmlCgPoint.Visibility |= DrawPropertyPoint.VisibilityFlags.ShowCode;
            if (chkPntHeight.Checked)
                prop.GeometryProperties.XmlCgPoint.Visibility |= DrawPropertyPoint.VisibilityFlags.ShowHeight;
            if (chkPntDesc.Checked)
                prop.GeometryProperties.XmlCgPoint.Visibility |= DrawPropertyPoint.VisibilityFlags.ShowDescription;

            // The area page only controls the name flag; all other parcel visibility is cleared
            // here too.
            prop.GeometryProperties.XmlParcel.Visibility  = DrawPropertySegment.VisibilityFlags.Hide;
            if (chkAreaName.Checked)
                prop.GeometryProperties.XmlParcel.Visibility |= DrawPropertySegment.VisibilityFlags.ShowName;

            prop.GeometryProperties.XmlAlignment.Visibility  = DrawPropertySegment.VisibilityFlags.Hide;
            if (chkAlgName.Checked)
                prop.GeometryProperties.XmlAlignment.Visibility |= DrawPropertySegment.VisibilityFlags.ShowName;
            // Start symbol visibility and the symbol itself move together: checked restores the
            // default symbol, unchecked sets it to NONE.
            if (chkAlgStart.Checked)
            {
                prop.GeometryProperties.XmlAlignment.Visibility |= DrawPropertySegment.VisibilityFlags.ShowSymbolStart;
                prop.GeometryProperties.XmlAlignment.SymbolStart = DrawPropertySegment.Default.SymbolStart;
            }
            else
            {
                prop.GeometryProperties.XmlAlignment.SymbolStart = MakeIcons.Icons.NONE;
            }
            if (chkAlgChText.Checked)
                prop.GeometryProperties.XmlAlignment.Visibility |= DrawPropertySegment.VisibilityFlags.ShowChainageText;
        }

        /// <summary>
        /// Identity transform given to TransformX and TransformY, so preview coordinates are used
        /// as pixel coordinates; 266.0 becomes 266f.
        /// </summary>
        private float TransformEmpty (double value)
        {
            return (float)value;
        }

        private void DrawPointExample()
        {
            Loc loc = Loc.Instance;

            // Drawing goes straight onto the page surface and is lost on the next repaint, which
            // is why the page's Paint event calls this again.
            Graphics g = tabPoints.CreateGraphics();

            // Clears the previous sample so toggled-off labels disappear.
            g.Clear(tabPoints.BackColor);

            XmlCgPoint point = new XmlCgPoint();
            // Width and Height are ints, so the division is integer: on a 400x166 page the point
            // sits at (266, 83).
            point.Geometry.X     = 2 * tabPoints.Size.Width / 3;
            point.Geometry.Y     = tabPoints.Size.Height / 2;
            // Fixed sample height so the height label has a value to show.
            point.Geometry.Z     = 654.321;
            point.Name = loc.GetString("chkPntName");
            point.Code           = loc.GetString("chkPntCode");
            point.Desc           = loc.GetString("chkPntDesc");

            // A fresh settings object keeps the preview independent of m_Properties; only the
            // visibility set by UpdateProperties differs from the defaults.
            GraphicalSetting properties = new GraphicalSetting();
            properties.GeometryProperties.XmlCgPoint = new DrawPropertyPoint();
            properties.GeometryProperties.TransformX = new TransformX(TransformEmpty);
            properties.GeometryProperties.TransformY = new TransformY(TransformEmpty);

            this.UpdateProperties(ref properties);

            point.Draw(g, properties.GeometryProperties);
            // Graphics from CreateGraphics must be disposed by the caller.
            g.Dispose();
        }

        private void DrawAlignmentExample()
        {
            Graphics g = this.tabAlignments.CreateGraphics();

            g.Clear(tabAlignments.BackColor);

            // Integer division happens before the conversion to double: 400x166 gives x0 = 266, y0
            // = 83.
            double x0 = 2 * tabAlignments.Size.Width / 3;
            double y0 = tabAlignments.Size.Height / 2;

            XmlLine line = new XmlLine ();
            // Straight piece from (256, 103) to (296, 68).
            line.Geometry = new ZENLARIX.Geometry.Line(
                new ZENLARIX.Geometry.Point3D (x0 - 10, y0 + 20),
                new ZENLARIX.Geometry.Point3D (x0 + 30, y0 -  15));
            line.StaStart  = 0;

            XmlCurve curve = new XmlCurve();
            // The arc starts at the line's end point so the two pieces join, and ends at (366,
            // 53).
            curve.Geometry = new ZENLARIX.Geometry.CircularArc(
                line.Geometry.PointEnd,
                new ZENLARIX.Geometry.Point3D (line.Geometry.PointEnd.X + 70, line.Geometry.PointEnd.Y - 15), 0.25);
            // Start stations of the two pieces give the chainage text something to label.
            curve.StaStart = 392.544;

            XmlAlignment alignment = new XmlAlignment();
            XmlCoordGeom   coordGeom   = new XmlCoordGeom();
            coordGeom.GeometryCollection.Add (line);
            coordGeom.GeometryCollection.Add (curve);
            alignment.CoordGeomCollection.Add(coordGeom);
            alignment.Name = Loc.Instance.GetString("tsAlignment");

            GraphicalSetting properties = new GraphicalSetting();
            properties.GeometryProperties.XmlAlignment = new DrawPropertySegment();
            properties.GeometryProperties.TransformX   = new TransformX(TransformEmpty);
            properties.GeometryProperties.TransformY   = new TransformY(TransformEmpty);

            this.UpdateProperties(ref properties);
            
            alignment.Draw(g, properties.GeometryProperties);
            g.Dispose();
        }

        private void DrawAreaExample()
        {
            Loc loc = Loc.Instance;

            Graphics g = this.tabAreas.CreateGraphics();

            g.Clear(tabAreas.BackColor);

            // The page size used here is that of tabAlignments; the designer gives all pages
            // 400x166.
            double x0 = 2 * tabAlignments.Size.Width / 3;
            double y0 = tabAlignments.Size.Height / 2;

            XmlLine l0 = new XmlLine ();
            XmlLine l1 = new XmlLine ();
            XmlLine l2 = new XmlLine ();
            XmlLine l3 = new XmlLine ();
            
            XmlCoordGeom coordGeom = new XmlCoordGeom();

            // With x0 = 266 and y0 = 83 the four sides run (261,43) to (326,53) to (326,83) to
            // (296,113) and back to (261,43); each side starts at the previous end.
            l0.Geometry = new ZENLARIX.Geometry.Line(
                new ZENLARIX.Geometry.Point3D (x0 -  5, y0 - 40),
                new ZENLARIX.Geometry.Point3D (x0 + 60, y0 - 30));
            coordGeom.GeometryCollection.Add(l0);
                 
            l1.Geometry = new ZENLARIX.Geometry.Line(
                l0.Geometry.PointEnd,
                new ZENLARIX.Geometry.Point3D (l0.Geometry.PointEnd.X, l0.Geometry.PointEnd.Y + 30));
            coordGeom.GeometryCollection.Add(l1);
            
            l2.Geometry = new ZENLARIX.Geometry.Line(
                l1.Geometry.PointEnd,
                new ZENLARIX.Geometry.Point3D (l1.Geometry.PointEnd.X - 30, l1.Geometry.PointEnd.Y + 30));
            coordGeom.GeometryCollection.Add(l2);
            
            // Ends at the first side's start point, closing the outline.
            l3.Geometry = new ZENLARIX.Geometry.Line(
                l2.Geometry.PointEnd,
                l0.Geometry.PointStart);
            coordGeom.GeometryCollection.Add(l3);
            
            XmlParcel parcel = new XmlParcel();
            parcel.Name = loc.GetString("chkAreaName");
           
            parcel.CoordGeomCollection.Add(coordGeom);

            GraphicalSetting properties = new GraphicalSetting();
            properties.GeometryProperties.XmlParcel = new DrawPropertySegment();
            properties.GeometryProperties.TransformX  = new TransformX(TransformEmpty);
            properties.GeometryProperties.TransformY  = new TransformY(TransformEmpty);

            this.UpdateProperties (ref properties);
           
            parcel.Draw(g, properties.GeometryProperties);
            g.Dispose();

        }

        /// <summary>
        /// The button's DialogResult is OK, so ShowDialog returns OK once the settings are written
        /// and the form closes.
        /// </summary>
        private void btnOK_Click (object sender, System.EventArgs e)
        {
            UpdateProperties (ref m_Properties);
            Close();
        }

        /// <summary>
        /// Only the page being shown is redrawn; the General page has no preview.
        /// </summary>
        private void tabControl_SelectedIndexChange(object sender, System.EventArgs e)
        {
            // Indexes follow the order the pages were added to tabControl, not their TabIndex
            // values.
            switch (tabControl.SelectedIndex)
            {
                case 0:  // General
                    break;
                case 1: // Puntos
                    DrawPointExample();
                    break;
                case 2: // Alineaciones
                    DrawAlignmentExample();
                    break;
                case 3: // Superficies
                    DrawAreaExample();
                    break;
            }
        }
        
        #endregion
	}
}
