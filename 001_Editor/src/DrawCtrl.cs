using System;
using System.Windows.Forms;
using System.Drawing;
using ZENLARIX.Geometry;


namespace Editor
{
	/// <summary>
	/// Base class that gathers methods and members
	/// that will be used by DrawXZCtrl and DrawXYCtrl
	/// (mouse events control, paint management).
	/// </summary>
	public class DrawCtrl : System.Windows.Forms.UserControl
	{
		protected	PanelDraw		m_Panel;				// drawing canvas
		private		const int		m_ZoomClickParam = 3;	// number of clicks for the zoom
		private		System.Windows.Forms.HScrollBar hScrollBar;
		private		System.Windows.Forms.VScrollBar	vScrollBar;
		private		System.ComponentModel.Container components = null;

		protected	int	m_ScrollRangeX = 1000;				// horizontal range of the scroll
		protected	int	m_ScrollRangeY = 1000;				// vertical range of the scroll

		protected	Rectangle m_DragRect;					// rectangle lies on the client
		protected	bool m_MouseProcesed;					//rectangle or point
		private		bool m_IsDragRectVisible;

		// rectangle de la zone de scrolling max possible
		private		double			m_ScrollMinX;			// max and min values for the scroll
		private		double			m_ScrollMaxX;
		private		double			m_ScrollMinY;
		private		double			m_ScrollMaxY;
		private		ToolStripStatusLabel m_StatusLabel;
		private		float			m_MinSize = 0.01f;
		protected	Rectangle		m_PanelRect;			// real size of the window on screen
		private		bool			m_AxisYFixed;

		public double ScrollMinX
		{
			get { return m_ScrollMinX; }
			set { m_ScrollMinX = value; }
		}

		public double ScrollMaxX
		{
			get { return m_ScrollMaxX; }
			set { m_ScrollMaxX = value; }
		}

		public double ScrollMinY
		{
			get { return m_ScrollMinY; }
			set { m_ScrollMinY = value; }
		}

		public double ScrollMaxY
		{
			get { return m_ScrollMaxY; }
			set { m_ScrollMaxY = value; }
		}

		public ToolStripStatusLabel StatusLabel
		{
			get { return m_StatusLabel; }
			set { m_StatusLabel = value; }
		}

		public float MinSize
		{
			get	{ return m_MinSize; }
			set	{ m_MinSize = value; }
		}

		public bool AxisYFixed
		{
			get	{ return m_AxisYFixed; }
			set	{ m_AxisYFixed = value; }
		}

		

		/// <summary>
		/// Creating the required ctrls and setting the mouse events for the zoom
		/// </summary>
		public DrawCtrl()
		{
			InitializeComponent();

			// activation du mode d'affichage avec OnPaint
			this.SetStyle(ControlStyles.UserPaint
							| ControlStyles.ResizeRedraw
							| ControlStyles.AllPaintingInWmPaint
							| ControlStyles.DoubleBuffer, true);
			this.SetStyle(ControlStyles.Opaque, false);
			this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			this.UpdateStyles();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.hScrollBar = new System.Windows.Forms.HScrollBar();
			this.vScrollBar = new System.Windows.Forms.VScrollBar();
			this.SuspendLayout();
			// hScrollBar
			// 
			this.hScrollBar.Location = new System.Drawing.Point(8, 312);
			this.hScrollBar.Name = "hScrollBar";
			this.hScrollBar.Size = new System.Drawing.Size(304, 16);
			this.hScrollBar.TabIndex = 0;
			this.hScrollBar.Scroll += new ScrollEventHandler(hScrollBar_Scroll);
			// 
			// vScrollBar
			// 
			this.vScrollBar.Location = new System.Drawing.Point(312, 0);
			this.vScrollBar.Name = "vScrollBar";
			this.vScrollBar.Size = new System.Drawing.Size(16, 312);
			this.vScrollBar.TabIndex = 1;
			this.vScrollBar.Scroll += new ScrollEventHandler(vScrollBar_Scroll);  
			// 
			this.BackColor = System.Drawing.SystemColors.Window;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
				vScrollBar,
				hScrollBar});
			this.Name = "DrawCtrl";
			this.Size = new System.Drawing.Size(328, 328);
			this.MouseUp += new MouseEventHandler(OnMouseUp);
			this.MouseMove += new MouseEventHandler(OnMouseMove);
			this.MouseWheel += new MouseEventHandler(OnMouseWheel);
			this.MouseDown += new MouseEventHandler(OnMouseDown);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Event handler triggered when the left mouse button is pressed
		/// </summary>
		/// <param name="sender">source of the event</param>
		/// <param name="e">args of the event</param>
		protected void OnMouseDown(object sender, MouseEventArgs e)
		{
			// Only single left clicks start a drag. Double clicks and other buttons leave
			// m_DragRect empty.
			if (e.Button != MouseButtons.Left || e.Clicks != 1)
			{
				return;
			}

			// Drag rectangle is kept in screen coordinates because
			// ControlPaint.DrawReversibleFrame works in screen space.
			m_DragRect = new Rectangle(
							((Control) sender).PointToScreen(new Point(e.X, e.Y)),
							new Size(0,0));

			if (Model.Instance.ButtonPressed == Model.ToolBarButton.ZoomIn)
			{
				m_IsDragRectVisible = true;
			}
			else
			{
				m_IsDragRectVisible = false;
			}
		}

