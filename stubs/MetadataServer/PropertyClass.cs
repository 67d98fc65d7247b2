// Stand-in for the metadata server's COM library (GARRETRAMetadata): a property made on this
// machine, before it is added to a group, or read from a stored process of a repository
// (EntityClass), such as a parameter that part 010 offers with a value (IProperty).
using System;
using System.Runtime.InteropServices;

namespace GARRETRAMetadata
{
	/// <summary>
	/// A property; its Id is empty until a repository holds it, and its SQL type is its type's.
	/// </summary>
	public class PropertyClass : Property, IProperty
	{
		private string m_strId = string.Empty;
		private MetadataObject m_Stored = null;
		private string m_strValue = null;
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
			get { return m_strId; }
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

		/// <summary>
		/// The name of the property's type; empty without one.
		/// </summary>
		public string Type
		{
			get { return null == OwningType ? string.Empty : ((IMetadataObject)OwningType).Name; }
		}

		/// <summary>
		/// The value given to the property; its default value until one is.
		/// </summary>
		public string Value
		{
			get { return null == m_strValue ? DefaultValue : m_strValue; }
			set { m_strValue = value; }
		}

		/// <summary>
		/// Writes the property to the repository that holds it.
		/// </summary>
		/// <exception cref="COMException">No repository holds the property.</exception>
		public void UpdateRepository()
		{
			if (null == m_Stored)
			{
				throw new COMException(string.Format("No repository holds the property {0}", Name));
			}
			Write(m_Stored);
			m_Stored.UpdateRepository();
		}

		/// <summary>
		/// The property that the repository holds as the metadata object.
		/// </summary>
		internal static PropertyClass Read(MetadataObject stored)
		{
			PropertyClass property = new PropertyClass();
			property.m_Stored = stored;
			property.m_strId = stored.Id;
			property.Name = stored.Name;
			property.Description = stored.Description;
			property.Label = stored.Element.GetAttribute("Label");
			property.DefaultValue = stored.Element.GetAttribute("DefaultValue");
			property.Required = stored.Element.GetAttribute("IsRequired") == "1";
			property.Visible = stored.Element.GetAttribute("IsVisible") != "0";
			property.Modifiable = stored.Element.GetAttribute("IsModifiable") != "0";
			property.Expert = stored.Element.GetAttribute("IsExpert") == "1";
			try
			{
				property.OwningType = (PropertyType)stored.GetAssociationMemberByIndex("OwningType", 0);
				IMetadataObject config = (IMetadataObject)stored.GetAssociationMemberByIndex("StoredConfiguration", 0);
				property.Configuration = PropertyConfigClass.FromXml(config.GetAttribute("StoredText"));
			}
			catch (ArgumentException)
			{
			}
			return property;
		}

		/// <summary>
		/// Writes the property into the metadata object: its attributes, its type and its
		/// constraints.
		/// </summary>
		internal void Write(MetadataObject stored)
		{
			m_Stored = stored;
			m_strId = stored.Id;
			stored.Name = Name;
			stored.Description = Description;
			stored.SetAttribute("PropertyName", Name);
			stored.SetAttribute("Label", Label);
			stored.SetAttribute("DefaultValue", DefaultValue);
			stored.SetAttribute("IsRequired", Required ? "1" : "0");
			stored.SetAttribute("IsVisible", Visible ? "1" : "0");
			stored.SetAttribute("IsModifiable", Modifiable ? "1" : "0");
			stored.SetAttribute("IsExpert", Expert ? "1" : "0");
			stored.RemoveAllAssociationMembers("OwningType");
			if (null != OwningType)
			{
				stored.AddAssociation("OwningType", (IMetadataObject)OwningType, false);
			}
			try
			{
				((IMetadataObject)stored.GetAssociationMemberByIndex("StoredConfiguration", 0)).DeleteFromRepository();
			}
			catch (ArgumentException)
			{
			}
			if (null != Configuration)
			{
				MetadataObject config = (MetadataObject)stored.Repository.CreateMetadataObject("TextStore", null);
				config.SetAttribute("StoredText", ((PropertyConfigClass)Configuration).ToXml());
				stored.AddAssociation("StoredConfiguration", config, false);
			}
		}
	}
}
