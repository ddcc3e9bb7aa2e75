using System;
using System.Drawing;
using System.Windows.Forms;
using ZENLARIX.LandXml;
using ZENLARIX.Geometry;

namespace Editor
{
	public class DrawXZCtrl : DrawCtrl
	{
		private CrChainage					m_CrChainage;
		private System.Collections.ArrayList  m_VisibleLayerCollection;
		private ChangeSelectedVertexEventArgs m_VertexSelected;

		public event ChangeSelectedVertexHandler SelectedVertexChanged;


		#region Accessor
		/// <summary>
		/// Merges a selection. A null CrChainage or CrLayer keeps the previous one, while a null
		/// argument clears all three fields.
		/// </summary>
		public void ChangeSelectedVertex(object sender, ChangeSelectedVertexEventArgs e)
		{
			if (e != null)
			{
				m_VertexSelected.CrVertex = e.CrVertex;
				if (e.CrChainage != null)
				{
					m_VertexSelected.CrChainage = e.CrChainage;
				}
				if (e.CrLayer != null)
				{
					m_VertexSelected.CrLayer = e.CrLayer;
				}
			}
			else
			{
				m_VertexSelected.CrChainage = null;
				m_VertexSelected.CrLayer = null;
				m_VertexSelected.CrVertex = null;
			}

			// Event is re-raised unless the sender is MainCtrl, so a selection pushed by MainCtrl
			// does not echo back to it.
			MainCtrl mainCtrl = sender as MainCtrl;
			if (mainCtrl == null && SelectedVertexChanged != null)
			{
				SelectedVertexChanged(this, m_VertexSelected);
			}

			this.Invalidate();
		}

		public CrChainage CrChainage
		{
			get { return m_CrChainage; }
			set { m_CrChainage = value; }
		}

		public System.Collections.ArrayList VisibleLayerCollection
		{
			set { m_VisibleLayerCollection = value; }
		}

		public ChangeSelectedVertexEventArgs VertexSelected
		{
			get { return m_VertexSelected; }
			set { m_VertexSelected = value; }
		}
		#endregion

		/// <summary>
		/// Creates the XZ drawing box
		/// </summary>
		public DrawXZCtrl()
		{
			InitializeComponent();
			m_VertexSelected = new ChangeSelectedVertexEventArgs();
		}

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.SuspendLayout();
			this.Name = "DrawXZCtrl";
			this.Size = new System.Drawing.Size(296, 328);
			this.MouseUp += new MouseEventHandler(OnMouseUp);
			this.ResumeLayout(false);

		}

