/*
 * A borderless tool window lists drawing layers, one row per Layer with four buttons and a name
 * label, and writes the user's clicks back to those Layer objects. A small settings holder keeps a
 * scale flag, LandXml draw properties and a drawing panel. Assigning Items builds the rows and
 * snapshots each layer's visibility and join state. Clicks flip button images, copy them into the
 * layers through UpdateCollection and raise EventHandler with the button pressed; solo mode hides
 * all other layers, and turning it off restores the snapshot through UpdateControls. Rows are
 * found purely by position in the panel's control list, so the five-controls-per-row order is what
 * ties buttons to layers.
 */
using System;
using System.Windows.Forms;
using ZENLARIX.LandXml;

namespace Editor
{
	public class LayersToolBox : Form
	{

		#region Initialize / Dispose
		/// <summary>
		/// The window starts with no rows; heightMax caps how far AddItem grows it, 300 pixels
		/// unless HeightMax is set later.
		/// </summary>
		public LayersToolBox()
		{
			InitializeComponent();
			lastPixelY   = 0;
			heightMax    = 300;
			soloOn       = false;
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				// The container owns the image list and tooltip created with it in
				// InitializeComponent.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LayersToolBox));
			this.panelList = new System.Windows.Forms.Panel();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.mnuSelectLayers = new System.Windows.Forms.MenuItem();
			this.mnuUnselectLayers = new System.Windows.Forms.MenuItem();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// panelList
			// 
			this.panelList.AutoScroll = true;
			this.panelList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.panelList.CausesValidation = false;
			this.panelList.ContextMenu = this.contextMenu;
			this.panelList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelList.Location = new System.Drawing.Point(0, 0);
			this.panelList.Name = "panelList";
			this.panelList.Size = new System.Drawing.Size(242, 24);
			this.panelList.TabIndex = 0;
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuSelectLayers,
																						this.mnuUnselectLayers});
			// 
			// mnuSelectLayers
			// 
			this.mnuSelectLayers.Index = 0;
			this.mnuSelectLayers.Text = "Select all Layers";
			this.mnuSelectLayers.Click += new System.EventHandler(this.mnuSelectLayers_Click);
			// 
			// mnuUnselectLayers
			// 
			this.mnuUnselectLayers.Index = 1;
			this.mnuUnselectLayers.Text = "Unselect all Layers";
			this.mnuUnselectLayers.Click += new System.EventHandler(this.mnuUnselectLayers_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			this.imageList.Images.SetKeyName(2, "");
			this.imageList.Images.SetKeyName(3, "");
			this.imageList.Images.SetKeyName(4, "");
			// 
			// LayersToolBox
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CausesValidation = false;
			this.ClientSize = new System.Drawing.Size(242, 24);
			this.ControlBox = false;
			this.Controls.Add(this.panelList);
			this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "LayersToolBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
		}
		#endregion
		#endregion

		#region Enumerators
		/// <summary>
		/// Event payload carrying either the clicked button or a window event; whichever one a
		/// constructor does not take stays None.
		/// </summary>
		public class LayersToolBoxEventArgs : System.EventArgs 
		{
			public enum Button            {    None, Visible, Enable, Solo, Color };
			public enum FormEvent         {    None, Hide, FocusLost };
			
			private Button    m_ButtonClicked;
			private FormEvent m_FormEvent;
			#region Constructors / Public Properties
			public LayersToolBoxEventArgs()
			{
				m_ButtonClicked    = Button.None;
				m_FormEvent        = FormEvent.None;
			}
			public LayersToolBoxEventArgs( Button buttonClicked )
			{
				m_ButtonClicked    = buttonClicked;
				m_FormEvent        = FormEvent.None;
			}
			public LayersToolBoxEventArgs( FormEvent frmEvent)
			{
				m_FormEvent        = frmEvent;
				m_ButtonClicked    = Button.None;
			}
			public LayersToolBoxEventArgs(LayersToolBoxEventArgs other)
			{
				m_FormEvent        = other.FormEventRaised;
				m_ButtonClicked    = other.ButtonClicked;
			}
			public Button      ButtonClicked    {  get{ return m_ButtonClicked;} set{m_ButtonClicked = value;}}
			public FormEvent  FormEventRaised   {  get{ return m_FormEvent;    } set{m_FormEvent     = value;} }
			#endregion

		}
		
