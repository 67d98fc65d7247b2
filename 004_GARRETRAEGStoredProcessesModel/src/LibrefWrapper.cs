/*
 * Describes one library assignment: the libname, a system statement template with {0} and {1}
 * placeholders for username and password, an optional custom statement, a host and a dataset
 * direction. LibnameStatement uses the custom text when that is chosen; otherwise it fills the
 * template with the username and a masked password. LibnameStatementWithExposedPasswords fills in
 * the real password instead.
 */
using System;
using System.Data;
using System.Xml.Serialization;
using System.Resources;

using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.StoredProcesses.Model
{
	[Serializable()]
	public class LibrefWrapper
	{

		ResourceManager m_rm;
		ResourceManager RM
		{
			get
			{
				if(m_rm == null)
					m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", this.GetType().Assembly);
				return m_rm;
			}
		}

		string r(string key)
		{						
			return RM.GetString(key);
		}


		public enum EDatasetType
		{
			Input,
			Output,
			Unknown
		}
		string m_libname;
		string m_systemLibnameStatement;
		bool m_includeLibref;
		EDatasetType m_datasetType;
		string m_hostName;
		string m_customLibnameStatement;
		bool m_useCustomLibnameStatement;
		string m_password = null;
		string m_username = null;
		bool m_garretraBuiltInLibrary;

		public string Libname
		{
			get
			{
				return m_libname;
			}
			set
			{
				m_libname = value;
			}
		}
		
		public bool UseCustomLibnameStatement
		{
			get
			{
				return m_useCustomLibnameStatement;
			}
			set
			{
				m_useCustomLibnameStatement = value;
			}
		}

		public string CustomLibnameStatement
		{
			get
			{
				return m_customLibnameStatement;
			}
			set
			{
				m_customLibnameStatement = value;
			}
		}

		public bool GARRETRABuiltInLibrary
		{
			get
			{
				return m_garretraBuiltInLibrary;
			}
			set
			{
				m_garretraBuiltInLibrary = value;
			}
		}

		public string SystemLibnameStatement
		{
			get
			{
				return m_systemLibnameStatement;
			}
			set
			{
				m_systemLibnameStatement = value;
			}
		}
		/// <summary>
		/// For example, the template "x user={0} pw={1}" with username u1 and a three-character
		/// password gives "x user=u1 pw=***". A template without {0} is returned unchanged, and a
		/// null or empty template gives an empty string.
		/// </summary>
		public string LibnameStatement
		{
			get
			{
				if(m_useCustomLibnameStatement)
					return m_customLibnameStatement;
				
				if(m_systemLibnameStatement != null && m_systemLibnameStatement.Length > 0)
				{
					if(m_systemLibnameStatement.IndexOf("{0}") >= 0)
					{
						int passwordLength = 0;
						if(m_password != null)
							passwordLength = m_password.Length;
						// The mask has as many asterisks as the password has characters, and is
						// empty when the password is null.
						string asterisks = string.Empty.PadRight(passwordLength, '*');
						return m_systemLibnameStatement.Replace("{0}",m_username).Replace("{1}",  asterisks);
					}
					else 
					{
						return m_systemLibnameStatement;
					}
				}
				
				return string.Empty;
			}
		}
		public string LibnameStatementWithExposedPasswords
		{
			get
			{
				if(m_useCustomLibnameStatement)
					return m_customLibnameStatement;

				if (m_systemLibnameStatement.IndexOf("{0}") >= 0)
				{
					return m_systemLibnameStatement.Replace("{0}",m_username).Replace("{1}",  m_password);
				}
				else 
				{
					return m_systemLibnameStatement;
				}
			}
		}
		public bool IncludeLibref
		{
			get
			{
				return m_includeLibref;
			}
			set
			{
				m_includeLibref = value;
			}
		}
		public EDatasetType DatasetType
		{
			get
			{
				return m_datasetType;
			}
			set
			{
				m_datasetType = value;
			}
		}
		public string HostName
		{
			get
			{
				return m_hostName;
			}
			set
			{
				m_hostName = value;
			}
		}
		/// <summary>
		/// Returns an empty string whenever the template has no {0}, even if a username was set;
		/// Password behaves the same way.
		/// </summary>
		public string Username
		{
			get 
			{
				if (RequiresUsername)
				{
					return m_username;
				}
				else
					return(string.Empty); 
			}                                              
			set { m_username = value; }
		}

		public string Password
		{
			get 
			{
				if (RequiresUsername)
				{
					return m_password;
				}
				else
					return(string.Empty); 
			}                                              
			set { m_password = value; }
		}

		/// <summary>
		/// Only {0} is tested, so a template containing {1} alone does not count as needing
		/// credentials.
		/// </summary>
		public bool RequiresUsername
        {
            get
            {
                if (m_systemLibnameStatement != null
                    && m_systemLibnameStatement.IndexOf("{0}") >= 0)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
public LibrefWrapper(string libname, string libref, EDatasetType type, string hostName)
{
m_libname = libname;
m_systemLibnameStatement = libref;
// The custom statement starts as the template with localized prompts in place of the placeholders,
// ready for the user to edit. libref must not be null, because Replace is called on it.
m_customLibnameStatement = libref.Replace("{0}", r("<Insert username here>")).Replace("{1}", r("<Insert password here>"));
m_includeLibref = true;
m_datasetType = type;
m_useCustomLibnameStatement = false;
m_hostName = hostName;
m_garretraBuiltInLibrary = false;
}
		/// <summary>
		/// Leaves every field at its default, which means DatasetType is Input, the value of 0, and
		/// both flags are false.
		/// </summary>
		public LibrefWrapper()
		{
		}

/// <summary>
/// This is the text on the GUI.
/// </summary>
public override string ToString()
{
// The libname is what the GUI shows.
return m_libname;
}

	}// End of LibrefWrapper class
}
