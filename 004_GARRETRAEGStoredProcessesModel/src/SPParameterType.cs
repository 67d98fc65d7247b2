using System;
using System.ComponentModel;           // Component
using System.Resources;

using GARRETRA.EG.StoredProcesses.Model;

namespace GARRETRA.EG.StoredProcesses.Model
{
	/// <summary>
	/// Summary description for SPParameterType.
	/// </summary>
	public class SPParameterType
	{
		private ResourceManager m_rm;
		private string m_OriginalName;       // The name of this property type retrieved from the OLD GARRETRA program
		// The NEW code will not modify this onjct but use these to construct a new type of the CORRECT name
		private int m_OriginalSqlType;       // The OLD SQL Type

		// This variable is the object of this type located in OMS
		// But it could be null if the actual type does not exist in OMS
		// If the type does not exist in OMS and it never gets created then
		// We need to delete all parameters of that GARRETRA code macro
		private GARRETRAMetadata.IMetadataObject m_OmsObject;

		/// <summary>
		/// The resource manager is created on first use and reused for every later lookup by this
		/// instance.
		/// </summary>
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

		/// <summary>
		/// Looks up a display string by key; the key is also the English text shown, so the keys in
		/// SupportedConstraintTypes must match the resource entries.
		/// </summary>
		private String r(string key)
		{
			return RM.GetString(key);
		}
			
		/// <summary>
		/// Determines what kind of Constraint Options a Property Type should have.
		/// </summary>
		public enum EConstraintTypes
		{
			/// <summary>
			/// No constraints for this type.
			/// </summary>
			None, 
			/// <summary>
			/// Constraints relating to enumerated lists are allowed.
			/// </summary>
			EnumeratedList, 
			/// <summary>
			/// Constraints relating to integer ranges are allowed.
			/// </summary>
			IntegerRange, 
			/// <summary>
			/// Constraints relating to floating point ranges are allowed.
			/// </summary>
			FloatingPointRange, 
			/// <summary>
			/// Constraints relating to String length are allowed. These are minlength and maxlength.
			/// </summary>
			StringLength
		};

		/// <summary>
		/// Determines what kind of List Options a Property Type should have.
		/// </summary>
		public enum EListOptionTypes
		{
			/// <summary>
			/// Only one item from the specified enumerated list can be selected.
			/// </summary>
			SingleSelection,
			/// <summary>
			/// Multiple items from the specified enumerated list can be selected.
			/// </summary>
			MultipleSelection,
			/// <summary>
			/// Only one item from the specified enumerated list can be selected, but
			/// other values are allowed to be specified.
			/// </summary>
			SingleSelectionOthersAllowed
		}


		/// <summary>
		/// Get OriginalName Value
		/// </summary>
		public string OriginalName
		{
			get
			{
				return m_OriginalName;
			}
			set
			{
				m_OriginalName = value;
			}
		}


		/// <summary>
		/// Get OriginalSqlType Value
		/// </summary>
		public int OriginalSqlType
		{
			get
			{
				return m_OriginalSqlType;
			}
			set
			{
				m_OriginalSqlType = value;
			}
		}

		/// <summary>
		/// Gets the ID of the OMS object. 
		/// </summary>
		public string OmsId
		{
			get
			{
				// A type with no metadata object has no id, so callers get an empty string rather
				// than null.
				if (m_OmsObject != null)
				{
					return m_OmsObject.Id;
				}
				else
				{
					return String.Empty;
				}
			}
		}

		/// <summary>
		/// Gets the Name of the OMS object.
		/// </summary>
		public string OmsName
		{
			get
			{
				// The metadata name wins over the original name, so a type bound to an object
				// reports the server's spelling.
				if (m_OmsObject != null)
				{
					return m_OmsObject.Name;
				}
				else if (m_OriginalName != null)
				{
					return m_OriginalName;
				}
				else
				{
					return String.Empty;
				}
			}
		}