		/// <summary>
		/// Positions of the pictures in imageList, used as ImageIndex on the show, join and solo
		/// buttons, so this order must match the stored image strip.
		/// </summary>
		private enum ImageIndex : int  { Hide, Visible, Disable, Enable, Eye };
		/// <summary>
		/// Bit flags packed by StoreLastStatus, one visibility bit and one join bit per layer; a
		/// hidden layer with joining on stores Hide|Enable = 1|8 = 9.
		/// </summary>
		private enum ItemStatus : int  { Hide    = 1,
										Visible = 2,
										Disable = 4, Enable = 8,
										Solo    = 16
										};
		#endregion

		#region Events
		/// <summary>
		/// Raised for show, join and solo clicks and when the window hides or loses focus; a colour
		/// change raises nothing.
		/// </summary>
		public event LayersToolBoxEventHandler EventHandler;
		public delegate void LayersToolBoxEventHandler(object sender, LayersToolBoxEventArgs e);
		#endregion

		#region Variables
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel panelList;
		private System.Windows.Forms.ContextMenu contextMenu;
		private System.Windows.Forms.MenuItem mnuSelectLayers;
		private System.Windows.Forms.MenuItem mnuUnselectLayers;

		/// <summary>
		/// The list given to Items; rows in panelList follow its order.
		/// </summary>
		private System.Collections.ArrayList m_Collection;
		/// <summary>
		/// Top of the next row in panel pixels, advanced by a 1-pixel gap plus the 23-pixel button
		/// height per row.
		/// </summary>
		private int  lastPixelY;
		private int  heightMax;
		private bool soloOn;
		/// <summary>
		/// Snapshot of each layer's ItemStatus bits, taken when Items is set and when solo starts
		/// from a non-solo state, read back when solo ends.
		/// </summary>
		private int  [] lastStatus;
		/// <summary>
		/// True while the colour dialog is open, so OnDeactivate does not report the focus moving
		/// to the dialog as FocusLost.
		/// </summary>
		private bool m_IsRunningSub;
		#endregion

		#region Properties
		public System.Collections.ArrayList Items
		{
			set
			{
				// Setting the list rebuilds every row: old controls are disposed, solo state and
				// snapshot are cleared so StoreLastStatus allocates an array of the new size, and
				// the window shrinks to 10 pixels before AddItem grows it.
				this.m_Collection = value;
				// The old rows are released, and the tooltip lets go of them.
				for(int i = this.panelList.Controls.Count - 1; i >= 0; i--)
				{
					this.toolTip.SetToolTip(this.panelList.Controls[i], null);
					this.panelList.Controls[i].Dispose();
				}
				this.panelList.Controls.Clear();
				if( this.lastStatus != null)
					this.lastStatus = null;
				this.lastPixelY = 0;
				this.soloOn     = false;
				this.Height     = 10;
				// Each element must be a Layer, or the foreach cast throws.
				foreach(Layer item in this.m_Collection)
				{
					this.AddItem(item);
				}
				this.StoreLastStatus();
			}
			get { 	return this.m_Collection;}
		}
		public int HeightMax
		{
			set { this.heightMax = value ;}
			get	{ return this.heightMax;}
		}
		/// <summary>
		/// Read from the Layer objects, not the buttons, so it reflects the last sync in either
		/// direction.
		/// </summary>
		public System.Collections.ArrayList CheckedIndices
		{
			get
			{
				System.Collections.ArrayList checkedIndices = new System.Collections.ArrayList(this.m_Collection.Count);
				for(int i=0;i<this.m_Collection.Count; i++)
					if( ((Layer)this.m_Collection[i]).IsVisible)
						checkedIndices.Add(i);
				return checkedIndices;
			}// end get
		}
		public bool IsSoloOn
		{
			get { return this.soloOn;}
		}
		#endregion

