namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The kinds of change a state object reports. The tasks test one kind under several names;
	/// those names share one value, so every task's handler sees the change.
	/// </summary>
	public enum StateChangedEventType
	{
		ValueChanged,
		PropertyValueChanged = ValueChanged,
		PropertyChanged = ValueChanged,
		AfterPropertyChanged = ValueChanged,
		SelectionChanged = ValueChanged,
		VariableAdded,
		VariableInRole = VariableAdded,
		VariableRemoved,
		VariableRemovedFromRole = VariableRemoved,
		OptionChanged,
		NewPropertyOptionList = OptionChanged,
		CollectionModified = OptionChanged,
		PropertyAdded,
		PropertyDeleted,
		DataChanged,
		VariableTypesChanged,
		AfterRoleVariableSelected,
		DiscreteValuesChanged,
		StateLoaded
	}
}
