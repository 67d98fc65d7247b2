using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.LogisticRegression
{
	/// <summary>
	/// Programmatically created Variable Properties for the explanatory variable role.
	/// </summary>
	public class IndependentRoleVariableProperties : VariableProperties
	{
        public IndependentRoleVariableProperties(string name, TaskModel model) : base(name, model) 
		{
            // Create a PropertyGroup named "UnitsSettings" and add it to the root Property.
            PropertyGroup group1 = new PropertyGroup("UnitsSettings", Model);
            group1.ShowEquals = true;
            group1.Description = Model.TaskString("UnitsSettings.Description");
            PropertyUserItemList listItem = new PropertyUserItemList("Units", this);
            listItem.Description = Model.TaskString("Units.Description");
            // Entered items are joined with a space, e.g. 2 and 5 give "2 5".
            listItem.Delimiter = ' ';
            listItem.AppendCRLF = false;   
            listItem.ListType = PropertyUserItemList.ListTypes.Replaceable;
            group1.Properties.Add(listItem);

            // Create a list property named "StdDev" and add it to the group.
            PropertyUserItemList listItem2 = new PropertyUserItemList("StdDev", this);
            listItem2.Description = Model.TaskString("StdDev.Description");
            listItem2.Delimiter = ' ';
            // Each entry gets "*SD" appended, e.g. 2 and 0.5 give "2*SD 0.5*SD".
            listItem2.ItemSuffix = "*SD";
            listItem2.AppendCRLF = false;   
            listItem2.ListType = PropertyUserItemList.ListTypes.Replaceable;
            group1.Properties.Add(listItem2);

            // Added only after both lists are in the group, so the role sees Units and StdDev
            // together.
            this.Properties.Add(group1);
		}

	}
}