		/// <summary>
		/// Event handler triggered when the mouse moves
		/// </summary>
		/// <param name="sender">source of the event</param>
		/// <param name="e">args of the event</param>
		protected void OnMouseMove(object sender, MouseEventArgs e)
		{
			// Test car le mouseMove est envoyé y compris si
			// le focus n'est pas sur le widget
			Control parent = this.Parent;
			while (parent != null && parent.ContainsFocus == false)
			{
				parent = parent.Parent;
			}
			if (parent == null)
			{
				return;
			}

			if (this.Focused == false)
			{
				this.Focus();
			}

			Point pt = new Point(e.X, e.Y);

			if (m_DragRect.IsEmpty == false && m_PanelRect.Contains(pt))
			{
				if (m_IsDragRectVisible)
				{
					// Efface l'ancien rectangle
					ControlPaint.DrawReversibleFrame(m_DragRect,
						this.BackColor, FrameStyle.Dashed);
				}
				// Change les valeurs
				Point pSource = ((Control) sender).PointToScreen(pt);
				m_DragRect.Width = pSource.X - m_DragRect.X;
				m_DragRect.Height = pSource.Y- m_DragRect.Y;
				if (m_IsDragRectVisible)
				{
					// dessine le nouveau rectangle
					ControlPaint.DrawReversibleFrame(m_DragRect,
						this.BackColor, FrameStyle.Dashed);
				}
			}

			// update de la barre d'état de la drawing box
			if (StatusLabel != null)
			{
				// Plan view shows only X, because a type-name check on DrawXYCtrl selects the
				// single-value text.
				if (GetType().FullName == "Editor.DrawXYCtrl")
				{
					StatusLabel.Text = "( " + m_Panel.AxisX.Screen2World(e.X).ToString("0.000") + " )";
				}
				else
				{
					StatusLabel.Text = "( " + m_Panel.AxisX.Screen2World(e.X).ToString("0.000")
							+ " ; " + m_Panel.AxisY.Screen2World(e.Y).ToString("0.000") + " )";
				}
			}
		}

