using System; // for EventArgs

using System.Windows.Forms; // for Timer and ToolStripButton
using System.Collections;
using ZENLARIX.LandXml; // for XmlAlignment
using ZENLARIX.Geometry;

namespace Editor
{

	/* The Controller used by the dll for showing and comparing transverse sections. */

	public class MainCtrl
	{
		/// <summary>
		/// Index of the first of the three consecutive chainages shown; the second and third
		/// controls show m_ChainageIdx + 1 and + 2.
		/// </summary>
		private int m_ChainageIdx;

		private System.Windows.Forms.Timer m_Timer;

		private DrawXZCtrl m_DrawXZCtrl1;
		private SelectVertexCtrl m_SelectVertexCtrl1;

		private DrawXZCtrl m_DrawXZCtrl2;
		private SelectVertexCtrl m_SelectVertexCtrl2;

		private DrawXZCtrl m_DrawXZCtrl3;
		private SelectVertexCtrl m_SelectVertexCtrl3;

	

		private bool m_IsSetUp;

		private ToolStripButton m_ConnectCtrl;
		private ToolStripButton m_DisConnectCtrl;

		private ToolStripButton m_ContinueCtrl;
		private ToolStripButton m_BreakCtrl;

		private DrawXYCtrl m_DrawXYCtrl;
		private ArrayList m_DrawXZCtrlCollection;
		private ArrayList m_SelectVertexCtrlCollection;
		private XmlAlignment m_XmlAlignment;

		/// <summary>
		/// The two ends of a pending connection. Continue, Break and UpdateContinueControls prefer
		/// this one when both are set; Connect and Disconnect need both non-null and distinct.
		/// </summary>
		private ChangeSelectedVertexEventArgs m_VertexSelectedBack;
		private ChangeSelectedVertexEventArgs m_VertexSelected;

		public ToolStripButton ConnectCtrl
		{
			get
			{
				return m_ConnectCtrl;
			}
			set
			{
				m_ConnectCtrl = value;
			}
		}


		public ToolStripButton DisConnectCtrl
		{
			get
			{
				return m_DisConnectCtrl;
			}
			set
			{
				m_DisConnectCtrl = value;
			}
		}

		public ToolStripButton ContinueCtrl
		{
			get
			{
				return m_ContinueCtrl;
			}
			set
			{
				m_ContinueCtrl = value;
			}
		}

		public ToolStripButton BreakCtrl
		{
			get
			{
				return m_BreakCtrl;
			}
			set
			{
				m_BreakCtrl = value;
			}
		}

		public DrawXYCtrl DrawXYCtrl
		{
			get
			{
				return m_DrawXYCtrl;
			}
			set
			{
				m_DrawXYCtrl = value;
			}

		}
		/* gets the ArrayList containing the DrawXZCtrl widgets   */
		public ArrayList DrawXZCtrlCollection
		{
			get
			{
				return m_DrawXZCtrlCollection;
			}
		}

		/* gets the ArrayList containing the SelectVertexCtrl widgets   */
		public ArrayList SelectVertexCtrlCollection
		{
			get
			{
				return m_SelectVertexCtrlCollection;
			}
		}

		/* sets the XmlAlignment containing the data described in the LandXml format. */
		public XmlAlignment XmlAlignment
		{
			set
			{
				m_XmlAlignment = value;
			}
		}


		public MainCtrl()
		{
			
			m_DrawXZCtrlCollection = new ArrayList(3);
			m_SelectVertexCtrlCollection = new ArrayList(3);
		}

		//ausprüfen ob diese Seite Daten in den selektierten Layern vorhanden sind.
		// false wenn nicht
		private bool HasDataSelectedLayersIn(int chainageIdx)
		{
			// Throws if chainageIdx is outside ChainageCollection; callers keep it in range.
			CrChainage chainage = (CrChainage)m_XmlAlignment.CrossSects.ChainageCollection[chainageIdx];
			bool hasData = false;
			Layer layer;
			CrLayer crLayer;
			//alle ausgewählten layer durchforsten
			foreach (int selectedLayerIdx in Model.Instance.LayersCtrl.CheckedIndices)
			{
				layer = (Layer)Model.Instance.LayersCtrl.Items[selectedLayerIdx];
				crLayer = chainage.GetLayer(layer.Name);
				if (crLayer != null)
				{
					hasData = true;
					break;

				}
			}
			return hasData;
		}

