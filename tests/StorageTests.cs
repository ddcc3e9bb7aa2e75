using System.Reflection;
using ZENLARIX.LandXml;
using ZENLARIX.Utils;
using Xunit;

namespace Tests
{
	public class StorageTests
	{
		[Fact]
		public void ValuesKeepTheirTypesAcrossSaveAndLoad()
		{
			ApplicationStorage storage = ApplicationStorage.Instance();
			storage["Test.Bool"] = true;
			storage["Test.String"] = "job 1";
			storage["Test.Flags"] = DrawPropertyPoint.VisibilityFlags.ShowName | DrawPropertyPoint.VisibilityFlags.ShowHeight;
			storage.Save();

			// A fresh load, as at the next start of the program.
			typeof(ApplicationStorage).GetField("s_Instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			storage = ApplicationStorage.Instance();
			Assert.True((bool)storage["Test.Bool"]);
			Assert.Equal("job 1", storage["Test.String"]);
			Assert.Equal(DrawPropertyPoint.VisibilityFlags.ShowName | DrawPropertyPoint.VisibilityFlags.ShowHeight,
				(DrawPropertyPoint.VisibilityFlags)storage["Test.Flags"]);
			Assert.Null(storage["Test.Missing"]);
		}
	}
}
