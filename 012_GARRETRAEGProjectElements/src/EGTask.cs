using System;
using System.Collections;
using System.Xml;
using GARRETRA.EG.Tasks.Framework;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A task of an add-in, such as a statistical analysis. A task of a task plug-in holds the
	/// plug-in's class id (ClassID child) and its state (State child) instead of a program: the
	/// code it submits is the program that the plug-in makes from that state and the task's
	/// input data.
	/// </summary>
	public class EGTask : SubmitableElement
	{
		private string m_strClassID = string.Empty;
		private string m_strState = string.Empty;

		internal EGTask() : base(TaskType.EGTask)
		{
		}

		/// <summary>
		/// The data of the project that the task reads.
		/// </summary>
		public ArrayList GetParents()
		{
			ArrayList parents = new ArrayList();
			foreach (string strID in InputIDs)
			{
				Element parent = Container.GetElement(strID);
				if (null != parent)
				{
					parents.Add(parent);
				}
			}
			return parents;
		}

		/// <summary>
		/// The class id of the task plug-in; empty for a task with a fixed program.
		/// </summary>
		public string ClassID
		{
			get { return m_strClassID; }
			set
			{
				m_strClassID = value;
				SetModified();
			}
		}

		/// <summary>
		/// The plug-in's state of the task (its XmlState).
		/// </summary>
		public string State
		{
			get { return m_strState; }
			set
			{
				m_strState = value;
				SetModified();
			}
		}

		/// <summary>
		/// The plug-in's program for the task, or the fixed program of a task without a plug-in.
		/// </summary>
		/// <exception cref="InvalidOperationException">The plug-in is not installed, or its program
		/// can't run (the message says why).</exception>
		public override string SubmitString
		{
			get
			{
				if (m_strClassID.Length == 0)
				{
					return base.SubmitString;
				}
				TaskModel task = CreateTask();
				bool bValid;
				string strReason;
				task.GARRETRACodeValidity(out bValid, out strReason);
				if (!bValid)
				{
					throw new InvalidOperationException(string.Format("\"{0}\" can't run: {1}", Label, strReason));
				}
				return task.GARRETRACode();
			}
			set { base.SubmitString = value; }
		}

		/// <summary>
		/// The plug-in's model of the task: connected to the task's first input data, with the
		/// task's state.
		/// </summary>
		/// <exception cref="InvalidOperationException">The plug-in is not installed.</exception>
		public TaskModel CreateTask()
		{
			Type type = null == ProjectCollection.AddInReg ? null : ProjectCollection.AddInReg.FindTaskType(m_strClassID);
			if (null == type)
			{
				throw new InvalidOperationException(string.Format("The task plug-in {0} of \"{1}\" is not installed", m_strClassID, Label));
			}
			TaskModel task = (TaskModel)Activator.CreateInstance(type);
			ArrayList parents = GetParents();
			ICanBeInputData input = parents.Count > 0 ? parents[0] as ICanBeInputData : null;
			task.Connect(null == input ? null : input.ActiveDataSource);
			if (m_strState.Length > 0)
			{
				task.LoadXmlState(m_strState);
			}
			return task;
		}

		internal override void Read(XmlElement node)
		{
			base.Read(node);
			m_strClassID = ChildText(node, "ClassID");
			XmlElement state = node["State"];
			m_strState = null == state || null == state.FirstChild ? string.Empty : state.InnerXml;
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "ClassID", m_strClassID);
			XmlElement state = node["State"];
			if (null != state)
			{
				node.RemoveChild(state);
			}
			if (m_strState.Length > 0)
			{
				node.AppendChild(node.OwnerDocument.CreateElement("State")).InnerXml = m_strState;
			}
		}
	}
}
