using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Utilities;

namespace TaskExample
{
	/// <summary>
	/// Plays the host of a task plug-in: loads the task class from its assembly in the folder of
	/// installed tasks, connects it to a member of the stand-in catalogue, fills its roles and
	/// settings from the arguments (or loads a saved state), and prints whether its program can
	/// run and the program. With --dialog it first opens the task's dialog, and goes on after
	/// OK.
	/// </summary>
	internal class Program
	{
		private const string DefaultTask = "GARRETRA.EG.Tasks.LinearRegression:GARRETRA.EG.Tasks.LinearRegression.LinearRegressionModel";
		private const string DefaultData = "GARRETRA:\\Dataset\\localhost\\Sample\\FITNESS";

		[STAThread]
		private static int Main(string[] args)
		{
			string task = DefaultTask;
			string data = DefaultData;
			string stateIn = null;
			string stateOut = null;
			bool dialog = false;
			int first = 0;
			for (; first < args.Length && args[first].StartsWith("--"); first++)
			{
				if (args[first] == "--dialog")
				{
					dialog = true;
					continue;
				}
				if (first + 1 >= args.Length)
					return Usage();
				switch (args[first])
				{
					case "--task": task = args[++first]; break;
					case "--data": data = args[++first]; break;
					case "--state": stateIn = args[++first]; break;
					case "--save": stateOut = args[++first]; break;
					default: return Usage();
				}
			}
			try
			{
				string[] names = task.Split(':');
				Assembly assembly = Assembly.LoadFrom(Path.Combine(EGEnvironment.BuiltInTasksFolder, names[0] + ".dll"));
				TaskModel model = (TaskModel)Activator.CreateInstance(assembly.GetType(names[1], true));
				model.Connect(data);
				if (stateIn != null)
					model.LoadXmlState(File.ReadAllText(stateIn));
				for (int i = first; i < args.Length; i++)
					Apply(model, args[i]);
				if (dialog)
					using (TaskDialog form = new TaskDialog(model))
						if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
						{
							Console.WriteLine("Cancelled.");
							return 1;
						}
				bool valid;
				string reason;
				model.GARRETRACodeValidity(out valid, out reason);
				Console.WriteLine("Task: {0} on {1}", model.TaskName, model.ActiveData.ShortName);
				Console.WriteLine("Valid: {0}{1}", valid, valid ? string.Empty : " (" + reason + ")");
				Console.WriteLine();
				Console.WriteLine(model.GARRETRACode());
				if (stateOut != null)
					File.WriteAllText(stateOut, model.XmlState);
				return valid ? 0 : 1;
			}
			catch (Exception e)
			{
				Console.Error.WriteLine(e.Message);
				return 2;
			}
		}

		/// <summary>
		/// NAME=VALUE: a role and its variables (RoleINDEP=Age,RunTime), a dataset the task reads
		/// or writes and the open name of its member (AdditionalDataToPredict=GARRETRA:\...), or a
		/// property by its path of names (PredictionsGroup/Properties_OriginalSample=true): a bool, a number, a
		/// text, the options to select of an option list, or the effects of a model (GLMEffects=A,A*B).
		/// </summary>
		private static void Apply(TaskModel model, string arg)
		{
			int eq = arg.IndexOf('=');
			if (eq < 0)
				throw new ArgumentException("Not NAME=VALUE: " + arg);
			string name = arg.Substring(0, eq);
			string value = arg.Substring(eq + 1);
			Role role = model.State.Roles[name];
			if (role != null)
			{
				foreach (string v in value.Split(','))
				{
					if (model.ActiveData.Columns[v] == null)
						throw new ArgumentException("No column " + v + " for role " + name);
					role.Variables.Add(model.ActiveData.Columns[v]);
				}
				return;
			}
			Dataset data = model.State.InputData[name] != null ? model.State.InputData[name] : model.State.OutputData[name];
			if (data != null)
			{
				string[] parts = value.Split('\\');
				data.Server = parts[parts.Length - 3];
				data.Libref = GARRETRA.EG.SDS.Model.Library.LibrefFromName(data.Server, parts[parts.Length - 2]);
				data.Member = parts[parts.Length - 1];
				return;
			}
			Property p = null;
			PropertyCollection properties = model.State.Properties;
			foreach (string part in name.Split('/'))
			{
				p = properties == null ? null : properties[part];
				properties = p is PropertyGroup ? ((PropertyGroup)p).Properties : null;
			}
			if (p is PropertyBool)
				((PropertyBool)p).Value = bool.Parse(value);
			else if (p is PropertyDouble)
				((PropertyDouble)p).Value = double.Parse(value, CultureInfo.InvariantCulture);
			else if (p is PropertyString)
				((PropertyString)p).Value = value;
			else if (p is PropertyOptionList)
				foreach (string option in value.Split(','))
				{
					if (((PropertyOptionList)p).Options[option] == null)
						throw new ArgumentException("No option " + option + " of setting " + name);
					((PropertyOptionList)p).Options[option].Selected = true;
				}
			else if (p is PropertyGLMEffects)
				foreach (string effect in value.Split(','))
					((PropertyGLMEffects)p).Effects.Add(effect, effect, IsClassEffect(model, effect));
			else
				throw new ArgumentException("No role or setting " + name);
		}

		/// <summary>
		/// An effect (variables crossed with '*') is a class effect when each of its variables is
		/// in the task's RoleCLASS.
		/// </summary>
		private static bool IsClassEffect(TaskModel model, string effect)
		{
			Role classes = model.State.Roles["RoleCLASS"];
			foreach (string v in effect.Split('*'))
				if (classes == null || !classes.Variables.Contains(v))
					return false;
			return true;
		}

		private static int Usage()
		{
			Console.Error.WriteLine("TaskExample [--task ASSEMBLY:CLASS] [--data OPENNAME] [--state FILE] [--save FILE] [--dialog] [NAME=VALUE ...]");
			return 2;
		}
	}
}