		/// <summary>
		/// Event handler triggered when the left mouse button is released.
		/// Manages the 3 zoom modes (zoom in and out, pan).
		/// </summary>
		/// <param name="sender">source of the event</param>
		/// <param name="e">args of the event</param>
		protected void OnMouseUp(object sender, MouseEventArgs e)
		{
			m_MouseProcesed = false;

			if (m_DragRect.IsEmpty == false)
			{
				if (m_IsDragRectVisible)
				{
					// Efface le rectangle
					ControlPaint.DrawReversibleFrame(m_DragRect,
												this.BackColor, FrameStyle.Dashed);
				}

				// Zoom si on bouge la souris
				Control ctl = sender as Control;
				if (ctl == null)
				{
					return;
				}
				Point pSource = ctl.PointToScreen(new Point(e.X, e.Y));
				// A drag only counts once it exceeds 4 pixels on both axes. m_MouseProcesed then
				// tells the vertex selection in DrawXZCtrl to ignore this click.
				if (Math.Abs(pSource.X - m_DragRect.X) > 4 && Math.Abs(pSource.Y - m_DragRect.Y) > 4)
				{
					m_MouseProcesed = true;
				}

				double xPm = m_Panel.AxisX.Screen2World(e.X);
				double yPm = m_Panel.AxisY.Screen2World(e.Y);


				if (Model.Instance.ButtonPressed == Model.ToolBarButton.ZoomIn)
				{
					RectangleD rect = m_Panel.PanelWorld;

					if (Math.Abs(pSource.X - m_DragRect.X) > 4 && Math.Abs(pSource.Y - m_DragRect.Y) > 4)
					{
						// Zoom en cliquant-déplaçant => création d'un rectangle de visualisation
						PointF ptDbt = ctl.PointToClient(m_DragRect.Location);
						ptDbt.X = Math.Min(ptDbt.X, e.X);
						ptDbt.Y = Math.Min(ptDbt.Y, e.Y);
						PointF ptFin = new PointF(ptDbt.X + Math.Abs(m_DragRect.Width), ptDbt.Y + Math.Abs(m_DragRect.Height));
						rect.Left = m_Panel.AxisX.Screen2World(ptDbt.X);
						rect.Right = m_Panel.AxisX.Screen2World(ptFin.X);
						if (!AxisYFixed)
						{
							rect.Top = m_Panel.AxisY.Screen2World(ptDbt.Y);
							rect.Bottom = m_Panel.AxisY.Screen2World(ptFin.Y);
						}
					}
					else
					{
						// Zoom sur la position du curseur
						if (!AxisYFixed)
						{
							// Click zoom keeps a third of the current view, centred on the cursor
							// (half-width = size/3/2).
							double paddingY = m_Panel.PanelWorld.Height/m_ZoomClickParam*0.5;
							rect.Top = yPm + paddingY;
							rect.Bottom = yPm - paddingY;
						}
						double paddingX = m_Panel.PanelWorld.Width/m_ZoomClickParam*0.5;
						rect.Left = xPm - paddingX;
						rect.Right = xPm + paddingX;
					}
					if (rect.Width >= MinSize && Math.Abs(rect.Height) >= MinSize)
					{
						m_Panel.ResizeWorld(rect);
						this.Invalidate();
					}
				}
				else if (Model.Instance.ButtonPressed == Model.ToolBarButton.ZoomOut)
				{
					RectangleD rect = m_Panel.PanelWorld;
					// Zoom out makes the view three times larger, centred on the cursor, with no
					// minimum size check.
					double padding = m_Panel.PanelWorld.Height*m_ZoomClickParam*0.5;
					if (!AxisYFixed)
					{
						rect.Top = yPm + padding;
						rect.Bottom = yPm - padding;
					}
					padding = m_Panel.PanelWorld.Width*m_ZoomClickParam*0.5;
					rect.Left = xPm - padding;
					rect.Right = xPm + padding;
					m_Panel.ResizeWorld(rect);
				}
				else
				{
					// Pan needs movement on only one axis, unlike the drag zoom, which needs both.
					if (Math.Abs(pSource.X - m_DragRect.X) > 4 || Math.Abs(pSource.Y - m_DragRect.Y) > 4)
					{
						// Pan do nothing if not moved
						double xCenter = (m_Panel.AxisX.Max + m_Panel.AxisX.Min)/2;
						double yCenter = (m_Panel.AxisY.Max + m_Panel.AxisY.Min)/2;

						// Pixel drag distance is turned into world distance through the axis
						// scale. Y is added because screen Y grows downward.
						xCenter -= m_DragRect.Width*m_Panel.AxisX.Scale;
						yCenter += m_DragRect.Height*m_Panel.AxisY.Scale;

						RectangleD rect = m_Panel.PanelWorld;
						double size = m_Panel.PanelWorld.Height;
						if (!AxisYFixed)
						{
							rect.Top = yCenter + size/2;
							rect.Bottom = yCenter - size/2;
						}

						size = m_Panel.PanelWorld.Width;
						rect.Left = xCenter - size/2;
						rect.Right = xCenter + size/2;

						m_Panel.ResizeWorld(rect);
					}
				}
				this.Invalidate();
			}
			// Resetting the rectangle to empty stops OnMouseMove from drawing a drag frame until
			// the next left button press.
			m_DragRect = new Rectangle(0,0,0,0);
		}

