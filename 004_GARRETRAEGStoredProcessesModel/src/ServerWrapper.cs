/*
 * Wraps a server metadata object with its name, product name, version and EServerType, so servers
 * can be shown in lists and sorted by name.
 */
using System;

namespace GARRETRA.EG.StoredProcesses.Model
{
	public class ServerWrapper : IComparable
	{
		GARRETRAMetadata.IMetadataObject m_serverObject;
		string m_name;
		string m_productName;
		string m_productVersion;

		EServerType m_eServerType;

		public string Id
		{
			get
			{
				if(m_serverObject != null)
					return m_serverObject.Id;
				
				return string.Empty;
			}
		}
		public GARRETRAMetadata.IMetadataObject MetadataObject
		{
			get
			{
				return m_serverObject;
			}
		}
		public string FullDescription
		{
			get
			{							
				// Joins the parts with " - ", for example "name - product - version".
				return m_name + " - " + m_productName + " - " + m_productVersion;
			}
		}
		public EServerType ServerType
		{
			get
			{
				return m_eServerType;
			}
		}

		public string Name
		{
			get
			{
				return m_name;
			}
		}
        
		public ServerWrapper(GARRETRAMetadata.IMetadataObject executionServer, string name, string productName, string productVersion, EServerType eServerType)
		{
			m_serverObject = executionServer;
			m_name = name;
			m_productName = productName;
			m_productVersion = productVersion;
			m_eServerType = eServerType;
		}
		/// <summary>
		/// Negating the other server's comparison gives this name's order against it, so sorting is
		/// ascending by name. An argument that is not a ServerWrapper yields 1.
		/// </summary>
		public int CompareTo(object o)
		{
			int returnInt = -1;
			ServerWrapper serverCompareTo = o as ServerWrapper;
			if(serverCompareTo != null)
				returnInt = serverCompareTo.m_name.CompareTo(m_name);
			return returnInt * -1;
		}

		public override string ToString()
		{
			// The NoServer entry shows as blank text.
			if(m_eServerType == EServerType.NoServer)
				return string.Empty;
		
			return FullDescription;
		}
	}
}
