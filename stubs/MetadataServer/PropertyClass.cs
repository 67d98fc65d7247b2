// Stand-in for the metadata server's COM library (GARRETRAMetadata): a property made on this
// machine, before it is added to a group. No metadata server is reachable from this machine, so
// UpdateRepository refuses (see MetadataServerClass).
using System.Runtime.InteropServices;

namespace GARRETRAMetadata
{
	/// <summary>
	/// A property; its Id is empty until a repository holds it, and its SQL type is its type's.
	/// </summary>
	public class PropertyClass : Property
	{
		private string m_strName;
		private string m_strLabel;
		private string m_strDescription;
		private string m_strDefaultValue;
		private bool m_bRequired;
		private bool m_bVisible;
		private bool m_bModifiable;
		private bool m_bExpert;
		private PropertyType m_OwningType;
		private object m_Configuration;

		public string Id
		{
			get { return string.Empty; }
		}

		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		public string Label
		{
			get { return m_strLabel; }
			set { m_strLabel = value; }
		}

		public string Description
		{
			get { return m_strDescription; }
			set { m_strDescription = value; }
		}

		public string DefaultValue
		{
			get { return m_strDefaultValue; }
			set { m_strDefaultValue = value; }
		}

		public bool Required
		{
			get { return m_bRequired; }
			set { m_bRequired = value; }
		}

		public bool Visible
		{
			get { return m_bVisible; }
			set { m_bVisible = value; }
		}

		public bool Modifiable
		{
			get { return m_bModifiable; }
			set { m_bModifiable = value; }
		}

		public bool Expert
		{
			get { return m_bExpert; }
			set { m_bExpert = value; }
		}

		public PropertyType OwningType
		{
			get { return m_OwningType; }
			set { m_OwningType = value; }
		}

		public int SQLType
		{
			get { return null == OwningType ? 0 : int.Parse(((IMetadataObject)OwningType).GetAttribute("SQLType")); }
		}

		public object Configuration
		{
			get { return m_Configuration; }
			set { m_Configuration = value; }
		}

		/// <exception cref="COMException">Always.</exception>
		public void UpdateRepository()
		{
			throw MetadataServerClass.NotConnected();
		}
	}
}
