using System.Collections;
using System.IO;

namespace GARRETRA.EG.AddIns.Management
{
	/// <summary>
	/// The task add-ins installed: the assemblies (*.dll) of the shared folder of add-ins.
	/// </summary>
	public class AddInRegistry
	{
		private static string s_strSharedLocation = string.Empty;
		private Registry m_Location = Registry.EnterpriseOnly;
		private ArrayList m_lstAddIns = new ArrayList();

		/// <summary>
		/// The folder of the add-ins installed for every user.
		/// </summary>
		public static string SharedLocation
		{
			get { return s_strSharedLocation; }
			set { s_strSharedLocation = value; }
		}

		public Registry Location
		{
			set { m_Location = value; }
		}

		/// <summary>
		/// Reads which add-ins are installed; none when the folder doesn't exist.
		/// </summary>
		public void Read()
		{
			m_lstAddIns.Clear();
			if (m_Location == Registry.EnterpriseOnly && Directory.Exists(s_strSharedLocation))
			{
				m_lstAddIns.AddRange(Directory.GetFiles(s_strSharedLocation, "*.dll"));
			}
		}
	}
}
