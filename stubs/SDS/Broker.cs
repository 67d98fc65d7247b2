// Stand-in for the server/library catalogue (SDS.Model): the broker that hands out its objects.
using System;

namespace GARRETRA.EG.SDS.Model
{
	/// <summary>
	/// Entry to the catalogue.
	/// </summary>
	public class Broker
	{
		public Root Root
		{
			get { return Root.Current; }
		}

		/// <summary>
		/// The server of that name, or null when the type is not Server or the name is unknown.
		/// </summary>
		public object CreateObject(Type type, string strName)
		{
			object obj = null;
			if (typeof(Server) == type)
			{
				obj = Root.Servers[strName];
			}
			return obj;
		}
	}
}
