/*
 * Wraps a query task for scripting, tagged egQuery. The constructor creates empty task and
 * parameter lists, and Init fills them from the query model's parameters and from the EG tasks
 * that use this query as data. The observation and output settings are read and written directly
 * on the model element, while the output type and table name setters check their input and throw
 * ScriptingExceptions with specific codes. Run, PromptForParameters, ResetParameters and Validate
 * forward to the element or to Application.RunElement.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
	/// Summary description for Query.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None), ProgId(""), Guid("B7BE68E0-1F59-4f3b-94E9-1331ED0767F0")]
	public class Query : SubmitableElement, ISASEGQuery
	{
		/// <summary>
		/// Holds the tasks that use this query as input; filled in Init.
		/// </summary>
		private Tasks _tasks = null;
		/// <summary>
		/// Holds wrappers for the query model's parameters; filled in Init.
		/// </summary>
		private QueryParameterList _parameterList = null;

		public Query(object parent, GARRETRA.EG.ProjectElements.Query element) : base(parent, element)
		{
			type = SASEGItemType.egQuery;
			_tasks = new Tasks(this);
			_parameterList = new QueryParameterList(this);
		}
		internal new GARRETRA.EG.ProjectElements.Query Element
		{
			get
			{
				return (GARRETRA.EG.ProjectElements.Query)element;
			}
			set
			{
				element = value;
			}
		}

		protected internal override void Init(GARRETRA.EG.ProjectElements.ProjectCollection pc)
		{
			// Base initialisation runs first; the parameter and task lists are filled after it.
			base.Init(pc);

			// Create the Parameter List
			GARRETRA.EG.QueryModel.ISASQueryModelParameter[] parameterItems = this.Element.QueryModel.GetParameterlist().GetParameterItems();
			// A null parameter array means the query has no parameters, and the list stays empty.
			if (parameterItems != null)
			{
				foreach(GARRETRA.EG.QueryModel.ISASQueryModelParameter param in parameterItems)
				{
					QueryParameter tempParam = new QueryParameter(this, param);
					tempParam.Init(pc);
					this._parameterList.AddElement(tempParam);
				}
			}
			// end create parameter list

			// create tasks list
			ArrayList tasksInProject = pc.GetTasksThatUseThisData(this.Element);
			// Only objects that are EGTask instances with TypeOfTask equal to EGTask become Task
			// wrappers; all other users of the query are skipped.
			if (tasksInProject != null)
			{
				foreach (object elem in tasksInProject)
				{
					EGTask egTask = elem as EGTask;
					if (egTask != null && egTask.TypeOfTask == TaskType.EGTask)
					{
						Task tempTask = new Task(this, egTask);
						tempTask.Init(pc);
						this._tasks.AddElement(tempTask);
					}
				}
			}
		}

		#region ISASEGQuery Members

		public ISASEGNotes Notes
		{
			get
			{
				// Returns the notes collection kept in the base class field.
				return notes;
			}
		}

		public ISASEGOutputDatasets OutputDatasets
		{
			get
			{
				// Returns the output datasets held by the base class.
				return _outputDatasets;
			}
		}

		public ISASEGPublishActions PublishActions
		{
			get
			{
				return _publishActions;
			}
		}

		public ISASEGTasks Tasks
		{
			get
			{
				return _tasks;
			}
		}

		public ISASEGLog Log
		{
			get
			{
				return _log;
			}
		}

		public ISASEGTaskCode TaskCode
		{
			get
			{
				return _taskCode;
			}
		}

		public void PromptForParameters()
		{
			this.Element.PromptForParameters();
		}

		public ISASEGQueryParameterList Parameters
		{
			get
			{
				return _parameterList;
			}
		}

		public void ResetParameters()
		{
			this.Element.ResetParameters();
		}

		public bool Validate(out string log)
		{
			// The log starts empty and is passed by reference, so the element can append its
			// messages before it reports validity.
			log = string.Empty;
			return this.Element.Validate(ref log);
		}


		public void Run()
		{
			Application.RunElement(this.Element);
		}

		public bool QueryInObsEnabled
		{
			get
			{
				return this.Element.InObsEnabled;
			}
			set
			{
				this.Element.InObsEnabled = value;
			}
		}

		public int QueryInObs
		{
			get
			{
				return this.Element.InObs;
			}
			set
			{
				this.Element.InObs = value;
			}
		}

		public bool QueryOutObsEnabled
		{
			get
			{
				return this.Element.OutObsEnabled;
			}
			set
			{
				this.Element.OutObsEnabled = value;
			}
		}

		public int QueryOutObs
		{
			get
			{
				return this.Element.OutObs;
			}
			set
			{
				this.Element.OutObs = value;
			}
		}

		public string QueryOutputTableType
		{
			get
			{
				// Any query type not named in the switch leaves the empty string as the result.
				string retVal = string.Empty;
				switch(this.Element.QueryType)
				{
					case GARRETRA.EG.QueryModel.QUERY_OP_TYPE.QUERY_OP_DATASET:
						retVal = "TABLE";
						break;
					case GARRETRA.EG.QueryModel.QUERY_OP_TYPE.QUERY_OP_REPORT:
						retVal = "REPORT";
						break;
					case GARRETRA.EG.QueryModel.QUERY_OP_TYPE.QUERY_OP_VIEW:
						retVal = "VIEW";
						break;
					case GARRETRA.EG.QueryModel.QUERY_OP_TYPE.QUERY_OP_GLOBAL:
						retVal = "USEAPPOPTION";
						break;
				}
				return retVal;
			}
			set
			{
				// Matching ignores case because the value is upper-cased first; e.g. "view"
				// becomes "VIEW" and selects QUERY_OP_VIEW. Any other text throws
				// EG_E_INVALID_OUTPUT_TABLE_TYPE, and a null value fails in ToUpper.
				switch(value.ToUpper())
				{
					case "TABLE":
						this.Element.QueryType = GARRETRA.EG.QueryModel.QUERY_OP_TYPE.QUERY_OP_DATASET;
						break;
					case "REPORT":
						this.Element.QueryType = GARRETRA.EG.QueryModel.QUERY_OP_TYPE.QUERY_OP_REPORT;
						break;
					case "VIEW":
						this.Element.QueryType = GARRETRA.EG.QueryModel.QUERY_OP_TYPE.QUERY_OP_VIEW;
						break;
					case "USEAPPOPTION":
						this.Element.QueryType = GARRETRA.EG.QueryModel.QUERY_OP_TYPE.QUERY_OP_GLOBAL;
						break;
					default:
						// we didn't match anything, this isn't supported
						string errMsg = string.Format(Application.GetErrorString("EG_E_INVALID_OUTPUT_TABLE_TYPE"), value);
						throw new ScriptingException(SASEGReturnCodes.EG_E_INVALID_OUTPUT_TABLE_TYPE, errMsg);
				}
			}
		}

		public string QueryOutputTableName
		{
			get
			{
				// Returns the element's combined libref string, the form this setter takes apart.
				return this.Element.LibrefString;
			}
			set
			{
				// Trims, then splits at the first dot; e.g. " work.out " becomes "work.out" with
				// the dot at 4, giving libref "work" and member "out". A missing dot (-1) or a
				// leading dot (0) throws EG_E_INVALIDLIBREFFORMAT.
				value = value.Trim();
				int indexOfDot = value.IndexOf('.');
				if(indexOfDot > 0)
				{
					string libref = value.Substring(0, indexOfDot);
					// Everything after the first dot becomes the member name, so further dots stay
					// in it and go through the name check.
					string dsName = value.Substring(indexOfDot + 1);
					// The libref may be up to 8 characters and the member name up to 32, as
					// checked by IsValidGARRETRAName.
					if(GARRETRA.EG.Utilities.UtilityFunctions.IsValidGARRETRAName(libref, 8))
					{
						if(GARRETRA.EG.Utilities.UtilityFunctions.IsValidGARRETRAName(dsName, 32))
						{
							this.Element.SetLibRefString(libref, dsName);
						}
						else
						{
							string errMsg = string.Format(Application.GetErrorString("EG_E_INVALIDDATASETNAME"), value);
							throw new ScriptingException(SASEGReturnCodes.EG_E_INVALIDDATASETNAME, errMsg);
						}
					}
					else
					{
						string errMsg = string.Format(Application.GetErrorString("EG_E_INVALIDLIBRARYNAME"), value);
						throw new ScriptingException(SASEGReturnCodes.EG_E_INVALIDLIBRARYNAME, errMsg);
					}
				}
				else
				{
					// couldn't figure out what the table should be called, so we're about to put out
					// an error here
					string errMsg = string.Format(Application.GetErrorString("EG_E_INVALIDLIBREFFORMAT"), value);
					throw new ScriptingException(SASEGReturnCodes.EG_E_INVALIDLIBREFFORMAT, errMsg);
				}
			}
		}

		#endregion
	}
}
