using GARRETRA.EG.Tasks.Framework;

namespace GARRETRA.EG.Tasks.CommonTaskClasses
{
	/// <summary>
	/// The coding of a CLASS variable of a logistic model (CodingStyle): effect coding, written
	/// (PARAM=EFFECT) after the variable, or reference coding against its last level,
	/// (PARAM=REF REF=LAST).
	/// </summary>
	public class LogisticClassVariableProperties : VariableProperties
	{
		public LogisticClassVariableProperties(string name, TaskModel model)
			: base(name, model)
		{
			PropertyOptionList coding = new PropertyOptionList("CodingStyle", this);
			coding.Description = TaskString("CodingStyle.Description");
			coding.AppendCRLF = false;
			coding.Options.Add("EFFECT", "(PARAM=EFFECT)", TaskString("CodingStyle_EFFECT"));
			coding.Options.Add("REFERENCE", "(PARAM=REF REF=LAST)", TaskString("CodingStyle_REFERENCE"));
			coding.Value = coding.Options["EFFECT"];
			Properties.Add(coding);
		}
	}
}
