// Stand-in for the mail service (simple MAPI) that items are mailed through. The mail service is not
// rebuilt: each message is handed to System.Net.Mail, which writes it as a file (*.eml) into the
// pickup folder that the environment variable GARRETRAEG_MAIL_PICKUP names (default: the folder
// "GARRETRAEG mail" in the temporary folder), with its recipients, subject, text and attachment. The
// profile and its password are not checked (there is one local mailbox), and no dialog is shown.
// The answer is a MAPI error code, 0 when the message was written.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net.Mail;

namespace GARRETRA.EG.Mail
{
	/// <summary>
	/// Sends messages, answering as MAPISendMail does.
	/// </summary>
	public static class MapiMail
	{
		public const int SUCCESS_SUCCESS = 0;
		public const int MAPI_E_FAILURE = 2;
		public const int MAPI_E_ATTACHMENT_NOT_FOUND = 11;
		public const int MAPI_E_UNKNOWN_RECIPIENT = 14;
		public const int MAPI_E_INVALID_RECIPS = 25;
		private const string PICKUP_VARIABLE = "GARRETRAEG_MAIL_PICKUP";

		/// <summary>
		/// The folder the messages are written into.
		/// </summary>
		public static string PickupFolder
		{
			get
			{
				string strFolder = Environment.GetEnvironmentVariable(PICKUP_VARIABLE);
				return null == strFolder || strFolder.Length == 0 ? Path.Combine(Path.GetTempPath(), "GARRETRAEG mail") : strFolder;
			}
		}

		/// <summary>
		/// Sends a message to the recipients (to and copy) with the file as attachment (none when
		/// null). MAPI_E_INVALID_RECIPS: there is no recipient; MAPI_E_UNKNOWN_RECIPIENT: an address
		/// is empty or not an address; MAPI_E_ATTACHMENT_NOT_FOUND: the file is not there;
		/// MAPI_E_FAILURE: the message could not be written.
		/// </summary>
		public static int SendMail(string strProfile, string strPassword, StringCollection to, StringCollection copy,
			string strSubject, string strText, string strAttachment)
		{
			if (to.Count + copy.Count == 0)
			{
				return MAPI_E_INVALID_RECIPS;
			}
			if (null != strAttachment && !File.Exists(strAttachment))
			{
				return MAPI_E_ATTACHMENT_NOT_FOUND;
			}
			using (MailMessage message = new MailMessage())
			{
				try
				{
					foreach (string strAddress in to)
					{
						message.To.Add(new MailAddress(strAddress));
					}
					foreach (string strAddress in copy)
					{
						message.CC.Add(new MailAddress(strAddress));
					}
				}
				catch (FormatException)
				{
					return MAPI_E_UNKNOWN_RECIPIENT;
				}
				catch (ArgumentException)
				{
					return MAPI_E_UNKNOWN_RECIPIENT;
				}
				try
				{
					message.From = new MailAddress(Environment.UserName + "@localhost");
					message.Subject = strSubject;
					message.Body = strText;
					if (null != strAttachment)
					{
						message.Attachments.Add(new Attachment(strAttachment));
					}
					Directory.CreateDirectory(PickupFolder);
					SmtpClient client = new SmtpClient();
					client.DeliveryMethod = SmtpDeliveryMethod.SpecifiedPickupDirectory;
					client.PickupDirectoryLocation = PickupFolder;
					client.Send(message);
				}
				catch (SmtpException)
				{
					return MAPI_E_FAILURE;
				}
				catch (IOException)
				{
					return MAPI_E_FAILURE;
				}
			}
			return SUCCESS_SUCCESS;
		}
	}
}