		/* Show the next chainage that has data in the selected layers.
         * Returns false if there is no further chainage to show.
         * */
		public bool ChainageNext()
		{
			if (m_XmlAlignment == null)
				return false;

			// Stepping is allowed only while the index is below Count - 2, so with 5 chainages it
			// stops advancing once index 3 is reached.
			if (m_ChainageIdx < m_XmlAlignment.CrossSects.ChainageCollection.Count - 2) //falls Idx an letzter Page oder drittletzte
			{


				do
				{
					m_ChainageIdx++;
				} while ((m_ChainageIdx < m_XmlAlignment.CrossSects.ChainageCollection.Count - 1) && (HasDataSelectedLayersIn(m_ChainageIdx) == false));


				UpdateControls();
				return true;
			}
			else
				return false;
		}




		/* Show the previous chainage that has data in the selected layers. */
		public void ChainageBack()
		{

			if (m_XmlAlignment == null)
				return;

			if (m_ChainageIdx > 0)
			{
				do
				{
					m_ChainageIdx--;
				} while ((m_ChainageIdx > 0) && (HasDataSelectedLayersIn(m_ChainageIdx) == false));
				UpdateControls();
			}
		}

		/* Show the last chainages. */
		public void ChainageLast()
		{
			if (m_XmlAlignment == null)
				return;

			// Puts the last two chainages in controls 1 and 2; control 3 is then emptied by
			// UpdateControls. A single chainage goes into control 1.
			m_ChainageIdx = Math.Max(0, m_XmlAlignment.CrossSects.ChainageCollection.Count - 2);
			UpdateControls();
		}
		/* Show the first chainages. */
		public void ChainageFirst()
		{
			if (m_XmlAlignment == null)
				return;

			m_ChainageIdx = 0;
			UpdateControls();
		}

		/* Sets the index to the first chainage at or after sta. 
         * Returns false if none is found. */
		public bool Chainage(double sta)
		{
			//jump to the position
			if (m_XmlAlignment == null)
				return false;

			ArrayList chainages = m_XmlAlignment.CrossSects.ChainageCollection;

			// The last chainage is never chosen, so a station beyond the second-to-last one
			// returns false and keeps the index.
			for (int i = 0; i < chainages.Count - 1; ++i)
			{
				CrChainage chainage = (CrChainage)chainages[i];
				if (chainage.Chainage >= sta)
				{
					// Only the index is set; the caller must call UpdateControls to show it.
					m_ChainageIdx = i;
					return true;
				}

			}

			return false;
		}

		//Autoplay
		public void Play(int presentationTime)
		{
			if (m_XmlAlignment == null)
				return;

			// Each call creates a new timer; a timer from an earlier Play is stopped and released.
			if (m_Timer != null)
				m_Timer.Dispose();
			m_Timer = new Timer();
			m_Timer.Interval = presentationTime;
			m_Timer.Tick += new EventHandler(OnTimedEvent);
			m_Timer.Start();
		}

		/* Stops the autoplay */
		public void Stop()
		{
			if (m_Timer != null)
				m_Timer.Stop();
		}

		public void Save()
		{
		}

		public void OnTimedEvent(object source, EventArgs e)
		{
			// Autoplay ends by itself when ChainageNext can no longer advance.
			if (!(ChainageNext()))
			{
				m_Timer.Stop();
			}
		}



		public void Connect()
		{
			// Connects within the layer of m_VertexSelected; both selections must be non-null,
			// which UpdateConnectionCtrl checks before enabling the button.
			m_VertexSelected.CrLayer.CrConnections.Connect(m_VertexSelected.CrVertex, m_VertexSelectedBack.CrVertex);
		}


		public void Disconnect()
		{
			m_VertexSelected.CrLayer.CrConnections.Disconnect(m_VertexSelected.CrVertex, m_VertexSelectedBack.CrVertex);
		}

