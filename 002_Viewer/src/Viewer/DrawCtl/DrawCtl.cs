/*
 * Shows the jobs of a Model in a panel whose two axes map world coordinates to pixels, and lets
 * the user zoom with the wheel, by click or by rubber band, pan by dragging, and scroll with the
 * two bars. A drag is built across MouseDown, MouseMove and MouseUp in the shared screen rectangle
 * m_DragRect. MouseUp then picks zoom in, zoom out or pan from the mode flags, which Shift,
 * Control and Alt switch only while held. A right click on a stringline job finds the nearest
 * alignment, highlights it and builds a context menu whose handlers toggle export, move it to
 * another or a new layer, or set it as centreline. These handlers mark the changed feature as
 * modified. OnLoad must run before painting or zooming, since it creates the panel and graphical
 * settings, and ZoomAllJobs sets the scroll extent that each paint maps onto the bars.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using ZENLARIX.LandXml;
using ZENLARIX.Geometry;

namespace Viewer.DrawCtl
{
    /// <summary>
    /// Summary description for DrawCtl.
    /// </summary>
    public class DrawCtl : UserControl
    {
        /// <summary>
        /// Number of scroll-bar steps across the whole scroll extent of each axis. SetScroll
        /// recomputes them on every paint, and HandleScroll divides by them, so the starting 1000
        /// only holds until the first paint.
        /// </summary>
        private int m_ScrollRangeX = 1000;
        private int m_ScrollRangeY = 1000;
        /// <summary>
        /// MinSize is the smallest world width or height a zoom in may produce, MaxSize the bound
        /// for zooming out, and ZoomClickParam the factor by which a single click shrinks or grows
        /// the window.
        /// </summary>
        const float MinSize = 0.01f;
        const float MaxSize = float.MaxValue;
        const int ZoomClickParam = 3;

        #region Fields
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.HScrollBar hScrollBar;
        private System.Windows.Forms.VScrollBar vScrollBar;
        private System.Windows.Forms.ContextMenuStrip msInfo;

        /// <summary>
        /// Rubber band in screen coordinates: Location stays at the press point and Width/Height
        /// turn negative when dragging up or left. An empty rectangle means no drag is in progress.
        /// </summary>
        private Rectangle m_DragRect;
        /// <summary>
        /// True only when the drag started in zoom-in mode; pan drags are not drawn.
        /// </summary>
        private bool m_IsDragRectVisible;
        /// <summary>
        /// Client area left over after the two scroll bars, recomputed by UpdatePanelRect.
        /// </summary>
        private Rectangle m_PanelRect;
        private PanelDraw m_Panel;

        /// <summary>
        /// -1 means no modifier key is held; OnKeyDown saves the mode here before switching it and
        /// OnKeyUp restores it.
        /// </summary>
        private int m_LastZoomStatus = -1; // 0 - panning, 1 - zoominig, 2 - zooming out
        /// <summary>
        /// True while the new-layer text box is shown; it blocks clicks on the layer submenu and
        /// keeps that submenu from closing.
        /// </summary>
        private bool m_AddingNewlayer = false;
        /// <summary>
        /// Holds the alignment found by the last right-click query. The menu handlers read element
        /// 0, and closing the menu redraws and empties it.
        /// </summary>
        private XmlGeometryCollection m_SelectedCollection;
        /// <summary>
        /// Modifier keys held, as set by OnKeyDown and reset by OnKeyUp. It is used to keep the
        /// info menu open while Control alone is down.
        /// </summary>
        private Keys m_KeyPressed;

        private Model m_Model;
        private ToolStripStatusLabel m_StatusBar;
        private ToolStripProgressBar m_ProgressBar;
        private bool m_IsZoomIn;
        private bool m_IsZoomOut;
        private GraphicalSetting m_GraphicalProperties;
        /// <summary>
        /// Scroll extent in world units. ZoomAllJobs sets it to the fitted view padded by a quarter
        /// of its larger side.
        /// </summary>
        private double scrollMinX;
        private double scrollMaxX;
        private double scrollMinY;
        private double scrollMaxY;

        #endregion

        #region Properties
        public Model Model
        {
            get { return m_Model; }
            set { m_Model = value; }
        }

        /// <summary>
        /// Reads through m_Model with no check, so Model must be assigned before the control paints
        /// or handles a menu.
        /// </summary>
        private JobCollection JobCollection
        {
            get { return m_Model.JobCollection; }
        }

        /// <summary>
        /// Optional target for the world coordinates shown on mouse move; when it is null, the text
        /// is skipped.
        /// </summary>
        public ToolStripStatusLabel StatusLabel 
        {
            set { m_StatusBar = value; }
        }
        public ToolStripProgressBar StatusProgress
        {
            set { m_ProgressBar = value; }
        }
        /// <summary>
        /// ZoomIn and ZoomOut set the lasting mouse mode; with both false a drag pans. Holding a
        /// modifier key overrides them until the key is released.
        /// </summary>
        public bool ZoomIn
        {
            set { m_IsZoomIn = value; }
        }
        public bool ZoomOut
        {
            set { m_IsZoomOut = value; }
        }
        public GraphicalSetting GrephicalSetting
        {
            get { return m_GraphicalProperties; }
            set { m_GraphicalProperties = value; }
        }
        public double ScrollMinX
        {
            get { return scrollMinX; }
            set { scrollMinX = value; }
        }

        public double ScrollMaxX
        {
            get { return scrollMaxX; }
            set { scrollMaxX = value; }
        }
        public double ScrollMinY
        {
            get { return scrollMinY; }
            set { scrollMinY = value; }
        }

        public double ScrollMaxY
        {
            get { return scrollMaxY; }
            set { scrollMaxY = value; }
        }
        #endregion

        public DrawCtl()
        {
            InitializeComponent();

            m_SelectedCollection = new XmlGeometryCollection();
            Localizate();
            // custom double buffering, since AllPaintingInWmPaint is not enough
            // but leave background painting buffered by windows
            SetStyle(ControlStyles.UserPaint
                | ControlStyles.ResizeRedraw
                | ControlStyles.AllPaintingInWmPaint
                | ControlStyles.DoubleBuffer
                , true);

            // Set transparency
            SetStyle(ControlStyles.Opaque, false);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);

            Cursor.Current = Cursors.Cross;

            UpdateStyles();
        }

        /// <summary>
        /// Only fetches the Loc singleton and keeps nothing; each menu gets its text again from
        /// Loc.Instance when it is built.
        /// </summary>
        public void Localizate()
        {
            Loc loc = Loc.Instance;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The settings are written back as the drawing closes.
                if (m_GraphicalProperties != null)
                    m_GraphicalProperties.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.msInfo = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.SuspendLayout();
            // 
            // hScrollBar
            // 
            this.hScrollBar.Location = new System.Drawing.Point(0, 325);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(656, 16);
            this.hScrollBar.TabIndex = 0;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vScrollBar.Location = new System.Drawing.Point(659, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(16, 326);
            this.vScrollBar.TabIndex = 1;
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            // 
            // msInfo
            // 
            this.msInfo.AllowMerge = false;
            this.msInfo.Name = "msInfo";
            this.msInfo.ShowCheckMargin = true;
            this.msInfo.ShowImageMargin = false;
            this.msInfo.Size = new System.Drawing.Size(61, 4);
            this.msInfo.Closing += new System.Windows.Forms.ToolStripDropDownClosingEventHandler(this.msInfo_Closing);
            this.msInfo.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.msInfo_ItemClicked);
            // 
            // DrawCtl
            // 
            this.BackColor = System.Drawing.SystemColors.Window;
            this.ContextMenuStrip = this.msInfo;
            this.Controls.Add(this.vScrollBar);
            this.Controls.Add(this.hScrollBar);
            this.Name = "DrawCtl";
            this.Size = new System.Drawing.Size(675, 343);
            this.Tag = "";
            this.MouseWheel += new System.Windows.Forms.MouseEventHandler(this.DrawCtl_MouseWheel);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DrawCtl_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.DrawCtl_MouseMove);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.OnKeyUp);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DrawCtl_MouseUp);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnKeyDown);
            this.ResumeLayout(false);

        }

        #region Scroll
        /// <summary>
        /// The horizontal bar runs left to right, so only a reversed X axis flips the value.
        /// </summary>
        private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            HandleScroll(m_Panel.AxisX, e.NewValue, scrollMinX, scrollMaxX, m_ScrollRangeX, m_Panel.AxisX.IsReverse);
        }

        private void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            // A vertical bar's value grows downward while world Y grows upward, so the flip is
            // applied when the Y axis is not reversed, matching SetScroll.
            HandleScroll(m_Panel.AxisY, e.NewValue, scrollMinY, scrollMaxY, m_ScrollRangeY, !m_Panel.AxisY.IsReverse);
        }

        /// <summary>
        /// Maps a bar value in 0..scrollRange linearly onto the window's Min, from scrollMin to
        /// scrollMax minus the window size, and keeps the window size. Example: extent 0..100,
        /// window 20, so scrollSize 80 and range 50; value 25 gives Min 25 * 80 / 50 = 40 and Max
        /// 60.
        /// </summary>
        private void HandleScroll(Axis axis, int newValue, double scrollMin, double scrollMax, int scrollRange, bool reverse)
        {
            if (reverse)
                newValue = scrollRange - newValue;

            double windowSize = axis.Max - axis.Min;
            double scrollSize = scrollMax - windowSize;

            double newMin = scrollMin + newValue * ((scrollSize - scrollMin) / scrollRange);
            axis.Min = newMin;
            axis.Max = newMin + windowSize;
            Invalidate();
        }

        /// <summary>
        /// Inverse of HandleScroll, called on every paint so the bars follow any zoom or pan. The
        /// range is the extent divided by a tenth of the window, i.e. ten steps per window width;
        /// extent 100 with window 20 gives 50. A window under 1e-6 leaves the bar untouched.
        /// </summary>
        private void SetScroll(ScrollBar scrollBar, Axis axis, double scrollMin, double scrollMax)
        {
            int value = 0;
            int newScrollRange;

            double windowSize = axis.Max - axis.Min;
            if (windowSize < 1e-6) return;

            double scrollSize = scrollMax - windowSize;
            if (axis is AxisX)
            {
                m_ScrollRangeX = (int)((scrollMax - scrollMin) / (windowSize * 0.1));
                newScrollRange = m_ScrollRangeX;
            }
            else
            {
                m_ScrollRangeY = (int)((scrollMax - scrollMin) / (windowSize * 0.1));
                newScrollRange = m_ScrollRangeY;
            }

            // The window already covers the whole extent, so there is nothing to scroll and the
            // bar is disabled at zero.
            if (scrollMin >= scrollSize)
            {
                scrollBar.Enabled = false;
                scrollBar.Value = 0;
                scrollBar.Minimum = 0;
                scrollBar.Maximum = 0;
                return;
            }
            scrollBar.Enabled = true;

            // for some reason Maximum does not give you the range
            // but that value - LargeChange + 1
            scrollBar.Minimum = 0;
            // With this Maximum the values a user can reach are exactly 0..newScrollRange, the
            // range HandleScroll expects.
            scrollBar.Maximum = newScrollRange + scrollBar.LargeChange - 1;

            // Position of axis.Min within scrollMin..scrollSize as a fraction of the range,
            // rounded. Example: Min 40 in 0..80 with range 50 gives 40 / 80 * 50 + 0.5 = 25.5,
            // truncated to 25.
            if (scrollSize - scrollMin > 1e-5)
                value = (int)((axis.Min - scrollMin) / (scrollSize - scrollMin) * newScrollRange + 0.5);
            else
                value = (int)((axis.Min - scrollMin) * newScrollRange + 0.5);

            // Zooming or panning can move the view past the scroll extent, so the value is clamped
            // to the bar's range.
            if (value < 0)
                value = 0;
            else if (value > newScrollRange)
                value = newScrollRange;

            // Same flip rule as the two scroll handlers, so a value written here reads back to the
            // same Min.
            if ((axis is AxisX) == axis.IsReverse)
                value = newScrollRange - value;

            // If the assignment throws, the message is traced and the bar keeps its old position.
            try
            {
                scrollBar.Value = value;
            }
            catch (Exception e)
            {
                Trace.WriteLine("Exception in SetScroll");
                Trace.WriteLine(e.Message);
            }
        }

        #endregion
        
        #region Mouse Event
        /// <summary>
        /// During a drag, the rubber band is redrawn and the status label shows the world
        /// coordinates of the start and of the current point. Otherwise only the current point is
        /// shown. DrawReversibleFrame works in screen coordinates, which is why the drag rectangle
        /// is kept in them.
        /// </summary>
        private void DrawCtl_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Point curPt = new Point(e.X, e.Y);
            if (!m_DragRect.IsEmpty)
            {
                // Make sure we still have a rubber band
                if (!m_PanelRect.Contains(curPt))
                {
                    return;
                }

                // Drawing the same reversible frame a second time restores the screen, so this
                // call erases the previous frame before its size changes.
                if (m_IsDragRectVisible)
                    ControlPaint.DrawReversibleFrame(m_DragRect, this.BackColor, FrameStyle.Dashed);

                Point newPoint = ((Control)sender).PointToScreen(curPt);
                m_DragRect.Width = newPoint.X - m_DragRect.X;
                m_DragRect.Height = newPoint.Y - m_DragRect.Y;

                if (m_IsDragRectVisible)
                    ControlPaint.DrawReversibleFrame(m_DragRect, this.BackColor, FrameStyle.Dashed);

                // write coordinates
                if(m_StatusBar != null)
                {
                    Point tempPoint = ((Control)sender).PointToClient(m_DragRect.Location);
                    m_StatusBar.Text = "( " 
                        + m_Panel.AxisX.Screen2World(tempPoint.X).ToString("0.00") + "; "
                        + m_Panel.AxisY.Screen2World(tempPoint.Y).ToString("0.00") + " )";
                    m_StatusBar.Text += "  ->  ( " 
                        + m_Panel.AxisX.Screen2World(e.X).ToString("0.00") + " ; "
                        + m_Panel.AxisY.Screen2World(e.Y).ToString("0.00") + " )";
                }
            }
            else if(m_StatusBar != null) // m_DragRect is Empty
            {
                m_StatusBar.Text = "( "
                    + m_Panel.AxisX.Screen2World(e.X).ToString("0.00") + " ; "
                    + m_Panel.AxisY.Screen2World(e.Y).ToString("0.00")
                    + " )";
            }

        }

        private void DrawCtl_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Only a single left click starts a drag; a double click leaves the rectangle as it
            // is.
            if (MouseButtons.Left == e.Button && 1 == e.Clicks)
            {
                //  Initialise the DragRect
                m_DragRect = new Rectangle(
                    ((Control)sender).PointToScreen(new Point(e.X, e.Y)), new Size(0, 0));

                m_IsDragRectVisible = m_IsZoomIn;
            }
        }

        /// <summary>
        /// A right click queries only when the first job holds road stringlines, which also needs
        /// at least one job. Any other button acts only in a zoom mode, or when the drag is wider
        /// than 5 pixels, which pans. A plain click with no mode does nothing. The drag rectangle
        /// is reset at the end for every button.
        /// </summary>
        private void DrawCtl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            Control control = sender as Control;
            if (null == control)
                return;

            Point curPt = control.PointToScreen(new Point(e.X, e.Y));
            double mouseWorldX = m_Panel.AxisX.Screen2World(e.X);
            double mouseWorldY = m_Panel.AxisY.Screen2World(e.Y);

            if (e.Button == MouseButtons.Right)
            {
                // query nearest object
                if (this.JobCollection[0].Type == Job.JobType.RoadStringLines)
                    QueryInfo(e);
            }
            else if(m_IsZoomIn || m_IsZoomOut || Math.Abs(m_DragRect.Width) > 5)
            {
                // if transparent (zooming area or panning area)
                if (m_IsDragRectVisible)
                    ControlPaint.DrawReversibleFrame(m_DragRect, this.BackColor, FrameStyle.Dashed);

                if(m_IsZoomIn)
                    DoZoomIn(e, control, curPt, mouseWorldX, mouseWorldY);
                else if(m_IsZoomOut)
                    DoZoomOut(mouseWorldX, mouseWorldY);
                else // is panning
                    DoPan();
            }
            m_DragRect = new Rectangle(0, 0, 0, 0);
        }

        /// <summary>
        /// A wheel step backward grows the window by 1.5, forward shrinks it by 1/1.5. The centre
        /// moves so that the world point under the cursor stays put. The change is dropped when
        /// either side would fall under MinSize or reach MaxSize.
        /// </summary>
        private void DrawCtl_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // biased zooming
            // zoom in or zoom out depend on e.Delta
            double mouseWorldX = m_Panel.AxisX.Screen2World(e.X);
            double mouseWorldY = m_Panel.AxisY.Screen2World(e.Y);

            double aveX = (m_Panel.AxisX.Max + m_Panel.AxisX.Min) * 0.5;
            double aveY = (m_Panel.AxisY.Max + m_Panel.AxisY.Min) * 0.5;

            double xPer = mouseWorldX - aveX;
            double yPer = mouseWorldY - aveY;

            double factor;
            if(e.Delta < 0)
                factor = 1.50;// zoom out
            else
                factor = 1 / 1.50;

            RectangleD rect = new RectangleD(m_Panel.PanelWorld);
            double newHeight = rect.Height * factor;
            double newWidth = rect.Width * factor;
            // centerX and centerY hold the new centre, chosen so the world point under the cursor
            // stays under it. Example: X 0..100, cursor at 80, zoom in by 1/1.5: width 66.67,
            // centre 60, view 26.67..93.33, and 80 still sits at 80% of the width.
            double centerX = mouseWorldX - newWidth * xPer / rect.Width;
            double centerY = mouseWorldY - newHeight * yPer / rect.Height;

            // Half sizes for the edges; Top takes the larger Y, since world Y grows upward here.
            newHeight *= 0.5;
            newWidth *= 0.5;
            rect.Top = centerY + newHeight;
            rect.Bottom = centerY - newHeight;
            rect.Left = centerX - newWidth;
            rect.Right = centerX + newWidth;

            if(rect.Width >= MinSize && rect.Height >= MinSize
                && rect.Width < MaxSize && rect.Height < MaxSize)
            {
                m_Panel.ResizeWorld(rect);

                Invalidate();
            }
        }
        #endregion

        /// <summary>
        /// Pan drag rectangel
        /// </summary>
        private void DoPan()
        {
            double aveX = (m_Panel.AxisX.Max + m_Panel.AxisX.Min) * 0.5;
            double aveY = (m_Panel.AxisY.Max + m_Panel.AxisY.Min) * 0.5;

            aveX -= m_DragRect.Width * m_Panel.AxisX.Scale;
            aveY += m_DragRect.Height * m_Panel.AxisY.Scale;

            RectangleD world = m_Panel.PanelWorld;
            double size = m_Panel.PanelWorld.Height;
            world.Top = aveY + size * 0.5;
            world.Bottom = aveY - size * 0.5;
            size = m_Panel.PanelWorld.Width;
            world.Left = aveX - size * 0.5;
            world.Right = aveX + size * 0.5;
            m_Panel.ResizeWorld(world);

            Invalidate();
        }

        /// <summary>
        /// Zoom out only keep center
        /// </summary>
        /// <param name="mouseWorldX"></param>
        /// <param name="mouseWorldY"></param>
        private void DoZoomOut(double mouseWorldX, double mouseWorldY)
        {
            RectangleD rect = m_Panel.PanelWorld;
            double halfSize = m_Panel.PanelWorld.Height * ZoomClickParam * 0.5;
            rect.Top = mouseWorldY + halfSize;
            rect.Bottom = mouseWorldY - halfSize;
            halfSize = m_Panel.PanelWorld.Width * ZoomClickParam * 0.5;
            rect.Left = mouseWorldX - halfSize;
            rect.Right = mouseWorldX + halfSize;

            if (rect.Width <= MaxSize && rect.Height <= MaxSize)
            {
                m_Panel.ResizeWorld(rect);

                Invalidate();
            }
        }

        /// <summary>
        /// Zoom in, if click mode then zoom in on click point
        /// </summary>
        /// <param name="e"></param>
        /// <param name="aControl"></param>
        /// <param name="curPt"></param>
        /// <param name="mouseWorldX"></param>
        /// <param name="mouseWorldY"></param>
        private void DoZoomIn(MouseEventArgs e, Control aControl, Point curPt, double mouseWorldX, double mouseWorldY)
        {
            RectangleD world = new RectangleD();
            if (Math.Abs(curPt.X - m_DragRect.X) > 4 // user drage the mouse
                && Math.Abs(curPt.Y - m_DragRect.Y) > 4)
            {
                // zoom in
                PointF start = aControl.PointToClient(m_DragRect.Location);
                // When the drag went up or left, the release point is the top-left corner, so the
                // smaller coordinates are taken and the absolute size is added.
                start.X = Math.Min(start.X, e.X);
                start.Y = Math.Min(start.Y, e.Y);
                PointF end = new PointF(start.X + Math.Abs(m_DragRect.Width), start.Y + Math.Abs(m_DragRect.Height));

                world.Left = m_Panel.AxisX.Screen2World(start.X);
                world.Right = m_Panel.AxisX.Screen2World(end.X);
                // The top screen edge maps to world Top, the larger Y, because screen Y grows
                // downward.
                world.Top = m_Panel.AxisY.Screen2World(start.Y);
                world.Bottom = m_Panel.AxisY.Screen2World(end.Y);
            }
            else
            {
                // zoom in (clinked) 
                world = m_Panel.PanelWorld;
                double halfSize = m_Panel.PanelWorld.Height / ZoomClickParam * 0.5;
                world.Top = mouseWorldY + halfSize;
                world.Bottom = mouseWorldY - halfSize;
                halfSize = m_Panel.PanelWorld.Width / ZoomClickParam * 0.5;
                world.Left = mouseWorldX - halfSize;
                world.Right = mouseWorldX + halfSize;

            }

            if (world.Width >= MinSize && world.Height >= MinSize)
            {
                m_Panel.ResizeWorld(world);

                Invalidate();
            }
        }

        /// <summary>
        /// query layer (centerline),...
        /// Note: XmlGeometry.Contains() is useless till now
        /// </summary>
        /// <param name="e"></param>
        private void QueryInfo(MouseEventArgs e)
        {
            Loc loc = Loc.Instance;
            // alignment
            XmlAlignment alignment = this.JobCollection[0].LayerCollection.GetAlignmentNearest(m_Panel.AxisX.Screen2World(e.X), m_Panel.AxisY.Screen2World(e.Y));
            if (alignment != null)
            {
                // select
                m_SelectedCollection.Clear();
                m_SelectedCollection.Add(alignment);

                // get layer
                string layerName = string.Empty;
                Layer layer = this.JobCollection[0].LayerCollection.GetLayerWithElement(alignment.Name);
                if (layer != null)
                    layerName = layer.Name;

                // added menu item
                string[] menuItems = new string[]
                            {
                                alignment.Name + " <" + loc.GetString("msAlignment")+ ">"
                            };
                int menuWidth = 0;
                // The layer submenu of the last query is released before its item goes.
                foreach (ToolStripItem old in msInfo.Items)
                {
                    ToolStripMenuItem oldMenu = old as ToolStripMenuItem;
                    if (oldMenu != null && oldMenu.HasDropDownItems)
                        oldMenu.DropDown.Dispose();
                }
                msInfo.Items.Clear();

                foreach (string item in menuItems)
                {
                    // The widest label plus 10 pixels becomes the menu width set further down.
                    using (Graphics measure = msInfo.CreateGraphics())
                        menuWidth = Math.Max(menuWidth, (int)(measure.MeasureString(item, this.msInfo.Font).Width + 10));
                    msInfo.Items.Add(new ToolStripLabel(item));
                }
                msInfo.Items.Add("-");

                // export
                ToolStripMenuItem tsMIExport = new ToolStripMenuItem(loc.GetString("msExport"));
                tsMIExport.Checked = alignment.IsEnable;
                msInfo.Items.Add(tsMIExport);

                // layers
                ToolStripMenuItem tsMILayers = new ToolStripMenuItem();
                tsMILayers.Text = Loc.Instance.GetString(loc.GetString("msLayers"));
                ContextMenuStrip tsLayerSub = new ContextMenuStrip();
                tsLayerSub.ShowCheckMargin = true;
                tsLayerSub.ShowImageMargin = false;
                tsLayerSub.ItemClicked += new ToolStripItemClickedEventHandler(msLayers_ItemClicked);
                tsLayerSub.Closing += new ToolStripDropDownClosingEventHandler(msLayers_Closing);

                tsLayerSub.Items.Add(loc.GetString("msNewLayer")); // New Layer
                tsLayerSub.Items.Add("-");

                foreach (Layer item in this.JobCollection[0].LayerCollection)
                {
                    ToolStripMenuItem tsMILayer = new ToolStripMenuItem(item.Name);
                    // Checked and disabled marks the alignment's current layer;
                    // msLayers_ItemClicked finds the source layer as the first disabled item, so
                    // no other item may be disabled.
                    if (item.Name == layerName)
                    {
                        tsMILayer.Checked = true;
                        tsMILayer.Enabled = false;
                    }
                    tsLayerSub.Items.Add(tsMILayer);
                }
                tsMILayers.DropDown = tsLayerSub;
                msInfo.Items.Add(tsMILayers);

                msInfo.Items.Add("-");
                
                // Use as a centerline
                ToolStripMenuItem tsMICenterlines = new ToolStripMenuItem(loc.GetString("msUseAsCenterline"));
                msInfo.Items.Add(tsMICenterlines);
                // The item starts checked when any layer of the stringline-layers feature already
                // names this alignment as its centreline.
                XmlAlignments alignments = alignment.Parent as XmlAlignments;
                if (alignments != null)
                {
                    XmlFeature feature = XmlUtils.SearchFeature(alignments.FeatureCollection, "RR Stringline Layers");
                    if (feature != null)
                    {
                        foreach (XmlFeature item in feature.XmlFeatureCollection)
                        {
                            XmlProperty property = XmlUtils.SearchProperty(item.XmlPropertyCollection, "Centreline");
                            if (property != null)
                            {
                                if (property.Value == alignment.Name)
                                {
                                    tsMICenterlines.Checked = true;
                                    break;
                                }
                            }
                        }
                    }
                } 
                
                msInfo.Size = new Size(menuWidth, msInfo.Height);

                // highlight the alignment
                XmlDrawProperties gProperties = new XmlDrawProperties(m_GraphicalProperties.GeometryProperties);
                using (Graphics g = CreateGraphics())
                {
                    gProperties.Pen = Pens.Magenta;
                    foreach (IXmlGeometry item in m_SelectedCollection)
                        item.Draw(g, gProperties);
                    alignment.Draw(g, gProperties);                    
                }
                return;
            }
            msInfo.Visible = false;
        }

        /// <summary>
        /// Items are matched by their localized text, so separators and other empty texts are
        /// ignored. The centerline item writes the alignment's name into the Centreline property of
        /// the feature layer that matches its layer, adding the property if it is missing, and
        /// marks the feature modified. The export item sets IsEnable to the opposite of the item's
        /// check.
        /// </summary>
        private void msInfo_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.ClickedItem.Text))
                return;

            Loc loc = Loc.Instance;
            
            if (e.ClickedItem.Text == loc.GetString("msUseAsCenterline"))
            {
                // Already the centreline, so nothing changes.
                if (((ToolStripMenuItem)e.ClickedItem).Checked)
                    return;

                XmlAlignment alignment = null;
                if (m_SelectedCollection.Count > 0)
                    alignment = m_SelectedCollection[0] as XmlAlignment;
                if (alignment == null)
                    return;

                // The layer that holds the alignment, the one its Layers item shows checked.
                Layer item = this.JobCollection[0].LayerCollection.GetLayerWithElement(alignment.Name);
                if (item != null)
                {
                    XmlAlignments alignments = alignment.Parent as XmlAlignments;
                    if (alignments != null)
                    {
                        XmlFeature feature = XmlUtils.SearchFeature(alignments.FeatureCollection, "RR Stringline Layers");
                        if (feature != null)
                        {
                            RRStringLineLayersManager rrManager = new RRStringLineLayersManager(feature);
                            XmlFeature layer = rrManager.GetLayer(item.Name);
                            Trace.Assert(layer != null);
                            if (layer != null)
                            {
                                XmlProperty property = XmlUtils.SearchProperty(layer.XmlPropertyCollection, "Centreline");
                                if (property != null)
                                     property.Value = alignment.Name;
                                else
                                    layer.AddProperty(new XmlProperty("Centreline", alignment.Name));

                                this.JobCollection[0].ModifiedCollection.Add(feature);
                            }
                        }
                    }
                }
            }
            else if (e.ClickedItem.Text == loc.GetString("msExport"))
            {
                foreach (Layer item in this.JobCollection[0].LayerCollection)
                {
                    foreach (IXmlGeometry geometry in m_SelectedCollection)
                    {
                        XmlAlignment alignment = geometry as XmlAlignment;
                        if(alignment != null)
                            alignment.IsEnable = !((ToolStripMenuItem)e.ClickedItem).Checked;
                    }
                    
                    XmlAlignment firstAlignment = null;
                    if (m_SelectedCollection.Count > 0)
                        firstAlignment = m_SelectedCollection[0] as XmlAlignment;
                    if (firstAlignment != null)
                        firstAlignment.IsEnable = !((ToolStripMenuItem)e.ClickedItem).Checked;                    
                }
            }
        }

        /// <summary>
        /// While Control alone is held, the menu stays open. Otherwise the selection is redrawn
        /// with the normal properties to remove the magenta highlight, then cleared.
        /// </summary>
        private void msInfo_Closing(object sender, System.Windows.Forms.ToolStripDropDownClosingEventArgs e)
        {
            if (m_KeyPressed == Keys.Control)
            {
                e.Cancel = true;
                return;
            }
            if (m_SelectedCollection.Count > 0)
            {
                foreach (IXmlGeometry geometry in m_SelectedCollection)
                {
                    using (Graphics g = this.CreateGraphics())
                        geometry.Draw(g, this.m_GraphicalProperties.GeometryProperties);
                }
            }
            m_SelectedCollection.Clear();
        }

        /// <summary>
        /// Choosing New Layer swaps that item for a text box at the top and sets m_AddingNewlayer,
        /// which blocks further clicks and closing until Enter is pressed. Choosing a layer moves
        /// the selected alignment into it from its current layer. It then updates the
        /// stringline-layers feature and marks that feature modified.
        /// </summary>
        private void msLayers_ItemClicked(object sender, System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.ClickedItem.Text) || m_AddingNewlayer)
                return;

            Loc loc = Loc.Instance;

            ContextMenuStrip ctlMenuStrip = sender as ContextMenuStrip;
            Trace.Assert(null != ctlMenuStrip);
            if (e.ClickedItem.Text == loc.GetString("msNewLayer"))
            {
                ctlMenuStrip.Items.Remove(e.ClickedItem);
                ToolStripTextBox ctlTS = new ToolStripTextBox();
                ctlTS.KeyPress += new KeyPressEventHandler(tsNewLayer_KeyPress);
                ctlMenuStrip.Items.Insert(0, ctlTS);
                ctlTS.Focus();
                m_AddingNewlayer = true;
            }
            else
            {
                // Takes the label text up to the space before "<"; example: "CL1 <Alignment>"
                // gives "CL1".
                string name = msInfo.Items[0].Text.Substring(0, msInfo.Items[0].Text.IndexOf("<") - 1); // remove " <".....
                Layer curLayer = null;
                Layer targetLayer = null;
                // find current layer
                foreach (ToolStripItem item in ctlMenuStrip.Items)
                {
                    if (!item.Enabled)
                    {
                        curLayer = this.JobCollection[0].LayerCollection[item.Text];
                        break;
                    }
                }
                Trace.Assert(curLayer != null);
                // find geomtry
                XmlGeometry geometry = curLayer.GetXmlGeometry(name);
                Trace.Assert(geometry != null);
                // find target layer
                targetLayer = this.JobCollection[0].LayerCollection[e.ClickedItem.Text];
                Trace.Assert(targetLayer != null);

                // move
                targetLayer.GeometryCollection.Add(geometry);
                curLayer.GeometryCollection.Remove(geometry);

                XmlAlignments xmlAlignments = geometry.Parent as XmlAlignments;
                if (xmlAlignments != null)
                {
                    foreach (XmlFeature feature in xmlAlignments.FeatureCollection)
                    {
                        if (feature.Code == "RR Stringline Layers")
                        {
                            RRStringLineLayersManager manager = new RRStringLineLayersManager(feature);
                            manager.MoveStringLine(name, curLayer.Name, targetLayer.Name);

                            this.JobCollection[0].ModifiedCollection.Add(feature);
                            break;
                        }
                    }
                }
            }
        }

        private void msLayers_Closing(object sender, System.Windows.Forms.ToolStripDropDownClosingEventArgs e)
        {
            if (m_AddingNewlayer)
                e.Cancel = true;
        }

        /// <summary>
        /// Only Enter commits; other keys reach the text box as usual. The flag is cleared before
        /// the empty check, so an empty entry leaves the text box shown but no longer blocks
        /// closing. A name is added as a layer of the first job and as a menu item at the end. Then
        /// the text box goes, and New Layer is put back at the top.
        /// </summary>
        private void tsNewLayer_KeyPress(object sender, KeyPressEventArgs e)
        {
            Loc loc = Loc.Instance;

            if (e.KeyChar == '\r')
            {
                m_AddingNewlayer = false;
                ToolStripTextBox ctlTb = sender as ToolStripTextBox;
                Trace.Assert(ctlTb != null);

                ContextMenuStrip ctlMenuStrip = ctlTb.GetCurrentParent() as ContextMenuStrip;
                Trace.Assert(ctlMenuStrip != null);

                if (string.IsNullOrEmpty(ctlTb.Text))
                    return;

                this.JobCollection[0].LayerCollection.Add(ctlTb.Text);
                // add to collection
                ToolStripMenuItem tsi = new ToolStripMenuItem(ctlTb.Text);
                ctlMenuStrip.Items.Add(tsi);

                // remove Text Box; it is disposed too, as a removed text box that is still painted
                // throws under Mono (it looks for the menu it was in)
                ctlMenuStrip.Items.Remove(ctlTb);
                ctlTb.Dispose();
                e.Handled = true;
                // add New Layer Text
                ctlMenuStrip.Items.Insert(0, new ToolStripMenuItem(loc.GetString("msNewLayer"))); // New Layer
            }
        }

        #region Key
        /// <summary>
        /// The current mode is saved only when nothing is saved yet, so auto-repeat and further key
        /// presses keep the mode from before the first one. Shift sets zoom in, Control zoom out
        /// and Alt panning. Combined modifiers match no case and leave the mode as it is.
        /// </summary>
        private void OnKeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            m_KeyPressed = e.Modifiers;
            if (-1 == m_LastZoomStatus)
                m_LastZoomStatus = m_IsZoomIn ? 1 : (m_IsZoomOut ? 2 : 0);

            switch (e.Modifiers)
            {
                case Keys.Shift:
                    m_IsZoomIn = true;
                    m_IsZoomOut = false;
                    break;
                case Keys.Control:
                    m_IsZoomIn = false;
                    m_IsZoomOut = true;
                    break;
                case Keys.Alt:
                    m_IsZoomIn = false;
                    m_IsZoomOut = false;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Any key release restores the saved mode and clears the saved state. With no saved state
        /// (-1), the default branch leaves panning mode.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs e)
        {
            Cursor.Current = Cursors.Default;
            switch (m_LastZoomStatus)
            {
                case 1:
                    m_IsZoomIn = true;
                    m_IsZoomOut = false;
                    break;
                case 2:
                    m_IsZoomIn = false;
                    m_IsZoomOut = true;
                    break;
                default:
                    m_IsZoomIn = false;
                    m_IsZoomOut = false;
                    break;
            }
            m_LastZoomStatus = -1;

            m_KeyPressed = Keys.None;
        }
        #endregion

        #region On
        /// <summary>
        /// Skipped in the designer. It builds the panel over the current panel rectangle and binds
        /// the geometry transforms to the panel axes' World2Screen, so drawing follows every later
        /// change to those axes. Any code that touches m_Panel needs this to have run first.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            if (DesignMode)
                return;

            UpdatePanelRect();
            m_Panel = new PanelDraw(m_PanelRect);

            // Graphical Properties
            m_GraphicalProperties = new GraphicalSetting();
            m_GraphicalProperties.PanelDraw = m_Panel;
            m_GraphicalProperties.GeometryProperties.TransformX = new TransformX(m_Panel.AxisX.World2Screen);
            m_GraphicalProperties.GeometryProperties.TransformY = new TransformY(m_Panel.AxisY.World2Screen);
        }

        /// <summary>
        /// With no jobs it returns before anything beyond the base paint. Otherwise the bars are
        /// synced to the axes first, the background is cleared, and the jobs are drawn with the
        /// panel on top. e.Graphics is the buffered surface, given the DoubleBuffer style set in
        /// the constructor.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            base.OnPaint(e);

            if (DesignMode)
                return;

            if (JobCollection == null)
                return;

            if (JobCollection.Count <= 0)
                return;

            SetScroll(hScrollBar, m_Panel.AxisX, scrollMinX, scrollMaxX);
            SetScroll(vScrollBar, m_Panel.AxisY, scrollMinY, scrollMaxY);
            // get the buffer graphics object
            Graphics buf_graphics = e.Graphics;

            // fill the background
            buf_graphics.Clear(this.BackColor);

            // recalculate scale
            m_Panel.AxisX.ComputeScale();
            // Scales are recomputed on each paint because the zoom, pan and scroll handlers only
            // change the axes' ranges and call Invalidate.
            m_Panel.AxisY.ComputeScale();

            if(JobCollection != null)
                JobCollection.Draw(buf_graphics, m_GraphicalProperties);

            // draw the panel
            m_Panel.Draw(buf_graphics, m_GraphicalProperties);
        }

        /// <summary>
        /// The horizontal bar goes under the panel and the vertical bar to its right, each as long
        /// as the panel side. A resize can come before OnLoad, when m_Panel is still null; then
        /// only the bars move.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            UpdatePanelRect();

            hScrollBar.Visible = true;
            hScrollBar.Location = new System.Drawing.Point(m_PanelRect.Left, m_PanelRect.Top + m_PanelRect.Height);
            hScrollBar.Size = new System.Drawing.Size(m_PanelRect.Width, hScrollBar.Height);

            vScrollBar.Visible = true;
            vScrollBar.Location = new System.Drawing.Point(m_PanelRect.Left + m_PanelRect.Width, m_PanelRect.Top);
            vScrollBar.Size = new System.Drawing.Size(vScrollBar.Width, m_PanelRect.Height);

            if (m_Panel != null)
                m_Panel.ResizePix(m_PanelRect);

            Invalidate();
        }

        protected override void ScaleCore(float dx, float dy)
        {
            base.ScaleCore(dx, dy);
            // Scaling moves and stretches the scroll bars after OnResize has placed them, so they
            // are put back along the panel's edges.
            OnResize(EventArgs.Empty);
        }
        #endregion

        #region Private and Public Methods
        /// <summary>
        /// The panel is the client size minus the bar thicknesses, anchored at the top-left corner.
        /// </summary>
        private void UpdatePanelRect()
        {
            m_PanelRect = new Rectangle(0, 0,
                                    this.Size.Width - vScrollBar.Size.Width,
                                    this.Size.Height - hScrollBar.Size.Height);
        }

        /// <summary>
        /// init panel area, calculate the boundary(left, right, up, down), update scroll-bar
        /// </summary>
        public void ZoomAllJobs()
        {
            if(this.JobCollection == null || this.JobCollection.Count == 0)
                return;

            // get world
            RectangleD totalRect = RectangleD.Empty;
            foreach (Job job in this.JobCollection)
            {
                foreach (Layer layer in job.LayerCollection)
                {
                    if(layer.IsVisible)
                    {
                        // A bound rectangle whose Left is double.MaxValue is treated as having no
                        // extent and is skipped.
                        if (layer.GeometryCollection.BoundRect.Left != double.MaxValue)
                            totalRect += layer.GeometryCollection.BoundRect;
                    }
                }
            }
            if(totalRect.IsEmpty)
                return;

            // protection for a point or a line(in horizontal or vertical)
            double additionalSize = Math.Max(totalRect.Width * 0.15, totalRect.Height * 0.15);
            totalRect.Left -= additionalSize;
            totalRect.Right += additionalSize;
            totalRect.Bottom -= additionalSize;
            totalRect.Top += additionalSize;

            m_Panel.ResizeWorld(totalRect);

            // scroll, add more space here
            double space = Math.Max(Math.Abs(totalRect.Width), Math.Abs(totalRect.Height)) * 0.25;
            scrollMinX = m_Panel.AxisX.Min - space;
            ScrollMaxX = m_Panel.AxisX.Max + space;
            ScrollMinY = m_Panel.AxisY.Min - space;
            scrollMaxY = m_Panel.AxisY.Max + space;

            Invalidate();
        }
        #endregion
    }
}
