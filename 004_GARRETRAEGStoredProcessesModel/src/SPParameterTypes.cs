using System;
using System.ComponentModel;           // Component
using System.Collections;              // Hashtable
using System.Text;
using GARRETRA.EG.Utilities;
using System.Resources;
using System.Windows.Forms;


namespace GARRETRA.EG.StoredProcesses.Model
{
	/// <summary>
	/// Summary description for SPParameterTypes.
	/// </summary>
	public class SPParameterTypes
	{
		private ResourceManager m_rm;
		Repository m_repository;
		/// <summary>
		/// Collection for storing OMS Propertype Types
		/// </summary>
		Hashtable m_PropertyTypeObjects;

		private ResourceManager RM
		{
			get
			{
				if(this.m_rm == null)
				{
					this.m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", this.GetType().Assembly);
				}
				return this.m_rm;
			}
		}

		private String r(string key)
		{
			return RM.GetString(key);
		}
		/// <summary>
		/// SPParameter Constructor
		/// </summary>
		/// <param name="repository"></param>
		public SPParameterTypes(Repository repository)
		{
			m_repository = repository;
			m_PropertyTypeObjects = new Hashtable();

			// Retrieve the property types from OMS since we don't have a table / object to represent property types
			RetrievePropertyTypesFromOMS();
		}

        /// <summary>
        /// Constructs the entity property types without having a repository.
        ///   This constructor will mock the types necessary for the runtime environment. 
        ///   During desktop it will use the ones retrieved from OMS
        /// </summary>
        public SPParameterTypes()
        {
            // Without a repository, OmsSqlType is 0 for each of these types, because none has a
            // metadata object.
            m_repository = null;
            m_PropertyTypeObjects = new Hashtable();
            // Names and SQL types match the required list in RetrievePropertyTypesFromOMS, except
            // that GenericString is left out here too.
            AddType("Boolean", 16);
            AddType("Color", 12);
            AddType("Float", 6);
            AddType("String", 12);
            AddType("Integer", 4);
            AddType("Multi-line Text", -1);
            AddType("Date", 91);
            AddType("File Name", 12);
        }

        private void AddType(string name, int SQLType)
        {
            SPParameterType newType = new SPParameterType(name, SQLType, null);
            // Hashtable.Add throws on a duplicate name, so each name may be added only once.
            m_PropertyTypeObjects.Add(name, newType);
        }