		/// <summary>
		/// Event handler triggered when the mouse wheel is moved.
		/// Manages the zoom.
		/// </summary>
		/// <param name="sender">source of the event</param>
		/// <param name="e">args of the event</param>
		private void OnMouseWheel(object sender, MouseEventArgs e)
		{
			// Calcul de la position actuelle du curseur
			double mx = m_Panel.AxisX.Screen2World(e.X);
			double my = m_Panel.AxisY.Screen2World(e.Y);

			// Calcul des coordonnées du point central
			double centerX = (m_Panel.AxisX.Max + m_Panel.AxisX.Min)/2;
			double centerY = (m_Panel.AxisY.Max + m_Panel.AxisY.Min)/2;

			// Forcage du zoom ou de pan (invertir dans le cas d'un zoom 
			// invesre + et - )
			double k = e.Delta < 0 ? 1.5 : 1.0/1.5;

			// Calcul du nouveau rectangle
			RectangleD rect = new RectangleD(m_Panel.PanelWorld);
			double	h = rect.Height*k;
			double	w = rect.Width*k;

			double newCenterX = mx - w*(mx - centerX)/rect.Width;
			double newCenterY = my - h*(my - centerY)/rect.Height;

			h = h/2;
			w = w/2;

			if (!m_AxisYFixed)
			{
				rect.Top = newCenterY + h;
				rect.Bottom = newCenterY - h;
			}
			rect.Left = newCenterX - w;
			rect.Right = newCenterX + w;

			// Height is compared as an absolute value because Top may lie above or below Bottom
			// depending on the axis direction.
			if (rect.Width >= m_MinSize && Math.Abs(rect.Height) >= m_MinSize)
			{
				m_Panel.ResizeWorld(rect);

				this.Invalidate();
			}
		}

		/// <summary>
		/// Overriden method overloaded when loading the screen.
		/// Computes the view window ; creates hScroll and vScroll.
		/// </summary>
		/// <param name="e">args of the event</param>
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad (e);

			if (this.DesignMode)
			{
				return;
			}

			// Vertical bar visibility must be set before UpdatePanelRect, because the panel width
			// depends on it.
			vScrollBar.Visible = !m_AxisYFixed;
			UpdatePanelRect();

