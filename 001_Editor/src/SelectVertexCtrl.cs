/*
 * Shows one vertex of a vertex list at a time, with its name, offset and height, beside a chainage
 * field. A host feeds it through ChangeSelectedVertex, which sets the list and the index that
 * UpdateControls displays. The back and next buttons move that index and raise
 * SelectedVertexChanged with the new vertex. Enter or the go button in the chainage box raises
 * SelectVertexEvent with the parsed chainage, and editing the name raises it with the new name.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using ZENLARIX.LandXml;

namespace Editor
{
    public class SelectVertexCtrl : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Backing delegate for SelectedVertexChanged, invoked by DoEvent; it is null while nobody
		/// subscribes.
		/// </summary>
		private ChangeSelectedVertexHandler updateSelectedVertex;
        public event ChangeSelectedVertexHandler SelectedVertexChanged
        {
            add { updateSelectedVertex += value; }
            remove { updateSelectedVertex -= value; }
        }

		public delegate void SelectVertexHandler(object sender, SelectVertexEventArgs e);
		public event SelectVertexHandler SelectVertexEvent;

		/// <summary>
		/// Carries one of two requests: a chainage to go to (GoPressed) or a new vertex name
		/// (ChangeVertexName); the parameterless constructor leaves Unknown.
		/// </summary>
		public class SelectVertexEventArgs : EventArgs
		{ 
			public enum EventRaised {Unknown, GoPressed, ChangeVertexName};
			EventRaised m_EventType;
			public EventRaised EventType
			{
				get
				{
					return m_EventType;
				}
			}

			double m_Chainage;
			public double Chainage
			{
				get
				{
					return m_Chainage;
				}
				set
				{
					m_Chainage = value;
				}
			}

			string m_VertexName;
			public string VertexName
			{
				get
				{
					return m_VertexName;
				}
				set
				{
					m_VertexName = value;
				}
			}

			public SelectVertexEventArgs()
			{
				m_EventType = EventRaised.Unknown;
			}
			public SelectVertexEventArgs(double sta): this()
			{
				m_EventType = EventRaised.GoPressed;
				m_Chainage = sta;
			}
			public SelectVertexEventArgs(string newVertexName): this()
			{
				m_EventType = EventRaised.ChangeVertexName;
				m_VertexName = newVertexName;
			}


		}


		// UI
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.TextBox txtName;

		private System.Windows.Forms.Label lblOffSet;
		private System.Windows.Forms.TextBox txtHeight;
		private System.Windows.Forms.Label lblHeight;
		private System.Windows.Forms.Button btnNext;
		private System.Windows.Forms.Button btnBack;
		private System.Windows.Forms.TextBox txtOffSet;
		private System.ComponentModel.Container components = null;
		private System.Windows.Forms.Label lblChainage;
		private System.Windows.Forms.TextBox txtChainage;
		private System.Windows.Forms.Button btnGo;
		// END UI


		private ArrayList m_CrVertexCollection = null;
		/// <summary>
		/// Position of the displayed vertex in m_CrVertexCollection; -1, or any value outside the
		/// list, means none is shown.
		/// </summary>
		private int m_VertexIdx = -1;

		/// <summary>
		/// A null argument clears the list and the chainage text. Otherwise a given layer replaces
		/// the list, and the vertex is looked up in whichever list is now held, with IndexOf giving
		/// -1 when it is absent. The chainage text is kept when the argument carries none.
		/// </summary>
		public void ChangeSelectedVertex(object sender, ChangeSelectedVertexEventArgs e)
		{
			if (e != null)
			{
				if (e.CrLayer != null)
				{
					m_CrVertexCollection = e.CrLayer.CrVertexCollection; 
				}
				if (e.CrVertex != null)
				{
					m_VertexIdx = m_CrVertexCollection.IndexOf(e.CrVertex);
				}
				else
				{  
					m_VertexIdx = -1;
				}
				if (e.CrChainage != null)
				{
					this.txtChainage.Text = e.CrChainage.Chainage.ToString("0.000");
				} 
 
			}
			else
			{
				m_CrVertexCollection = null;
				txtChainage.Text = string.Empty;
			}
			UpdateControls();
		}

        public ArrayList CrVertexCollection
		{
			get
			{
				return m_CrVertexCollection;
			}
			set
			{
				m_CrVertexCollection = value;
			}
		}

		public string Chainage
		{
			get
			{
				return this.txtChainage.Text;
			}
			set
			{
				this.txtChainage.Text = value;
			}
		}

		public double ChainageDbl
		{
			get
			{
				try
				{
					return Convert.ToDouble(txtChainage.Text);
				}
				catch
				{
					return double.NaN;
				}
			}
		}

		public string VertexName
		{
			get
			{
				return this.txtName.Text;
			} 
			set
			{  
				this.txtName.Text = value;
			}
		}

		public string VertexOffSet
		{
			get
			{
				return this.txtOffSet.Text;
			} 
			set
			{  
				this.txtOffSet.Text = value;
			}
		}
		public string VertexHeight
		{
			get
			{
				return this.txtHeight.Text;
			} 
			set
			{  
				this.txtHeight.Text = value;
			}
		}

		/// <summary>
		/// Null when there is no list or the index is out of range, so callers need not check the
		/// index.
		/// </summary>
		public CrVertex VertexSelected
		{
			get
			{
				if (m_CrVertexCollection != null)
				{
					if (m_VertexIdx < m_CrVertexCollection.Count && m_VertexIdx >= 0)
					{
						return  (CrVertex) m_CrVertexCollection[m_VertexIdx];
					}
				}
				return null;
			}
		}



		public SelectVertexCtrl()
		{
			// This call is required by the Windows.Forms Form Designer.
			InitializeComponent();
			// Runs after InitializeComponent so the localized label texts replace the designer
			// defaults.
			Localizate();
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

        public void Localizate()
        {
            Loc loc = Loc.Instance;
            lblChainage.Text = loc.GetString("Chainage");
            lblName.Text =     loc.GetString("Name");
            lblOffSet.Text =   loc.GetString("Offset");
            lblHeight.Text =   loc.GetString("Height");
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.txtOffSet = new System.Windows.Forms.TextBox();
            this.lblOffSet = new System.Windows.Forms.Label();
            this.txtHeight = new System.Windows.Forms.TextBox();
            this.lblHeight = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnBack = new System.Windows.Forms.Button();
            this.lblChainage = new System.Windows.Forms.Label();
            this.txtChainage = new System.Windows.Forms.TextBox();
            this.btnGo = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(0, 30);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(55, 20);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtName.Location = new System.Drawing.Point(55, 30);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(120, 20);
            this.txtName.TabIndex = 2;
            this.txtName.Text = "L1:1";
            this.txtName.Leave += new System.EventHandler(this.txtName_Leave);
            this.txtName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtName_KeyPress);
            // 
            // txtOffSet
            // 
            this.txtOffSet.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOffSet.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.txtOffSet.Location = new System.Drawing.Point(55, 65);
            this.txtOffSet.Name = "txtOffSet";
            this.txtOffSet.ReadOnly = true;
            this.txtOffSet.Size = new System.Drawing.Size(56, 20);
            this.txtOffSet.TabIndex = 3;
            this.txtOffSet.TabStop = false;
            this.txtOffSet.Text = "-100.001";
            // 
            // lblOffSet
            // 
            this.lblOffSet.Location = new System.Drawing.Point(55, 50);
            this.lblOffSet.Name = "lblOffSet";
            this.lblOffSet.Size = new System.Drawing.Size(56, 16);
            this.lblOffSet.TabIndex = 2;
            this.lblOffSet.Text = "Offset";
            // 
            // txtHeight
            // 
            this.txtHeight.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtHeight.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.txtHeight.Location = new System.Drawing.Point(120, 65);
            this.txtHeight.Name = "txtHeight";
            this.txtHeight.ReadOnly = true;
            this.txtHeight.Size = new System.Drawing.Size(56, 20);
            this.txtHeight.TabIndex = 5;
            this.txtHeight.TabStop = false;
            this.txtHeight.Text = "650.001";
            // 
            // lblHeight
            // 
            this.lblHeight.Location = new System.Drawing.Point(120, 50);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(56, 16);
            this.lblHeight.TabIndex = 4;
            this.lblHeight.Text = "Height";
            // 
            // btnNext
            // 
            this.btnNext.Location = new System.Drawing.Point(25, 60);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(24, 25);
            this.btnNext.TabIndex = 6;
            this.btnNext.Text = ">";
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnBack
            // 
            this.btnBack.Location = new System.Drawing.Point(0, 60);
            this.btnBack.Name = "btnBack";
            this.btnBack.Size = new System.Drawing.Size(24, 25);
            this.btnBack.TabIndex = 7;
            this.btnBack.Text = "<";
            this.btnBack.Click += new System.EventHandler(this.btnBack_Click);
            // 
            // lblChainage
            // 
            this.lblChainage.Location = new System.Drawing.Point(0, 5);
            this.lblChainage.Name = "lblChainage";
            this.lblChainage.Size = new System.Drawing.Size(60, 20);
            this.lblChainage.TabIndex = 8;
            this.lblChainage.Text = "Chainage:";
            // 
            // txtChainage
            // 
            this.txtChainage.Location = new System.Drawing.Point(55, 5);
            this.txtChainage.Name = "txtChainage";
            this.txtChainage.Size = new System.Drawing.Size(85, 20);
            this.txtChainage.TabIndex = 1;
            this.txtChainage.Text = "txtChainage";
            this.txtChainage.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtChainage_KeyPress);
            // 
            // btnGo
            // 
            this.btnGo.Location = new System.Drawing.Point(145, 5);
            this.btnGo.Name = "btnGo";
            this.btnGo.Size = new System.Drawing.Size(30, 20);
            this.btnGo.TabIndex = 10;
            this.btnGo.Text = ">";
            this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
            // 
            // SelectVertexCtrl
            // 
            this.Controls.Add(this.btnGo);
            this.Controls.Add(this.txtChainage);
            this.Controls.Add(this.lblChainage);
            this.Controls.Add(this.btnBack);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.txtHeight);
            this.Controls.Add(this.lblHeight);
            this.Controls.Add(this.txtOffSet);
            this.Controls.Add(this.lblOffSet);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Name = "SelectVertexCtrl";
            this.Size = new System.Drawing.Size(176, 90);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
		#endregion

		private void btnBack_Click(object sender, System.EventArgs e)
		{
			if (m_CrVertexCollection == null)
				return;

			// Stops at the first vertex without redrawing or raising the event.
			if (m_VertexIdx > 0)
				m_VertexIdx--;
			else
				return;
			UpdateControls();
			DoEvent();
		}

		private void btnNext_Click(object sender, System.EventArgs e)
		{ 
			if (m_CrVertexCollection == null)
				return;

			// Stops at the last vertex; for a list of 3, an index of 2 returns here.
			if (m_VertexIdx != (m_CrVertexCollection.Count-1))
			{
				m_VertexIdx++;
			}
			else
				return;
			UpdateControls();
			DoEvent();
		}

		/// <summary>
		/// Sends only the vertex; the layer and chainage of the arguments stay unset, and
		/// VertexSelected may be null.
		/// </summary>
		private void DoEvent()
		{
			if (this.updateSelectedVertex != null)
			{
				ChangeSelectedVertexEventArgs args = new ChangeSelectedVertexEventArgs();
				args.CrVertex = this.VertexSelected;
				this.updateSelectedVertex(this, args);
			}
		}

		/// <summary>
		/// Blanks the fields and disables both buttons when there is no list or the index lies
		/// outside it. Otherwise it enables both buttons and writes the vertex values with three
		/// decimals, so an offset of -2.5 shows as -2.500.
		/// </summary>
		public void UpdateControls()
		{
			if (m_CrVertexCollection == null)
			{
				VertexName = string.Empty;
				VertexOffSet = string.Empty;
				VertexHeight = string.Empty;
				btnNext.Enabled = false; 
				btnBack.Enabled = false; 
				return;
			}

			if (m_VertexIdx < 0)
			{
				VertexName = string.Empty;
				VertexOffSet = string.Empty;
				VertexHeight = string.Empty;
				btnNext.Enabled = false; 
				btnBack.Enabled = false; 
				return;
			}
			if (m_VertexIdx > (m_CrVertexCollection.Count-1))
			{
				VertexName = string.Empty;
				VertexOffSet = string.Empty;
				VertexHeight = string.Empty;
				btnNext.Enabled = false; 
				btnBack.Enabled = false; 
				return;
			}

			btnNext.Enabled = true; 
			btnBack.Enabled = true; 

			CrVertex crVert = (CrVertex) m_CrVertexCollection[m_VertexIdx];

			VertexName = crVert.Name;
			VertexOffSet = crVert.Offset.ToString("0.000");
			VertexHeight = crVert.Height.ToString("0.000");


			return;
		}

		/// <summary>
		/// Writes the field texts back into the vertex at m_VertexIdx; the index must be in range
		/// and the offset and height texts must parse as numbers, or an exception is thrown.
		/// </summary>
		private void UpdateDatas()
		{
			if (m_CrVertexCollection == null )
				return;

			CrVertex crVert = (CrVertex) m_CrVertexCollection[m_VertexIdx];
			crVert.Name = VertexName;
			crVert.Offset = double.Parse(VertexOffSet);
			crVert.Height = double.Parse(VertexHeight);
		} 


		private void btnGo_Click(object sender, System.EventArgs e)
		{
			if (SelectVertexEvent != null)
			{
				SelectVertexEvent(this, new SelectVertexEventArgs(this.ChainageDbl));
			}
		}

		private void txtChainage_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter in the chainage box acts like the go button.
			if (e.KeyChar == '\r' )
			{
				if (SelectVertexEvent != null)
				{
					SelectVertexEvent(this, new SelectVertexEventArgs(this.ChainageDbl));
				}
			}
		}

		private void txtName_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// The height box is blank only when UpdateControls shows no vertex, so Enter renames
			// only while a vertex is displayed.
			if (e.KeyChar == '\r' && txtHeight.Text !="")
			{
				if (SelectVertexEvent != null)
				{
					SelectVertexEvent(this, new SelectVertexEventArgs(this.txtName.Text));
				}
			}
		}

		/// <summary>
		/// Leaving the name box raises the rename request even if the text did not change and even
		/// when no vertex is shown.
		/// </summary>
		private void txtName_Leave(object sender, System.EventArgs e)
		{
			if (SelectVertexEvent != null)
			{
				SelectVertexEvent(this, new SelectVertexEventArgs(this.txtName.Text));
			}
		}
	}
}
