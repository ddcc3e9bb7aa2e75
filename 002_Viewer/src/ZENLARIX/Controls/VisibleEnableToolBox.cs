/*
 * Shows a borderless popup form that lists each element of a collection as a row with a visibility
 * toggle, an enable toggle, a solo button and a name label, and keeps the elements and the button
 * images in step. Assigning Collection builds the rows with AddItem and takes a snapshot of each
 * element's state. ClickHandler finds the pressed button's column from its Tag, writes button
 * state back through UpdateCollection and raises EventHandler. Solo shows a single row and locks
 * the visibility buttons; a second press restores the snapshot through RestoreLastStatus and
 * UpdateControls. Every walk over panelList.Controls relies on four controls per element, in
 * collection order.
 */
using System;
using System.Collections;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Data;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Viewer;

namespace ZENLARIX.Controls
{
	public class VisibleEnableToolBox : System.Windows.Forms.Form
	{
		# region Controls y variables
		# region Enumerations
		/// <summary>
		/// Bit flags packed into lastStatus: each entry combines Hide or Visible with Disable or
		/// Enable, so an element that is visible and enabled is stored as 2|8 = 10.
		/// </summary>
		private enum ItemStatus : int
		{
			Hide = 1,
			Visible = 2,
			Disable = 4,
			Enable = 8,
			Solo = 16
		}
		/// <summary>
		/// Indexs de la imagen.
		/// </summary>
		private enum ImageIndex : int
		{
			/// <summary>
			/// Values are positions in imageList, in the order its keys are set in
			/// InitializeComponent; button state is read back from ImageIndex, so the two must stay
			/// in step.
			/// </summary>
			Hide = 0,
			Visible = 1,
			Disable = 2,
			Enable = 3,
			Eye = 4
		}
		# endregion
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Panel panelList;
		/// <summary>
		/// Top pixel of the next row inside panelList; reset to 0 whenever Collection is assigned.
		/// </summary>
		private int lastPixelY;
		/// <summary>
		/// Snapshot of each element's ItemStatus flags, in collection order; set to null on
		/// Collection assignment so that StoreLastStatus sizes it for the new count.
		/// </summary>
		private int[] lastStatus;
		private CollectionBase m_Collection;
		/// <summary>
		/// Height at which the form stops growing as rows are added; the constructor sets it to
		/// 300.
		/// </summary>
		private int heightMax;
		private ContextMenu contextMenu;
		private MenuItem mnuSelectLayers;
		private MenuItem mnuUnselectLayers;
		# endregion

		#region Properties
		/// <summary>
		/// Asocia la collección contra la que opera la toolbox.
		/// Sólo funciona si la collección contiene elementos de la clase IObjectVisibleEnable
		/// </summary>
		public CollectionBase Collection
		{
			get{ return m_Collection; }
			set
			{
				m_Collection = value;
				// The old rows are released, and the tooltip lets go of them.
				for (int i = panelList.Controls.Count - 1; i >= 0; i--)
				{
					toolTip.SetToolTip(panelList.Controls[i], null);
					panelList.Controls[i].Dispose();
				}
				panelList.Controls.Clear();
				if (lastStatus != null)
				{
					lastStatus = null;
				}
				lastPixelY = 0;
				soloOn = false;
				// The form is shrunk before rows are added, so AddItem's growth check starts below
				// heightMax.
				this.Height = 10;
				this.SuspendLayout();
				// Each element is cast to IObjectVisibleEnable, so any other element type throws;
				// a null value fails here after the old rows are already gone.
				foreach (IObjectVisibleEnable item in m_Collection)
				{
					AddItem(item);
				}
				this.ResumeLayout(false);
				this.PerformLayout();
				// Initial snapshot; starting solo while no row is soloed replaces it.
				StoreLastStatus();
			}
		}
		
		/// <summary>
		/// Alto máximo en pixel del control
		/// </summary>
		public int HeightMax
		{
			set{ heightMax = value; }
			get{ return heightMax; }
		}

		/// <summary>
		/// True from a solo press that turns a row's solo button blue until the press that releases
		/// it.
		/// </summary>
		private bool soloOn;
		public bool IsSoloOn
		{
			get { return soloOn; }
		}
		#endregion
		
		#region Constructor
		public VisibleEnableToolBox()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			
			lastPixelY = 0;
			heightMax = 300;
			soloOn = false;
		}
		#endregion
		