		public void Continue()
		{
			// When both ends are set, the back vertex wins because it is assigned last.
			ChangeSelectedVertexEventArgs availableSelVertex = null;
			if (m_VertexSelected != null)
				availableSelVertex = m_VertexSelected;
			if (m_VertexSelectedBack != null)
				availableSelVertex = m_VertexSelectedBack;

			// check if there are another chainage and the named layer
			CrChainage nextChainage = m_XmlAlignment.CrossSects.GetChainageNext(availableSelVertex.CrChainage.Chainage);
			if(nextChainage != null)
			{
				CrLayer nextLayer = nextChainage.GetLayer(availableSelVertex.CrLayer.Name);
				//connect the next chainage
				if (nextLayer != null && nextLayer.CrConnections != null)
				{
					//add vertex connection			
					nextLayer.CrConnections.Continue(availableSelVertex.CrVertex);	
				}
			}
		}

		public void Break()
		{
			// Same choice as in Continue: the back vertex wins when both are set.
			ChangeSelectedVertexEventArgs availableSelVertex = null;
			if (m_VertexSelected != null)
				availableSelVertex = m_VertexSelected;
			if (m_VertexSelectedBack != null)
				availableSelVertex = m_VertexSelectedBack;

			// check if there are another chainage and the named layer
			CrChainage nextChainage = m_XmlAlignment.CrossSects.GetChainageNext(availableSelVertex.CrChainage.Chainage);
			if (nextChainage != null)
			{
				CrLayer nextLayer = nextChainage.GetLayer(availableSelVertex.CrLayer.Name);
				//connect the next chainage
				if (nextLayer != null && nextLayer.CrConnections != null)
				{
					//remove vertex connection			
					nextLayer.CrConnections.Break(availableSelVertex.CrVertex);
				}
			}
		}

		//an outside event
		public void ChangeSelectedVertex(object sender, ChangeSelectedVertexEventArgs e)
		{

			// Events arriving before SetUp succeeds are ignored.
			if (!m_IsSetUp)
				return;

			// to delete the "rubber bands"
			ChangeSelectedVertexEventArgs empty = new ChangeSelectedVertexEventArgs();

			//for first time no chnage just backup
			if (m_VertexSelected == null)
			{			
				m_VertexSelected = e;
				m_VertexSelectedBack = e;
				UpdateContinueControls();
				return;
				
			}

			DrawXZCtrl wcSender = sender as DrawXZCtrl;
			if (wcSender != null)
			{
				if (wcSender == m_DrawXZCtrl1)
				{
					// Clicking the first section while the second and third are selected moves the
					// old back vertex into the second section and makes the new one the back end.
					if(m_DrawXZCtrl2.VertexSelected.CrVertex != null
						&& m_DrawXZCtrl3.VertexSelected.CrVertex != null)
					{
						m_VertexSelected = m_VertexSelectedBack;
						ChangeVertexSelectedInAllControl(2, m_VertexSelected);
					}
					m_VertexSelectedBack = e;
					ChangeVertexSelectedInAllControl(1, m_VertexSelectedBack);
					ChangeVertexSelectedInAllControl(3, empty);
				}
				else if (wcSender == m_DrawXZCtrl3)	
				{
					// Clicking the third section while the first and second are selected moves the
					// front vertex into the second section as the back end.
					if(m_DrawXZCtrl2.VertexSelected.CrVertex != null
						&& m_DrawXZCtrl1.VertexSelected.CrVertex != null)
					{
						m_VertexSelectedBack = m_VertexSelected; 
						ChangeVertexSelectedInAllControl(2, m_VertexSelectedBack);
					}
					else if(m_DrawXZCtrl1.VertexSelected.CrVertex != null)
					{
						// remove connection
						m_VertexSelectedBack = null;
						ChangeVertexSelectedInAllControl(2, empty);
					}
					
					m_VertexSelected = e;
					ChangeVertexSelectedInAllControl(1, empty);					
					ChangeVertexSelectedInAllControl(3, m_VertexSelected);
				}

				else if(m_DrawXZCtrl1.VertexSelected.CrVertex != null)
				{
					m_VertexSelected = e;
					ChangeVertexSelectedInAllControl(1, m_VertexSelectedBack);
					ChangeVertexSelectedInAllControl(2, m_VertexSelected);
					ChangeVertexSelectedInAllControl(3, empty);	
				}
				else if(m_DrawXZCtrl3.VertexSelected.CrVertex != null)
				{
					m_VertexSelectedBack = e;
					ChangeVertexSelectedInAllControl(1, empty);					
					ChangeVertexSelectedInAllControl(2, m_VertexSelectedBack);
					ChangeVertexSelectedInAllControl(3, m_VertexSelected);
				}
				else
				{
					m_VertexSelected = e;
					ChangeVertexSelectedInAllControl(1, empty);
					ChangeVertexSelectedInAllControl(2, m_VertexSelected);
					ChangeVertexSelectedInAllControl(3, empty);
					
				}
			}

			UpdateConnectionCtrl();
		}

