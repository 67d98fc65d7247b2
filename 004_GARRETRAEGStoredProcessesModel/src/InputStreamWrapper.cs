using System;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.StoredProcesses.Model
{
	/// <summary>
	/// Summary description for InputStreamWrapper.
	/// </summary>
	public class InputStreamWrapper
	{
		private GARRETRAMetadata.IMetadataObject  m_inputStreamObject;
		string m_name;
		string  m_description;
		string  m_Id;
		bool m_isMultiPassReadAllowed;
		/// <summary>
		/// True only when built by the name/description constructor, marking a stream that still
		/// has to be added to the server.
		/// </summary>
		bool  m_isNewStream;
		bool m_isDirty = false;
		bool m_isDeleted = false;

		public GARRETRAMetadata.IMetadataObject MetadataObject
		{
			get
			{
				return m_inputStreamObject;
			}
		}
		public string Name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
				m_isDirty = true;
			}
		}
		public string Id
		{
			get
			{
				return m_Id;
			}
		}
		public string Description
		{
			get
			{
				return m_description;
			}
			set
			{
				m_description = value;
				m_isDirty = true;
			}
		}
		public bool  IsDeleted
		{
			get
			{
				return m_isDeleted;
			}
			set
			{
				m_isDeleted = value;
			}
		}
		public bool  IsDirty
		{
			get
			{
				return m_isDirty;
			}
		}
		public bool  IsNewStream
		{
			get
			{
				return m_isNewStream;
			}
		}
		public bool IsMultiPassReadAllowed
		{
			get
			{
				return m_isMultiPassReadAllowed;
			}
			set
			{
				m_isMultiPassReadAllowed = value;
				m_isDirty = true;
			}
		}
        /// <summary>
        /// Returned as an array so that it appears correctly in the app.
        /// </summary>
		public string[] ItemArray
		{
			get
			{
				string[] returnString = new string[3];
				returnString[0] = m_name;
				// Column order is name, multi-pass, description; a cleared flag shows as an empty
				// cell rather than "No".
				if(m_isMultiPassReadAllowed)
					returnString[1] = "Yes";
				else
					returnString[1] = string.Empty;

				returnString[2] = m_description;
				return returnString;
			}
		}

		/// <summary>
		/// Constructs this object to represent a new Stream that needs to be added to the Metadata server
		/// </summary>
		/// <param name="name">Name of new Stream</param>
		/// <param name="description">Related Description</param>
		/// <param name="allowMultiPassReads">Whether or not the Stream allows multiple reads (will be streamed into memory if true)</param>
		public InputStreamWrapper(string name, string description, bool allowMultiPassReads)
		{
			m_isMultiPassReadAllowed = allowMultiPassReads;
			m_inputStreamObject = null;
			m_description = description;
			m_name = name;
			// New streams have no metadata Id yet, so a local label such as "Stream #7" keeps each
			// unsaved stream distinct.
			m_Id = "Stream #" + AppModel.GetNextUniqueValue().ToString();
			m_isNewStream = true;
			m_isDirty = true;
			m_isDeleted = false;
		}

		/// <summary>
		/// Constructs this object to represent an existing InputStream object already in the Metadata server
		/// </summary>
		/// <param name="metadataObject">The AdapterStreamConnector object from the metadata</param>
		public InputStreamWrapper(GARRETRAMetadata.IMetadataObject metadataObject)
		{
			// An ArgumentException from reading the metadata object leaves the fields set so far,
			// with the rest at their defaults.
			try
			{
				m_isMultiPassReadAllowed = false;
				m_isNewStream = false;
				m_isDirty = false;
				m_isDeleted = false;

				//Save the Metadata object
				m_inputStreamObject = metadataObject;
				m_name = metadataObject.Name;
				m_Id = metadataObject.Id;
				m_description = metadataObject.Description;
				try
				{
					// The lookup throws ArgumentException when the stream has no MultiPass
					// property, so the flag then stays false.
					GARRETRAMetadata.IMetadataObject properties = (GARRETRAMetadata.IMetadataObject)metadataObject.GetAssociationMemberByName("Properties","MultiPass");
					string defaultValueArg = properties.GetAttribute("DefaultValue");
					// Only the exact string "1" enables multi-pass reads; any other value,
					// including "0" or empty, leaves it false.
					if(defaultValueArg == "1")
						m_isMultiPassReadAllowed = true;
				}
				catch(System.ArgumentException)
				{
					//This is an expected exception for any streams not defining this attribute
				}
			}
			catch(System.ArgumentException)
			{
			}		
		}
	}
}
