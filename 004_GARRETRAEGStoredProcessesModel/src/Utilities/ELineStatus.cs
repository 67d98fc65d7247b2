/*
 * Marks a line as unchanged, changed, added or deleted.
 */
using System.Resources;
using System.Data.Odbc;

using GARRETRA.EG.Utilities;
using Metadata=GARRETRA.EG.SDS.Metadata.MetadataManager;
using EGNetLib = GARRETRA.EG.SDS.Model;

namespace GARRETRA.EG.StoredProcesses.Model.Utilities
{
	public enum ELineStatus
	{
		Normal,
		Changed,
		Added,
		Deleted
	}
}