		#region Dispose
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VisibleEnableToolBox));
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
			this.imageList.ImageStream =
				((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList.Images.SetKeyName(0, "BulbOff.png");
			this.imageList.Images.SetKeyName(1, "BulbOn.png");
			this.imageList.Images.SetKeyName(2, "MarckOff.png");
			this.imageList.Images.SetKeyName(3, "MarckOn.png");
			this.imageList.Images.SetKeyName(4, "Eye.png");
			//
			// VisibleEnableToolBox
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
			this.Name = "VisibleEnableToolBox";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);
		}
		#endregion
		
		/// <summary>
		/// Appends one row of four controls: three 23x23 buttons at x 5, 29 and 53, and a label
		/// from x 77. Each button's Tag is its index in panelList.Controls, so row r gets 4r, 4r+1
		/// and 4r+2, and ClickHandler decodes the column from that. Rows sit 24 pixels apart
		/// because of the one-pixel gap added first.
		/// </summary>
		private void AddItem(IObjectVisibleEnable item)
		{
            Loc loc = Loc.Instance;
			System.Windows.Forms.Button btnVisible;
			System.Windows.Forms.Button btnEnable;
			System.Windows.Forms.Button btnSolo;
			System.Windows.Forms.Label lb;
			
			// Botones
			lastPixelY ++;
			btnVisible = new System.Windows.Forms.Button();
			btnVisible.Left = 5;
			btnVisible.Top = lastPixelY;
			btnVisible.Width = 23;
			btnVisible.Height = 23;
			btnVisible.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			btnVisible.Tag = panelList.Controls.Count;
			btnVisible.ImageList = imageList;
			btnVisible.ImageIndex = (int)(item.IsVisible ? ImageIndex.Visible : ImageIndex.Hide);
			btnVisible.TabStop = false;
			btnVisible.Click += new System.EventHandler(ClickHandler);
			toolTip.SetToolTip(btnVisible, loc.GetString("btnShowHideLayer_tt"));
			panelList.Controls.Add(btnVisible);

			btnEnable = new System.Windows.Forms.Button();
			btnEnable.Left = btnVisible.Location.X + btnVisible.Size.Width + 1;
			btnEnable.Top = lastPixelY;
			btnEnable.Size = btnVisible.Size;
			btnEnable.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			btnEnable.Tag = panelList.Controls.Count;
			btnEnable.ImageList = imageList;
			btnEnable.ImageIndex = (int)(item.IsEnable ? ImageIndex.Enable : ImageIndex.Disable);
			btnEnable.TabStop = false;
			btnEnable.Click += new System.EventHandler(ClickHandler);
			toolTip.SetToolTip(btnEnable, loc.GetString("btnEnableDisable_tt"));
			panelList.Controls.Add(btnEnable);

			btnSolo = new System.Windows.Forms.Button();
			btnSolo.Left = btnEnable.Location.X + btnEnable.Size.Width + 1;
			btnSolo.Top = lastPixelY;
			btnSolo.Size = btnVisible.Size;
			btnSolo.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			btnSolo.Tag = panelList.Controls.Count;
			btnSolo.ImageList = imageList;
			btnSolo.ImageIndex = (int)(ImageIndex.Eye);
			btnSolo.TabStop = false;
			btnSolo.Click += new System.EventHandler(ClickHandler);
			toolTip.SetToolTip(btnSolo, loc.GetString("btnSolo_tt"));
			panelList.Controls.Add(btnSolo);

			// Label
			lb = new System.Windows.Forms.Label();
			lb.Left = btnSolo.Location.X + btnSolo.Size.Width + 1;
			lb.Top = lastPixelY;
			lb.AutoSize = false;
			lb.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// The label fills the panel width minus 22 pixels on the right, measured once when the
			// row is created.
			lb.Width = panelList.Size.Width - lb.Left - 22;
			lb.Height = btnVisible.Height;
			lb.Text = item.Name;
			panelList.Controls.Add(lb);
			
			lastPixelY += btnVisible.Height;
			// Growth is checked before the new height is set, so the form stops after the first
			// row that reaches heightMax. With 300, twelve rows give 292, and the thirteenth sets
			// 316 (312 + 4); later rows are reached by scrolling the panel.
			if (this.Height < heightMax)
			{
				this.Height = lastPixelY + 4;
			}
		}
		
		/// <summary>
		/// Copies button images back into the elements, walking elements and controls in parallel:
		/// the visibility button, then the enable button, then skipping the solo button and the
		/// label. Any image other than Visible or Enable means false.
		/// </summary>
		private void UpdateCollection()
		{
			System.Collections.IEnumerator enumControls = panelList.Controls.GetEnumerator();
			System.Windows.Forms.Button btn;

			foreach(IObjectVisibleEnable item in m_Collection)
			{
				enumControls.MoveNext();
				btn = (System.Windows.Forms.Button)enumControls.Current;
				item.IsVisible = btn.ImageIndex == (int)ImageIndex.Visible;

				enumControls.MoveNext();
				btn = (System.Windows.Forms.Button)enumControls.Current;
				item.IsEnable = btn.ImageIndex == (int)ImageIndex.Enable;

				enumControls.MoveNext();
				enumControls.MoveNext();
			}
		}
		
		/// <summary>
		/// Reverse of UpdateCollection: sets both images from each element and re-enables the
		/// visibility buttons that solo disabled; solo button colours are not touched.
		/// </summary>
		private void UpdateControls()
		{
			System.Collections.IEnumerator enumControls = panelList.Controls.GetEnumerator();
			System.Windows.Forms.Button btn;

			foreach(IObjectVisibleEnable item in m_Collection)
			{
				enumControls.MoveNext();
				btn = (System.Windows.Forms.Button)enumControls.Current;
				btn.ImageIndex = item.IsVisible ? (int)ImageIndex.Visible : (int)ImageIndex.Hide;
				
				// Enabled Solo Off
				btn.Enabled = true;

				enumControls.MoveNext();
				btn = (System.Windows.Forms.Button)enumControls.Current;
				btn.ImageIndex = item.IsEnable ? (int)ImageIndex.Enable : (int)ImageIndex.Disable;
			
				enumControls.MoveNext();
				enumControls.MoveNext();
			}
		}
		
		/// <summary>
		/// Writes the snapshot back by position; if the collection has grown since StoreLastStatus,
		/// indexing past the array throws.
		/// </summary>
		private void RestoreLastStatus()
		{
			int i = 0;
			foreach (IObjectVisibleEnable item in m_Collection)
			{
				item.IsVisible = (lastStatus[i] & (int)ItemStatus.Visible) == (int)ItemStatus.Visible;
				item.IsEnable = (lastStatus[i] & (int)ItemStatus.Enable) == (int)ItemStatus.Enable;
				i ++;
			}
		}
		
		/// <summary>
		/// The array is allocated only once per Collection assignment; later calls overwrite the
		/// same entries.
		/// </summary>
		private void StoreLastStatus()
		{
			if (lastStatus == null)
			{
				lastStatus = new int[m_Collection.Count];
			}
			int i = 0;
			foreach (IObjectVisibleEnable item in m_Collection)
			{
				lastStatus[i] = (item.IsEnable ? (int)ItemStatus.Enable : (int)ItemStatus.Disable) | (item.IsVisible ? (int)ItemStatus.Visible : (int)ItemStatus.Hide);
				i ++;
			}
		}

		private void ClickHandler(object sender, EventArgs e)
		{
			// Tag holds the button's index among panelList's controls, as set in AddItem.
			int buttonId = Int32.Parse(((System.Windows.Forms.Button)sender).Tag.ToString());
			System.Collections.IEnumerator enumControls = panelList.Controls.GetEnumerator();

			int id = 0;
			while(enumControls.MoveNext())
			{
				if (id == buttonId)
				{
					System.Windows.Forms.Button btn = (System.Windows.Forms.Button)enumControls.Current;
					// i is the row, and comparing it with the exact quotient picks the column:
					// remainder 0 gives 0 (visibility), remainder 1 gives -0.25 (enable), and
					// remainder 2 falls to solo. Tag 6, for example, gives row 1 and 1 - 1.5 =
					// -0.5, so it is a solo button.
					int i = buttonId / 4;
					if ((i - (decimal)buttonId/4) == 0)
					{
						// Visible
						btn.ImageIndex = btn.ImageIndex == (int)ImageIndex.Hide ? (int)ImageIndex.Visible : (int)ImageIndex.Hide;
						UpdateCollection();
						if (EventHandler != null) EventHandler(this, new VisibleEnableEventArgs(VisibleEnableEventArgs.Button.Visible));
					}
					else
					{
						if ((i - (decimal)buttonId/4) == -0.25m)
						{
							// Enable
							btn.ImageIndex = btn.ImageIndex == (int)ImageIndex.Disable ? (int)ImageIndex.Enable : (int)ImageIndex.Disable;
							UpdateCollection();
							if (EventHandler != null) EventHandler(this, new VisibleEnableEventArgs(VisibleEnableEventArgs.Button.Enable));
						}
						else
						{
							// Solo (el de más a la derecha)
							if (btn.BackColor == System.Drawing.SystemColors.Control)
							{
                                bool hasSelection = false;
								int j = 0;
								System.Windows.Forms.Button pressedBtn = null;
								System.Collections.IEnumerator enumOthers = panelList.Controls.GetEnumerator();
								// Each pass covers one row: the visibility button is disabled and
								// lit only for row i, two steps reach the solo button, and one
								// more step skips the label.
								while(enumOthers.MoveNext())
								{
									System.Windows.Forms.Button btnAux = (System.Windows.Forms.Button)enumOthers.Current;
									btnAux.Enabled = false;
									btnAux.ImageIndex = j != i ? (int)ImageIndex.Hide : (int)ImageIndex.Visible;
									enumOthers.MoveNext();
									enumOthers.MoveNext();
									btnAux = (System.Windows.Forms.Button)enumOthers.Current;

									// A blue solo button in another row means solo was already on,
									// so the snapshot taken before it must be kept.
									if (btnAux.BackColor == System.Drawing.Color.Blue)
									{
										hasSelection = true;
									}
									if (j != i)
									{
										btnAux.BackColor = SystemColors.Control;
									}
									else
									{
										pressedBtn = btnAux;
									}

									enumOthers.MoveNext();
									j ++;
								}
								if(pressedBtn != null)
								{
									// Blinks the pressed solo button four times, about 0.9 seconds
									// in all on the UI thread, and leaves it blue to mark it
									// active.
									for (int blink = 0; blink < 4; blink++)
									{
										pressedBtn.BackColor = SystemColors.Control;
										Refresh();
										Thread.Sleep(155);
										pressedBtn.BackColor = System.Drawing.Color.Blue;
										Refresh();
										Thread.Sleep(75);
									}
								}
								// Only the first solo of a run takes a snapshot, so moving solo
								// between rows still restores the state from before solo began.
								if (!hasSelection)
								{
									StoreLastStatus();
								}
								// Pushes the solo visibility, with only row i shown, into the
								// elements; enable states are unchanged.
								UpdateCollection();
								soloOn = true;
							}
							else
							{
								// Ends solo: clears the colour, restores the snapshot into the
								// elements, then redraws the buttons from them and re-enables the
								// visibility buttons.
								btn.BackColor = SystemColors.Control;
								RestoreLastStatus();
								UpdateControls();
								soloOn = false;
							}
							if (EventHandler != null) EventHandler(this, new VisibleEnableEventArgs(VisibleEnableEventArgs.Button.Solo));
						}
					}
					break;
				}
				else
				{
					id ++;
				}
			}
		}
		
		#region Overrides
		public delegate void VisibleEnableEventHandler(object sender, VisibleEnableEventArgs e);
		/// <summary>
		/// Raised for visibility, enable and solo clicks and when the form hides or loses focus;
		/// the args tell which.
		/// </summary>
		public event VisibleEnableEventHandler EventHandler;

		/// <summary>
		/// On hiding, button state is written to the elements first, so listeners to the Hide event
		/// see it.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			if (!this.Visible)
			{
				UpdateCollection();
				if (EventHandler != null) EventHandler(this, new VisibleEnableEventArgs(VisibleEnableEventArgs.FormEvent.Hide));
			}
			base.OnVisibleChanged (e);
		}

		/// <summary>
		/// Only raises FocusLost; the form itself takes no further action here.
		/// </summary>
		protected override void OnDeactivate(System.EventArgs e)
		{
			if (EventHandler != null) EventHandler(this, new VisibleEnableEventArgs(VisibleEnableEventArgs.FormEvent.FocusLost));
			base.OnDeactivate (e);
		}
		#endregion

		#region Controls events
		/// <summary>
		/// Shows every element, then redraws. UpdateControls also re-enables the visibility
		/// buttons, but soloOn, the solo colours and lastStatus stay as they were.
		/// </summary>
		private void mnuSelectLayers_Click(object sender, System.EventArgs e)
		{
			foreach (IObjectVisibleEnable item in m_Collection)
			{
				item.IsVisible = true;
			}
			UpdateControls();
		}

		/// <summary>
		/// Same as mnuSelectLayers_Click, but hides every element.
		/// </summary>
		private void mnuUnselectLayers_Click(object sender, System.EventArgs e)
		{
			foreach (IObjectVisibleEnable item in m_Collection)
			{
				item.IsVisible = false;
			}
			UpdateControls();
		}
		#endregion Controls events
	}
}