			m_Panel = new PanelDraw(m_PanelRect);
			m_Panel.IsAxisYFixed = m_AxisYFixed;
			// Pour forcer la resize
			OnResize(e);
		}

		/// <summary>
		/// Surchargé pour tenir compte de la position des scrolls
		/// </summary>
		/// <param name="e">argument de l'évènement</param>
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);

			UpdatePanelRect();

			hScrollBar.Location = new Point(m_PanelRect.Left, m_PanelRect.Top + m_PanelRect.Height);
			hScrollBar.Size = new Size(m_PanelRect.Width, hScrollBar.Height);

			vScrollBar.Location = new Point(m_PanelRect.Left + m_PanelRect.Width, m_PanelRect.Top);
			vScrollBar.Size = new Size(vScrollBar.Width, m_PanelRect.Height);
			if (m_Panel != null)
			{
				m_Panel.ResizePix(m_PanelRect);
			}
			this.Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
			if (this.DesignMode)
			{
				return;
			}
			// update de l'affichage des scrolls
			SetScroll(hScrollBar, m_Panel.AxisX, m_ScrollMinX, m_ScrollMaxX);
			if (!m_AxisYFixed)
			{
				SetScroll(vScrollBar, m_Panel.AxisY, m_ScrollMinY, m_ScrollMaxY);
			}

			Graphics g = e.Graphics;

			// clear the drawing
			g.Clear(this.BackColor);

			m_Panel.AxisX.ComputeScale();
			m_Panel.AxisY.ComputeScale();

			// Dashed vertical line is drawn at world X = 0 across the panel height.
			int x0 = (int) m_Panel.AxisX.World2Screen(0);

			Pen p = new Pen(Brushes.BurlyWood);
			p.DashStyle = System.Drawing.Drawing2D.DashStyle.DashDot;
			g.DrawLine(p, x0, 0, x0, m_Panel.AxisY.MaxPix);
			p.Dispose();
		}

		private void hScrollBar_Scroll(object sender, ScrollEventArgs e)
		{
			HandleScroll(m_Panel.AxisX, e.NewValue, m_ScrollMinX, m_ScrollMaxX, m_ScrollRangeX, m_Panel.AxisX.IsReverse);
		}

		private void vScrollBar_Scroll(object sender, ScrollEventArgs e)
		{  
			HandleScroll(m_Panel.AxisY, e.NewValue, m_ScrollMinY, m_ScrollMaxY, m_ScrollRangeY, !m_Panel.AxisY.IsReverse);
		}

		/// <summary>
		/// Computes the scale of horizontal scroll.
		/// </summary>
		/// <param name="axis">axis X ou Y</param>
		/// <param name="newValue">nouvelle valeur donnée par le scroll</param>
		/// <param name="scrollMin">origine du scroll</param>
		/// <param name="scrollMax">fin du scroll</param>
		/// <param name="scrollRange">ecart max du scroll</param>
		private void HandleScroll(Axis axis, int newValue, double scrollMin, double scrollMax, int scrollRange, bool reverse)
		{
			// Axis reverse => inversion de la valeur
			if (reverse)
			{
				// Reversal must match the flip applied in SetScroll, or the view jumps when the
				// thumb is dragged.
				newValue = scrollRange - newValue;
			}

			// Calcul du scale à respecter pour le scroll
			double scale = axis.Max - axis.Min;

			// Calcul du maximum de déplacement autorisé
			double dif = scrollMax - scale;

			// Calcul du max du scroll
			double min = scrollMin + ((double) newValue)/scrollRange*(dif - scrollMin);

			// Affectation du nouveau scale
			axis.Min = min;
			axis.Max = min + scale;
			this.Invalidate();
		}

		private void SetScroll(ScrollBar scrollBar, Axis axis, double scrollMin, double scrollMax)
		{
			int delta = 0;
			double dif = scrollMax - (axis.Max - axis.Min);
			int scrollRange;

			// Récupération du nouveau range des scrolls et redefinition du canvas max
			if (axis is AxisX)
			{
				// Range equals the number of tenths of the visible width that fit in the scroll
				// extent. Example: extent 1000, visible 100 gives 100 steps.
				m_ScrollRangeX = (int) ((scrollMax - scrollMin)/((axis.Max - axis.Min)*0.1));
				scrollRange = m_ScrollRangeX;
			}
			else
			{
				m_ScrollRangeY = (int) ((scrollMax - scrollMin)/((axis.Max - axis.Min)*0.1));
				scrollRange = m_ScrollRangeY;
			}

			// Si le zoom est max on n'a pas besoin du scroll et on la désactceive visuellement
			if (scrollMin >= dif)
			{
				scrollBar.Enabled = false;
				scrollBar.Visible = false;
				scrollBar.Value = 0;
				scrollBar.Minimum = 0;
				scrollBar.Maximum = 0;
				return;
			}

			// Zoom n'est pas max ==> affichage du scroll
			scrollBar.Enabled = true;
			scrollBar.Visible = true;

			scrollBar.Minimum = 0;
			// Windows Forms scroll bars only reach Maximum - LargeChange + 1, so LargeChange - 1
			// is added to make scrollRange reachable.
			scrollBar.Maximum = scrollRange + scrollBar.LargeChange - 1;

			// Maps axis.Min into 0..scrollRange, rounding to nearest. Example: scrollMin 0, dif
			// 900, axis.Min 450, range 100 gives 50.
			delta = (int) ((axis.Min - scrollMin)/(dif - scrollMin)*scrollRange + 0.5);

			// Protection afin de ne pas sortir des limites du scroll (problème d'arondi)
			if (delta < 0)
			{
				delta = 0;
			}
			else if (delta > scrollRange)
			{
				delta = scrollRange;
			}

			// Reverses the thumb so HandleScroll's own reversal yields the same axis position. The
			// X bar reverses when the axis is reversed, the Y bar when it is not.
			if ((axis is AxisX) == axis.IsReverse)
			{
				delta = scrollRange - delta;
			}

			scrollBar.Value = delta;
		}

		/// <summary>
		/// Réajuste la taille du cadre en fonction du rectangle passé en paramètres
		/// </summary>
		/// <param name="rect">rectangle de définition du nouveau cadre</param>
		public void ResizeWorld(RectangleD rect)
		{
			m_Panel.ResizeWorld(rect);
		}

		/// <summary>
		/// Update the client area of the drawing box
		/// </summary>
		private void UpdatePanelRect()
		{
			m_PanelRect = new Rectangle(0, 0, Size.Width - (vScrollBar.Visible ? vScrollBar.Size.Width : 0),
				Size.Height - (hScrollBar.Visible ? hScrollBar.Size.Height : 0));
		}

	}
}