		#region Private Methods
		/// <summary>
		/// Appends a row: show, join, solo and colour buttons, then the label. Each button's Tag is
		/// its own index in panelList.Controls, taken just before it is added, so row k gets tags
		/// 5k, 5k+1, 5k+2 and 5k+3; ClickHandler depends on this numbering.
		/// </summary>
		private void AddItem(Layer item)
		{
			Loc loc = Loc.Instance;
			// With 23-pixel buttons and this one-pixel gap, rows start at y = 1, 25, 49 and so on.
			this.lastPixelY ++;
			// mostra
			System.Windows.Forms.Button btnShow   = new System.Windows.Forms.Button();
			btnShow.Left      = 5; btnShow.Top      = this.lastPixelY; btnShow.Width = 23; btnShow.Height = 23;
			btnShow.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			btnShow.Tag       = this.panelList.Controls.Count;
			btnShow.ImageList = this.imageList; btnShow.ImageIndex = (item.IsVisible ? (int)ImageIndex.Visible:(int)ImageIndex.Hide);
			btnShow.TabStop   = false;
			btnShow.Click    +=new EventHandler(ClickHandler);
			this.toolTip.SetToolTip(btnShow,loc.GetString("btnShowHideLayer_tt"));
			this.panelList.Controls.Add(btnShow);
			// abilita
			System.Windows.Forms.Button btnEnable = new System.Windows.Forms.Button();
			// Buttons sit one pixel apart at x = 5, 29, 53 and 77, and the label starts at 101.
			btnEnable.Left      = btnShow.Location.X + btnShow.Size.Width + 1; btnEnable.Top = this.lastPixelY; btnEnable.Size = btnShow.Size;
			btnEnable.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			btnEnable.Tag       = this.panelList.Controls.Count;
			btnEnable.ImageList = this.imageList; btnEnable.ImageIndex = (item.JoinSides  ? (int)ImageIndex.Enable:(int)ImageIndex.Disable);
			btnEnable.TabStop   = false;
			btnEnable.Click    +=new EventHandler(ClickHandler);
			this.toolTip.SetToolTip(btnEnable,loc.GetString("btnConnectAcrossCL_tt"));
			this.panelList.Controls.Add(btnEnable);
			// Solo
			System.Windows.Forms.Button btnSolo   = new System.Windows.Forms.Button();
			btnSolo.Left      = btnEnable.Location.X + btnEnable.Size.Width + 1; btnSolo.Top = this.lastPixelY; btnSolo.Size = btnShow.Size;
			btnSolo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			btnSolo.Tag       = this.panelList.Controls.Count;
			// The solo button keeps the default back colour, which ClickHandler reads as solo off;
			// Blue means solo on.
			btnSolo.ImageList = this.imageList; btnSolo.ImageIndex = (int)ImageIndex.Eye;
			btnSolo.TabStop   = false;
			btnSolo.Click    +=new EventHandler(ClickHandler);
			this.toolTip.SetToolTip(btnSolo,loc.GetString("btnSolo_tt"));
			this.panelList.Controls.Add(btnSolo);
			// Color
			System.Windows.Forms.Button btnColor  = new System.Windows.Forms.Button();
			btnColor.Left     = btnSolo.Location.X + btnSolo.Size.Width + 1; btnColor.Top = this.lastPixelY; btnColor.Size = btnShow.Size;
			btnColor.FlatStyle= System.Windows.Forms.FlatStyle.Flat;
			btnColor.Tag      = this.panelList.Controls.Count;
			btnColor.TabStop  = false;
			btnColor.BackColor= item.Color;
			btnColor.Click   +=new EventHandler(ClickHandler);
			this.toolTip.SetToolTip(btnColor,loc.GetString("btnColor_tt"));
			this.panelList.Controls.Add(btnColor);
			// Nome
			System.Windows.Forms.Label lblName = new System.Windows.Forms.Label();
			lblName.Left = btnColor.Location.X + btnColor.Size.Width + 1; lblName.Top = this.lastPixelY; lblName.AutoSize = false;
			lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// At the designer panel width of 242 the label is 242 - 101 - 22 = 119 pixels wide.
			lblName.Width     = this.panelList.Size.Width - lblName.Left - 22; lblName.Height = btnShow.Height;
			lblName.Text      = item.Name;
			this.panelList.Controls.Add(lblName);

			this.lastPixelY  += btnShow.Height;
			// The check comes before growing, so the window can end one row past heightMax: with
			// 300, row 12 gives 292, row 13 gives 316, and further rows rely on the panel's
			// scrolling.
			if(this.Height < this.heightMax)
				this.Height = this.lastPixelY + 4;
		}
		/// <summary>
		/// Copies button states into the layers by walking controls in row order: show image to
		/// IsVisible, join image to JoinSides, colour button to Color, stepping over the solo
		/// button and label. It assumes the panel holds exactly the rows AddItem built for this
		/// list.
		/// </summary>
		private void UpdateCollection()
		{
			System.Collections.IEnumerator controls = this.panelList.Controls.GetEnumerator();
			System.Windows.Forms.Button btnControl;

			foreach(Layer item in this.m_Collection)
			{
				//  mostra/nasconde
				controls.MoveNext();
				btnControl = (System.Windows.Forms.Button)controls.Current;
				item.IsVisible = (btnControl.ImageIndex == (int)ImageIndex.Visible);
				// abilita/disabilita congiungimento
				controls.MoveNext();
				btnControl = (System.Windows.Forms.Button)controls.Current;
				item.JoinSides = (btnControl.ImageIndex == (int)ImageIndex.Enable);
				// Solo
				controls.MoveNext();
				controls.MoveNext();
				btnControl = (System.Windows.Forms.Button)controls.Current;
				item.Color   = btnControl.BackColor;
				// nome layer
				controls.MoveNext(); 
			}
		}
		/// <summary>
		/// Reverse of UpdateCollection: redraws show, join and colour buttons from the layers and
		/// re-enables each show button, which solo disables.
		/// </summary>
		private void UpdateControls()
		{
			System.Collections.IEnumerator controls = this.panelList.Controls.GetEnumerator();
			System.Windows.Forms.Button btnControl;

			foreach(Layer item in this.m_Collection)
			{
				//  mostra/nasconde
				controls.MoveNext();
				btnControl = (System.Windows.Forms.Button)controls.Current;
				btnControl.ImageIndex = ( item.IsVisible ? (int)ImageIndex.Visible : (int)ImageIndex.Hide );
				btnControl.Enabled = true;
				// abilita/disabilita congiungimento
				controls.MoveNext();
				btnControl = (System.Windows.Forms.Button)controls.Current;
				btnControl.ImageIndex = (item.JoinSides  ? (int)ImageIndex.Enable : (int)ImageIndex.Disable );
				// Solo
				controls.MoveNext();
				controls.MoveNext();
				btnControl = (System.Windows.Forms.Button)controls.Current;
				btnControl.BackColor = item.Color;
				// nome layer
				controls.MoveNext(); 
			}
		}
		/// <summary>
		/// Tests the Visible and Enable bits per layer, so 9 (Hide|Enable) yields hidden with
		/// joining on; colours are not part of the snapshot.
		/// </summary>
		private void RestoreLastStatus()
		{
			int count = 0;
			foreach(Layer item in this.m_Collection)
			{
				item.IsVisible = ((this.lastStatus[count] & (int)ItemStatus.Visible) == (int)ItemStatus.Visible);
				item.JoinSides = ((this.lastStatus[count] & (int)ItemStatus.Enable)  == (int)ItemStatus.Enable);
				count ++;
			}
		}
		/// <summary>
		/// The array is reused when present, which is why the Items setter clears it before
		/// rebuilding.
		/// </summary>
		private void StoreLastStatus()
		{
			if(this.lastStatus == null)
				this.lastStatus = new int[this.m_Collection.Count];
			int count = 0;
			foreach(Layer item in this.m_Collection)
			{
				this.lastStatus[count] =  (item.JoinSides ? (int)ItemStatus.Enable : (int)ItemStatus.Disable) |
				                          (item.IsVisible ? (int)ItemStatus.Visible: (int)ItemStatus.Hide);
				count ++;
			}
		}
		#endregion

