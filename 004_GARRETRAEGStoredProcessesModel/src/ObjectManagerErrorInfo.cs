/*
 * Turns the XML a server returns for a failed connection into a readable, localized error message.
 * The constructor parses the XML once and fills the fields. If the XML has a connectionAttempt
 * node, it reads the status, login, machine, port and description. If it has an Exceptions node
 * instead, its whole inner text becomes the description. If it has neither, or cannot be parsed,
 * the data stays invalid. Each read of ErrorMessage builds the text again in GetErrorMessage,
 * which picks a template by server type and status and takes its wording from the Translate
 * resources through r.
 */
using System;
using System.Text;
using System.Xml;
using System.Resources;

namespace GARRETRA.EG.StoredProcesses.Model
{
	/// <summary>
	/// This class constructs the error message to be verbose.
	/// </summary>
	internal class ObjectManagerErrorInfo
	{
		//-------------------------------------------------------------------
		/// <summary>
		/// This method gets the resources manager.
		/// </summary>
		private ResourceManager RM
		{
			get
			{
				if (m_rm == null)
				{
					// The resource manager is created on first use and then kept for later
					// lookups.
					m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", GetType().Assembly);
				}
				return m_rm;
			}
		}
		
		//-------------------------------------------------------------------
		/// <summary>
		/// This method translates the string
		/// </summary>
		private string r(string key)
		{
			// Looks up the key for the current UI culture. The keys are shortened English texts,
			// so a new message needs a matching entry in the Translate resources.
			return RM.GetString(key);
		}
		
		/// <summary>
		/// This part holds the resources manager.
		/// </summary>
		private ResourceManager m_rm;
		
		/// <summary>
		/// This part holds the description of the error.
		/// </summary>
		private string m_description;

		/// <summary>
		/// This part holds the status of the error.
		/// </summary>
		private int m_status;
		
		/// <summary>
		/// This part holds the login entered.
		/// </summary>
		private string m_login;
		
		/// <summary>
		/// This part holds the server entered
		/// </summary>
		private string m_server;
		
		/// <summary>
		/// This part holds the port entered.
		/// </summary>
		private int m_port;
		
		/// <summary>
		/// This part holds the Xml received.
		/// </summary>
		private string m_xml;
		
		/// <summary>
		/// This part holds whether there is valid data,
		/// </summary>
		private bool m_dataIsValid;

		/// <summary>
		/// This part holds the server type.
		/// </summary>
		private EServerType m_serverType;

		#region Local Types

		/// <summary>
		/// This enum holds the possible server types
		/// </summary>
		internal enum EServerType
		{
			MetadataServer,
			StoredProcessServer
		}

		#endregion Local Types

		//-------------------------------------------------------------------
		/// <summary>
		/// This is the only constructor from this class.
		/// </summary>
		internal ObjectManagerErrorInfo(string xml, EServerType serverType)
		{
			m_xml = xml;
			m_dataIsValid = false;
			m_serverType = serverType;
			try
			{
				XmlDocument doc = new XmlDocument();
				// With no resolver, the parser fetches no external resources that the XML text
				// refers to.
				doc.XmlResolver = null;
				doc.LoadXml(xml);
				XmlNode documentElement = doc.DocumentElement;
				
				XmlNode titleNode = null;
				XmlNode node = null;
				
				// A path starting with // searches the whole document, so this finds the first
				// connectionAttempt element at any depth. The lookups below also start from the
				// document root, not from this node.
				titleNode = documentElement.SelectSingleNode(@"//connectionAttempt");
				if (titleNode != null)
				{
					node = titleNode.SelectSingleNode(@"//status");
					try 
					{
						// The status is read as hexadecimal. For example, "8007052E" becomes the
						// negative int -2147023570, and the uint cast in GetErrorMessage turns it
						// back into 0x8007052E so it matches the case labels.
						if (node != null)
						{
							// cast to integer
							m_status = Convert.ToInt32(node.InnerText, 16);
						}
					} catch (System.FormatException)
					{
						// A status that is not valid hex is stored as 0, which no case label
						// matches, so the message uses the default template.
						m_status = 0;
					}

					node = titleNode.SelectSingleNode(@"//saslogin");
					if (node != null)
					{
						m_login = node.InnerText;
					}

					node = titleNode.SelectSingleNode(@"//sasmachinednsname");
					if (node != null)
					{
						m_server = node.InnerText;
					}

					node = titleNode.SelectSingleNode(@"//sasport");
					if (node != null)
					{
						// A missing sasport node leaves the port at 0. The default templates use a
						// zero port to leave out the connection details block.
						m_port = AppModel.ConvertToInt32(node.InnerText);
					}

					node = titleNode.SelectSingleNode(@"//description");
					if (node != null)
					{
						m_description = node.InnerText;
					}
					// The data counts as valid once a connectionAttempt node exists, even if none
					// of the child nodes were found.
					m_dataIsValid = true;
				}
				else
				{
					titleNode = documentElement.SelectSingleNode(@"//Exceptions");
					if (titleNode != null) 
					{
						// This takes the concatenated text of every node under Exceptions as the
						// description.
						m_description = titleNode.InnerText;
						m_dataIsValid = true;
					}

				}
			} catch (System.Xml.XmlException)
			{
				// When parsing fails, the fields hold whatever was set before the failure, and
				// only the raw XML is used later.
				m_dataIsValid = false;
			}
		}

