using System;
using System.Xml;

namespace GARRETRA.EG.Tasks.Framework
{
	/// <summary>
	/// The task's saved state (XmlState) and the helpers that convert state saved before
	/// version 3.
	/// </summary>
	public abstract partial class TaskModel
	{
		public string XmlState
		{
			get { return string.Empty; }
			set { OnXmlStateChanged(EventArgs.Empty); }
		}

		public void XmlNodeToByRole(XmlNode n, string role) { }
		public void XmlNodeToClassRole(XmlNode n, string role) { }
		public void XmlNodeToVarRole(XmlNode n, string role) { }
		public void XmlNodeToTaskVarFormat(XmlNode n) { }
		public void XmlNodeToTaskVarLabel(XmlNode n) { }
		public void XmlNodeToTitles(XmlNode n, string[,] map) { }
		public void XmlNodeValueFromFlagToPropertyBool(PropertyGroup g, string prop, XmlNode n, int flag) { }
		public void XmlNodeValueFromFlagToPropertyBool(string prop, XmlNode n, int flag) { }
		public void XmlNodeValueToInputDataSetName(string ds, XmlNode n, string server) { }
		public void XmlNodeValueToOutputDataSetName(string ds, XmlNode n, string server) { }
		public void XmlNodeValueToPropertyBool(PropertyGroup g, string prop, XmlNode n) { }
		public void XmlNodeValueToPropertyBool(string prop, XmlNode n) { }
		public void XmlNodeValueToPropertyDouble(PropertyGroup g, string prop, XmlNode n) { }
		public void XmlNodeValueToPropertyDouble(string prop, XmlNode n) { }
	}
}
