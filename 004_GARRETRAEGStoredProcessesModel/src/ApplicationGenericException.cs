using System;
using System.Text;

using System.Runtime.Serialization;

namespace GARRETRA.EG.StoredProcesses.Model
{
	//-----------------------------------------------------------------------
	/// <summary>
	/// This class holds the information that is required for a runtime exception
	/// </summary>
	[Serializable] 
	public class ApplicationGenericException : Exception, ISerializable
	{

		/// <summary>
		/// This member holds the flag that determines whether the dialog is shown.
		/// </summary>
		private bool m_showErrorDialog;

		/// <summary>
		/// This boolean determines whether to allow exitting of the data.
		/// </summary>
		private bool m_allowExit;
		
		/// <summary>
		/// This member holds the flag that determines whether the continue button can be pressed.
		/// </summary>
		private bool m_allowContinue;

		/// <summary>
		/// This member holds the exception type.
		/// </summary>
		private EExceptionType m_exceptionType;

		/// <summary>
		/// This member holds the caption of the dialog box.
		/// </summary>
		private String m_caption;

		/// <summary>
		/// This member holds the main description for the dialog box.
		/// </summary>
		private String m_description;

		/// <summary>
		/// This member holds the details for the dialog box.  It will appear below the MessageBox but it will not go in the header.
		/// </summary>
		private String m_details;

		/// <summary>
		/// This member holds the help Id.
		/// </summary>
		private int m_helpId;
		
		/// <summary>
		/// This member hold the status message id from the GARRETRA Object Manager
		/// </summary>
		private int m_status = 0;
		
		//-----------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets the ShowErrorDialog property.
		/// </summary>
		public bool ShowErrorDialog
		{
		    get
		    {
		        return m_showErrorDialog;
		    }

		    set 
		    {
		        m_showErrorDialog = value;
		    }
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets the allow exit option.
		/// </summary>
		public bool AllowExit
		{
		    get
		    {
		        return m_allowExit;
		    }

		    // Setting this to false also forces AllowContinue to true, so the dialog is never left
		    // with both exit and continue disabled.
		    set 
		    {
		        m_allowExit = value;
		        if (value == false)
		        {
		            m_allowContinue = true;
		        }
		    }
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets whether the continue button will be enabled.
		/// </summary>
		public bool AllowContinue
		{
		    get
		    {
		        return m_allowContinue;
		    }

		    // Setting this to false also forces AllowExit to true; the pair can hold both true but
		    // never both false through these setters.
		    set 
		    {
		        m_allowContinue = value;
		        if (value == false)
		        {
		            m_allowExit = true;
		        }
		    }
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets the exception type.
		/// </summary>
		public EExceptionType ExceptionType
		{
		    get 
		    {
		        return m_exceptionType;
		    }
		    set 
		    {
		        m_exceptionType = value;
		    }
		}
		
		//-----------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets the caption for the dialog to display.
		/// </summary>
		public string Caption
		{
		    get
		    {
		        return m_caption;
		    }

		    set 
		    {
		        m_caption = value;
		    }
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets the description.
		/// </summary>
		public string Description
		{
		    get
		    {
		        return m_description;
		    }

		    set 
		    {
		        m_description = value;
		    }
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets the details.
		/// </summary>
		public string Details
		{
		    get
		    {
		        return m_details;
		    }

		    set 
		    {
		        m_details = value;
		    }
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets the help id.
		/// </summary>
		public int HelpId
		{
		    get
		    {
		        return m_helpId;
		    }

		    set 
		    {
		       m_helpId = value;
		    }
		}
		
		//-----------------------------------------------------------------------
		/// <summary>
		/// This method gets or sets the status.
		/// </summary>
		public int Status
		{
		    get
		    {
		        return m_status;
		    }

		    set 
		    {
		       m_status = value;
		    }
		}		
		
		//-----------------------------------------------------------------------
		/// <summary>
		/// Default Constructor
		/// </summary>
		public ApplicationGenericException()
			: base()
		{
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Constructor with a caption
		/// </summary>
		public ApplicationGenericException(string caption) : base(caption)
		{
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Constructor with a caption
		/// </summary>
		public ApplicationGenericException(string caption, Exception innerException) : base(caption, innerException)
		{
		}

		//-----------------------------------------------------------------------
		/// <summary>
		/// Constructor with flags for defining what is showed in the dialog box
		/// </summary>
		public ApplicationGenericException(bool showErrorDialog,
		    bool allowExit,
		    bool allowContinue,
		    EExceptionType exceptionType,
		    string caption,
		    string description,
		    string details,
		    int helpId, Exception innerException)
			: base(caption, innerException)
		{
			ShowErrorDialog = showErrorDialog;
			// AllowExit is assigned before AllowContinue, so when both arguments are false the
			// second setter wins and the result is exit allowed, continue blocked.
			AllowExit = allowExit;
			AllowContinue = allowContinue;
			ExceptionType = exceptionType;
			// The caption is passed to the base class as the message and also kept here, so
			// Message and Caption start out equal.
			Caption = caption;
			Description = description;
			Details = details;
			HelpId = helpId;
		}
		
		//-----------------------------------------------------------------------
		/// <summary>
		/// Constructor that is used for serialization
		/// </summary>
		internal ApplicationGenericException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
			// The keys read here must match the names written in GetObjectData exactly, or
			// deserialization throws SerializationException.
			m_showErrorDialog = info.GetBoolean(@"ShowErrorDialog");
		    m_allowExit = info.GetBoolean(@"AllowExit");
		    m_allowContinue = info.GetBoolean(@"AllowContinue");
		    m_exceptionType = (EExceptionType) info.GetValue(@"ExceptionType", typeof(EExceptionType));
		    m_caption = info.GetString(@"Caption");
		    m_description = info.GetString(@"Description");
		    m_details = info.GetString(@"Details");
		    // Status is neither written nor read, so after a serialization round trip it is back
		    // to 0.
		    m_helpId = info.GetInt32(@"HelpId");
		}
		
		//-----------------------------------------------------------------------
		/// <summary>
		///  Implement GetObjectData for serialization. 
		/// </summary>
		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// Custom fields are added before the base data; the constructor above reads them back
			// by name, so order between the two does not matter, only the key strings.
			info.AddValue(@"ShowErrorDialog", m_showErrorDialog);
			info.AddValue(@"AllowExit", m_allowExit);
			info.AddValue(@"AllowContinue", m_allowContinue);
			info.AddValue(@"ExceptionType", m_exceptionType, typeof(EExceptionType));
			info.AddValue(@"Caption", m_caption);
			info.AddValue(@"Description", m_description);
			info.AddValue(@"Details", m_details);
			info.AddValue(@"HelpId", m_helpId);
			// The base call stores Message, the inner exception and the stack trace, which the
			// base deserializing constructor restores.
			base.GetObjectData(info, context);
		}
	}

}