		#region Event Handlers
		/// <summary>
		/// Handles all four buttons of every row. Counting controls to the Tag finds the clicked
		/// one; its row is index / 5, and layerPos - index / 5.0, rounded to one decimal, picks the
		/// column: 0 show, -0.2 join, -0.4 solo, otherwise colour. Tag 7 gives row 1 and 1 - 1.4 =
		/// -0.4, so solo.
		/// </summary>
		private void ClickHandler(object sender, System.EventArgs e)
		{
			int objectNum		= int.Parse(((System.Windows.Forms.Button)sender).Tag.ToString());
			System.Collections.IEnumerator controls = this.panelList.Controls.GetEnumerator();
			int state			= 0;
			while(controls.MoveNext())
			{
				if(state == objectNum)
				{
					System.Windows.Forms.Button btnControl = (System.Windows.Forms.Button)controls.Current;
					int layerPos = objectNum / 5;
					if( System.Math.Round(layerPos - objectNum / 5.0,1) == 0)
					{// mostro/nascondo
						// Only Hide turns into Visible; any other image becomes Hide.
						btnControl.ImageIndex = (btnControl.ImageIndex == (int)ImageIndex.Hide ? 
													(int)ImageIndex.Visible : (int)ImageIndex.Hide);
						this.UpdateCollection();
						if(this.EventHandler != null)
							this.EventHandler(this, new LayersToolBoxEventArgs(LayersToolBoxEventArgs.Button.Visible));
					}
					else if( System.Math.Round(layerPos - objectNum / 5.0,1) == -0.2)
					{// abilito/disabilito
						btnControl.ImageIndex = (btnControl.ImageIndex == (int)ImageIndex.Disable ? 
													(int)ImageIndex.Enable : (int)ImageIndex.Disable);
						this.UpdateCollection();
						if(this.EventHandler != null)
							this.EventHandler(this, new LayersToolBoxEventArgs(LayersToolBoxEventArgs.Button.Enable));
					}
					else if( System.Math.Round(layerPos - objectNum / 5.0,1) == -0.4)
					{// SOLO
						// Default colour means this row is not the solo row, so solo starts here,
						// either fresh or moved from another row.
						if(btnControl.BackColor == System.Drawing.SystemColors.Control)
						{// SOLO ON
							bool blue = false;
							int  i=0;
							System.Windows.Forms.Button pressedBtn = null;
							System.Collections.IEnumerator others = this.panelList.Controls.GetEnumerator();
							// For each row, disables the show button and shows only the pressed
							// row, then on the solo button notes whether any row was already Blue
							// and resets the others to the default colour.
							while(others.MoveNext())
							{
								System.Windows.Forms.Button btnTheOther = (System.Windows.Forms.Button)others.Current;
								btnTheOther.Enabled = false;
								if(i!=layerPos)
									btnTheOther.ImageIndex = (int)ImageIndex.Hide;
								else
									btnTheOther.ImageIndex = (int)ImageIndex.Visible;
								// Two steps from the show button reach the solo button; two more
								// reach the label, so the loop's next MoveNext lands on the
								// following row's show button.
								others.MoveNext(); others.MoveNext();
								btnTheOther       = (System.Windows.Forms.Button)others.Current;
								if(btnTheOther.BackColor== System.Drawing.Color.Blue)
									blue = true;
								if(i!=layerPos)
									btnTheOther.BackColor  = System.Drawing.SystemColors.Control;
								else
									pressedBtn = btnTheOther;
								others.MoveNext(); others.MoveNext(); i++;
							}
							if(pressedBtn != null)
							{
								// Flashes the pressed solo button four times, blocking the UI
								// thread about 4 × (155 + 75) = 920 ms, and leaves it Blue.
								for(int i2=0; i2 < 4; i2++)
								{
									pressedBtn.BackColor = System.Drawing.SystemColors.Control;
									this.Refresh();
									System.Threading.Thread.Sleep(155);
									pressedBtn.BackColor = System.Drawing.Color.Blue;
									this.Refresh();
									System.Threading.Thread.Sleep(75);
								}
							}
							// When solo moves between rows the snapshot from before the first solo
							// is kept, so switching solo off returns to that state.
							if(!blue)
								this.StoreLastStatus();
							this.UpdateCollection();
							this.soloOn = true;
						} 
						else
						{// SOLO OFF
							// The pressed row was the solo row: the snapshot goes back into the
							// layers, then the buttons are redrawn and re-enabled from them.
							btnControl.BackColor = System.Drawing.SystemColors.Control;
							this.RestoreLastStatus();
							this.UpdateControls();	
							this.soloOn = false;
						}
						
						if(this.EventHandler != null)
							this.EventHandler(this, new LayersToolBoxEventArgs(LayersToolBoxEventArgs.Button.Solo));
					}
					else
					{// Colore
						m_IsRunningSub = true;
						System.Windows.Forms.ColorDialog dlg = new System.Windows.Forms.ColorDialog();
						dlg.Color  = btnControl.BackColor;
						dlg.ShowDialog(this);
						btnControl.BackColor  = dlg.Color;
						dlg.Dispose();
						m_IsRunningSub        = false;
						this.UpdateCollection();
					}
					// The clicked control was found; stop scanning.
					break;
				} state ++;
			}// end while
		}
		protected override void OnVisibleChanged(EventArgs e)
		{
			// Button states are saved into the layers before Hide is reported.
			if(!this.Visible)
			{
				this.UpdateCollection();
				if( this.EventHandler != null)
					this.EventHandler(this, new LayersToolBoxEventArgs(LayersToolBoxEventArgs.FormEvent.Hide));
			}
			base.OnVisibleChanged (e);
		}
		protected override void OnDeactivate(EventArgs e)
		{
			// While the colour dialog runs, neither FocusLost nor the base handler runs.
			if(!m_IsRunningSub)
			{
				if( this.EventHandler != null)
					this.EventHandler(this, new LayersToolBoxEventArgs(LayersToolBoxEventArgs.FormEvent.FocusLost));
				base.OnDeactivate (e);
			}
		}
		private void mnuSelectLayers_Click(object sender, System.EventArgs e)
		{
			// Marks every layer visible and redraws the rows without raising an event.
			foreach(Layer layer in this.m_Collection)
			{
				layer.IsVisible = true;
			}
			this.UpdateControls();
		}
		private void mnuUnselectLayers_Click(object sender, System.EventArgs e)
		{
			// Hides every layer and redraws the rows without raising an event.
			foreach(Layer layer in this.m_Collection)
			{
				layer.IsVisible = false;
			}
			this.UpdateControls();
		}
		#endregion
	}
	/// <summary>
	/// Holds display options: a scale flag, LandXml draw properties and the PanelDraw they relate
	/// to.
	/// </summary>
	public class GraphicalSetting : IDisposable
	{
		#region Default Values
		public struct Default
		{
			public static bool ShowScale = true;
		}
		#endregion

		#region Variables
		const string ROOT            = "GraphSetting.";
		const string SCALE           = "GraphSetting.Scale";
		const string CGPOINT         = "GraphSetting.CgPoint";
		const string PLANFEATURE     = "GraphSetting.PlanFeature";
		const string PARCEL          = "GraphSetting.Parcel";
		const string ALIGNMENT       = "GraphSetting.Alignment";

		private bool	              m_ShowScale;
		private ZENLARIX.LandXml.XmlDrawProperties m_GeomProp;
		private PanelDraw                      m_PanelDraw;

		#endregion
		#region Properties
		public bool ShowScale
		{
			set { this.m_ShowScale = value;}
			get { return this.m_ShowScale; }
		}

		public ZENLARIX.LandXml.XmlDrawProperties GeometryProperties
		{
			set { this.m_GeomProp = value; }
			get { return this.m_GeomProp;  }
		}
		public PanelDraw PanelDraw
		{
			set { this.m_PanelDraw = value; }
			get { return this.m_PanelDraw;  }
		}

		#endregion
		#region Initialize / Dispose
		public GraphicalSetting()
		{
			this.m_GeomProp			= new XmlDrawProperties();
		}
		~GraphicalSetting()
		{}
		/// <summary>
		/// Disposes whatever GeometryProperties holds now, including an object assigned through the
		/// setter; PanelDraw is not disposed here.
		/// </summary>
		public void Dispose()
		{
			if(this.m_GeomProp != null)
				this.m_GeomProp.Dispose();
		}

		#endregion
	}
}
