using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.LogisticRegression
{
	/// <summary>
	/// Programmatically created Variable Properties for the response variable role.
	/// </summary>
	public class DependentRoleVariableProperties : VariableProperties
	{
        public DependentRoleVariableProperties(string name, TaskModel model) : base(name, model) 
		{
            // Create a PropertyGroup named "ResponseVar" and add it to the root Property.
            PropertyGroup group1 = new PropertyGroup("ResponseVar", Model);
            group1.Description = Model.TaskString("ResponseVar.Description");
            this.Properties.Add(group1);
            
            // Create a new bool property named SortOrder.
            PropertyBool prop = new PropertyBool("SortOrder", this);
            prop.Description = Model.TaskString("SortOrder.Description");
            // Specify the literal text that will be added as a task option when this property is false.
            prop.FalseCode = "DESCENDING";
            prop.AppendCRLF = true;
            // With the default of true, no sort option is emitted, so DESCENDING appears only
            // after the user switches this off.
            prop.TrueDescription = Model.TaskString("SortOrder.TrueDescription");
            prop.FalseDescription = Model.TaskString("SortOrder.FalseDescription");

            // Set the default value
            prop.Value = true;

            // Add the property to the group.
            group1.Properties.Add(prop);
		}

	}
}
