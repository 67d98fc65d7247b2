/*
 * Shared enumerations for notification steps, metadata connection choice, exception kinds,
 * metadata query flags, save results and server types; the [Flags] enums are combined bitwise.
 */
using System;

namespace GARRETRA.EG.StoredProcesses.Model
{
	public enum EApplicationNotification
	{
		BeginNotification,
		UpdateMessage,
		AdvanceBar,
		SetBar,
		FinishBar,
		EndNotification,
		MessageBox,
		SuppressUI,
		EnableUI
	}

	public enum EConnectToOmsUsing
	{
		SDS,
		MetadataDLL,
		SDS_First,
		MetadataDLL_First
	}

	public enum EExceptionType
	{
		Normal,
		UserCancel,
		Warning,
		FeatureNotSupported,
		Error
	}

	[Flags]
	public enum EOmiFlags
	{
		OMI_DEPENDENCY_USED_BY = 0x4000,
		OMI_DEPENDENCY_USES = 0x2000,
		OMI_NO_DEPENDENCY_CHAIN = 0x1000000,
		OMI_GET_METADATA = 0x100,
		OMI_INCLUDE_SUBTYPES = 0x10,
		OMI_MATCH_CASE = 0x200,
		OMI_XMLSELECT = 0x80
	}

	[Flags]
	public enum ESaveStoredProcessResult
	{
		Reset = 0,
		/// <summary>
		/// Reset and Failed are both 0, and MetadataSuccessful and IntrNetSuccessful share bit 1,
		/// so the members of each pair cannot be told apart.
		/// </summary>
		Failed = 0,
		MetadataSuccessful = 1,
		IntrNetSuccessful = 1,
		GARRETRACodeSuccessful = 2,
		WebPageSuccessful = 4,
		/// <summary>
		/// Equals 1 | 2 | 4 = 7.
		/// </summary>
		Successful = MetadataSuccessful | GARRETRACodeSuccessful | WebPageSuccessful,
		UserCanceled = 0x40000000
	}

	[Flags]
	public enum EServerType
	{
		NoServer = 0x1,
		UnknownServer = 0x2,
		DAVServer = 0x4,
		StoredProcessServer = 0x100,
		WorkspaceServer = 0x200,
		/// <summary>
		/// 0xF00 covers StoredProcessServer and WorkspaceServer, while 0xF0FF covers NoServer,
		/// UnknownServer and DAVServer but none of the 0xF00 bits.
		/// </summary>
		ValidExecutionServers = 0xF00,
		InvalidExecutionServers = 0xF0FF
	}
}
