using System;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.Scripting
{

	/// <summary>
	/// Base for script wrappers of runnable project nodes. It holds the log, the submitted code,
	/// the results and the output datasets, and refreshes them each time the wrapped node reports
	/// it was submitted.
	/// </summary>
	[ComVisible(false)]
	public class SubmitableElement : Element
	{
		protected Log _log = null;
		protected TaskCode _taskCode = null;
		protected OutputDatasets _outputDatasets = null;
		protected Results _results = null;

		public SubmitableElement (object parent, GARRETRA.EG.ProjectElements.SubmitableElement element) : base(parent, element)
		{
			_outputDatasets = new OutputDatasets(this);
			_results = new Results(this);
			// The wrapper subscribes to the node's job events and never unsubscribes, so the node
			// keeps this wrapper alive as long as the node itself lives.
			element.JobStateChanged += new GARRETRA.EG.ProjectElements.SubmitJobEventHandler(OnStateChanged);
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the underlying element
		/// </summary>
		protected internal GARRETRA.EG.ProjectElements.SubmitableElement Element
		{
			get { return (GARRETRA.EG.ProjectElements.SubmitableElement)element; }
			set { element = value; }
		}

		#endregion

		#region Protected and Private Methods

		/// <summary>
		/// Rebuilds the log and task code from the IDs stored on the node. Both are reset to null
		/// first, so a missing log or code element leaves them null instead of stale.
		/// </summary>
		protected internal override void Init(ProjectCollection pc)
		{
			GARRETRA.EG.ProjectElements.SubmitableElement submitElement = element as GARRETRA.EG.ProjectElements.SubmitableElement;
			base.Init (pc);
			_log = null;
			_taskCode = null;
			// The element is looked up by ID. A missing or mismatched element gives null and the
			// wrapper is skipped.
			GARRETRA.EG.ProjectElements.Log log = pc.GetElement(submitElement.LogID) as GARRETRA.EG.ProjectElements.Log;
			if (log != null)
			{
				_log = new Log(this, log);
			}
			GARRETRA.EG.ProjectElements.Code code = pc.GetElement(submitElement.CodeID) as GARRETRA.EG.ProjectElements.Code;
			if (code != null)
			{
				_taskCode = new TaskCode(this, code);
			}
			// Results and output data are appended here and are not cleared first, so calling Init
			// twice on the same wrapper duplicates entries.
			foreach (string resultID in submitElement.ResultsList)
			{
				GARRETRA.EG.ProjectElements.ODSResult resultElement = pc.GetElement(resultID) as GARRETRA.EG.ProjectElements.ODSResult;
				if (resultElement != null)
				{
					Result result = new Result(this, resultElement);
					result.Init(pc);
					_results.AddElement(result);
				}
			}
			foreach (string dataID in submitElement.OutputDataList)
			{
				GARRETRA.EG.ProjectElements.OutputData data = pc.GetElement(dataID) as GARRETRA.EG.ProjectElements.OutputData;
				if (data!= null)
				{
					OutputData od = new OutputData(this, data);
					od.Init(pc);
					_outputDatasets.AddElement(od);
				}
			}
		}
		/// <summary>
		/// Only the Submitted state triggers a refresh. Every other job state leaves the wrappers
		/// as they are.
		/// </summary>
		protected virtual void OnStateChanged(object sender, GARRETRA.EG.ProjectElements.SubmitJobEventArgs e)
		{
			if (e.State == GARRETRA.EG.ProjectElements.SubmitJobState.Submitted)
			{
                GARRETRA.EG.ProjectElements.SubmitableElement submitElement = element as GARRETRA.EG.ProjectElements.SubmitableElement;
				_results.Update(submitElement.ResultsList);
				_outputDatasets.Update(submitElement.OutputDataList);
				// Unlike Init, this reads from the global project rather than a passed collection.
				// When the log is missing, a Log wrapper may be created around null or retargeted
				// to null.
				GARRETRA.EG.ProjectElements.Log log = GARRETRA.EG.ProjectElements.Project.EGProject.GetElement(submitElement.LogID) as GARRETRA.EG.ProjectElements.Log;
				if (_log == null)
				{
					_log = new Log(this, log);
				}
				else
				{
					// Retargeting the existing wrapper keeps any reference a script already holds
					// pointing at the current log.
					_log.Element = log;
				}
				GARRETRA.EG.ProjectElements.Code code = GARRETRA.EG.ProjectElements.Project.EGProject.GetElement(submitElement.CodeID) as GARRETRA.EG.ProjectElements.Code;
				if (_taskCode == null)
				{
					_taskCode = new TaskCode(this, code);
				}
				else
				{
                    // The existing TaskCode wrapper is kept and repointed, for the same reason as
                    // the log.
                    _taskCode.Element = code;
                }
            }
        }
        #endregion
        #region ISASEG_Code Members

        /// <summary>
        /// Gets or Sets a value indicating whether global options for graph 
        /// image format, html style, rtf style, etc,  are used when generating 
        /// output.
        /// </summary>
        /// <returns>true if global options will be used, false otherwise.</returns>
        /// <remarks>
        /// <p>
        /// This property concerns the global options as specified in the
        /// Output options dialog.
        /// Setting this value to true will cause the graph image format,
        /// html style, rtf style, graph pdf style, graph size, listing/html
        /// active state, rtf active state, and pdf active state properties
        /// to default to the value specified in the global options dialog.
        /// </p>
        /// <p>
        /// Setting this value to false will cause the graph image format,
        /// html style, rtf style, graph pdf style, graph size, listing/html
        /// active state, rtf active state, and pdf active state properties
        /// to retain the values set in the code node.
        /// </p>
        /// <p>
        /// Setting any of the following properties for graph image format,
        /// html style, rtf style, graph pdf style or graph size will 
        /// set this property to false .
        /// </p>
        /// </remarks>
        public bool UseApplicationOptions
        {
            get
            {
                // The getter reads the node's UseGlobalOptions flag straight through.
                return Element.UseGlobalOptions;
            }
            set
            {
                Element.UseGlobalOptions = value;
            }
        }
		///<summary >
		///Gets or sets the ODS style for the HTML output.
		///</summary>
		public string HTMLODSStyle
		{
			get
			{
				// The getters return the effective value, so they can report the global option
				// while the setters write only the override.
				return Element.HtmlStyleNameEffective;
			}
			set
			{
				Element.HtmlStyleNameOverride = value;
			}
		}

		///<summary >
		///Gets or sets the ODS style for the RTF output.
		///</summary>
		public string RTFODSStyle
		{
			get
			{
				return Element.RtfStyleEffective;
			}
			set
			{
				Element.RtfStyleOverride = value;
			}
		}

		///<summary >
		///Gets or sets the ODS style for the PDF output.
		///</summary>
		public string PDFODSStyle
		{
			get
			{
				return Element.PdfStyleEffective;
			}
			set
			{
				Element.PdfStyleOverride = value;
			}
		}

		///<summary >
		///Gets or sets a value indicating whether to generate the HTML output.
		///</summary>
		public bool GenHTML
		{
			get
			{
				return Element.HtmlActiveEffective;
			}
			set
			{
				Element.HtmlActiveOverride = value;
			}
		}

		///<summary >
		///Gets or sets a value indicating whether to generate the RTF output.
		///</summary>
		public bool GenRTF
		{
			get
			{
				return Element.RtfActiveEffective;
			}
			set
			{
				Element.RtfActiveOverride = value;
			}
		}
		///<summary >
		///Gets or sets a value indicating whether to generate the PDF output.
		///</summary>
		public bool GenPDF
		{
			get
			{
				return Element.PdfActiveEffective;
			}
			set
			{
				Element.PdfActiveOverride = value;
			}
		}

		///<summary >
		///Gets or sets a value indicating whether to generate the LISTING output.
		///</summary>
		public bool GenListing
		{
			get
			{
				return Element.ListingActiveEffective;
			}
			set
			{
				Element.ListingActiveOverride = value;
			}
		}

		///<summary >
		///Gets or sets the graph image format.
		///</summary>
		public string GraphImageFormat
		{
			// Any device value not mapped below returns an empty string rather than failing.
			get
			{
                // get the image format of the graphs
				string imageFormat = string.Empty;
				switch (Element.GraphDeviceEffective)
				{
					case Utilities.GarretraGraphDevice.ActiveX:
						imageFormat = "ACTIVEX";
						break;
					case Utilities.GarretraGraphDevice.Java:
						imageFormat = "JAVA";
						break;
					case Utilities.GarretraGraphDevice.Jpeg:
						imageFormat = "JPEG";
						break;
					case Utilities.GarretraGraphDevice.Gif:
						imageFormat = "GIF";
						break;
					case Utilities.GarretraGraphDevice.ActiveXImageGraphRegion:
						imageFormat = "ACTIVEXIMAGE";
						break;
					case Utilities.GarretraGraphDevice.JavaImageGraphRegion:
						imageFormat = "JAVAIMAGE";
						break;
					case Utilities.GarretraGraphDevice.GarretraEmf:
						imageFormat = "SASEMF";
						break;
				}
				return imageFormat;
			}
			set
			{
                // set the image format of the graphs
				switch (value.ToUpper())
				{
					case "ACTIVEX":
						Element.GraphDeviceOverride = Utilities.GarretraGraphDevice.ActiveX;
						break;
					case "JAVA":
						Element.GraphDeviceOverride = Utilities.GarretraGraphDevice.Java;
						break;
					case "JPEG":
						Element.GraphDeviceOverride = Utilities.GarretraGraphDevice.Jpeg;
						break;
					case "GIF":
						Element.GraphDeviceOverride = Utilities.GarretraGraphDevice.Gif;
						break;
					case "ACTIVEXIMAGE":
						Element.GraphDeviceOverride = Utilities.GarretraGraphDevice.ActiveXImageGraphRegion;
						break;
					case "JAVAIMAGE":
						Element.GraphDeviceOverride = Utilities.GarretraGraphDevice.JavaImageGraphRegion;
						break;
					case "SASEMF":
						Element.GraphDeviceOverride = Utilities.GarretraGraphDevice.GarretraEmf;
						break;
					// Unknown names throw a ScriptingException with the invalid-format return
					// code, and the graph device is left unchanged.
					default:
						string message = string.Format(Application.GetErrorString("EG_E_INVALID_GRAPH_IMAGE_FORMAT"), value);
						throw new ScriptingException(SASEGReturnCodes.EG_E_INVALID_GRAPH_IMAGE_FORMAT, message);
				}
			}
		}

		#endregion
	}
}