		public void SelectVertexEventRaised(object sender, SelectVertexCtrl.SelectVertexEventArgs e)
		{

			switch (e.EventType)
			{
				case (SelectVertexCtrl.SelectVertexEventArgs.EventRaised.GoPressed):
				{
					if (sender == m_SelectVertexCtrl1)
					{					
						Chainage(e.Chainage);
					}
					else if (sender == m_SelectVertexCtrl2)
					{
						//Wenn zweites chainageArea selektiert wird, wird automatisch die Chainage auch ins erste chainageArea gesprungen, da mann dort Connecten möchte.
						if(Chainage(e.Chainage) && m_ChainageIdx >= 1)
							m_ChainageIdx--;
					}
					else if (sender == m_SelectVertexCtrl3)
					{
						//Wenn drittes chainageArea selektiert wird, wird automatisch die Chainage auch ins erste chainageArea gesprungen, da mann dort Connecten möchte.
						if (Chainage(e.Chainage) && m_ChainageIdx >= 2)
							m_ChainageIdx-=2;
					}
					break;
				}
				case (SelectVertexCtrl.SelectVertexEventArgs.EventRaised.ChangeVertexName):
				{
					// The vertex shown in the box that raised the event is renamed, not the last
					// one selected (with a pair selected that is the vertex of the other section).
					ChangeSelectedVertexEventArgs renamed = m_DrawXZCtrl1.VertexSelected;
					if (sender == m_SelectVertexCtrl2)
						renamed = m_DrawXZCtrl2.VertexSelected;
					else if (sender == m_SelectVertexCtrl3)
						renamed = m_DrawXZCtrl3.VertexSelected;
					if (renamed.CrVertex != null)
					{
						// Renames the vertex in this layer across the cross sections, not just in
						// the shown chainage.
						m_XmlAlignment.CrossSects.RenameVertexInLayer(renamed.CrLayer.Name,
							renamed.CrVertex.Name, e.VertexName);
					}
					break;
				}
			}
			// Runs for every event type, so any Go or rename also clears both selections.
			UpdateControls();
		}


		/* changes the VertexSelected of the 
         * DrawXYCtrl, DrawXZCtrl and SelectVertexCtrl.
         * The int lineCtrl indicating the number of the TransverseSection,
         * ChangeSelectedVertexEventArgs is a Wrapper around the LandXml widgets.*/
		private void ChangeVertexSelectedInAllControl(int lineCtrl, ChangeSelectedVertexEventArgs e)
		{
			switch (lineCtrl)
			{
				case 1:
				{
					
					m_DrawXYCtrl.ChangeSelectedVertex1(this, e);
					m_DrawXZCtrl1.ChangeSelectedVertex(this, e);
					m_SelectVertexCtrl1.ChangeSelectedVertex(this, e);
					break;
				}
				case 2:
				{
					m_DrawXYCtrl.ChangeSelectedVertex2(this, e);
					m_DrawXZCtrl2.ChangeSelectedVertex(this, e);
					m_SelectVertexCtrl2.ChangeSelectedVertex(this, e);
					break;
				}
				case 3:
				{
					m_DrawXYCtrl.ChangeSelectedVertex3(this, e);
					m_DrawXZCtrl3.ChangeSelectedVertex(this, e);
					m_SelectVertexCtrl3.ChangeSelectedVertex(this, e);
					break;
				}
			}
		}

