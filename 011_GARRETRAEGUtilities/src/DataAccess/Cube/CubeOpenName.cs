using System.Data.Common;

namespace GARRETRA.EG.DataAccess.Cube.CubeUtilities
{
	/// <summary>
	/// Builds the open names of OLAP cubes (see SDS.Model.OpenName).
	/// </summary>
	public static class CubeOpenName
	{
		/// <summary>
		/// The open name of a cube: GARRETRA:\Cube\ followed by a connection string of the parts
		/// that are given.
		/// </summary>
		public static GARRETRA.EG.Utilities.OpenName CreateOpenName(string strProvider, string strProviderString,
			string strServer, string strCatalog, string strCube, string strUser, string strPassword)
		{
			DbConnectionStringBuilder parts = new DbConnectionStringBuilder();
			string[] keys = { "Provider", "Provider String", "Data Source", "Initial Catalog", "Cube", "User ID", "Password" };
			string[] values = { strProvider, strProviderString, strServer, strCatalog, strCube, strUser, strPassword };
			for (int i = 0; i < keys.Length; i++)
			{
				if (null != values[i] && values[i].Length > 0)
				{
					parts[keys[i]] = values[i];
				}
			}
			return new GARRETRA.EG.SDS.Model.OpenName("GARRETRA:\\Cube\\" + parts.ConnectionString);
		}
	}
}
