using System;
using System.Collections;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.DataAccess.Credentials
{
	/// <summary>
	/// Gets the credentials that resources ask for from the program, which answers its Prompt
	/// event (usually with a CredentialsDialog).
	/// </summary>
	public static class CredentialManager
	{
		private const string USER_TABLE_FILE = "Credentials.xml";

		private static Hashtable s_htKept = new Hashtable();
		private static CredentialPersistMode s_DefaultPersistMode;
		private static DataProtectionScope s_LocalAlgorithm;

		public static event PromptEventHandler Prompt;

		/// <summary>
		/// Raised for the password of a dataset.
		/// </summary>
		public static event DatasetPromptEventHandler DatasetPrompt;

		/// <summary>
		/// How long the credentials given are kept.
		/// </summary>
		public static CredentialPersistMode DefaultPersistMode
		{
			get { return s_DefaultPersistMode; }
			set { s_DefaultPersistMode = value; }
		}

		/// <summary>
		/// Whose key protects the passwords of the user's table of credentials.
		/// </summary>
		public static DataProtectionScope LocalAlgorithm
		{
			get { return s_LocalAlgorithm; }
			set { s_LocalAlgorithm = value; }
		}

		/// <summary>
		/// The credentials seeded or kept for the resource, or else those the Prompt handlers give;
		/// they are kept when the resource asks for that.
		/// </summary>
		/// <exception cref="CredentialException">None were given.</exception>
		public static UserPassCredentials GetCredentials(Resource resource)
		{
			lock (s_htKept)
			{
				if (s_htKept.Contains(resource.Key))
				{
					return (UserPassCredentials)s_htKept[resource.Key];
				}
			}
			PromptEventArgs e = new PromptEventArgs(resource);
			PromptEventHandler handler = Prompt;
			if (null != handler)
			{
				handler(null, e);
			}
			if (null == e.Credentials)
			{
				throw new CredentialException(string.Format("No credentials given for {0}", resource.Label));
			}
			if (resource.Remember)
			{
				lock (s_htKept)
				{
					s_htKept[resource.Key] = e.Credentials;
				}
			}
			return e.Credentials;
		}

		/// <summary>
		/// Makes GetCredentials answer the resource with these credentials, without prompting.
		/// </summary>
		public static void SeedCredentials(Resource resource, UserPassCredentials credentials)
		{
			lock (s_htKept)
			{
				s_htKept[resource.Key] = credentials;
			}
		}

		/// <summary>
		/// Seeds the credentials of the user's table, Credentials.xml in EGEnvironment.UserFolder,
		/// when there is one: a root element holding &lt;Credential Resource="..." User="..."
		/// Password="..."/&gt; elements, each password protected with the LocalAlgorithm scope
		/// (ProtectedData) and written in base 64.
		/// </summary>
		/// <exception cref="XmlException">The file is not XML.</exception>
		/// <exception cref="CryptographicException">A password was protected with another key.</exception>
		public static void LoadUserTable()
		{
			string strFile = Path.Combine(EGEnvironment.UserFolder, USER_TABLE_FILE);
			if (!File.Exists(strFile))
			{
				return;
			}
			XmlDocument doc = new XmlDocument();
			doc.Load(strFile);
			foreach (XmlElement entry in doc.DocumentElement.SelectNodes("Credential"))
			{
				byte[] password = ProtectedData.Unprotect(Convert.FromBase64String(entry.GetAttribute("Password")), null, LocalAlgorithm);
				SeedCredentials(new Resource(entry.GetAttribute("Resource")),
					new UserPassCredentials(entry.GetAttribute("User"), Encoding.UTF8.GetString(password)));
			}
		}

		/// <summary>
		/// Whether credentials are kept for the resource.
		/// </summary>
		public static bool HaveCredentials(Resource resource)
		{
			lock (s_htKept)
			{
				return s_htKept.Contains(resource.Key);
			}
		}

		/// <summary>
		/// Forgets the credentials kept for the resource, such as after the server refused them.
		/// </summary>
		public static void Remove(Resource resource)
		{
			lock (s_htKept)
			{
				s_htKept.Remove(resource.Key);
			}
		}

		/// <summary>
		/// Forgets all the credentials kept.
		/// </summary>
		public static void Clear()
		{
			lock (s_htKept)
			{
				s_htKept.Clear();
			}
		}
	}
}
