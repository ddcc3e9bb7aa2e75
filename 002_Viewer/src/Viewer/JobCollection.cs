/*
 * JobCollection is a typed list of jobs whose Draw paints each visible job in list order, and each
 * job in turn paints its visible layers.
 */
using System.Collections;
using System.Drawing;

namespace Viewer
{
	public class JobCollection : System.Collections.CollectionBase
	{
		//=========================================================
		public Job this[int nId] 
		{
			get { return (Job)this.List[nId]; } 
		}
		public JobCollection()
		{
		}
		//---------------------------------------------------------
		public void Add()
		{
			// Adds an empty job with file name "None" and unknown type.
			this.List.Add(new Job());
		}
		//---------------------------------------------------------
		public void Draw(Graphics g, GraphicalSetting prop)
		{
			foreach (Job job in this.List)
			{
				if (job.IsVisible == true)
				{
					job.Draw(g, prop);
				}
			}
		}
	}
}