		/// <summary>
		/// Méthode appelée quand nouvelle alignement CrChainage choisi
		/// ou quand on charge un alignement landxml => update des pan les scrolls
		/// </summary>
		public void UpdateControls()
		{
			if (m_CrChainage == null)
			{
				this.Invalidate();
				return;
			}
			// Calcul du rectangle de travail
			RectangleD rect = MainCtrl.ComputeBoundRect(m_CrChainage);

			// Ajout d'une marge (15%)
			double padding = rect.Width;
			rect.Left -= padding*0.15;
			rect.Right += padding*0.15;

			padding = rect.Height;
			rect.Bottom -= padding*0.25;
			rect.Top += padding*0.25;

			// Ajustement des min et max des scrolls
			// => marge de 1/4 pour définir le max de travail
			padding = Math.Max(Math.Abs(rect.Width), Math.Abs(rect.Height))*0.25;

			ScrollMinX = m_Panel.AxisX.Min - padding;
			ScrollMaxX = m_Panel.AxisX.Max + padding;

			ScrollMinY = m_Panel.AxisY.Min - padding;
			ScrollMaxY = m_Panel.AxisY.Max + padding;

			this.Invalidate();
		}


		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			UpdateControls();
		}


		#region Méthodes gérant les événements OnPaint / OnMouseUp
		/// <summary>
		/// Dessine XZ
		/// </summary>
		/// <param name="e">arguments de l'évènement</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if (this.DesignMode)
			{
				return;
			}

			// Affichage des profils XZ s'il existe
			if (m_CrChainage == null)
			{
				return;
			}

			base.OnPaint (e); // Appel la méthode dans sa classe mère

			Graphics g = e.Graphics;

			// Recherche le layer correspondant
			foreach (int visibleL in Model.Instance.LayersCtrl.CheckedIndices)
			{
				Layer layer = (Layer)Model.Instance.LayersCtrl.Items[visibleL];
				CrLayer landXmlLayer = m_CrChainage.GetLayer(layer.Name);
					
				if (landXmlLayer != null)
				{
					float xPrev = float.NaN, yPrev = float.NaN;
					double sidePrev = double.NaN;

					foreach (CrVertex LayerVtx in landXmlLayer.CrVertexCollection)
					{
						// Décalage dans le système de coordonnées du device
						float x = m_Panel.AxisX.World2Screen(LayerVtx.Offset);
						float y = m_Panel.AxisY.World2Screen(LayerVtx.Height);
						if (!float.IsNaN(xPrev))
						{
							// Consecutive vertices on opposite sides of offset 0 are joined only
							// when the layer allows JoinSides. Zero counts as its own side.
							if (layer.JoinSides || Math.Sign(LayerVtx.Offset) == Math.Sign(sidePrev))
							{
								using (Pen pen = layer.Pen)
									g.DrawLine(pen, xPrev, yPrev, x, y);
							}
						}
						xPrev = x;
						yPrev = y;
						sidePrev = LayerVtx.Offset;
					}
					// Affiche les vertex par dessus ligne
					foreach (CrVertex LayerVtx in landXmlLayer.CrVertexCollection)
					{
						float x = m_Panel.AxisX.World2Screen(LayerVtx.Offset);
						float y = m_Panel.AxisY.World2Screen(LayerVtx.Height);
						MakeIcons.DrawCross(g, (int)x, (int)y, Pens.Black);
					}

					// Selection marker is drawn once for every visible layer. The icon is offset
					// by 8 pixels to centre it.
					if (m_VertexSelected.CrVertex != null)
					{
						float x = m_Panel.AxisX.World2Screen(m_VertexSelected.CrVertex.Offset);
						float y = m_Panel.AxisY.World2Screen(m_VertexSelected.CrVertex.Height);
						g.DrawIcon(Resource.Selected, (int)x-8, (int)y-8);
					}

				}
			}
		}
		#endregion
		#region Méthodes gérant les événements OnMouseUp des souris

		/// <summary>
		/// Gère la sélection d'un point dans l'affichage XZ
		/// </summary>
		/// <param name="sender">objet envoyant l'évènement</param>
		/// <param name="e">argument de l'évènement</param>
		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			// Skips selection after a drag zoom. The base handler sets m_MouseProcesed and runs
			// first because it is subscribed first.
			if (m_MouseProcesed || m_CrChainage == null) return;

			foreach (int indVisible in Model.Instance.LayersCtrl.CheckedIndices)
			{
				string layerName = Model.Instance.LayersCtrl.Items[indVisible].ToString();

				// Recherche si le vertex sélectionné existe ou non dans le layer
				// Pour cela on vérifie que le vertex XY est 5 pixels environ de la position de la souris
				// Recherche le layer correspondant
				CrLayer landXmlLayer = m_CrChainage.GetLayer(layerName);

				if (landXmlLayer != null)
				{
					foreach (CrVertex layerVtx in landXmlLayer.CrVertexCollection)
					{
						float px = m_Panel.AxisX.World2Screen(layerVtx.Offset);
						float py = m_Panel.AxisY.World2Screen(layerVtx.Height);
						// 5 pixels aux alentours du vertex
						if ( (px+5 >= e.X) && (px-5 <= e.X) &&
							(py+5 >= e.Y) && (py-5 <= e.Y) )
						{
							if (SelectedVertexChanged != null)
							{
								m_VertexSelected.CrChainage = m_CrChainage;
								m_VertexSelected.CrLayer = landXmlLayer;
								m_VertexSelected.CrVertex = layerVtx;
								SelectedVertexChanged(this, m_VertexSelected);
							}
						}
					}
				}
			}
		}
		#endregion
	}
}