		//-------------------------------------------------------------------
		/// <summary>
		/// This is the public property that gets the error message.
		/// </summary>
		internal string ErrorMessage
		{
			get
			{
				// The message is rebuilt on every read; nothing is cached.
				return GetErrorMessage();
			}
		}
		
		//-------------------------------------------------------------------
		/// <summary>
		/// This is the public property that gets the error id
		/// </summary>
		internal int ErrorId
		{
			get
			{
				// Returns 0 whatever status was parsed from the XML.
				return 0;
			}
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// This method constructs the error message to be verbose.
		/// </summary>
		private string GetErrorMessage()
		{
			StringBuilder errorMessage = new StringBuilder();
			errorMessage.Length = 0;
			
			if (!m_dataIsValid) 
			{
				// Invalid or unrecognized XML is shown to the user exactly as it was received.
				return m_xml;
			}
			
			// There is no default branch, so a server type other than the two listed would produce
			// an empty message.
			switch(m_serverType) 
			{
				case EServerType.MetadataServer:					
					switch((uint) m_status)
					{
						// Server is not running!
						case 0x8004274D:
							errorMessage.Append(r(@"Enterprise Guide was not able to connect to the de"));
							errorMessage.Append(r(@"The following connection information is being used"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							errorMessage.Append(r(@"Machine name:") + m_server + Environment.NewLine);
							errorMessage.Append(r(@"Port:") + m_port + Environment.NewLine);
							errorMessage.Append(r(@"Login:") + m_login + Environment.NewLine);
							errorMessage.Append(Environment.NewLine);
							errorMessage.Append(r(@"Please check to see that the server is running and"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							errorMessage.Append(r(@"Server error message:") + m_description);
							break;

							// Login failed
						case 0x8007052E:
							errorMessage.Append(r(@"Login attempt failed."));
							errorMessage.Append(r(@"The following connection information is being used"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							// For the metadata server, the machine name appears only when it is
							// non-empty and the port is non-zero. Port and login are always shown.
							if (m_server != null && m_server.Length > 0 && m_port != 0)
							{
								errorMessage.Append(r(@"Machine name:") + m_server + Environment.NewLine);
							}
							errorMessage.Append(r(@"Port:") + m_port + Environment.NewLine);
							errorMessage.Append(r(@"Login:") + m_login + Environment.NewLine);
							errorMessage.Append(Environment.NewLine);
							errorMessage.Append(r(@"Please check to see that your login and password a"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							errorMessage.Append(r(@"Server error message:") + m_description);
							break;

						default:
							errorMessage.Append(r(@"Unrecognized error:"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							// The connection block is left out entirely when the machine name is
							// empty or the port is 0, as happens after the Exceptions branch of
							// the constructor.
							if (m_server != null && m_server.Length > 0 && m_port != 0)
							{
								errorMessage.Append(r(@"Machine name:") + m_server + Environment.NewLine);
								errorMessage.Append(r(@"Port:") + m_port + Environment.NewLine);
								errorMessage.Append(r(@"Login:") + m_login + Environment.NewLine);
								errorMessage.Append(Environment.NewLine);
							}
							
							errorMessage.Append(r(@"Enterprise Guide encountered an unrecognized error"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							errorMessage.Append(r(@"Server error message:") + m_description);
							break;
					}
			        break;

				case EServerType.StoredProcessServer:
					switch((uint) m_status)
					{
						// Server is not running!
						case 0x8004274D:
							errorMessage.Append(r(@"Enterprise Guide was not able to connect to the st"));
							errorMessage.Append(r(@"The following connection information is being used"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							errorMessage.Append(r(@"Machine name:") + m_server + Environment.NewLine);
							errorMessage.Append(r(@"Port:") + m_port + Environment.NewLine);
							errorMessage.Append(r(@"Login:") + m_login + Environment.NewLine);
							errorMessage.Append(Environment.NewLine);
							errorMessage.Append(r(@"Please check to see that the stored process server"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							errorMessage.Append(r(@"Server error message:") + m_description);
							break;

							// Login failed
						case 0x8007052E:
							errorMessage.Append(r(@"Login attempt failed."));
							errorMessage.Append(r(@"The following connection information is being used"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							// For the stored process server, the login-failure message always
							// lists machine, port and login, even when they are empty.
							errorMessage.Append(r(@"Machine name:") + m_server + Environment.NewLine);
							errorMessage.Append(r(@"Port:") + m_port + Environment.NewLine);
							errorMessage.Append(r(@"Login:") + m_login + Environment.NewLine);
							errorMessage.Append(Environment.NewLine);
							// The ~1 suffix selects a separate resource entry from the
							// metadata-server key that starts with the same text.
							errorMessage.Append(r(@"Please check to see that your login and password a~1"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							errorMessage.Append(r(@"Server error message:") + m_description);
							break;

						default:
							errorMessage.Append(r(@"Unrecognized error:"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							if (m_server != null && m_server.Length > 0 && m_port != 0)
							{
								errorMessage.Append(r(@"Machine name:") + m_server + Environment.NewLine);
								errorMessage.Append(r(@"Port:") + m_port + Environment.NewLine);
								errorMessage.Append(r(@"Login:") + m_login + Environment.NewLine);
								errorMessage.Append(Environment.NewLine);
							}
							
							errorMessage.Append(r(@"Enterprise Guide encountered an unrecognized error~1"));
							errorMessage.Append(Environment.NewLine + Environment.NewLine);
							errorMessage.Append(r(@"Server error message:") + m_description);
							break;
					}
			        break;
			}
			return errorMessage.ToString();
		}
	}
}
