/*
 * Adds a boolean "Normalize" option, off by default, to a weight variable's properties; when it is
 * true the option emits the code "/ NORMALIZE".
 */
namespace GARRETRA.EG.Tasks.LogisticRegression
{
    using GARRETRA.EG.Tasks.Framework;

    public class WeightRoleVariableProperties : VariableProperties
    {
        public WeightRoleVariableProperties(string name, TaskModel model) : base(name, model)
        {
            PropertyBool property = new PropertyBool("Normalize", this) {
                Description = base.Model.TaskString("Normalize.Description"),
                TrueCode = "/ NORMALIZE",
                AppendCRLF = false,
                Value = false
            };
            base.Properties.Add(property);
        }
    }
}