		private void UpdateContinueControls()
		{
			ChangeSelectedVertexEventArgs availableSelVertex = null;
			if (m_VertexSelected != null)
				availableSelVertex = m_VertexSelected;
			if (m_VertexSelectedBack != null)
				availableSelVertex = m_VertexSelectedBack;

			// With no selection both continue buttons are disabled.
			if (availableSelVertex == null)
			{
				m_ContinueCtrl.Enabled = false;
				m_BreakCtrl.Enabled = false;
				return;
			}

			bool hasNextContinueVertex = false;
			// check if there are another chainage and the named layer
			CrChainage nextChainage = m_XmlAlignment.CrossSects.GetChainageNext(availableSelVertex.CrChainage.Chainage);
			if (nextChainage != null)
			{
				CrLayer nextLayer = nextChainage.GetLayer(availableSelVertex.CrLayer.Name);
				// Unlike Continue, this reads CrConnections without a null check.
				if (nextLayer != null && nextLayer.CrConnections.ContinueCollection != null)
				{
					//now, are there already a continue
					foreach (CrVertexConnection continueConnection in nextLayer.CrConnections.ContinueCollection)
					{
						// A continue entry in the next chainage that points back to this vertex
						// means it is already continued, so only Break is offered.
						if (continueConnection.CrVertexBack == availableSelVertex.CrVertex)
						{
							hasNextContinueVertex = true;
							break;
						}
					}
					
				}

			}

			if (hasNextContinueVertex)
			{
				m_ContinueCtrl.Enabled = false;
				m_BreakCtrl.Enabled = true;
			}
			else
			{
				m_ContinueCtrl.Enabled = true;
				m_BreakCtrl.Enabled = false;
			}
		}

		/* Set the connect and disconnect widgets enable or disable */
		public void UpdateConnectionCtrl()
		{
			//continue controls ist davon unabhängig.
			UpdateContinueControls();

			bool isConnectAndDisconnectDisabled = false;
			//go through all availabe conditions          
			if (m_VertexSelected == null || m_VertexSelected.CrVertex == null)
				isConnectAndDisconnectDisabled = true;

			if (m_VertexSelectedBack == null || m_VertexSelectedBack.CrVertex == null)
				isConnectAndDisconnectDisabled = true;

			// Same object on both ends, as after the first click, means no pair yet.
			if (m_VertexSelectedBack == m_VertexSelected)
				isConnectAndDisconnectDisabled = true;

			if (isConnectAndDisconnectDisabled)
			{
				m_ConnectCtrl.Enabled = false;
				m_DisConnectCtrl.Enabled = false;
				return;
			}

			//Connect and Disonnect only for equal Layers
			if (m_VertexSelectedBack.CrLayer.Name != m_VertexSelected.CrLayer.Name)
			{
				m_ConnectCtrl.Enabled = false;
				m_DisConnectCtrl.Enabled = false;
				return;
			}

			//search connection
			int connectIdx = CrConnections.SearchConnection(m_VertexSelected.CrVertex, m_VertexSelectedBack.CrVertex,
													m_VertexSelected.CrLayer.CrConnections.InterpolateCollection);
			if (connectIdx < 0)
				connectIdx = CrConnections.SearchConnection(m_VertexSelected.CrVertex, m_VertexSelectedBack.CrVertex,
														m_VertexSelected.CrLayer.CrConnections.LinkCollection);
		
			if (connectIdx >= 0)
			{
				//Connection found
				m_ConnectCtrl.Enabled = false;
				m_DisConnectCtrl.Enabled = true;
				return;
			}
			else
			{
				//Connection not found
				m_ConnectCtrl.Enabled = true;
				m_DisConnectCtrl.Enabled = false;
				return;
			}

		}

