using System;

namespace GARRETRA.EG.Utilities
{
	/// <summary>
	/// Data that can feed a task or a query: a data model (a DmBridge) and the accessor opened on
	/// it, which users protect while they read and which raises AccessorClosing before it closes.
	/// </summary>
	public interface ICanBeInputData
	{
		event CloseAccessorHandler AccessorClosing;

		/// <summary>
		/// Identifies the data within the project.
		/// </summary>
		string ID { get; }

		object DataModel { get; }

		/// <summary>
		/// The accessor of the data model, opened if it is not open yet.
		/// </summary>
		object GetOpenDataAccessor(long mode);

		/// <summary>
		/// Keeps the accessor from being closed while the caller reads it; false when it can't.
		/// </summary>
		bool ProtectAccessor();

		bool IsAccessorBeingUsed();

		/// <summary>
		/// Raises AccessorClosing and closes the accessor.
		/// </summary>
		bool CloseAccessor();

		/// <summary>
		/// The open name of the data.
		/// </summary>
		string ActiveDataSource { get; }

		string Server { get; }

		/// <summary>
		/// The library that holds the data; empty when it is not in a library.
		/// </summary>
		string Library { get; }

		/// <summary>
		/// The name the user knows the data by.
		/// </summary>
		string Label { get; }
	}
}
