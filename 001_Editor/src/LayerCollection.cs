/*
 * Declares a collection class that adds no members to CollectionBase.
 */
using System.Collections;
using ZENLARIX.LandXml;

namespace Editor
{
	public class LayerCollection : CollectionBase
	{
		public LayerCollection()
		{
		}
	}
}