		/* Set up all the widgets 
       * ans subscribe events */
		public bool SetUp()
		{
			// Needs the alignment, the plan view and at least three controls of each kind;
			// otherwise the controller stays inactive.
			if (m_XmlAlignment == null
				|| m_DrawXYCtrl == null
				|| m_DrawXZCtrlCollection.Count < 3
				|| m_SelectVertexCtrlCollection.Count < 3)
			{
				m_IsSetUp = false;
				return false;
			}

			m_DrawXZCtrl1 = (DrawXZCtrl)m_DrawXZCtrlCollection[0];
			m_DrawXZCtrl2 = (DrawXZCtrl)m_DrawXZCtrlCollection[1];
			m_DrawXZCtrl3 = (DrawXZCtrl)m_DrawXZCtrlCollection[2];

			m_SelectVertexCtrl1 = (SelectVertexCtrl)m_SelectVertexCtrlCollection[0];
			m_SelectVertexCtrl2 = (SelectVertexCtrl)m_SelectVertexCtrlCollection[1];
			m_SelectVertexCtrl3 = (SelectVertexCtrl)m_SelectVertexCtrlCollection[2];

			//subscribe Events
			m_DrawXZCtrl1.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_SelectVertexCtrl1.ChangeSelectedVertex);
			m_DrawXZCtrl1.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex1);
			m_DrawXZCtrl1.SelectedVertexChanged += new ChangeSelectedVertexHandler(ChangeSelectedVertex);
			m_SelectVertexCtrl1.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_DrawXZCtrl1.ChangeSelectedVertex);
			m_SelectVertexCtrl1.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex1);
			m_SelectVertexCtrl1.SelectVertexEvent += new SelectVertexCtrl.SelectVertexHandler(SelectVertexEventRaised);
			m_DrawXYCtrl.SelectedVertexChanged1 += new ChangeSelectedVertexHandler(m_DrawXZCtrl1.ChangeSelectedVertex);
			m_DrawXYCtrl.SelectedVertexChanged1 += new ChangeSelectedVertexHandler(m_SelectVertexCtrl1.ChangeSelectedVertex);


			m_DrawXZCtrl2.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_SelectVertexCtrl2.ChangeSelectedVertex);
			m_DrawXZCtrl2.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex2);
			m_DrawXZCtrl2.SelectedVertexChanged += new ChangeSelectedVertexHandler(ChangeSelectedVertex);
			m_SelectVertexCtrl2.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_DrawXZCtrl2.ChangeSelectedVertex);
			m_SelectVertexCtrl2.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex2);
			m_SelectVertexCtrl2.SelectVertexEvent += new SelectVertexCtrl.SelectVertexHandler(SelectVertexEventRaised);
			m_DrawXYCtrl.SelectedVertexChanged2 += new ChangeSelectedVertexHandler(m_DrawXZCtrl2.ChangeSelectedVertex);
			m_DrawXYCtrl.SelectedVertexChanged2 += new ChangeSelectedVertexHandler(m_SelectVertexCtrl2.ChangeSelectedVertex);


			m_DrawXZCtrl3.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_SelectVertexCtrl3.ChangeSelectedVertex);
			m_DrawXZCtrl3.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex3);
			m_DrawXZCtrl3.SelectedVertexChanged += new ChangeSelectedVertexHandler(ChangeSelectedVertex);
			m_SelectVertexCtrl3.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_DrawXZCtrl3.ChangeSelectedVertex);
			m_SelectVertexCtrl3.SelectedVertexChanged += new ChangeSelectedVertexHandler(m_DrawXYCtrl.ChangeSelectedVertex3);
			m_SelectVertexCtrl3.SelectVertexEvent += new SelectVertexCtrl.SelectVertexHandler(SelectVertexEventRaised);
			m_DrawXYCtrl.SelectedVertexChanged3 += new ChangeSelectedVertexHandler(m_DrawXZCtrl3.ChangeSelectedVertex);
			m_DrawXYCtrl.SelectedVertexChanged3 += new ChangeSelectedVertexHandler(m_SelectVertexCtrl3.ChangeSelectedVertex);

			m_IsSetUp = true;
			return true;
		}

		/* Updates the ctrl if chainage was changed. 
        * Computes the x values of the widgets aggregated over the chainage [m, m+1, m+2]. The draw-rectangle is resized if natural.
       * Each widget is updated by call the DrawXZCtrl.UpdateCtrl() or
       * SelectVertexCtrl.UpdateCtrl() respectively.
       *  */
		public void UpdateControls()
		{
			if (!m_IsSetUp)
				return;
			//delete the rubber band first
			ChangeVertexSelectedInAllControl(1, new ChangeSelectedVertexEventArgs());
			ChangeVertexSelectedInAllControl(2, new ChangeSelectedVertexEventArgs());
			ChangeVertexSelectedInAllControl(3, new ChangeSelectedVertexEventArgs());

			//delete the connection vertex markers in all three controls
			m_VertexSelected = null;
			m_VertexSelectedBack = null;

			// disable the connection controls
			UpdateConnectionCtrl();

			CrChainage crChainage1 = (m_ChainageIdx < m_XmlAlignment.CrossSects.ChainageCollection.Count) ? (CrChainage)m_XmlAlignment.CrossSects.ChainageCollection[m_ChainageIdx] : null;
			CrChainage crChainage2 = (m_ChainageIdx + 1 < m_XmlAlignment.CrossSects.ChainageCollection.Count) ? (CrChainage)m_XmlAlignment.CrossSects.ChainageCollection[m_ChainageIdx + 1] : null;
			CrChainage crChainage3 = (m_ChainageIdx + 2 < m_XmlAlignment.CrossSects.ChainageCollection.Count) ? (CrChainage)m_XmlAlignment.CrossSects.ChainageCollection[m_ChainageIdx + 2] : null;

			//boundrect berechnen
			RectangleD rect = ComputeBoundRect(crChainage1);
			if (crChainage2 != null)
				rect += ComputeBoundRect(crChainage2);
			if (crChainage3 != null)
				rect += ComputeBoundRect(crChainage3);

			double extent;
			// Adds 15% of the width on each side and 25% of the height top and bottom; a
			// zero-sized extent uses 2, giving margins of 0.3 and 0.5.
			extent = (rect.Width > 0) ? rect.Width : 2;
  

			rect.Left -= extent * 0.15;
			rect.Right += extent * 0.15;
			extent = (rect.Height > 0) ? rect.Height : 2;	
			rect.Bottom -= extent * 0.25;
			rect.Top += extent * 0.25;

			if (crChainage1 != null)
			{
				m_SelectVertexCtrl1.Chainage = crChainage1.Chainage.ToString("0.000");
				m_SelectVertexCtrl1.UpdateControls();

				m_DrawXZCtrl1.CrChainage = crChainage1;
				m_DrawXZCtrl1.ResizeWorld(rect);
				m_DrawXZCtrl1.UpdateControls();
			}

			if (crChainage2 != null)
			{
				m_SelectVertexCtrl2.Chainage = crChainage2.Chainage.ToString("0.000");
				m_SelectVertexCtrl2.UpdateControls();

				
				m_DrawXZCtrl2.CrChainage = crChainage2;
				m_DrawXZCtrl2.ResizeWorld(rect);
				m_DrawXZCtrl2.UpdateControls();
			}

			if (crChainage3 != null)
			{
				m_SelectVertexCtrl3.Chainage = crChainage3.Chainage.ToString("0.000");
				m_SelectVertexCtrl3.UpdateControls();

				m_DrawXZCtrl3.CrChainage = crChainage3;
				m_DrawXZCtrl3.ResizeWorld(rect);
				m_DrawXZCtrl3.UpdateControls();
			}
			else
			{
				//if nothing is there, es muss wohl belegt werden, damit man nicht nur z.b. zweite TS als skaliert wird. 
				if (m_SelectVertexCtrl3 != null)
				{
					m_SelectVertexCtrl3.CrVertexCollection = null;
					m_SelectVertexCtrl3.UpdateControls();
				}
				if (m_DrawXZCtrl3 != null)
				{
					m_DrawXZCtrl3.CrChainage = null;
					m_DrawXZCtrl3.UpdateControls();
				}

			}


			m_DrawXYCtrl.CrChainage1 = crChainage1;
			m_DrawXYCtrl.CrChainage2 = crChainage2;
			m_DrawXYCtrl.CrChainage3 = crChainage3;
			m_DrawXYCtrl.UpdateControls();		
		}
		
		/* computes the world coordinates rectangle for the chainage*/
		public static RectangleD ComputeBoundRect(CrChainage chainage)
		{
			// Starts as an inverted rectangle so the first union takes the real extent; a null
			// chainage or no checked vertices return it unchanged.
			RectangleD rect = new RectangleD(double.MaxValue, double.MinValue, double.MinValue, double.MaxValue);
		
			if (chainage == null)
				return rect;
			
			// These extremes are not reset per layer, so each layer's rectangle also covers the
			// layers before it; the union result is the same.
			double left = double.MaxValue;
			double bottom = double.MaxValue;
			double right = double.MinValue;
			double top = double.MinValue;

			string layerName;
			CrLayer crLayer;

			foreach (int i in Model.Instance.LayersCtrl.CheckedIndices)
			{
				layerName = Model.Instance.LayersCtrl.Items[i].ToString();
				crLayer = chainage.GetLayer(layerName);
				if (crLayer != null)
				{
					foreach (CrVertex crVertex in crLayer.CrVertexCollection)
					{

						if (left > crVertex.Offset)
							left = crVertex.Offset;
						if (right < crVertex.Offset)
							right = crVertex.Offset;
						if (bottom > crVertex.Height)
							bottom = crVertex.Height;
						if (top < crVertex.Height)
							top = crVertex.Height;

					}
					rect += new RectangleD(left, right, top, bottom);
				}
			}
			return rect;
		}
	}

}