		/// <summary>
		/// Retrieve the Property Types from OMS
		/// </summary>
		private void RetrievePropertyTypesFromOMS()
		{
			// Maps each basic type name to its SQL type as a string, the form SetAttribute takes
			// when a missing type is created.
			System.Collections.Hashtable reqdTypes = new System.Collections.Hashtable();
			bool bAddedTypes = false;

			reqdTypes.Add("Boolean","16");
			reqdTypes.Add("Integer","4");
			reqdTypes.Add("String","12");
			reqdTypes.Add("Multi-line Text","-1");
			reqdTypes.Add("Float", "6");
			reqdTypes.Add("Date","91");
			reqdTypes.Add("Color","12");
			reqdTypes.Add("File Name","12");
			reqdTypes.Add("GenericString","12");

			GARRETRAMetadata.IMetadataCollection GroupParents;
			// The Entity Property Types group
			GARRETRAMetadata.MetadataObject EntityPropertyTypesGroup;
			// The Association (collection) 'Members' of EntityPropertyTypesGroup
			GARRETRAMetadata.IMetadataCollection Properties;
            string sTDefine = "<Templates>\n" +
                "  <Group Name=\"\" Desc=\"\">" +
                "    <Members/>" +
                "    </Group>" +
                "  <PropertyType Name=\"\" SQLType=\"\" Desc=\"\">" +
                "    </PropertyType>" +
                "</Templates>";

			//  Get the 'Entity Properties Type' group by this XPath: *[@Name = 'Entity Property Types']
			try
			{
                // 8192 is ReadingOptionsConstants.metadataReadPublicProperties
                GroupParents = (GARRETRAMetadata.IMetadataCollection)(m_repository.RepositoryMetadataObject.GetObjectsOfType("Group", null, "*[@Name = 'Entity Property Types']", sTDefine, 8192, 0));
                // Only the first group named 'Entity Property Types' is used.
                EntityPropertyTypesGroup = (GARRETRAMetadata.MetadataObject)GroupParents.Item(0);
				Properties = (GARRETRAMetadata.IMetadataCollection) EntityPropertyTypesGroup.GetAssociation("Members");

				foreach (GARRETRAMetadata.IMetadataObject ppty in Properties)
				{
                    // Whatever is still in reqdTypes after this loop is missing from the server.
                    if (reqdTypes.Contains(ppty.Name))
                    {
                        // We have this one, so remove it from the required types
                        reqdTypes.Remove(ppty.Name);
                    }
                    // GenericString counts as present on the server but is never offered as a
                    // parameter type.
                    if (ppty.Name != "GenericString")
                    {
                        SPParameterType newType = new SPParameterType(ppty.Name, AppModel.ConvertToInt32(ppty.GetAttribute("SQLType")), ppty);
                        // A duplicate member name on the server makes Add throw ArgumentException,
                        // which the catch below swallows, leaving the list partly filled.
                        m_PropertyTypeObjects.Add(ppty.Name, newType);
                    }
				}

				// Take care of errors where the server does not have all the 
				// basic types
				if (reqdTypes.Count > 0)
				{
					StringBuilder sb = new StringBuilder();
					bool bIncludeComma = false;

					//We don't have a basic type that has to be there
					foreach(string key in reqdTypes.Keys)
					{
						if (bIncludeComma)
						{
							sb.Append(", ");
						}
						else
						{
							bIncludeComma = true;
						}
						sb.Append(key);
					}

					UtilErrorDialog.EDialogResult eRetVal = m_repository.Notification.InvokeMessageBox(
						r("Your metadata server was missing the following data types: ") 
						+ sb.ToString()
						, r("Metadata Server Configuration Error")
						, r("Your metadata server was missing one or more base data types.  Do you want to add them or ignore this error?")
						,UtilErrorDialog.EButtons.AbortRetryIgnore
						, r("Add Data Types")
						, r("Ignore")
						, EApplicationNotification.MessageBox);

					// The Retry button carries the "Add Data Types" label, so Retry means the user
					// asked to add the types.
					if (eRetVal == UtilErrorDialog.EDialogResult.Retry)
					{
						// We need to go and add the Types
						bAddedTypes = true;

						foreach(string key in reqdTypes.Keys)
						{
							string sqlType = (string)reqdTypes[key];
							GARRETRAMetadata.MetadataObject newObj = (GARRETRAMetadata.MetadataObject)m_repository.RepositoryMetadataObject.CreateMetadataObject("PropertyType", null);
							newObj.Name = key;
							newObj.Description = "Base property type created by Enterprise Guide";
							newObj.SetAttribute("SQLType", sqlType);
							EntityPropertyTypesGroup.AddAssociation("Members", newObj, false);
						}
						// Then we need to commit them to the RDBMS
						EntityPropertyTypesGroup.UpdateRepository();
						
					}
					else
					{
						// They eithter said ignore, or abort.  Either way we are going to bail
						// because we can't go and add the types automatically
					}

				}
			}
			catch (ArgumentException)
			{
				//NOOP
			}

			// Now if we added new type, we need to retrieve them again
			if (bAddedTypes == true)
			{
				// We need to clear them out again
				m_PropertyTypeObjects.Clear();
				//We will retrieve the basic types
				//	from metadata. 

				try
				{
                    GroupParents = (GARRETRAMetadata.IMetadataCollection)(m_repository.RepositoryMetadataObject.GetObjectsOfType("Group", null, "*[@Name = 'Entity Property Types']", sTDefine, 8192, 0)); 
                    EntityPropertyTypesGroup = (GARRETRAMetadata.MetadataObject)GroupParents.Item(0);
					Properties = (GARRETRAMetadata.IMetadataCollection) EntityPropertyTypesGroup.GetAssociation("Members");
     
					foreach (GARRETRAMetadata.IMetadataObject ppty in Properties)
					{
						if (ppty.Name != "GenericString")
						{
							SPParameterType newType = new SPParameterType(ppty.Name, AppModel.ConvertToInt32(ppty.GetAttribute("SQLType")), ppty);
							m_PropertyTypeObjects.Add(ppty.Name, newType);
						}
					}
				}
				catch (ArgumentException)
				{
					//NOOP
				}

			}
		}

		/// <summary>
		/// Public accessor for the Hashtable of PropertyTypes
		/// </summary>
		public Hashtable OmsPropertyTypeObjects
		{
			get {return m_PropertyTypeObjects;}
		}

		/// <summary>
		/// Indexer of SPParameterType instances
		/// </summary>
		public SPParameterType this[string typeName, int sqlType]
		{
			get
			{
				// local variables
				GARRETRAMetadata.IMetadataObject OmsObj= null;

				// An exact name match returns the shared stored instance; the other paths return a
				// new instance.
				if(OmsPropertyTypeObjects.Contains(typeName))
				{
					return (SPParameterType)OmsPropertyTypeObjects[typeName];
				}
				else
				{
					//get the OMS object
					foreach(string omsType in OmsPropertyTypeObjects.Keys)
					{
						// Otherwise the first type with the same SQL type lends its metadata
						// object. Hashtable order is not fixed, and several types share SQL type
						// 12, so which one matches can vary.
						if (sqlType == ((SPParameterType)OmsPropertyTypeObjects[omsType]).OmsSqlType)
						{
							OmsObj = ((SPParameterType)OmsPropertyTypeObjects[omsType]).OmsObject;
							return new SPParameterType(typeName, sqlType, OmsObj);
						}
					}
					//we didn't find the necessary type, we want to return a String
					// The fallback uses the String entry; if it is absent, the cast yields null
					// and reading OmsObject throws.
					OmsObj = ((SPParameterType)OmsPropertyTypeObjects["String"]).OmsObject;
					return new SPParameterType(typeName, sqlType, OmsObj);
				}
			}
		}

    }   //  of class SPParameterTypes
} // of namespace GARRETRA.EG.StoredProcesses.Model
