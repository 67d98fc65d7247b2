/*
 * Declares lookups for stored process metadata: the entity with its total and expert parameter
 * counts, the ID for an SDS OpenName, and server information. The overloads that take only an Id
 * are marked obsolete, which produces warnings rather than errors, in favour of overloads that
 * also take an OpenName.
 */
using System;

namespace GARRETRA.EG.StoredProcesses.Model
{
	public interface IStoredProcessModelUtilities
	{
		[Obsolete("GetStoredProcessEntity(Id, out entity, out totalParamCount, out expertParamCount) has been replaced by a version that also accepts an SDS OpenName as a parameter. Please update your code accordingly", false)]
		void GetStoredProcessEntity(string Id, out GARRETRAMetadata.IEntity entity, out int totalParamCount, out int expertParamCount);
		[Obsolete("GetServerInformation(Id) has been replaced by a version that also accepts an SDS OpenName as a parameter. Please update your code accordingly", false)]
		ServerInformation GetServerInformation(string Id);

		void GetStoredProcessEntity(string OpenName, string storedProcessId, out GARRETRAMetadata.IEntity entity, out int totalParamCount, out int expertParamCount);
		string GetStoredProcessIDFromOpenName(string OpenName);
		ServerInformation GetServerInformation(string OpenName, string storedProcessId);
	}
}