		/// <summary>
		/// Gets the Constraint Types the Property Type supports.
		/// </summary>
		public System.Collections.Hashtable SupportedConstraintTypes
		{
			get
			{
				// A new table is built on every read, so callers may change the result without
				// affecting later reads.
				System.Collections.Hashtable h = new System.Collections.Hashtable();
				// Every type supports None; the switch only adds options beyond it.
				h.Add(EConstraintTypes.None, r("None"));
				// Matching is by exact, case-sensitive name; any name not listed, including an
				// empty one, gets only None.
				switch (OmsName)
				{
					case "String":
                    // GenericString gets the same constraints as String.
                    case "GenericString":
						h.Add(EConstraintTypes.EnumeratedList, r("List of values"));
						h.Add(EConstraintTypes.StringLength, r("String length"));
						break;
					case "Integer":
						h.Add(EConstraintTypes.IntegerRange, r("Integer range"));
						break;
					case "Float":
						h.Add(EConstraintTypes.FloatingPointRange, r("Floating point range"));
						break;
					case "Multi-line Text":
						h.Add(EConstraintTypes.StringLength, r("String length"));
						break;
					case "Color":
						h.Add(EConstraintTypes.EnumeratedList, r("List of values"));
						break;
					case "File Name":
						h.Add(EConstraintTypes.EnumeratedList, r("List of values"));
						break;
					case "Date":
						h.Add(EConstraintTypes.EnumeratedList, r("List of values"));
						break;
                    case "Boolean":
                        break;
					default:
						break;
				}
				return h;
			}
		}

		/// <summary>
		/// Specifies that a Property Type supports multi-line text for its value. 
		/// </summary>
		public bool SupportsMultiLineText
		{
			get
			{
				// Depends on the exact name, so renaming the type on the server turns this off.
				if (this.OmsName == "Multi-line Text")
				{
					return true;
				}
				else 
				{
					return false;
				}
			}
		}


		/// <summary>
		/// Gets the SQL Data Type of the OMS object.
		/// </summary>
		public int OmsSqlType
		{
			get
			{
				// With no metadata object the SQL type is 0, so types without one never match a
				// nonzero SQL type in the SPParameterTypes indexer.
				if (m_OmsObject != null)
				{
					return AppModel.ConvertToInt32(m_OmsObject.GetAttribute("SQLType"));
				}
				else
				{
					return 0;
				}
			}
		}


		/// <summary>
		/// Property to return the OMS object
		/// </summary>
		public GARRETRAMetadata.IMetadataObject OmsObject
		{
			get { return m_OmsObject;}
			set { m_OmsObject = value;}
		}


		/// <summary>
		/// SPParameterType constructor
		/// </summary>
		/// <param name="originalName">Name of original type</param>
		/// <param name="originalSqlType">Original SQL Type</param>
		/// <param name="mObj">IMetadataObject for the property type. If the PropertyType does not exist in
		/// OMS, then this value will be Nothing.</param>
		public SPParameterType(string originalName, int originalSqlType, GARRETRAMetadata.IMetadataObject mObj)
		{
			m_OmsObject = mObj;
			m_OriginalName = originalName;
			m_OriginalSqlType = originalSqlType;
		}

		/// <summary>
		/// Does a deep copy of a type to another type
		/// </summary>
		/// <param name="newType">Perform a deep copy</param>
		public void DeepCopyTo(SPParameterType newType)
		{
			// Only the reference to the metadata object is copied, so both types share the same
			// object.
			newType.OmsObject = this.OmsObject;
			newType.OriginalName = this.OriginalName;
			newType.OriginalSqlType = this.OriginalSqlType;
		}

		/// <summary>
		/// Compares a passed type to itself
		/// </summary>
		/// <param name="type">Perform a comparison</param>
		/// <returns>True if all properties match</returns>
		public bool Compare(SPParameterType type)
		{
			bool retVal = true;

			// A type with no metadata object compares by an empty id, as OmsId reports it.
			if ((type.OmsId != this.OmsId)
				|| (type.OriginalName != this.OriginalName)
				|| (type.OriginalSqlType != this.OriginalSqlType))
			{
				retVal = false;
			}

			return retVal;
		}

    }   //  of class SPParameterType

} // of namespace GARRETRA.EG.StoredProcesses.Model
