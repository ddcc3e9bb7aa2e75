
/*
 * Holds one JobCollection, created with the model and exposed through a getter-only property.
 */
namespace Viewer
{
	public class Model
	{
        JobCollection m_Jobs;

        public JobCollection JobCollection
        {
        get {return m_Jobs;}
        }

        public Model()
        {
            m_Jobs = new JobCollection();
        }
	}
}
