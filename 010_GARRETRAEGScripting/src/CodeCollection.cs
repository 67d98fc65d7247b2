/*
 * Scripting collection of code wrappers whose Add creates a new code task in the open project,
 * registers it there, then wraps it and adds the wrapper.
 */
using System.Collections;
using System.Runtime.InteropServices;

using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	[ClassInterface(ClassInterfaceType.None)]
	public class CodeCollection : Collection, ISASEGCodeCollection, IEnumerable
	{
		public CodeCollection(object parent) : base(parent)
		{
		}
		#region ISASEGCodeCollection Members
		public ISASEGCode Add()
		{
			Code returnCode = null;
			// With no open project, Add returns null and adds nothing.
			if (GARRETRA.EG.ProjectElements.Project.EGProject != null)
			{
				CodeTask codeTask = new CodeTask(Project.EGProject.GetDefaultCodeName(), "");
				Project.EGProject.AddElement(codeTask);
				returnCode = new Code(this, codeTask);
				AddElement(returnCode);
			}
			return returnCode;
		}
		#endregion
	}
}
