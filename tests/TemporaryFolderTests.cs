using System;
using System.IO;

namespace GARRETRAEG.Tests
{
	/// <summary>
	/// Tests with a temporary folder of their own, deleted after each test, which also stands for
	/// the user's folder (GARRETRAEG_USER_FOLDER), so that no test reads the user's real options
	/// and credentials.
	/// </summary>
	public abstract class TemporaryFolderTests : IDisposable
	{
		protected readonly string m_strFolder = Path.Combine(Path.GetTempPath(), "GARRETRAEG.Tests" + Guid.NewGuid().ToString("N"));

		protected TemporaryFolderTests()
		{
			Directory.CreateDirectory(m_strFolder);
			Environment.SetEnvironmentVariable("GARRETRAEG_USER_FOLDER", m_strFolder);
		}

		public virtual void Dispose()
		{
			Environment.SetEnvironmentVariable("GARRETRAEG_USER_FOLDER", null);
			Directory.Delete(m_strFolder, true);
		}
	}
}
