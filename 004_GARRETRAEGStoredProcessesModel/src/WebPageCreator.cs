/*
 * Turns a set of stored-process parameter definitions into a standalone HTML 4.01 form page with
 * embedded JavaScript validation, then writes it to disk after asking the user, through an
 * AppNotification, how to handle a missing directory or an existing file. Callers fill the public
 * fields, above all Parameters, which maps parameter ids to SPParameter objects, and
 * ParameterGroups, a tree whose SPParameterGroup nodes name the first and last id of a chain
 * linked by NextParameterId. generateWebPage then calls BuildPage. BuildPage walks the group tree,
 * sorts each parameter into deleted, hidden or not modifiable, gives the rest unique lowercased
 * JavaScript names, and emits one validation object per required or constrained parameter,
 * followed by fixed validator functions. It then builds the form body group by group from the
 * HiddenInput, RadioButtonInput, TextInput and TextAreaInput helpers, with localized text looked
 * up through r.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Collections;
using System.Resources;
using System.Reflection;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.StoredProcesses.Model
{
    /// <summary>
    /// Holds its whole configuration in public fields that BuildPage reads directly, so Parameters,
    /// ParameterGroups, Name, Description, HTTPMethod, WebURL and the file location must all be
    /// assigned before generateWebPage is called. No field is checked for null before use. An
    /// instance keeps no state between calls except the lazily loaded resource manager, so one
    /// instance can generate several pages if the fields are reassigned in between.
    /// </summary>
    public class WebPageCreator
    {
        /// <summary>
        /// Pairs a parameter id with the name its JavaScript validation object will use. Names
        /// start as the lowercased GARRETRA variable name and may later get a numeric suffix to
        /// keep them unique. CompareTo orders entries by name with the culture-sensitive string
        /// comparison. The argument must itself be a Parm: for any other object the as-cast yields
        /// null, and reading its name then throws a NullReferenceException.
        /// </summary>
        private class Parm : IComparable
        {
            /// <summary>
            /// Key into the Parameters hashtable, used to get the SPParameter back when the
            /// validation objects are emitted.
            /// </summary>
            string m_parmId;
            /// <summary>
            /// Lowercased variable name, possibly with a suffix such as "_1"; "obj_" is prefixed to
            /// it to form the JavaScript variable name.
            /// </summary>
            string m_name;

            public int CompareTo(object o) {
                Parm other = o as Parm;
                return m_name.CompareTo(other.m_name);
            }
            public string Name {
                get { return m_name;  }
                set { m_name = value; }
            }
            public string ParmId {
                get { return m_parmId;  }
                set { m_parmId = value; }
            }
        }

        /// <summary>
        /// Selects the submission target. IntrNet writes the _service and _program hidden fields
        /// from WebServiceName and WebProgramName, and turns hidden parameters into hidden inputs.
        /// StoredProcess writes _program from the metadata path, drops invisible groups entirely
        /// and leaves non-modifiable parameters out of validation.
        /// </summary>
        public enum WebPageType { IntrNet, StoredProcess };

        /// <summary>
        /// Receives every prompt the class raises, both the directory and overwrite questions and
        /// the write-error dialog.
        /// </summary>
        private AppNotification m_notification;
        /// <summary>
        /// Created on first use by the RM property and then reused for every lookup.
        /// </summary>
        private ResourceManager m_rm;
        
        /// <summary>
        /// HTML-encoded into the page's h1 heading.
        /// </summary>
        public string Description      = null;
        /// <summary>
        /// Folder part of the stored-process path. For StoredProcess pages it is joined with Name
        /// and any backslashes become forward slashes.
        /// </summary>
        public string FullMetadataPath = null;
        /// <summary>
        /// Target directory. It is created on request if missing and is combined with HTMLFileName
        /// to form the output path.
        /// </summary>
        public string HTMLFilePath     = null;
        /// <summary>
        /// File name written inside HTMLFilePath. FileMode.Create truncates a file that already
        /// exists.
        /// </summary>
        public string HTMLFileName     = null;
        /// <summary>
        /// Copied, HTML-encoded, into the form's method attribute.
        /// </summary>
        public string HTTPMethod       = null;
        /// <summary>
        /// Used both as the page title and as the last segment of the StoredProcess _program path.
        /// </summary>
        public string Name 		       = null;
        /// <summary>
        /// Maps parameter ids to SPParameter objects. Every id reached by following NextParameterId
        /// from a group's FirstParameterID must be present, because a missing key returns null and
        /// the next member access throws.
        /// </summary>
        public Hashtable Parameters	   = null;
	    /// <summary>
	    /// Tree walked from Root by GatherParameters. Its SPParameterGroup nodes set the order of
	    /// the tables and the group breadcrumbs shown in each table header.
	    /// </summary>
	    public HierarchicalHashtable ParameterGroups= null;
        /// <summary>
        /// Value of the hidden _program field on IntrNet pages.
        /// </summary>
        public string WebProgramName   = null;
        public string RepositoryName   = null;
        /// <summary>
        /// Emitted as the hidden _service field on IntrNet pages unless it is the empty string.
        /// </summary>
        public string WebServiceName   = null;
        /// <summary>
        /// HTML-encoded into the form's action attribute.
        /// </summary>
        public string WebURL           = null;

        /// <summary>
        /// Loads the "Translate" resources from the assembly of the runtime type on first access.
        /// Later calls reuse the same ResourceManager.
        /// </summary>
        private ResourceManager RM
        {
            get {
                if (m_rm == null)
                    m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", GetType().Assembly);
                return m_rm;
            }
        }
        /// <summary>
        /// Returns the localized string for the key, or null when the key is absent. Concatenating
        /// null adds nothing, so a missing key silently leaves out that text or script line.
        /// </summary>
        private string r(string key) {
            return RM.GetString(key);
        }

        /// <summary>
        /// HTML-encodes a value so it can sit inside a double-quoted attribute or in element text.
        /// Every caller-supplied value in the markup passes through here.
        /// </summary>
        private static string Encode(string s) {
            return System.Web.HttpUtility.HtmlEncode(s);
        }

        private static string JsEncode(string s) {
            if (s == null)
                return "";
            StringBuilder b = new StringBuilder(s.Length);
            // Each character is handled on its own, so a backslash added by one escape is never
            // escaped a second time.
            foreach (char c in s) {
                switch (c) {
                    case '\\': b.Append("\\\\"); break;
                    case '"':  b.Append("\\\""); break;
                    case '\'': b.Append("\\'");  break;
                    case '\r': b.Append("\\r");  break;
                    case '\n': b.Append("\\n");  break;
                    case '<':  b.Append("\\u003C"); break;
                    case '>':  b.Append("\\u003E"); break;
                    default:
                        if (c < ' ' || c == '\u2028' || c == '\u2029')
                            b.Append("\\u" + ((int)c).ToString("X4"));
                        else
                            b.Append(c);
                        break;
                }
            }
            return b.ToString();
        }

        /// <summary>
        /// Line separator appended after each generated line. The CSS block in BuildPage writes
        /// literal \r\n instead.
        /// </summary>
        private string eol = Environment.NewLine;

        /// <summary>
        /// Stores the notification sink used by generateWebPage. It is not checked here; a null
        /// sink only fails when the first prompt is shown.
        /// </summary>
        public WebPageCreator(AppNotification notify)
	    {
            Notification = notify;
	    }

        /// <summary>
        /// Can be replaced after construction; generateWebPage reads the current value at each
        /// prompt.
        /// </summary>
        public AppNotification Notification {
            get{return m_notification;}
            set{m_notification = value;}
        }
        /// <summary>
        /// Builds the whole page before any prompt, then writes it to HTMLFilePath\HTMLFileName.
        /// Cancel on either prompt throws ApplicationUserCancelException and writes nothing; No on
        /// the overwrite prompt keeps the existing file.
        /// </summary>
        public void generateWebPage(WebPageType wpType, bool CheckForOverwrite) {
            // The page is built before any prompt or file-system change, so an exception from
            // BuildPage leaves the disk untouched and shows no dialog.
            string wp = BuildPage(wpType);

            // Write the new HTML file that includes the dynamic code.
            string absFilename = Path.Combine(HTMLFilePath, HTMLFileName);

            // Only IOException is handled below. Other failures, such as an
            // UnauthorizedAccessException from FileStream, reach the caller unchanged.
            try {
                // The user is asked only when the directory is missing. An existing directory goes
                // straight to the overwrite check.
                if (!Directory.Exists(HTMLFilePath)) {
                    string quest_title = r("Specified directory does not existing");
                    string question    = r("The directory you specified") + HTMLFilePath + r("does not exist.  Do you want me to create it for");
                    // The format string has no placeholders, so post_msg is always the empty
                    // string and HTMLFilePath is ignored.
                    string post_msg    = String.Format("", HTMLFilePath);
                    UtilErrorDialog.EDialogResult result = Notification.InvokeMessageBox(question,
                                                                                         quest_title,
                                                                                         post_msg,
                                                                                         UtilErrorDialog.EButtons.YesNo |
                                                                                         UtilErrorDialog.EButtons.Cancel,
                                                                                         EApplicationNotification.MessageBox);

                    // Yes creates the directory. A failure there becomes a warning exception with
                    // its dialog suppressed. No falls through, so the later FileStream constructor
                    // throws DirectoryNotFoundException, an IOException, which lands in the catch
                    // block and shows the write-error dialog.
                    if (result == UtilErrorDialog.EDialogResult.Yes) {
                        try {
                            Directory.CreateDirectory(HTMLFilePath);
                        }
                        catch (Exception e) {
                            ApplicationWarningException webpageExcept = new ApplicationWarningException(r("Cannot create directory"), e);
                            webpageExcept.ShowErrorDialog = false;
                            throw webpageExcept;
                        }
                    }
                    // Cancel stops before any file is touched.
                    if (result == UtilErrorDialog.EDialogResult.Cancel)
                        throw new ApplicationUserCancelException(r("Directory does not exist"));
                }

                // Cancel stops here; No keeps the existing file and skips the write; Yes continues
                // to the write.
                if (CheckForOverwrite) {
                    // When CheckForOverwrite is false, an existing file is replaced without
                    // asking, because FileMode.Create truncates it.
                    if (File.Exists(absFilename)) {
                        string quest_title = r("Overwrite Existing HTML File?");
                        string question    = r("The HTML file specified") + absFilename + r("already exists. Do you want to overwrite the exis");
                        string post_msg    = String.Format("", HTMLFilePath);
                        UtilErrorDialog.EDialogResult result = Notification.InvokeMessageBox(question,
                                                                                             quest_title,
                                                                                             post_msg,
                                                                                             UtilErrorDialog.EButtons.YesNo |
                                                                                             UtilErrorDialog.EButtons.Cancel,
                                                                                             EApplicationNotification.MessageBox);

                        if (result == UtilErrorDialog.EDialogResult.Cancel)
                            throw new ApplicationUserCancelException(r("File already exists"));
                        if (result == UtilErrorDialog.EDialogResult.No)
                            return;
                    }
                }

                // FileMode.Create makes the file or truncates it. StreamWriter defaults to UTF-8
                // without a byte-order mark, and Close flushes the text and also closes the
                // FileStream.
                FileStream file = new FileStream(absFilename, FileMode.Create);
                StreamWriter sw = new StreamWriter(file);
                sw.Write(wp);
                sw.Close();

            } catch (IOException ioe) {
                // Cancel becomes a user-cancel exception that carries the IOException. Any other
                // answer, Retry included, ends in a warning exception with its dialog suppressed,
                // and nothing is written again within this method.
                string quest_title = r("Error Writing HTML file");
                // The resource text is passed to String.Format with no arguments, so the
                // translated text must not contain format items such as {0}, or Format throws.
                string question    = String.Format(r("There was an error writing the HTML file for the W"));
                string post_msg    = String.Format(r("The application experienced an error when writing"));
                
                UtilErrorDialog.EDialogResult result = Notification.InvokeMessageBox(question,
                                                                                     quest_title,
                                                                                     post_msg,
                                                                                     UtilErrorDialog.EButtons.Retry |
                                                                                     UtilErrorDialog.EButtons.Cancel,
                                                                                     EApplicationNotification.MessageBox);

                if (result == UtilErrorDialog.EDialogResult.Cancel)
                    throw new ApplicationUserCancelException(r("Error Writing HTML file"), ioe);

                ApplicationWarningException webpageExcept = new ApplicationWarningException(r("Error Writing HTML file"), ioe);
                webpageExcept.ShowErrorDialog = false;
                throw webpageExcept;                    
            }
        }

        /// <summary>
        /// Emits a hidden field named after the GARRETRA variable that submits the parameter's default
        /// value unchanged.
        /// </summary>
        private string HiddenInput(SPParameter parm) {
            // The field is named exactly like the visible control would have been, so the
            // receiving program sees the same variable whether the parameter is shown or hidden.
            string sb =  "<input type=\"hidden\" name=\"" + Encode(parm.GARRETRAVariableName) + 
                         "\" value=\""                    + Encode(parm.DefaultValue) + 
                         "\">"                            + eol;
            return sb;
        }

        /// <summary>
        /// Builds a table cell with two radio buttons that share the variable name and submit
        /// "true" or "false". DefaultValue must not be null, because ToLower is called on it.
        /// </summary>
        private string RadioButtonInput(SPParameter parm) {
            string sb, yeschecked="", nochecked="";

            // The comparison ignores case. "TRUE" checks Yes and "False" checks No; any other
            // default, including the empty string, leaves both buttons unchecked.
            if (parm.DefaultValue.ToLower() == "true".ToLower())
                yeschecked = " checked";

            if (parm.DefaultValue.ToLower() == "false".ToLower())
                nochecked = " checked";

            // Both buttons sit in one cell, and the two non-breaking spaces keep the localized Yes
            // label apart from the second button.
            sb = "  <td class=\"dataItem\" valign=\"middle\" align=\"left\">" + eol + 
                 "    <input type=\"radio\" name=\"" + Encode(parm.GARRETRAVariableName) + "\" value=\"true\""  + yeschecked + ">" + r("Yes") + " &#160;&#160;" + eol + 
                 "    <input type=\"radio\" name=\"" + Encode(parm.GARRETRAVariableName) + "\" value=\"false\"" + nochecked  + ">" + r("No")  + eol + 
                 "  </td>" + eol;

            return sb;
        }

        /// <summary>
        /// Builds the value cell for text-like types. If the parameter has enumerated pairs it
        /// produces a select list, with the list size and single or multiple choice taken from the
        /// ListOption bounds; otherwise it produces a single-line text box.
        /// </summary>
        private string TextInput(SPParameter parm) {
            string sb = "  <td class=\"dataItem\" valign=\"middle\" align=\"left\">" + eol;
            // EnumeratedPairs is a two-dimensional array in which each row holds a label in column
            // 0 and a submitted value in column 1. GetLength(0) is the number of rows.
            if (parm.EnumeratedPairs != null &&
                parm.EnumeratedPairs.GetLength(0) > 0) {

                sb += "    <select name=\"" + Encode(parm.GARRETRAVariableName) + "\"";

                // This block of code ensures that if no min or max values were specified, (ie. no ListBox), that Select 1 is allowed
                int min = parm.ListOptionMinimum;
                // An unset bound keeps its sentinel: the minimum stays Int32.MaxValue and the
                // maximum stays Int32.MinValue.
                int max = parm.ListOptionMaximum;

                // When both bounds are unset the control becomes a single-choice dropdown (max 1)
                // that allows an empty choice (min 0).
                if (parm.ListOptionMinimum == Int32.MaxValue && parm.ListOptionMaximum == Int32.MinValue) {
                    min = 0;
                    max = 1;
                }
                // A required parameter may not submit the empty choice, so min rises to 1 and the
                // blank option below is not written.
                if (min == 0 && parm.IsRequired)
                    min = 1;

                // A maximum still unset here means the minimum was given, so any number of rows
                // may be chosen. Example: min 2 and 7 rows give max 7, and the list becomes
                // multiple.
                if (max == Int32.MinValue)
                    max = parm.EnumeratedPairs.GetLength(0);

                // A maximum of 1 makes a one-line dropdown. Otherwise the list box shows at most 5
                // rows: 3 enumerated rows give size 3, and 12 give size 5.
                if (max == 1)
                    sb += " size=\"1\"";
                else {
                    int size = 5;

                    if (parm.EnumeratedPairs.GetLength(0) < 5)
                        size = parm.EnumeratedPairs.GetLength(0);

                    sb += " size=\"" + size.ToString() + "\" multiple";
                }

                // Closes the select tag before the options are written.
                sb += ">" + eol;

                string selected = "";
                // The blank option appears only when min is 0. If only the maximum was set, min
                // keeps the Int32.MaxValue sentinel, so there is no blank option.
                if (min == 0) {
                    // The blank option is preselected only when DefaultValue is exactly the empty
                    // string.
                    if (parm.DefaultValue == "")
                        selected = " selected";
                    sb += "      <option value=\"\"" + selected + "></option>" + eol;
                }

                // Emits the rows in array order. A row is preselected when its value equals
                // DefaultValue exactly (case-sensitive), so at most one distinct default value is
                // marked.
                for (int i=0; i<parm.EnumeratedPairs.GetLength(0); i++) {

                    string label = parm.EnumeratedPairs[i, 0];
                    string value = parm.EnumeratedPairs[i, 1];

                    selected = "";
                    if (parm.DefaultValue == value)
                        selected = " selected";

                    // Labels and values are HTML-encoded separately, so the submitted value can
                    // differ from the text the user sees.
                    sb += "      <option value=\"" + Encode(value) + "\"" + selected + ">" + Encode(label) + "</option>" + eol;
                }
                sb += "    </select>" + eol;

            } else {
                // Text-box path, used when no enumerated rows exist.
                sb += "    <input type=\"text\" name=\"" + Encode(parm.GARRETRAVariableName) + "\"";

                // maxlength is written only for a positive limit, so the Int32.MinValue "unset"
                // sentinel and zero give no limit.
                if (parm.StringLengthMaximum > 0)
                    sb += " maxlength=\"" + parm.StringLengthMaximum + "\"";

                // The default value is HTML-encoded into the value attribute.
                sb += " value=\"" + Encode(parm.DefaultValue) + "\">" + eol;
            }

            sb += "  </td>" + eol;

            return sb;
        }

        /// <summary>
        /// Builds a textarea prefilled with the HTML-encoded default. No rows or cols attributes
        /// are written, so the browser's default size applies.
        /// </summary>
        private string TextAreaInput(SPParameter parm) {
            string sb = "  <td class=\"dataItem\" valign=\"middle\" align=\"left\">" + eol + 
                        "    <textarea name=\"" + Encode(parm.GARRETRAVariableName) + "\">" + Encode(parm.DefaultValue) + "</textarea>" + eol + 
                        "  </td>" + eol;
            return sb;
        }

        /// <summary>
        /// Walks the group tree depth first, parent before children and siblings in order, and adds
        /// every SPParameterGroup that names a first parameter. Nodes of other types, and groups
        /// without parameters, are still descended into. This order later fixes the order of the
        /// tables and of the JavaScript names.
        /// </summary>
        private void GatherParameters(HierarchicalHashtableElement hhe, ArrayList grp) {
            SPParameterGroup pg = hhe as SPParameterGroup;
            if (pg != null) {
                if (pg.FirstParameterID != null)
                    grp.Add(pg);
            }

            if (hhe.HasChildren) {
                for (HierarchicalHashtableElement h = hhe.FirstChild; h != null; h = h.NextSibling)
                    GatherParameters(h, grp);
            }
        }

        /// <summary>
        /// Linear scan over all entries, so renaming n duplicates costs a full pass for each
        /// candidate suffix.
        /// </summary>
        private static bool NameTaken(ArrayList parms, string name) {
            foreach (Parm p in parms)
                if (p.Name == name)
                    return true;
            return false;
        }

        /// <summary>
        /// Builds the whole page in memory in this order: head and CSS; script data from a two-pass
        /// sort of the parameters; fixed validator functions; body with hidden fields; one table
        /// per group; Run button and debug checkbox. It returns the page without writing anything.
        /// </summary>
        private string BuildPage(WebPageType wpType) {
            ArrayList parmGroups = new ArrayList();
            // ParameterGroups must be set, because its Root is read at once.
            GatherParameters(ParameterGroups.Root, parmGroups);

            StringBuilder sb = new StringBuilder();
            // Document head with an HTML-encoded title and a fixed stylesheet. The dataRow1 and
            // dataRow2 classes used by the alternating parameter rows and the tableHead class of
            // the group headers are defined here.
            sb.Append("<!DOCTYPE html PUBLIC \"-//W3C//DTD HTML 4.01 Transitional//EN\">" + eol +
                      "<html>"                                   + eol +
                      "<head>"                                   + eol +
                      "<meta name=\"Generator\" content=\"GARRETRA Enterprise Guide, see http://www.analytics.example/technologies/bi/query_reporting/guide/\">" + eol +
                      "<title>" + Encode(Name) + "</title>"              + eol +
                      "<style type=\"text/css\">"                + eol +
                      "BODY {\r\n" +
                      "       background-color: #FFFFFF;\r\n" +
                      "       text-align: center;\r\n" +
                      "       font-family: Verdana, Arial, Helvetica, sans-serif;\r\n" +
                      "}\r\n\r\n" +
                      "H1 {\r\n" +
                      "     font-family: Arial, Helvetica, sans-serif;\r\n" +
                      "     color: #003399;\r\n" +
                      "     font-weight: bold;\r\n" +
                      "     font-size: medium;\r\n" +
                      "}\r\n\r\n" +
                      "H2 {\r\n" +
                      "     font-family: Arial, Helvetica, sans-serif;\r\n" +
                      "     color: #000000;\r\n" +
                      "     font-weight: bold;\r\n" +
                      "     font-size: small;\r\n" +
                      "}\r\n\r\n" +
                      "A {\r\n" +
                      "    color: #0000CC;\r\n" +
                      "    text-decoration: none;\r\n" +
                      "    font-family: Verdana, Arial, Helvetica, sans-serif;\r\n" +
                      "}\r\n\r\n" +
                      "A:hover {\r\n" +
                      "          text-decoration: underline;\r\n" +
                      "}\r\n\r\n" +
                      ".dataItem {\r\n" +
                      "            font-size: x-small;\r\n" +
                      "            font-weight: normal;\r\n" +
                      "}\r\n\r\n" +
                      ".data {\r\n" +
                      "        border: 1px solid #C0C0C0;\r\n" +
                      "}\r\n\r\n" +
                      "TH {\r\n" +
                      "     background-color: #DCDCDC;\r\n" +
                      "     border:1px solid #C0C0C0;\r\n" +
                      "     font-weight: normal;\r\n" +
                      "     font-size: x-small;\r\n" +
                      "     border-top: 0pt;\r\n" +
                      "     border-left: 0pt;\r\n" +
                      "}\r\n\r\n" +
                      "TD {\r\n" +
                      "     border:1px solid #C0C0C0;\r\n" +
                      "     border-top: 0pt;\r\n" +
                      "     border-left: 0pt;\r\n" +
                      "}\r\n\r\n" +
                      ".dataRow1 {\r\n" +
                      "            background-color: #FFFFFF;\r\n" +
                      "            border-top: 0pt;\r\n" +
                      "            border-left: 0pt;\r\n" +
                      "}\r\n\r\n" +
                      ".dataRow2 {\r\n" +
                      "            background-color: #FAFAD2;\r\n" +
                      "            border-top: 0pt;\r\n" +
                      "            border-left: 0pt;\r\n" +
                      "}\r\n\r\n" +
                      ".tableHead {\r\n" +
                      "             background-color: #99ccff;\r\n" +
                      "}\r\n\r\n" +
                      "</style>\r\n");

              // Indices into parmGroups of groups that the StoredProcess page drops.
              ArrayList groupsToRemove = new ArrayList();
              // Ids of visible-but-hidden parameters. On IntrNet pages these become hidden inputs.
              ArrayList parmsToRemove  = new ArrayList();
              // Used as a set of ids, keyed by parameter id with the value true. Parameters in it
              // get no validation object and no editable control.
              Hashtable theParms       = new Hashtable();
              // Set when the parameter list already has a variable called _debug, in which case
              // the built-in debug checkbox is left out.
              bool debugParameterExists = false;

              // Get all of the parameters in question.  A two part procedure.
              //  First, get rid of non-visible groups and parameters.  This has to
              //  happen first to ensure that the control variables for the conditional
              //  code are not deleted/made invisible by the second round of parm
              //  gathering.
              for (int j=0; j<parmGroups.Count; j++) {
                  // If the group is not visible, don't include it or the parameters
                  //  it contains in our validation code.
                  SPParameterGroup pg = parmGroups[j] as SPParameterGroup;

                  // When generating the SIMPLE form, if the group shouldn't be visible, note it
                  //  for future reference
                  if (!pg.IsVisible && wpType == WebPageType.StoredProcess)
                      groupsToRemove.Add(j);

                  // Follows the group's chain from FirstParameterID through NextParameterId. The
                  // do-while handles the first parameter before any test and stops after the one
                  // whose Id equals LastParameterID, so the chain must reach that id.
                  string parmId = pg.FirstParameterID;
                  SPParameter parm;
                  do {
                      parm = Parameters[parmId] as SPParameter;

                      // Skip deleted parameters
                      if (parm.IsDeleted) {
                          // Deleted parameters are marked excluded but are never put on
                          // parmsToRemove, so they never become hidden inputs.
                          theParms[parmId] = true;
                      } else {
                          // The match ignores case, so "_DEBUG" also suppresses the generated
                          // checkbox.
                          if (parm.Name.ToLower() == "_debug")
                              debugParameterExists = true;

                          // Visibility is the AND of the parameter, its own group and every
                          // ancestor group. Example: a visible parameter in a visible group under
                          // a hidden grandparent group counts as invisible.
                          bool thisParamIsVisible = pg.IsVisible && parm.IsVisible;

                          SPParameterGroup parentParameterGroup = pg.Parent as SPParameterGroup;
                          while (parentParameterGroup != null) {
                              thisParamIsVisible = thisParamIsVisible && parentParameterGroup.IsVisible;
                              parentParameterGroup = parentParameterGroup.Parent as SPParameterGroup;
                          }

                          // Invisible parameters are both queued for hidden inputs and excluded
                          // from validation and editable controls.
                          if (!thisParamIsVisible) {
                              parmsToRemove.Add(parmId);
                              theParms[parmId] = true;
                          }

                          // Note parameters that were specifically made not modifiable...
                          if (!parm.IsModifiable && wpType == WebPageType.StoredProcess)
                              theParms[parmId] = true;
                      }

                      // Advances before the loop test, which still compares the current parameter
                      // with the group's last id.
                      parmId = parm.NextParameterId;
                  } while (parm.Id != pg.LastParameterID);
              } // parmGroups.Count

              // Remove the groups that are not visible that were determined above
              // by removing them with indices from an ArrayList that contains the
              // indices of the invisible groups.
              for (int g = 0; g < groupsToRemove.Count; g++) {
                  // Marks the entries null instead of removing them, because removing them one by
                  // one would shift later indices and make the stored ones point at the wrong
                  // groups.
                  parmGroups[(int)groupsToRemove[g]] = null;
              }

              // Walks backwards so that each RemoveAt leaves the remaining lower indices
              // unchanged.
              for (int i = parmGroups.Count - 1; i >= 0; i-- ) {
                  if (parmGroups[i] == null)
                      parmGroups.RemoveAt(i);
              }

              // Collects one Parm per parameter that is not excluded, in group order and then
              // chain order. This becomes the list of JavaScript objects.
              ArrayList tempGroup = new ArrayList();
              for (int i = 0; i < parmGroups.Count; i++) {
                  // Go over the range of parameters in this grouping, and
                  // add them to the parms hashtable if they're not
                  // there aready.  Hopefully this make a little
                  // more sense than it sounds...
                  SPParameterGroup pg = parmGroups[i] as SPParameterGroup;

                  // Same chain walk as the first pass, over the groups that survive.
                  string parmId = pg.FirstParameterID;
                  SPParameter parm;
                  do {
                      parm = Parameters[parmId] as SPParameter;
                      // JavaScript object names are built from the lowercased GARRETRA variable name.
                      // Case-only differences therefore collide and are resolved by the renaming
                      // loop below.
                      string parmName = parm.GARRETRAVariableName.ToLower();

                      // Excluded ids are skipped here, so they have no JavaScript object.
                      if (!theParms.Contains(parmId)) {
                          Parm addParm = new Parm();
                          addParm.Name   = parmName;
                          addParm.ParmId = parmId;
                          tempGroup.Add(addParm);
                      }
                      parmId = parm.NextParameterId;
                  } while (parm.Id != pg.LastParameterID);

              }

              // Pairwise scan that renames each later duplicate to the first free suffix; the
              // earliest keeps the plain name. Example: x, x, x becomes x, x_1, x_2. NameTaken
              // checks the whole list, so a literal x_1 elsewhere pushes the rename to x_2. An
              // empty list skips the loop, since the bound is -1.
              for (int i = 0; i < tempGroup.Count-1; i++) {
                  Parm compare1 = tempGroup[i] as Parm;
                  for (int j = i+1; j < tempGroup.Count; j++) {
                      Parm compare2 = tempGroup[j] as Parm;
                      if (compare1.Name == compare2.Name) {
                          int index = 1;
                          String newName = compare2.Name + "_" + index.ToString();
                          while (NameTaken(tempGroup, newName)) {
                              index++;
                              newName = compare2.Name + "_" + index.ToString();
                          }
                          compare2.Name = newName;
                      } // compare.. name
                  } // for (j...
              } // for (i...

              // Every script the page needs, both the data and the validator functions, goes into
              // this single block inside the head.
              sb.Append("<script language=\"JavaScript\">" + eol);

              // Its a JavaScript array collection of elements to validate.  We need it because
              // our validation function loops over the array collection.  We also need to track
              // the names (or IDs) of the elements so that we can retrieve the validation criteria
              // saved in the separate array collections slated for validating the form elements.
              StringBuilder varsToValidate = new StringBuilder();

              // Its a JavaScript array collection of required form elements.  We need it because
              // our validation function loops over the array collection.
              StringBuilder requiredVars   = new StringBuilder();

              // This holds all of the JavaScript objects for each form element, which includes
              // validation critera.
              StringBuilder validationData = new StringBuilder();

              // Enumerate through the list of modifiable objects to build our JavaScript "validation objects".
              for (int index=0; index<tempGroup.Count; index++) {
                  // Entries keep the order set by GatherParameters and the chain walk.
                  Parm entry = tempGroup[index] as Parm;
                  SPParameter parm = Parameters[entry.ParmId] as SPParameter;

                  // If the parameter is not modifiable, don't include it in our validation code.
                  if (!parm.IsModifiable)
                      continue;

                  // Build our validation code.  We need to add JavaScript object for each element found that has validation
                  //  rules or is required.
                  //  Our JavaScript objects include metadata about the element.

                  // Prefix to JavaScript object name represented by the current element.
                  string jsObjectName = "obj_" + entry.Name;

                  // Entries are written with a trailing ", " that is trimmed after the loop.
                  if (parm.IsRequired)
                      requiredVars.Append("\"" + jsObjectName + "\", ");

                  // Constrained parameters are queued for value checks. A parameter that is
                  // neither required nor constrained is skipped without an object, since nothing
                  // would read it.
                  if (parm.ConstraintType != SPParameterType.EConstraintTypes.None)
                      varsToValidate.Append("\"" + jsObjectName + "\", ");
                  else if (!parm.IsRequired)
                      continue;

                  // String values are passed through JsEncode because they sit inside
                  // double-quoted literals. The object name and the form field name are inserted
                  // raw.
                  validationData.Append("//  Validation critera for form element named \"" + JsEncode(parm.Name) + "\"" + eol);
                  validationData.Append("var " + jsObjectName + " = new Object();"          + eol);
                  validationData.Append(jsObjectName + ".metaType = \""    + JsEncode(parm.TypeName)    + "\";" + eol);
                  // elementName is what the required check uses to find the form control as
                  // theForm.<elementName>.
                  validationData.Append(jsObjectName + ".elementName = \"" + JsEncode(parm.GARRETRAVariableName) + "\";" + eol);
                  validationData.Append(jsObjectName + ".description = \"" + JsEncode(parm.Description) + "\";"     + eol);

                  // Also read by the length and value validators, which let an empty value through
                  // only when this flag is absent.
                  if (parm.IsRequired)
                      validationData.Append(jsObjectName + ".required = true;" + eol);

                  // Matches the type name exactly and case-sensitively; unknown names fall to
                  // default.
                  switch (parm.TypeName) {
                      // Radio groups have no value constraints; only the required check reads
                      // elementType.
                      case "Boolean":
                          validationData.Append(jsObjectName + ".elementType = \"radio\";" + eol);
                          validationData.Append(eol);
                          break;

                      case "Float":
                          // Range data is written only for the floating-point range constraint.
                          // Each bound is written only when it is not its sentinel
                          // (Double.MaxValue for the minimum, Double.MinValue for the maximum).
                          if (parm.ConstraintType == SPParameterType.EConstraintTypes.FloatingPointRange) {
                              validationData.Append(jsObjectName + ".elementType = \"text\";" + eol);
                              validationData.Append(jsObjectName + ".validationFunction = \"GARRETRA_Validate_Value(" + jsObjectName + ", theForm." + parm.GARRETRAVariableName + ")\";" + eol);

                              if (parm.FloatRangeMinimum != Double.MaxValue) {
                                  // Invariant culture keeps '.' as the decimal separator, so 2.5
                                  // stays 2.5 even where the current culture would print 2,5 and
                                  // break the script.
                                  validationData.Append(jsObjectName + ".minValue = "      + parm.FloatRangeMinimum.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + eol);
                                  // Boolean.ToString gives "True" or "False"; lowercasing turns it
                                  // into a JavaScript literal.
                                  validationData.Append(jsObjectName + ".minValExclusive = "  + parm.FloatRangeMinimumExclusive.ToString().ToLower() + ";" + eol);
                              }
                              if (parm.FloatRangeMaximum != Double.MinValue) {
                                  validationData.Append(jsObjectName + ".maxValue = "      + parm.FloatRangeMaximum.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + eol);
                                  validationData.Append(jsObjectName + ".maxValExclusive = "  + parm.FloatRangeMaximumExclusive.ToString().ToLower() + ";" + eol);
                              }
                              // An increment of 0 means no step check.
                              if (parm.FloatRangeIncrement != 0)
                                  validationData.Append(jsObjectName + ".increment = "     + parm.FloatRangeIncrement.ToString(System.Globalization.CultureInfo.InvariantCulture) + ";" + eol);
                          }
                          validationData.Append(eol);
                          break;

                      case "Integer":
                          // Same pattern for integers, with Int32.MaxValue and Int32.MinValue as
                          // the unset markers.
                          if (parm.ConstraintType == SPParameterType.EConstraintTypes.IntegerRange) {
                              validationData.Append(jsObjectName + ".elementType = \"text\";" + eol);
                              validationData.Append(jsObjectName + ".validationFunction = \"GARRETRA_Validate_Value(" + jsObjectName + ", theForm." + parm.GARRETRAVariableName + ")\";" + eol);

                              if (parm.IntegerRangeMinimum != Int32.MaxValue)
                                  validationData.Append(jsObjectName + ".minValue = " + parm.IntegerRangeMinimum + ";" + eol);
                              if (parm.IntegerRangeMaximum != Int32.MinValue)
                                  validationData.Append(jsObjectName + ".maxValue = " + parm.IntegerRangeMaximum + ";" + eol);
                              if (parm.IntegerRangeIncrement != 0)
                                  validationData.Append(jsObjectName + ".increment = " + parm.IntegerRangeIncrement + ";" + eol);
                          }
                          validationData.Append(eol);
                          break;

                      case "String":
                          // Enumerated strings are validated as a number of selections rather than
                          // by length.
                          if (parm.EnumeratedPairs != null &&
                              parm.EnumeratedPairs.GetLength(0) > 0) {
                              // See the TextInput() function to figure out what we're doing here with the ListOption range stuff.
                              int min = parm.ListOptionMinimum;
                              int max = parm.ListOptionMaximum;

                              // An explicit maximum of Int32.MaxValue is read as "all rows".
                              if (max == Int32.MaxValue)
                                  max = parm.EnumeratedPairs.GetLength(0);

                              // Both unset gives a single choice with an optional blank, as in
                              // TextInput.
                              if (parm.ListOptionMinimum == Int32.MaxValue && parm.ListOptionMaximum == Int32.MinValue) {
                                  min = 0;
                                  max = 1;
                              }

                              // A required parameter with a minimum of 0 or unset must have at
                              // least one selection. Example: both bounds unset and required gives
                              // minSel 1 and maxSel 1 with elementType select-one.
                              if (parm.IsRequired)
                                  if (min == 0 || min == Int32.MaxValue)
                                      min = 1;

                              // Minimum given but maximum unset allows every row to be selected.
                              if (max == Int32.MinValue)
                                  max = parm.EnumeratedPairs.GetLength(0);

                              // The elementType written here must match the HTML control built by
                              // TextInput, because GARRETRA_Validate_RequiredVars branches on it.
                              if (max == 1)
                                  validationData.Append(jsObjectName + ".elementType = \"select-one\";" + eol);
                              else
                                  validationData.Append(jsObjectName + ".elementType = \"select-multiple\";" + eol);
                              
                              // The string is evaluated later as a call, with the object and the
                              // same-named form element as arguments.
                              validationData.Append(jsObjectName + ".validationFunction = \"GARRETRA_Validate_N_Selections(" + jsObjectName + ", theForm." + parm.GARRETRAVariableName + ")\";" + eol);

                              // Int32.MaxValue is the unset marker for the minimum, so minSel is
                              // left out in that case.
                              if (min != Int32.MaxValue)
                                  validationData.Append(jsObjectName + ".minSel = "          + min.ToString()    + ";" + eol);

                              // Likewise, maxSel is left out when the maximum is still the unset
                              // marker.
                              if (max != Int32.MinValue)
                                  validationData.Append(jsObjectName + ".maxSel = "          + max.ToString()    + ";" + eol);

                          } else {
                              // Plain text parameters are checked only by length.
                              validationData.Append(jsObjectName + ".elementType = \"text\";" + eol);
                              validationData.Append(jsObjectName + ".validationFunction = \"GARRETRA_Validate_Length(" + jsObjectName + ", theForm." + parm.GARRETRAVariableName + ")\";" + eol);

                              // Length bounds use the same sentinels; an omitted property reads as
                              // undefined in the script, which the validator treats as no limit.
                              if (parm.StringLengthMinimum != Int32.MaxValue)
                                  validationData.Append(jsObjectName + ".minLength = "     + parm.StringLengthMinimum  + ";" + eol);

                              if (parm.StringLengthMaximum != Int32.MinValue)
                                  validationData.Append(jsObjectName + ".maxLength = "     + parm.StringLengthMaximum  + ";" + eol);
                          }

                          validationData.Append(eol);
                          break;

                      // Textareas get the same length check as plain text.
                      case "Multi-line Text":
                          validationData.Append(jsObjectName + ".elementType = \"textarea\";" + eol);
                          validationData.Append(jsObjectName + ".validationFunction = \"GARRETRA_Validate_Length(" + jsObjectName + ", theForm." + parm.GARRETRAVariableName + ")\";" + eol);

                          if (parm.StringLengthMinimum != Int32.MaxValue)
                              validationData.Append(jsObjectName + ".minLength = "     + parm.StringLengthMinimum  + ";" + eol);

                          if (parm.StringLengthMaximum != Int32.MinValue)
                              validationData.Append(jsObjectName + ".maxLength = "     + parm.StringLengthMaximum  + ";" + eol);

                          validationData.Append(eol);
                          break;

                      // Other types (Color, Date, File Name and the like) get only the header
                      // properties written above.
                      default:
                          validationData.Append(eol);
                          break;
                  } // switch (parm.TypeName)
              } // for (int index=0; index<tempGroup.Count; index++)

              // Finish our construction of our JavaScript "registration array of within-page objects requiring object validation".
              // Actually, this is an array of strings, where each string names an object (see above) that should be validated.
              if (varsToValidate.Length != 0)
                  varsToValidate.Remove(varsToValidate.Length-2, 2);
              if (requiredVars.Length != 0)
                  requiredVars.Remove(requiredVars.Length-2, 2);

              sb.Append("//  List of form elements to be validated" + eol);
              // Both arrays hold object names as strings. The validators eval these names to reach
              // the objects, so each name must match a declared var.
              sb.Append("var varsToValidate = [" + varsToValidate + "];" + eol + eol);

              sb.Append("//  List of required form elements" + eol);
              sb.Append("var requiredVars = ["   + requiredVars + "];" + eol + eol);

              // Finish our construction of our JavaScript "validation control handler object beta".
              sb.Append(validationData + eol);


              // Put the second part of the damn JS in.
              sb.Append("function GARRETRA_Validate_Parameters(theForm, debug) {"                               + eol +
                        "/* Copyright(c) 2003-2004 by Example Analytics Corp.    All rights reserved. */" + eol + eol +
                        "   //  Declaration of misc. variables"                                             + eol +
                        "   var index, rc, theObject;"                                                       + eol + eol);

              // Check required values.
              sb.Append("   //  Check for required values" + eol);
              // The inner eval turns the name into the object, and a second eval calls
              // GARRETRA_Validate_RequiredVars through a built call string. eval of a non-string
              // returns it unchanged, so rc is that call's true or false. The localized resource
              // text forms the statement under if (debug).
              sb.Append("   for (index=0; index < requiredVars.length; index++) {"                           + eol +
                        "     if (debug)"                                                                    + eol +
                        r("alert(Processing required value loop for")                                        + eol +
                        "     theObject = eval(requiredVars[index]);"                                        + eol +
                        "     rc = eval(eval(\"GARRETRA_Validate_RequiredVars(\" + requiredVars[index] + \", theForm.\" + theObject.elementName + \", false)\"));" + eol +
                        "     if (rc)"                                                                       + eol +
                        "       return;"                                                                     + eol +
                        "   }" + eol + " " + eol);

              // After some basic all- or nothing required value checks, let's go in and validate the values.
              sb.Append("   //  Validate values" + eol);
              // Each object's validationFunction string is evaluated as a call, passing the object
              // and the form element with the same GARRETRA variable name.
              sb.Append("   for (index=0; index < varsToValidate.length; index++) {"  + eol +
                        "     if (debug)"                                             + eol +
                        r("alert(Processing value validation loop fo")                + eol +
                        "     rc = eval(eval(varsToValidate[index] + \".validationFunction\"));"          + eol +
                        "     if (rc)"                                                + eol +
                        "       return;"                                              + eol +
                        "   }" + eol + " " + eol);

              // Value checks are completed, and all values are valid, let the user submit the form.
              sb.Append("   //  Valid values have been specified for all fields, so submit the form" + eol);
              // form.submit() does not fire the submit event, so the form's onsubmit="return
              // false;" does not block this call.
              sb.Append("   theForm.submit();" + eol);
              sb.Append("}" + eol + eol + eol);

              // Returns true after alerting and focusing when a required control is empty.
              // Text-like controls fail on zero length, radio groups when no member is checked,
              // and select lists when selectedIndex is -1. It returns false when a value is
              // present.
              sb.Append("function GARRETRA_Validate_RequiredVars(theObject, theElement, debug) {"                         + eol +
                        "/* Copyright(c) 2003-2004 by Example Analytics Corp.    All rights reserved. */" + eol +
                        ""                                                   + eol +
                        "  var elementName, elementType, index, isChecked;"  + eol +
                        ""                                                   + eol +
                        "  elementName = theObject.elementName;"             + eol +
                        "  elementType = theObject.elementType;"             + eol +
                        ""                                                   + eol +
                        "  isChecked  = false;"                              + eol +
                        ""                                                   + eol +
                        "  if (debug)"                                       + eol +
                        "    alert(\"Function GARRETRA_Validate_RequiredVars\" +" + eol +
                        "          \"\\nElement name: \" + elementName +"    + eol +
                        "          \"\\nElement type: \" + elementType);"    + eol +
                        ""                                                   + eol +
                        "  if ((elementType == \"text\"       ||"            + eol +
                        "       elementType == \"hidden\"     ||"            + eol +
                        "       elementType == \"password\"   ||"            + eol +
                        "       elementType == \"textarea\")  &&"            + eol +
                        "      theElement.value.length == 0) {"              + eol +
                        r("alert(A value is required for the field name")     + eol +
                        "    theElement.focus();"                            + eol +
                        "    return true;"                                   + eol +
                        "  }" + eol +
                        "  else if (elementType == \"radio\") {"             + eol +
                        "    for (index=0; index < theElement.length; index++) {" + eol +
                        "      if (theElement[index].checked == true) {"     + eol +
                        "        isChecked = true;"                          + eol +
                        "        break;"                                     + eol +
                        "      }" + eol +
                        "    }" + eol +
                        "    if (!isChecked) {"                              + eol +
                        r("alert(A value is required for the field na")       + eol +
                        "      theElement[0].focus();"                       + eol +
                        "      return true;"                                 + eol +
                        "    }" + eol +
                        "  }" + eol +
                        "  else if ((elementType == \"select-one\"      ||"  + eol +
                        "            elementType == \"select-multiple\" ) &&" + eol +
                        "           theElement.selectedIndex == -1) {"       + eol +
                        r("alert(A value is required for the field name~1")  + eol +
                        "    theElement.focus();"                            + eol +
                        "    return true;"                                   + eol +
                        "  }" + eol +
                        ""                                                   + eol +
                        "  if (debug) {"                                     + eol +
                        "    if (elementType == \"select-one\" || elementType == \"select-multiple\")" + eol +
                        r("alert(Required field named \\\\ + elemen")         + eol +
                        "            \"(Item \" + eval(theElement.selectedIndex + 1) + \" was selected.)\");" + eol +
                        "    else"                                           + eol +
                        r("alert(Required field named \\\\ + elemen~1")       + eol +
                        "  }" + eol +
                        ""                                                   + eol +
                        "  return false;"                                    + eol +
                        "}" + eol + eol + eol);

              // Length validator: an empty value passes unless the object is required. With
              // neither bound set it passes. Otherwise the value fails if it is shorter than
              // minLength or longer than maxLength. Unset properties are undefined, and undefined
              // == null is true, so they count as absent.
              sb.Append("function GARRETRA_Validate_Length(theObject,theElement, debug) {"                        + eol +
                        "/* Copyright(c) 2003-2004 by Example Analytics Corp.    All rights reserved. */" + eol +
                        ""                                                             + eol +
                        "   var elementName, minLength, maxLength;"                    + eol +
                        " "                                                            + eol +
                        "   elementName = theObject.elementName;"                      + eol +
                        "   minLength   = theObject.minLength;"                        + eol +
                        "   maxLength   = theObject.maxLength;"                        + eol +
                        " "                                                            + eol +
                        "   if (debug)"                                                + eol +
                        r("alert(Function GARRETRA_Validate_Length +")                      + eol +
                        "           \"\\nElement name: \" + elementName +"             + eol +
                        "           \"\\nElement value: \" + theElement.value +"       + eol +
                        "           \"\\nElement value length: \" + theElement.value.length +" + eol +
                        "           \"\\nElement type: \" + theElement.type +"         + eol +
                        "           \"\\nMinLength: \" + minLength +"                  + eol +
                        "           \"\\nMaxLength: \" + maxLength);"                  + eol +
                        " "                                                            + eol +
                        " "                                                            + eol +
                        "//  Allow null values for non-required parameters"            + eol +
                        "   if (theObject.required != true && theElement.value.length == 0)"   + eol +
                        "     return false;" + eol + eol +
                        "   if (minLength == null && maxLength == null) {"             + eol +
                        "     if (debug)"                                              + eol +
                        r("alert(No validation criteria found in obj")                 + eol +
                        "     return false; // Nothing to validate"                    + eol +
                        "   }" + eol +
                        "   else if (minLength != null && theElement.value.length < minLength) {" + eol +
                        "     if (minLength == 1)"                                     + eol +
                        r("alert(The value for the field named \\\\\\")                + eol +
                        "     else"                                                    + eol +
                        r("alert(The value for the field named \\\\\\~1")              + eol +
                        "     theElement.focus();"                                     + eol +
                        "     return true;"                                            + eol +
                        "   }" + eol +
                        "   else if (maxLength != null && theElement.value.length > maxLength) {" + eol +
                        "     if (maxLength == 1)"                                     + eol +
                        r("alert(The value for the field named \\\\\\~2")              + eol +
                        "     else"                                                    + eol +
                        r("alert(The value for the field named \\\\\\~3")              + eol +
                        "     theElement.focus();"                                     + eol +
                        "     return true;"                                            + eol +
                        "   }" + eol +
                        " "                                                            + eol +
                        "   if (debug)"                                                + eol +
                        r("alert(The value for the field named \\\\")                  + eol +
                        "   return false;  // Validation succeeds"                     + eol +
                        "}" + eol + eol + eol);

              // Numeric validator. For integer and float objects it first rejects blanks,
              // characters other than digits, '-' and '.', more than one minus sign or one not in
              // first place, any dot for integers, and more than one dot for floats. It then
              // checks the endpoints and range, and last the increment. The form value stays a
              // string, and JavaScript's == and < convert it to a number when compared with a
              // number.
              sb.Append("function GARRETRA_Validate_Value(theObject, theElement, debug) {"                          + eol +
                        "/* Copyright(c) 2003-2004 by Example Analytics Corp.    All rights reserved. */" + eol +
                        ""                                                                      + eol +
                        "  var arrMatch, elementName, elementValue, epsilon, increment, minValue, minValExclusive, minValExclusiveMessage," + eol +
                        "      maxValue, maxValExclusive, maxValExclusiveMessage, metaType, pattern, quotient, remainder, tempMinValue;" + eol +
                        ""                                                                      + eol +
                        "  epsilon = 1e-15; // fuzz value for floating-point comparison"        + eol +
                        ""                                                                      + eol +
                        "  elementName = theObject.elementName;"                                + eol +
                        "  metaType    = theObject.metaType;"                                   + eol +
                        "  minValue    = theObject.minValue;"                                   + eol +
                        "  maxValue    = theObject.maxValue;"                                   + eol +
                        "  increment   = theObject.increment;"                                  + eol +
                        ""                                                                      + eol +
                        "  minValExclusive = theObject.minValExclusive;"                        + eol +
                        "  maxValExclusive = theObject.maxValExclusive;"                        + eol +
                        ""                                                                      + eol +
                        "  elementValue = theElement.value;"                                    + eol +
                        ""                                                                      + eol +
                        "  if (minValExclusive)"                                                + eol +
                        "    minValExclusiveMessage = \", exclusive\";"                         + eol +
                        "  else"                                                                + eol +
                        "    minValExclusiveMessage = \"\";"                                    + eol +
                        ""                                                                      + eol +
                        "  if (maxValExclusive)"                                                + eol +
                        "    maxValExclusiveMessage = \", exclusive\";"                         + eol +
                        "  else"                                                                + eol +
                        "    maxValExclusiveMessage = \"\";"                                    + eol +
                        ""                                                                      + eol +
                        "  if (debug)"                                                          + eol +
                        r("alert(Function GARRETRA_Validate_Value +")                                + eol +
                        "          \"\\nElement name: \" + elementName +"                       + eol +
                        "          \"\\nElement value: \" + elementValue +"                     + eol +
                        "          \"\\nElement value length: \" + theElement.value.length +"   + eol +
                        "          \"\\nElement type: \" + theElement.type +"                   + eol +
                        "          \"\\nmetaType: \" + metaType +"                               + eol +
                        "          \"\\nMinValue: \" + minValue +"                              + eol +
                        "          \"\\nMaxValue: \" + maxValue +"                              + eol +
                        "          \"\\nincrement: \" + increment);"                            + eol +
                        ""                                                                      + eol +
                        ""                                                                      + eol +
                        "//  Allow null values for non-required parameters"                     + eol +
                        "   if (theObject.required != true && theElement.value.length == 0)"    + eol +
                        "     return false;" + eol + eol +
                        "  if (metaType.toLowerCase() == \"integer\" || metaType.toLowerCase() == \"float\") {" + eol +
                        "    //  Check for blanks"                                              + eol +
                        "    pattern = /\\s/;"                                                  + eol +
                        "    if (pattern.test(elementValue)) {"                                 + eol +
                        r("alert(The value for the field named \\\\~1")                        + eol +
                        "      theElement.focus();"                                             + eol +
                        "      return true;"                                                    + eol +
                        "    }" + eol +
                        ""                                                                      + eol +
                        "    //  Make sure we have just numbers in the field"                   + eol +
                        "    pattern = /[^-1234567890.]/;"                                      + eol +
                        "    if (pattern.test(elementValue)) {"                                 + eol +
                        r("alert(The value for the field named \\\\~2")                        + eol +
                        "      theElement.focus();"                                             + eol +
                        "      return true;"                                                    + eol +
                        "    }" + eol +
                        ""                                                                      + eol +
                        "    //  Check to see if there is more than one minus sign"             + eol +
                        "    pattern = /-/g;"                                                   + eol +
                        "    arrMatch = elementValue.match(pattern);"                           + eol +
                        "    if (arrMatch != null && arrMatch.length > 1) {"                    + eol +
                        r("alert(The value for the field named \\\\~3")                        + eol +
                        "      theElement.focus();"                                             + eol +
                        "      return true;"                                                    + eol +
                        "    }" + eol +
                        ""                                                                      + eol +
                        "    //  Check to see of a minus sign appears anywhere except the first place" + eol +
                        "    if (elementValue.search(pattern) > 0) {"                           + eol +
                        r("alert(The value for the field named \\\\~4")                        + eol +
                        "      theElement.focus();"                                             + eol +
                        "      return true;"                                                    + eol +
                        "    }" + eol +
                        ""                                                                      + eol +
                        "    //  Integer validation"                                            + eol +
                        "    if (metaType.toLowerCase() == \"integer\") {"                      + eol +
                        "      pattern = /\\./;"                                                + eol +
                        "      if (pattern.test(elementValue)) {"                               + eol +
                        r("alert(The value for the field named \\\\~5")                        + eol +
                        "        theElement.focus();"                                           + eol +
                        "        return true;"                                                  + eol +
                        "      }" + eol +
                        "    }" + eol +
                        "    //  Float validation"                                              + eol +
                        "    else {"                                                            + eol +
                        "      pattern = /[^-1234567890.]/;"                                    + eol +
                        "      if (pattern.test(elementValue)) {"                               + eol +
                        r("alert(The value for the field named \\\\~6")                        + eol +
                        "        theElement.focus();"                                           + eol +
                        "        return true;"                                                  + eol +
                        "      }" + eol +
                        "      //  Check to see if there is more than one decimal point"        + eol +
                        "      pattern = /\\./g;"                                               + eol +
                        "      arrMatch = elementValue.match(pattern);"                         + eol +
                        "      if (arrMatch != null && arrMatch.length > 1) {"                  + eol +
                        r("alert(The value for the field named \\\\~7")                        + eol +
                        "        theElement.focus();"                                           + eol +
                        "        return true;"                                                  + eol +
                        "      }" + eol +
                        "    }" + eol +
                        "  }" + eol +
                        ""                                                                      + eol +
                        "  if (minValue == null && maxValue == null && increment == null) {"    + eol +
                        "    if (debug)"                                                        + eol +
                        r("alert(No validation criteria found in obje")                        + eol +
                        "    return false;"                                                     + eol +
                        "  }" + eol +
                        ""                                                                      + eol +
                        "  //  Check the end points"                                             + eol +
                        "  if (elementValue == minValue && minValExclusive) {"                  + eol +
                        r("alert(The value for the field named \\\\ +")                        + eol +
                        "    theElement.focus();"                                               + eol +
                        "    return true;"                                                      + eol +
                        "  }" + eol +
                        "  if (elementValue == maxValue && maxValExclusive) {"                  + eol +
                        r("alert(The value for the field named \\\\ +~1")                      + eol +
                        "    theElement.focus();"                                               + eol +
                        "    return true;"                                                      + eol +
                        "  }" + eol +
                        "  if (elementValue == minValue || elementValue == maxValue) {"         + eol +
                        "    if (debug)"                                                        + eol +
                        r("alert(The value for the field named \\\\~8")                        + eol +
                        "    return false;  // Validation succeeds"                             + eol +
                        "  }" + eol +
                        "  if (minValue != null && (elementValue.length == 0 || elementValue < minValue)) {" + eol +
                        r("alert(The value for the field named \\\\ +~2")                      + eol +
                        "    theElement.focus();"                                               + eol +
                        "    return true;"                                                      + eol +
                        "  }" + eol +
                        "  if (maxValue != null && elementValue.length != 0 && elementValue > maxValue) {" + eol +
                        r("alert(The value for the field named \\\\ +~3")                      + eol +
                        "    theElement.focus();"                                               + eol +
                        "    return true;"                                                      + eol +
                        "  }" + eol +
                        ""                                                                      + eol +
                        "  //  Check the incremental value"                                      + eol +
                        "  if (increment != null && elementValue.length != 0) {"                + eol +
                        "    if (minValue == null)"                                             + eol +
                        "      tempMinValue = 0;"                                               + eol +
                        "    else"                                                              + eol +
                        "      tempMinValue = minValue;"                                        + eol +
                        ""                                                                      + eol +
                        "    if (metaType.toLowerCase() == \"integer\") {"                      + eol +
                        "      if ((elementValue - tempMinValue) % increment != 0) {"           + eol +
                        r("alert(The value for the field named \\\\~9")                        + eol +
                        "        theElement.focus();"                                           + eol +
                        "        return true;"                                                  + eol +
                        "      }" + eol +
                        "    }" + eol +
                        "    else if (metaType.toLowerCase() == \"float\") {"                   + eol +
                        "      quotient  = ((elementValue - tempMinValue) / increment) + 0.0000000000000005;" + eol +
                        "      remainder = quotient - Math.floor(quotient);"                    + eol +
                        "      remainder = remainder * increment;"                              + eol +
                        ""                                                                      + eol +
                        "      if (debug)"                                                      + eol +
                        r("alert(elementValue= + elementValue +")                              + eol +
                        "              \"\\ntempMinValue=\" + tempMinValue +"                  + eol +
                        "              \"\\nincrement=\" + increment +"                        + eol +
                        "              \"\\nquotient=\" + quotient +"                          + eol +
                        "              \"\\nremainder=\" + remainder);"                        + eol +
                        ""                                                                      + eol +
                        "      if (remainder > epsilon) {"                                      + eol +
                        r("alert(The value for the field named \\\\~10")                       + eol +
                        "        theElement.focus();"                                           + eol +
                        "        return true;"                                                  + eol +
                        "      }" + eol +
                        "    }" + eol +
                        "  }" + eol +
                        ""                                                                      + eol +
                        "  if (debug)"                                                          + eol +
                        r("alert(The value for the field named \\\\ +~4")                      + eol +
                        "  return false;  // Validation succeeds"                               + eol +
                        "}" + eol + eol + eol);

              // Selection-count validator: a non-required multi-select with nothing chosen passes,
              // and so does an object without minSel and maxSel. Counting starts at selectedIndex,
              // the first selected option, and stops with a failure once the count passes maxSel.
              // Example: options 0 to 6 with 1, 3 and 4 selected and maxSel 2 fail at index 4. A
              // count below minSel also fails.
              sb.Append("function GARRETRA_Validate_N_Selections(theObject, theElement, debug) {"                   + eol +
                        "/* Copyright(c) 2003-2004 by Example Analytics Corp.    All rights reserved. */" + eol +
                        " "                                                                    + eol +
                        "   var index, minSel, maxSel, nSelected, optionsLength, selectedIndex;" + eol +
                        " "                                                                    + eol +
                        "   elementName = theObject.elementName;"                              + eol +
                        "   minSel      = theObject.minSel;"                                   + eol +
                        "   maxSel      = theObject.maxSel;"                                   + eol +
                        " "                                                                    + eol +
                        "   selectedIndex = theElement.selectedIndex;"                         + eol +
                        "   optionsLength = theElement.options.length;"                        + eol +
                        " "                                                                    + eol +
                        "   if (debug)"                                                        + eol +
                        r("alert(Function GARRETRA_Validate_N_Selections")                          + eol +
                        "           \"\\nElement name: \" + elementName +"                     + eol +
                        "           \"\\nElement value: \" + theElement.value +"               + eol +
                        "           \"\\nElement value length: \" + theElement.value.length +" + eol +
                        "           \"\\nElement type: \" + theElement.type +"                 + eol +
                        "           \"\\nMin selections: \" + minSel +"                        + eol +
                        "           \"\\nMax selections: \" + maxSel +"                        + eol +
                        "           \"\\nSelected index: \" + selectedIndex +"                 + eol +
                        "           \"\\nNumber of options: \" + optionsLength);"              + eol +
                        " "                                                                    + eol +
                        " "                                                                    + eol +
                        "//  Allow null values for non-required parameters"                    + eol +
                        "  if (theObject.required != true && theElement.type.toLowerCase() == \"select-multiple\" && selectedIndex == -1)" + eol +
                        "     return false;" + eol + eol +
                        "   if (minSel == null && maxSel == null) {"                           + eol +
                        "     if (debug)"                                                      + eol +
                        r("alert(No validation criteria found in obj~1")                       + eol +
                        "     return false; // Nothing to validate"                            + eol +
                        "   }" + eol +
                        " "                                                                    + eol +
                        "   if ((minSel == null || minSel == 0) && selectedIndex == -1) {"     + eol +
                        "    if (debug)"                                                       + eol +
                        r("alert(No items selected from the field nam")                        + eol +
                        "    return false;"                                                    + eol +
                        "   }" + eol +
                        " "                                                                    + eol +
                        "   if (minSel != null && minSel > 0 && selectedIndex == -1) {"        + eol +
                        "     if (minSel == 1)"                                                + eol +
                        r("alert(You must make at least 1 selection")                          + eol +
                        "     else"                                                            + eol +
                        r("alert(You must make at least  + minSel")                            + eol +
                        "     theElement.focus();"                                             + eol +
                        "     return true;"                                                    + eol +
                        "   }" + eol +
                        " "                                                                    + eol +
                        "   if (maxSel != null && maxSel > 0) {"                               + eol +
                        "     nSelected = 0"                                                   + eol +
                        "     for (index = selectedIndex; index < optionsLength; index++) {"   + eol +
                        "       if (theElement.options[index].selected)"                       + eol +
                        "         nSelected++;"                                                + eol +
                        "       if (nSelected > maxSel) {"                                     + eol +
                        "         if (maxSel == 1)"                                            + eol +
                        r("alert(You may only make 1 selection f")                             + eol +
                        "         else"                                                        + eol +
                        r("alert(You may make a maximum of  +")                                + eol +
                        "         theElement.focus();"                                         + eol +
                        "         return true;"                                                + eol +
                        "       }" + eol +
                        "     }" + eol +
                        "   }" + eol +
                        " "                                                                    + eol +
                        "   if (minSel != null && nSelected < minSel) {"                       + eol +
                        r("alert(You must make at least  + minSel +")                          + eol +
                        "     theElement.focus();"                                             + eol +
                        "     return true;"                                                    + eol +
                        "   }" + eol +
                        " "                                                                    + eol +
                        "   if (debug)"                                                        + eol +
                        r("alert(The value for the field named \\\\~11")                       + eol +
                        "   return false;  // Validation succeeds"                             + eol +
                        "}" + eol +
                        " "                                                                    + eol +
                        "</script>"                                                            + eol +
                        "</head>"                                                              + eol + eol);

              // onsubmit="return false;" blocks native submission, so only the Run button, through
              // GARRETRA_Validate_Parameters, sends the form.
              sb.Append("<body>"                                                                   + eol +
                        "<h1>" + Encode(Description) + "</h1>"                                     + eol +
                        "<form method=\"" + Encode(HTTPMethod) + "\" action=\"" + Encode(WebURL) + 
                                                           "\" onsubmit=\"return false;\">"        + eol);

              // Add the hidden program paths in.
              if (wpType == WebPageType.IntrNet) {
                  if (WebServiceName != "")
                      sb.Append("<input type=\"hidden\" name=\"_service\" value=\"" + Encode(WebServiceName) + "\">"  + eol);

                  // IntrNet pages name the program directly.
                  sb.Append("<input type=\"hidden\" name=\"_program\" value=\"" + Encode(WebProgramName) + "\">"  + eol);

              } else if (wpType == WebPageType.StoredProcess) {
                  // Concatenate the full metadata path together, replacing back slashes with forward slashes.
                  string sFQMetadataPath = FullMetadataPath + "/" + Name;
                  // Example: FullMetadataPath "\Folder\Sub" and Name "Report" give
                  // "/Folder/Sub/Report".
                  sFQMetadataPath = sFQMetadataPath.Replace('\\','/');
                  sb.Append("<input type=\"hidden\" name=\"_program\" value=\"" + Encode(sFQMetadataPath) + "\">" + eol);
              }

              // IntrNet pages keep hidden parameters by sending each default unchanged in a hidden
              // field. StoredProcess pages leave them out.
              if (wpType == WebPageType.IntrNet) {
                  // Add the hidden values to the document as well.
                  for (int i = 0; i < parmsToRemove.Count; i++) {
                      SPParameter parm = Parameters[parmsToRemove[i]] as SPParameter;
                      sb.Append(HiddenInput(parm));
                  }
              }


              // Add the visible parms
              for (int i = 0; i < parmGroups.Count; i++) {
                  // Walks the same surviving groups in the same order as the validation pass.
                  SPParameterGroup pg = parmGroups[i] as SPParameterGroup;

                  string parmId = pg.FirstParameterID;

                  StringBuilder groupHtml = new StringBuilder();

                  // Toggled before each row, so rows alternate dataRow2, dataRow1, dataRow2 and so
                  // on.
                  int tableRow = 1;
                  SPParameter parm;
                  do {
                      parm = Parameters[parmId] as SPParameter;

                      string input;
                      // Non-modifiable parameters are tested before theParms, so they appear as
                      // read-only text even though they were excluded from validation. That
                      // includes deleted or invisible ones that are also non-modifiable.
                      if (!parm.IsModifiable) {
                          string value = "&#160;";
                          // A null or whitespace-only default shows a non-breaking space so the
                          // cell keeps its height.
                          if (parm.DefaultValue != null && parm.DefaultValue.Trim() != "")
                              value = Encode(parm.DefaultValue);
                          // Booleans show the localized Yes or No only for the exact lowercase
                          // defaults "true" and "false".
                          if (parm.TypeName == "Boolean") {
                              if (parm.DefaultValue == "true")
                                  value = r("Yes");
                              else if (parm.DefaultValue == "false")
                                  value = r("No");
                              else
                                  value = "&#160;";
                          }

                          input  = "  <td class=\"dataItem\" valign=\"middle\" align=\"left\">" + eol;
                          input += "    " + value + eol;
                          input += "  </td>" + eol;
                      }
                      else if (theParms.Contains(parmId)) {
                          // parmId is advanced before continue. In a do-while, continue jumps to
                          // the loop test, which still checks the skipped parameter against the
                          // last id, so skipping the final parameter ends the chain correctly.
                          parmId = parm.NextParameterId;
                          continue;
                      } else {
                          // Color, Date, File Name, Float, Integer, String and any unlisted type
                          // share TextInput. Only Boolean and Multi-line Text get other controls.
                          switch (parm.TypeName) {
                              case "Boolean":
                                  input = RadioButtonInput(parm);
                                  break;
                              case "Color":
                              case "Date":
                              case "File Name":
                              case "Float":
                              case "Integer":
                              case "String":
                                  input = TextInput(parm);
                                  break;
                              case "Multi-line Text":
                                  input = TextAreaInput(parm);
                                  break;
                              default:
                                  input = TextInput(parm);
                                  break;
                          } // switch (parm.TypeName)
                      }

                      // 1 % 2 + 1 is 2 and 2 % 2 + 1 is 1, so the row class alternates.
                      tableRow = tableRow % 2 + 1;
                      // The label cell shows the parameter name and carries its HTML-encoded
                      // description as a tooltip.
                      groupHtml.Append("<tr class=\"dataRow" + tableRow + "\">"                                                                            + eol +
                                "  <th class=\"dataItem\" valign=\"middle\" align=\"right\" title=\"" + Encode(parm.Description) + "\">"  + eol +
                                "    " + System.Web.HttpUtility.HtmlEncode(parm.Name)                                             + eol +
                                "  </th>"                                                                                       + eol);
                      groupHtml.Append(input);
                      groupHtml.Append("</tr>" + eol);

                      parmId = parm.NextParameterId;

                  } while (parm.Id != pg.LastParameterID);

                  // A group whose parameters were all skipped produces no table at all, header
                  // included. This happens, for example, to a hidden IntrNet group whose
                  // parameters are all modifiable.
                  if (groupHtml.Length > 0) {
                      sb.Append("<table cellpadding=\"10\" cellspacing=\"0\" align=\"center\" class=\"data\">"             + eol);

                      // Names are gathered from the group up through its ancestors and printed
                      // root first. Example: group C under B under A gives the list [C, B, A] and
                      // the header "A&#160;> B&#160;> C".
                      string sParentage = "";
                      ArrayList groupNames = new ArrayList();
                      groupNames.Add(Encode(pg.Name));
                      SPParameterGroup parentGroup = pg.Parent as SPParameterGroup;
                      while (parentGroup != null) {
                          groupNames.Add(Encode(parentGroup.Name));
                          parentGroup = parentGroup.Parent as SPParameterGroup;
                      }

                      for (int j=groupNames.Count-1; j>0; j--)
                          sParentage += groupNames[j] + "&#160;> ";
                      sParentage += groupNames[0];

                      sb.Append("<tr>"                                                              + eol +
                                "  <th class=\"tableHead\" colspan=\"2\" align=\"center\">"         + eol +
                                "    " + sParentage                                                 + eol +
                                "  </th>"                                                           + eol +
                                "</tr>"                                                             + eol);

                      sb.Append(groupHtml);
                      sb.Append("</table>"     + eol +
                                "<p></p>"      + eol + eol);
                  }
              }

              // A type="button" control never submits by itself; the page is submitted only
              // through GARRETRA_Validate_Parameters.
              sb.Append("<p></p>"                                                                            + eol + eol +
                        "<input type=\"button\" value=\"" + r("Run") + "\" onClick=\"GARRETRA_Validate_Parameters(this.form);\"> &#160;"    + eol);
              // The built-in _debug checkbox is added only when no parameter already uses that
              // name, so the form never holds two _debug fields. IntrNet pages send the fixed
              // value 131 and StoredProcess pages send log.
              if (debugParameterExists == false) {
                  if (wpType == WebPageType.IntrNet)
                      sb.Append("<input type=\"checkbox\" name=\"_debug\" value=\"131\">" + r("Show GARRETRA Log"));
                  else if (wpType == WebPageType.StoredProcess)
                      sb.Append("<input type=\"checkbox\" name=\"_debug\" value=\"log\">"  + r("Show GARRETRA Log"));
              }
              // Footer with the localized generator note and link, followed by the closing form,
              // body and html tags.
              sb.Append(eol + eol + 
                        "<h2>"                                                                    + eol +
                        r("This page was generated by")                                           + eol +
                        "<a href=\"http://www.analytics.example/technologies/bi/query_reporting/guide/\" target=\"_GARRETRAWeb\">GARRETRA&#174; Enterprise Guide&#174;</a>" + eol + 
                        "</h2>"                                                                   + eol + 
                        "</form>"                                                                 + eol + 
                        "</body>"                                                                 + eol + eol +
                        "</html>");

              // Returns the complete page; generateWebPage writes it as one string.
              return sb.ToString();
        }
    }
}
