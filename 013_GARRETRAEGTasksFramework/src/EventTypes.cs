/*
 * Exposes the StateChangedEventType members again as constants under the same names.
 */
namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The change kinds under the names some tasks use for them.
	/// </summary>
	public static class EventTypes
	{
		/// <summary>
		/// Each constant equals the enum member of the same name, so a value compared under either
		/// spelling matches.
		/// </summary>
		public const StateChangedEventType DataChanged = StateChangedEventType.DataChanged;
		public const StateChangedEventType DiscreteValuesChanged = StateChangedEventType.DiscreteValuesChanged;
		public const StateChangedEventType PropertyChanged = StateChangedEventType.PropertyChanged;
		public const StateChangedEventType PropertyValueChanged = StateChangedEventType.PropertyValueChanged;
		public const StateChangedEventType ValueChanged = StateChangedEventType.ValueChanged;
		public const StateChangedEventType VariableAdded = StateChangedEventType.VariableAdded;
		public const StateChangedEventType VariableInRole = StateChangedEventType.VariableInRole;
		public const StateChangedEventType VariableRemoved = StateChangedEventType.VariableRemoved;
		public const StateChangedEventType VariableRemovedFromRole = StateChangedEventType.VariableRemovedFromRole;
		public const StateChangedEventType VariableTypesChanged = StateChangedEventType.VariableTypesChanged;
	}
}
