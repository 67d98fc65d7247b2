using System;
using System.Collections;
using System.Collections.Specialized;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.DataAccess.Credentials;
using GARRETRA.EG.SDS.Model;
using GARRETRA.EG.Utilities;
using GARRETRA.EG.JobManagement;

namespace GARRETRA.EG.QueryModel
{
    ///	<summary>
    ///	Summary description for QueryModel.
    ///	</summary>
    [Guid("EDCCEEC5-DCDF-4533-BD59-7BAC5CC9C8D4")]
    public class EGQueryModel : IQueryModel, IQueryModelEventHookup
    {
        #region Private Attributes
        // hardcoded values
        private static bool m_bUsePasswordTags = true;
        private const int MAX_TABLES = 32;
        private const string PROC_SQL = "PROC SQL";
        private const string VALIDATE = "VALIDATE";
        private const string END_QUERY = ";\nQUIT;\n";

        // serialization keywords              
        private const string QUERYMODEL_TAG = "QueryModel";
        private const string INOBS_TAG = "InObs";
        private const string NUMINOBS_TAG = "InObsValue";
        private const string OUTOBS_TAG = "OutObs";
        private const string NUMOUTOBS_TAG = "OutObsValue";
        private const string OUTPUTLIBLOC_TAG = "OutputLibrary";
        private const string OUTPUTMEMLOC_TAG = "OutputMember";
        private const string OUTPUT_TYPE_TAG = "OutputType";
        private const string SERVER_TAG = "Server";
        private const string WHERE_FILTERS_TAG = "WhereFilters";
        private const string HAVING_FILTERS_TAG = "HavingFilters";
        private const string ORDER_ITEMS_TAG = "OrderItems";
        private const string JOIN_ITEMS_TAG = "JoinItems";
        private const string GROUP_ITEMS_TAG = "GroupItems";
        private const string RESULT_ITEMS_TAG = "ResultItems";
        private const string ALLOWDUPS_TAG = "AllowDuplicates";
        private const string TABLES_TAG = "InputTables";
        private const string PARAMETERS_TAG = "Parameters";

        // events
        private QMEventHandler m_evQMEvent;
        private QMCodeChangedHandler m_evCodeChanged;
        private QMPromptForNewLocation m_evPromptForLocation;

        // filter objects
        private FilterTree m_WhereTree;
        private FilterTree m_HavingTree;

        // internal lists
        private TableList m_lstTables;
        private JoinList m_lstJoins;
        private GroupByCollection m_lstGroups;
        private OrderItemList m_lstOrders;
        private ResultItemList m_lstResults;

        // parameter list
        private QueryModelParamList m_Params;

        // query model options
        private string m_strServer = string.Empty;
        private string m_strLibrary = string.Empty;
        private string m_strOutputName = string.Empty;
        private string m_strDefaultOutputName = string.Empty;
        private string m_strParamInitString = string.Empty;
        private bool m_bAllowDupRows = true;
        private QUERY_OP_TYPE m_QOPType = QUERY_OP_TYPE.QUERY_OP_GLOBAL;
        private QUERY_OP_TYPE m_GlobalOPType = QUERY_OP_TYPE.QUERY_OP_DATASET;
        private bool m_bLimitInObs = false;
        private int m_nInObs = 1;
        private bool m_bLimitOutObs = false;
        private int m_nOutObs = 1;
        private int m_nPreviewInObs = 5;
        private int m_nPreviewOutObs = 25;

        // job manager for serving up RT view of query...
        private JobManager m_JobMan = null;
        private string m_strRTLib = string.Empty;
        private string m_strRTMember = string.Empty;
        private string m_strRTSubmit = string.Empty;
        private string m_strRTValidate = string.Empty;
        private bool m_bResultTableAvailable = false;
        private QMResultTableReady m_CallBack = null;

        // internal helpers      
        private SortedList m_lstUniqueNames;
        private bool m_bTablesInited = false;
        private string m_strOutputLibraryList = string.Empty;
        private Hashtable m_htCOMConsumers;
        private int m_curCookie;
        private bool m_bSuspendEvents = false;

        // Results Table
        private GarretraJob m_RTJob = null;

        #endregion


        #region Events

        public event QMEventHandler QMEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_evQMEvent += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_evQMEvent -= value; }
        }

        public event QMCodeChangedHandler QMCCEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_evCodeChanged += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_evCodeChanged -= value; }
        }

        // event for getting output location from the user
        public event QMPromptForNewLocation QMPromptEvent
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { m_evPromptForLocation += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { m_evPromptForLocation -= value; }
        }

        #endregion


        #region Constructors

        // default constructor 
        public EGQueryModel()
        {
            m_WhereTree = new FilterTree();
            m_HavingTree = new FilterTree();
            m_lstTables = new TableList();
            m_lstJoins = new JoinList();
            m_lstGroups = new GroupByCollection();
            m_lstOrders = new OrderItemList();
            m_lstResults = new ResultItemList();
            m_Params = new QueryModelParamList();
            m_Params.OnParameterStatusChanged += new QueryModelParamList.ParameterStatusChangeHandler(ParamStatusChangedHandler);

            // helpers
            m_lstUniqueNames = new SortedList();
            m_htCOMConsumers = new Hashtable();
            m_curCookie = 0;
        }

        // deserialization constructor          
        public EGQueryModel(XmlNode xNode)
        {
            m_lstUniqueNames = new SortedList();
            m_htCOMConsumers = new Hashtable();
            m_curCookie = 0;

            XmlNode queryNode;
            XmlElement element;

            // A missing QueryModel element is a hard error. Every other missing element falls back
            // to its default.
            queryNode = xNode[QUERYMODEL_TAG];
            if (queryNode == null)
            {
                throw new QueryModelException(
                    QueryModelExceptionType.Serialization_Error,
                    "QueryModel section missing from project file");
            }

            // serialize query model properties     
            element = queryNode[INOBS_TAG];
            if (element != null)
            {
                m_bLimitInObs = Convert.ToBoolean(element.InnerText);
            }
            else
            {
                m_bLimitInObs = false;
            }

            element = queryNode[NUMINOBS_TAG];
            if (element != null)
            {
                m_nInObs = Convert.ToInt32(element.InnerText);
            }
            else
            {
                m_nInObs = 1;
            }

            element = queryNode[OUTOBS_TAG];
            if (element != null)
            {
                m_bLimitOutObs = Convert.ToBoolean(element.InnerText);
            }
            else
            {
                m_bLimitOutObs = false;
            }

            element = queryNode[NUMOUTOBS_TAG];
            if (element != null)
            {
                m_nOutObs = Convert.ToInt32(element.InnerText);
            }
            else
            {
                m_nOutObs = 1;
            }

            element = queryNode[OUTPUTLIBLOC_TAG];
            if (element != null)
            {
                m_strLibrary = element.InnerText;
            }
            else
            {
                m_strLibrary = string.Empty;
            }

            element = queryNode[OUTPUTMEMLOC_TAG];
            if (element != null)
            {
                m_strOutputName = element.InnerText;
            }
            else
            {
                m_strOutputName = string.Empty;
            }

            element = queryNode[SERVER_TAG];
            if (element != null)
            {
                m_strServer = element.InnerText;
            }
            else
            {
                // A missing server element leaves the server null here, not empty.
                m_strServer = null;
            }

            element = queryNode[ALLOWDUPS_TAG];
            if (element != null)
            {
                m_bAllowDupRows = Convert.ToBoolean(element.InnerText);
            }
            else
            {
                m_bAllowDupRows = true;
            }

            element = queryNode[OUTPUT_TYPE_TAG];
            if (element != null)
            {
                // The output type text must match a QUERY_OP_TYPE member name, or Enum.Parse
                // throws. A missing element means dataset, not global.
                m_QOPType = (QUERY_OP_TYPE)(Enum.Parse(typeof(QUERY_OP_TYPE), element.InnerText));
            }
            else
            {
                m_QOPType = QUERY_OP_TYPE.QUERY_OP_DATASET;
            }

            // serialize internal misc lists
            XmlNode node;

            // Tables are read before results, filters, orders, joins and groups, which receive
            // this model and may look tables up by alias.
            node = queryNode[TABLES_TAG];
            if (node != null)
            {
                m_lstTables = new TableList(node, this);
            }
            else
            {
                m_lstTables = new TableList();
            }

            node = queryNode[RESULT_ITEMS_TAG];
            if (node != null)
            {
                m_lstResults = new ResultItemList(node, this);
            }
            else
            {
                m_lstResults = new ResultItemList();
            }

            // serialize misc lists
            node = queryNode[WHERE_FILTERS_TAG];
            if (node != null)
            {
                m_WhereTree = new FilterTree(node, this);
            }
            else
            {
                m_WhereTree = new FilterTree();
            }

            node = queryNode[HAVING_FILTERS_TAG];
            if (node != null)
            {
                m_HavingTree = new FilterTree(node, this);
            }
            else
            {
                m_HavingTree = new FilterTree();
            }

            node = queryNode[ORDER_ITEMS_TAG];
            if (node != null)
            {
                m_lstOrders = new OrderItemList(node, this);
            }
            else
            {
                m_lstOrders = new OrderItemList();
            }

            node = queryNode[JOIN_ITEMS_TAG];
            if (node != null)
            {
                m_lstJoins = new JoinList(node, this);
            }
            else
            {
                m_lstJoins = new JoinList();
            }

            node = queryNode[GROUP_ITEMS_TAG];
            if (node != null)
            {
                m_lstGroups = new GroupByCollection(node, this);
            }
            else
            {
                m_lstGroups = new GroupByCollection();
            }

            // parameters
            node = queryNode[PARAMETERS_TAG];
            if (node != null)
            {
                m_Params = new QueryModelParamList(node);
            }
            else
            {
                m_Params = new QueryModelParamList();
            }

            // The parameter status handler is hooked in both constructors, so status changes reach
            // QMEvent listeners.
            m_Params.OnParameterStatusChanged += new QueryModelParamList.ParameterStatusChangeHandler(ParamStatusChangedHandler);
        }
        #endregion


        /// <summary>
        /// Adds the parameters to the PGui as UI controls.
        /// </summary>
        /// <param name="pgui"></param>
        /// <returns>true if successful, false otherwise.</returns>
        private bool AddParametersToPGUI(PGUILib._DPGui pgui,
            ref System.Collections.Hashtable ht)
        {
            bool bSuccess = true;

            // add parameters as UI widgets
            ISASQueryModelParameter[] parms = m_Params.GetParameterItems();
            if (parms != null && parms.Length > 0)
            {
                int uiCont = 0;     // UI Control object returned from P-GUI functions.
                int tabPanel = 0;
                int tabControl = 0;
                for (int count = 0; count < parms.Length && bSuccess != false; ++count)
                {
                    ISASQueryModelParameter parm = parms[count];
                    CSQLPARM_PARAMTYPES parmType = parm.ParameterType;

                    // if we're not on a new page, we need to keep adding stuff to the
                    // one we're on.
                    if (tabControl == 0)
                    {
                        // We've never setup a tab page, so we start with the
                        // first panel on the very first tab.
                        tabPanel = 0;
                    }

                    // first we see if this object should go on a new page.
                    // Each flag is turned into 1 or 0 as a short because the dialog API takes
                    // short values.
                    short shNewPage = (parm.ParameterFlags & CSQLPARM_FLAGS.CSQLPARM_FLAG_NEWPAGE) ==
                        CSQLPARM_FLAGS.CSQLPARM_FLAG_NEWPAGE ? (short)1 : (short)0;
                    short satisfyParm = (parm.ParameterFlags & CSQLPARM_FLAGS.CSQLPARM_FLAG_REQUIRED) ==
                        CSQLPARM_FLAGS.CSQLPARM_FLAG_REQUIRED ? (short)1 : (short)0;
                    short constParm = (parm.ParameterFlags & CSQLPARM_FLAGS.CSQLPARM_FLAG_CONSTANT) ==
                        CSQLPARM_FLAGS.CSQLPARM_FLAG_CONSTANT ? (short)1 : (short)0;
                    short passParm = (parm.ParameterFlags & CSQLPARM_FLAGS.CSQLPARM_FLAG_PASSWORD) ==
                        CSQLPARM_FLAGS.CSQLPARM_FLAG_PASSWORD ? (short)1 : (short)0;

                    // if this page needs a new tabControl, add it.
                    if (shNewPage == (short)1 && tabControl == 0)
                    {
                        tabControl = pgui.addTabControl(string.Empty);
                        if (tabControl == 0)
                        {
                            bSuccess = false;
                            break;
                        }
                    }

                    if (shNewPage == (short)1)
                    {
                        // always setup a new panel when we start a new page.
                        tabPanel = pgui.addTabPanel(tabControl, parm.ParameterName);
                        if (tabPanel == 0)
                        {
                            bSuccess = false;
                            break;
                        }
                    }

                    switch (parmType)
                    {
                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DATE:
                            uiCont = pgui.addDateControl(
                                tabPanel,
                                parm.ParameterName,
                                parm.ParameterPrompt,
                                parm.ParameterDefault,
                                satisfyParm,
                                constParm);
                            break;

                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DATETIME:
                            uiCont = pgui.addDateTimeControl(
                                tabPanel,
                                parm.ParameterName,
                                parm.ParameterPrompt,
                                parm.ParameterDefault,
                                satisfyParm,
                                constParm);
                            break;

                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DISPLAY:
                            uiCont = pgui.addText(
                                tabPanel,
                                parm.ParameterPrompt);
                            break;

                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_MULTILIST:
                            uiCont = pgui.addMultiListBox(
                                tabPanel,
                                parm.ParameterName,
                                parm.ParameterPrompt,
                                parm.ParameterDefault,
                                satisfyParm,
                                constParm,
                                parm.ParameterValidationRule,
                                parm.ParameterDataWidth);
                            break;

                        // Number parameters use an edit box whose last argument is 1. String and
                        // expression parameters pass 0.
                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_NUMBER:
                            uiCont = pgui.addEditBox(
                                tabPanel,
                                parm.ParameterName,
                                parm.ParameterPrompt,
                                parm.ParameterDefault,
                                satisfyParm,
                                constParm,
                                passParm,
                                parm.ParameterDataWidth,
                                (short)1);
                            break;

                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_OPENLIST:
                            uiCont = pgui.addOpenListBox(
                                tabPanel,
                                parm.ParameterName,
                                parm.ParameterPrompt,
                                parm.ParameterDefault,
                                satisfyParm,
                                constParm,
                                parm.ParameterValidationRule,
                                parm.ParameterDataWidth);
                            break;

                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_PICKLIST:
                            uiCont = pgui.addClosedListBox(
                                tabPanel,
                                parm.ParameterName,
                                parm.ParameterPrompt,
                                parm.ParameterDefault,
                                satisfyParm,
                                constParm,
                                parm.ParameterValidationRule);
                            break;

                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_SASEXPR:
                            uiCont = pgui.addEditBox(
                                tabPanel,
                                parm.ParameterName,
                                parm.ParameterPrompt,
                                parm.ParameterDefault,
                                satisfyParm,
                                constParm,
                                passParm,
                                parm.ParameterDataWidth,
                                (short)0);
                            break;

                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_STRING:
                            uiCont = pgui.addEditBox(
                                tabPanel,
                                parm.ParameterName,
                                parm.ParameterPrompt,
                                parm.ParameterDefault,
                                satisfyParm,
                                constParm,
                                passParm,
                                parm.ParameterDataWidth,
                                (short)0);
                            break;

                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_TIME:
                            uiCont = pgui.addTimeControl(
                                tabPanel,
                                parm.ParameterName,
                                parm.ParameterPrompt,
                                parm.ParameterDefault,
                                satisfyParm,
                                constParm);
                            break;

                        // Comment parameters get no control and no ht entry. continue skips the
                        // control check below.
                        case CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_COMMENT:
                            continue;
                    }

                    // A zero control means the dialog could not add it. That fails the whole setup
                    // and ends the loop.
                    if (uiCont != 0)
                    {
                        ht.Add(count, uiCont);
                        bSuccess = true;

                        // if it's a drop down, we need to tell it how to validate
                        // the user selections.
                        if (parm.ParameterValidationType == CSQLPARM_VALIDATIONTYPES.CSQLPARM_VALIDATIONTYPE_LIST)
                        {
                            pgui.setValidationRule(uiCont,
                                (int)parm.ParameterValidationType,
                                parm.ParameterValidationRule);
                        }
                    }
                    else
                    {
                        bSuccess = false;
                    }
                }
            }

            return bSuccess;
        }


        /// <summary>
        /// used after adding a new table to add all the columns of a table
        /// to the result list by default
        /// </summary>
        private void AddResultItems(Table t)
        {
            int nCols = t.GetColumnCount();
            for (int i = 0; i < nCols; ++i)
            {
                IQMColumnInfo ci = t.GetColumnInfo(i);
                string strCol;

                if (ci != null)
                {
                    strCol = ci.Name;
                    string strFormat = ci.FormatName;
                    // The column group sets the expression's column type. The expression text is
                    // "alias.column" using the table's current alias.
                    JAZZ_DMCOLGROUP lColGroup = (JAZZ_DMCOLGROUP)ci.ColGroup;

                    string s = String.Format(
                        "{0}.{1}",
                        t.Alias,
                        strCol);

                    SQLExpression e =
                        new SQLExpression();
                    e.SetSQLXLHSType(LHS_TYPE.LHS_COLUMN, (int)lColGroup);
                    e.SQLXLHSString = s;

                    ResultItem ri = new ResultItem(t, e, strFormat);

                    m_lstResults.AddResultItem(ri);
                }
            }
        }


        /// <summary>
        /// Regenerates the init string based on the parameter list.
        /// </summary>
        private void ResetInitCommand()
        {
            m_strParamInitString = m_Params.GenerateInitCommand();
        }


        /// <summary>
        /// used to initialize tables at specified points when they're needed
        /// NOTE: also called when resetting server
        /// </summary>
        private void InitializeInputTables()
        {
            // Input tables are mapped once per server. The flag is set only when every table
            // succeeds.
            if (!m_bTablesInited)
            {
                System.Text.StringBuilder sbErrors = new System.Text.StringBuilder();
                ArrayList AL = m_lstTables.GetTableList();
                foreach (Table t in AL)
                {
                    try
                    {
                        t.SetLibraryAndMemberOnTargetServer(m_strServer);
                    }
                    catch (QueryModelException e)
                    {
                        // Server_Not_Valid errors are collected so every bad table is reported in
                        // one exception. Any other error is rethrown at once.
                        if (e.Type == QueryModelExceptionType.Server_Not_Valid)
                        {
                            sbErrors.AppendFormat("{0}{1}", e.Message, Environment.NewLine);
                        }
                        else
                        {
                            throw e;
                        }
                    }
                }

                if (sbErrors.Length == 0)
                {
                    m_bTablesInited = true;
                }
                else
                {
                    throw new QueryModelException(
                        QueryModelExceptionType.Server_Not_Valid,
                        sbErrors.ToString());
                }
            }
        }


        /// <summary>
        /// returns the result item in sql format...
        /// as table.column as alias format=format
        /// </summary>
        private string MakeGarretraResultRef(LHS_TYPE lType, string cstrExpr,
            string cstrAlias, string cstrFormat)
        {
            StringBuilder sbTemp = new StringBuilder();
            switch (lType)
            {
                case LHS_TYPE.LHS_STRING:
                    sbTemp.AppendFormat("({0})", cstrExpr);
                    break;

                case LHS_TYPE.LHS_FUNCTION:
                    sbTemp.AppendFormat("({0})", cstrExpr);
                    break;

                // A column expression is "alias.column". The split is at the first '.', so a dot
                // inside the column name stays in the column part. The string must contain a '.'.
                case LHS_TYPE.LHS_COLUMN:
                    // split up the alias and column name and validate them
                    string strAlias = cstrExpr.Substring(0, cstrExpr.IndexOf('.'));
                    string strColumn = cstrExpr.Substring(cstrExpr.IndexOf('.') + 1);

                    strAlias = UtilityFunctions.GARRETRAValidLiteral(strAlias, false);
                    strColumn = UtilityFunctions.GARRETRAValidLiteral(strColumn, false);
                    sbTemp.AppendFormat("{0}.{1}", strAlias, strColumn);

                    break;
            }

            // The format comes after AS, giving "expr AS alias FORMAT=fmt". Empty format or alias
            // strings are left out.
            if (cstrAlias.Length > 0)
            {
                sbTemp.AppendFormat(" AS {0}", UtilityFunctions.GARRETRAValidLiteral(cstrAlias, false));
            }

            if (cstrFormat.Length > 0)
            {
                sbTemp.AppendFormat(" FORMAT={0}", cstrFormat);
            }

            return sbTemp.ToString();
        }


        /// <summary>
        /// returns the table in sql format (WORK.TEST AS ALIAS)
        /// </summary>
        private string FormatTableRef(Table t)
        {
            StringBuilder sbTemp =
                new StringBuilder();
            sbTemp.Append(t.LibRef);

            // if alias is != "", add it after as
            if (t.Alias.Length > 0)
            {
                sbTemp.AppendFormat(" AS {0}", UtilityFunctions.GARRETRAValidLiteral(t.Alias, false));
            }

            return sbTemp.ToString();
        }


        /// <summary>
        /// returns the join type associated with UI textual representation
        /// </summary>
        private string FormatJoinType(QM_JOINTYPE lJoinType)
        {
            string sRetVal = string.Empty;
            switch (lJoinType)
            {
                case QM_JOINTYPE.JT_INNER:
                    sRetVal = " INNER JOIN ";
                    break;

                case QM_JOINTYPE.JT_OUTERLEFT:
                    sRetVal = " LEFT JOIN ";
                    break;

                case QM_JOINTYPE.JT_OUTERRIGHT:
                    sRetVal = " RIGHT JOIN ";
                    break;

                case QM_JOINTYPE.JT_FULL:
                    sRetVal = " FULL JOIN ";
                    break;

                // Any other join type becomes a plain JOIN.
                default:
                    sRetVal = " JOIN ";
                    break;
            }

            return sRetVal;
        }


        private void AddNameToList(string strName)
        {
            try
            {
                // Empty names are skipped. A duplicate makes SortedList.Add throw
                // ArgumentException, which is swallowed, so each name is kept once.
                if (strName.Length > 0)
                {
                    m_lstUniqueNames.Add(strName, strName);
                }
            }
            catch (System.ArgumentException)
            {
            }
        }


        // add column & aliases to sorted list so we can esc them before
        // inserting them into final sql statement NOTE: we can only esc
        // the names if they're preceded by a '.' or followed by a ' '
        private void CreateSortedNameList()
        {
            // only needed if not inited
            if (m_lstUniqueNames.Count == 0)
            {
                ArrayList AL = m_lstTables.GetTableList();
                foreach (Table t in AL)
                {
                    // add the alias, then all columns
                    AddNameToList(t.Alias);

                    ArrayList lstCols = t.GetColumnNameList();
                    foreach (string columnName in lstCols)
                    {
                        AddNameToList(columnName);
                    }
                }
            }
        }


        // replaces all instances of unescaped names with properly escaped names
        // so the sql will run...
        private string QuoteNamesInList(string sql)
        {
            StringBuilder sb = new StringBuilder(sql);
            if (sql.Length > 0)
            {
                // initialize the list and look for all instances of name
                CreateSortedNameList();
                // A name is rewritten only where it is preceded by a space and followed by '.', as
                // an alias in " a.col", or preceded by '.' and followed by a space, as a column in
                // "a.col ". The match ignores case and skips quoted text, so a name at the very
                // end of the string is not rewritten.
                lock (m_lstUniqueNames.SyncRoot)
                {
                    foreach (string name in m_lstUniqueNames.Values)
                    {
                        string strCheck = " " + name + ".";
                        int pos =
                            UtilityFunctions.FindNoCaseOutsideQuotes(sb.ToString(), strCheck, 0);
                        while (pos >= 0)
                        {
                            // check if we need to esc it
                            string strCheckEsc = " " +
                                UtilityFunctions.GARRETRAValidLiteral(name) + ".";
                            // The next search starts after the replacement text, so an escaped
                            // name that still contains the pattern is not matched again.
                            sb.Replace(strCheck, strCheckEsc, pos, strCheck.Length);

                            // continue to loop to end of string while we found one
                            pos = UtilityFunctions.FindNoCaseOutsideQuotes(sb.ToString(),
                                    strCheck, pos + strCheckEsc.Length);
                        }

                        // check for '.name '
                        strCheck = "." + name + " ";

                        pos =
                            UtilityFunctions.FindNoCaseOutsideQuotes(sb.ToString(), strCheck, 0);
                        while (pos >= 0)
                        {
                            // check if we need to esc it
                            string strCheckEsc = "." +
                                UtilityFunctions.GARRETRAValidLiteral(name) + " ";
                            sb.Replace(strCheck, strCheckEsc, pos, strCheck.Length);

                            // continue to loop to end of string while we found one
                            pos = UtilityFunctions.FindNoCaseOutsideQuotes(sb.ToString(),
                                    strCheck, pos + strCheckEsc.Length);
                        }
                    } // foreach
                }
            }

            return sb.ToString();
        }


        /// <summary>
        /// A computed column in GROUP BY or ORDER BY is referred to by its result alias. The match
        /// ignores case and compares the whole expression text. The first result item with that
        /// expression and a non-empty alias wins.
        /// </summary>
        private bool GetAliasForComputedColumn(String columnexpression, ref string alias)
        {
            ArrayList cal = m_lstResults.GetResultItemList();
            alias = string.Empty;
            foreach (ResultItem ri in cal)
            {
                string temp = ri.Expression.SQLXLHSString.ToUpper();
                if (temp == columnexpression.ToUpper() &&
                    ri.Alias.Length > 0)
                {
                    alias = ri.Alias;
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Spits out the sql for the output libref(s).
        /// 
        /// Sample output:
        /// 
        ///     CREATE TABLE QRYDS.order AS
        ///
        /// </summary>
        private string GetOutputString(string strLibref, QUERY_OP_TYPE opType)
        {
            // An empty or null libref falls back to the query's own output location, which may
            // generate a library and member name as a side effect.
            if (strLibref == null || strLibref.Length == 0)
            {
                strLibref = GetLibrefString();
            }

            string strRetVal = string.Empty;
            switch (opType)
            {
                case QUERY_OP_TYPE.QUERY_OP_VIEW:
                    strRetVal = " CREATE VIEW " + strLibref + " AS ";
                    break;

                // A report produces a bare SELECT with no CREATE prefix, so results are printed
                // rather than stored.
                case QUERY_OP_TYPE.QUERY_OP_REPORT:
                    strRetVal = string.Empty;
                    break;

                case QUERY_OP_TYPE.QUERY_OP_DATASET:
                    strRetVal = " CREATE TABLE " + strLibref + " AS ";
                    break;
            }

            return strRetVal;
        }


        /// <summary>
        /// returns the actual operation type which overrules global
        /// </summary>
        public QUERY_OP_TYPE GetOPType()
        {
            QUERY_OP_TYPE lRetVal =
                m_QOPType;
            // QUERY_OP_GLOBAL means this query has no output type of its own, so the global style
            // set from outside is used.
            if (lRetVal == QUERY_OP_TYPE.QUERY_OP_GLOBAL)
            {
                lRetVal = m_GlobalOPType;
            }

            return lRetVal;
        }


        /// <summary>
        /// gets the obs codes
        /// </summary>
        /// <returns></returns>
        private string GetOBSCode()
        {
            // For a view the INOBS/OUTOBS options are left out entirely. Non-positive counts are
            // also skipped even when the limit is on.
            StringBuilder sbRetVal = new StringBuilder();

            // if the global output is view, then obs no good....
            if (GetOPType() != QUERY_OP_TYPE.QUERY_OP_VIEW)
            {
                if (m_bLimitInObs && m_nInObs > 0)
                {
                    sbRetVal.AppendFormat(" INOBS={0}", m_nInObs);
                }

                if (m_bLimitOutObs && m_nOutObs > 0)
                {
                    sbRetVal.AppendFormat(" OUTOBS={0}", m_nOutObs);
                }
            }

            return sbRetVal.ToString();
        }


        /// <summary>
        /// returns the drop code for the output data
        /// </summary>
        private string GetDropCode(bool forceTable)
        {
            // don't worry about handling specific engines, assume WORK...
            if (GetOPType() != QUERY_OP_TYPE.QUERY_OP_REPORT || forceTable)
            {
                return String.Format(
                    "%_eg_conditional_dropds({0});",
                    GetLibrefString());
            }

            return string.Empty;
        }


        /// <summary>
        /// constructs the internal sql call minus the outobs/inobs stuff
        /// </summary>
        private string GetSelectStatement()
        {
            StringBuilder sbRetVal = new StringBuilder();

            // select part
            string strSelect = GetSelectClause();

            // from part
            string strFrom = GetFromClause();

            // where part
            string strWhere = m_WhereTree.GetWhereExpression();

            // fix esc for column names
            strWhere = QuoteNamesInList(strWhere);

            string strGroupBy = GetGroupByClause();
            string strHaving = string.Empty;
            // HAVING is emitted only when there is a GROUP BY. Having filters are ignored in a
            // query without groups.
            if (strGroupBy.Length > 0)
            {
                // external "group by" label ends w/trailing space
                // adds "having" statement
                strGroupBy = String.Format(" GROUP BY {0}", strGroupBy);

                // having part
                string strTempHaving =
                    m_HavingTree.GetHavingExpression();

                // fix esc for column names
                strHaving = QuoteNamesInList(strTempHaving);
            }

            string strOrderBy = GetOrderByClause();

            // insert
            sbRetVal.Append(strSelect);
            sbRetVal.Append(strFrom);
            sbRetVal.Append(strWhere);
            sbRetVal.Append(strGroupBy);
            sbRetVal.Append(strHaving);
            sbRetVal.Append(strOrderBy);

            return sbRetVal.ToString();
        }


        /// <summary>
        /// builds the select statement part of the sql code
        /// </summary>
        private string GetSelectClause()
        {
            // The select list ends with a trailing space and the FROM clause starts with a space,
            // so the two join cleanly.
            StringBuilder sbRetVal = new StringBuilder("SELECT ");

            // if the user wants no duplicate rows, then specify the keyword
            if (!m_bAllowDupRows)
            {
                sbRetVal.Append("DISTINCT ");
            }

            ArrayList resultList =
                m_lstResults.GetResultItemList();
            for (int count = 0; count < resultList.Count; count++)
            {
                ResultItem ri = (ResultItem)resultList[count];
                string cstrExpr = ri.Expression.SQLXLHSString;
                LHS_TYPE lType = ri.Expression.SQLXLHSType;

                // clean it up
                if (lType == LHS_TYPE.LHS_STRING || lType == LHS_TYPE.LHS_FUNCTION)
                {
                    cstrExpr = QuoteNamesInList(cstrExpr);
                }

                // make a garretra select item
                sbRetVal.Append(MakeGarretraResultRef(lType, cstrExpr,
                    ri.Alias, ri.Format));

                if (count < resultList.Count - 1)
                {
                    sbRetVal.Append(", ");
                }
                else
                {
                    sbRetVal.Append(" ");
                }
            }

            return sbRetVal.ToString();
        }


        private string GetFromClause()
        {
            // constants
            StringBuilder sbRetVal = new StringBuilder(" FROM ");
            // AL is the list returned by the table list and has entries removed below. The removal
            // only touches whatever list GetTableList hands back.
            ArrayList AL = m_lstTables.GetTableList();
            ArrayList Joins = m_lstJoins.GetJoins();

            // need to sort the joins as we build the from clause, so
            // put them all in an AL
            ArrayList mylist = new ArrayList();

            // we need to sort the joins before processing them -
            // basically stuff them in their correct places in the array
            foreach (Join j in Joins)
            {
                // don't track direction when sorting
                Table right = j.RightTable as Table;
                Table left = j.LeftTable as Table;

                bool bInserted = false;
                int lastFound = -1; // default to start of item
                int count = 0;
                // Groups joins over the same pair of tables, in either direction, next to each
                // other. Each join is placed after the last existing join on its pair, so later
                // code can fold them into one ON clause with AND.
                while (count < mylist.Count)
                {
                    // keep track of where we're at
                    int temppos = count;
                    Join tempJoin = (Join)mylist[count++];
                    Table tempright = tempJoin.RightTable as Table;
                    Table templeft = tempJoin.LeftTable as Table;

                    // check if we match and that give the join isn't in the
                    // list already...
                    if ((right == tempright && left == templeft) ||
                        (right == templeft && left == tempright))
                    {
                        // A join is never matched against itself. Re-seeing the same object does
                        // not count as a place to insert it.
                        if (j != tempJoin)
                        {
                            lastFound = temppos;
                            bInserted = true;
                        }

                        // don't break - let it continue to the end to make sure we get
                        // the last occurance...
                    }
                    // if we've already found a spot, and now things don't match up,
                    // break out
                    else if (bInserted)
                    {
                        break;
                    }
                }

                // A join whose pair is not already in the list goes at the end. Its relative order
                // among distinct pairs follows m_lstJoins.
                if (!bInserted)
                {
                    mylist.Add(j);
                }
                else
                {
                    mylist.Insert(lastFound + 1, j);
                }
            } // sorting foreach


            // now we have the joins stored correctly
            // build our output...start with a list of from items
            ArrayList allJoins = new ArrayList();
            // allJoins and joinStrings run in parallel. Entry i of allJoins holds the tables
            // already covered by the text at index i of joinStrings, and both lists must always be
            // changed together.
            StringCollection joinStrings = new StringCollection();

            foreach (Join j in mylist)
            {
                Table right = j.RightTable as Table;
                Table left = j.LeftTable as Table;

                // outer join NOW
                QM_JOINTYPE jType = j.JoinType;

                string strCond =
                    m_lstJoins.GetConditionString(j, true);

                // first see if we find our right/left tables in the current list
                int foundright = -1;
                int foundleft = -1;
                int count = 0;
                // Each index keeps the last group that contains the table. When both tables are
                // found, foundleft and foundright show whether they sit in the same group or in
                // two different ones.
                for (count = 0; count < allJoins.Count; ++count)
                {
                    ArrayList joinPart = (ArrayList)allJoins[count];

                    if (joinPart.Contains(left))
                    {
                        foundleft = count;
                    }

                    if (joinPart.Contains(right))
                    {
                        foundright = count;
                    }
                }

                // if we found neither, we can create a new entry
                if (foundleft == foundright && foundright == -1)
                {
                    // create it
                    StringBuilder sbRow =
                        new StringBuilder();

                    // add the joined pieces and insert in correct columns list...
                    sbRow.Append(FormatTableRef(left));
                    sbRow.Append(FormatJoinType(jType));
                    sbRow.Append(FormatTableRef(right));
                    sbRow.AppendFormat(" ON ({0})", strCond);

                    ArrayList myarray = new ArrayList(2);
                    myarray.Add(left);
                    myarray.Add(right);

                    allJoins.Add(myarray);
                    joinStrings.Add(sbRow.ToString());
                }
                // otherwise, we obviously found one, thus extend it...
                else if (foundleft == foundright && foundright != -1)
                {
                    string temp = joinStrings[foundleft];
                    string newjoin = String.Format("{0} AND ({1})",
                        temp, strCond);

                    // replace old row with new text
                    joinStrings.RemoveAt(foundleft);
                    joinStrings.Insert(foundleft, newjoin);
                }
                // OK, we know that we found one but not the other...
                // so, get which one (the other must be -1) & add missing table
                else if (foundleft == -1 || foundright == -1)
                {
                    bool bLeft = (foundleft == -1);
                    int pos = (bLeft ? foundright : foundleft);

                    // grab the entry, add tables etc...
                    string old = joinStrings[pos];
                    StringBuilder sbJoin =
                        new StringBuilder();

                    // if found _Left_ then we need to add the new table then the
                    // joined statement
                    if (bLeft)
                    {
                        sbJoin.Append(FormatTableRef(left));
                    }
                    else
                    {
                        // otherwise add old and then the new table on the end
                        sbJoin.Append(old);
                    }

                    sbJoin.Append(FormatJoinType(jType));

                    if (bLeft)
                    {
                        sbJoin.AppendFormat("({0})", old);
                    }
                    else
                    {
                        sbJoin.Append(FormatTableRef(right));
                    }

                    sbJoin.AppendFormat(" ON ({0})", strCond);

                    // remove the old join text, add in new text
                    ArrayList myal = (ArrayList)allJoins[pos];
                    // The missing table is added to the same ArrayList instance. The
                    // RemoveAt/Insert pair below puts that same object back at the same index.
                    if (bLeft)
                    {
                        myal.Add(left);
                    }
                    else
                    {
                        myal.Add(right);
                    }

                    allJoins.RemoveAt(pos);
                    allJoins.Insert(pos, myal);
                    joinStrings.RemoveAt(pos);
                    joinStrings.Insert(pos, sbJoin.ToString());

                }
                else // know they can't be equal and not -1 here...
                {
                    // found both...process...
                    int primary = foundleft;
                    int secondary = foundright;

                    // get the table names for building..then we'll combine the ArrayLists
                    string strLeft = joinStrings[primary];
                    string strRight = joinStrings[secondary];

                    StringBuilder sbStatement =
                        new StringBuilder();
                    sbStatement.Append(strLeft);
                    sbStatement.Append(FormatJoinType(jType));
                    sbStatement.AppendFormat("({0})", strRight);
                    sbStatement.AppendFormat(" ON ({0})", strCond);

                    ArrayList leftGroup = (ArrayList)allJoins[primary];
                    ArrayList rightGroup = (ArrayList)allJoins[secondary];

                    // The merged table set has to include both groups, or a later join naming a
                    // table from the second group would not find it.
                    leftGroup.AddRange(rightGroup);

                    allJoins.RemoveAt(primary);
                    allJoins.Insert(primary, leftGroup);

                    // now, remove second from both lists and add new text in place of old text
                    joinStrings.RemoveAt(primary);
                    joinStrings.Insert(primary, sbStatement.ToString());

                    // since we combined b into a, we can remove it...
                    allJoins.RemoveAt(secondary);

                    // and remove the string text...
                    joinStrings.RemoveAt(secondary);
                }

                // remove the tables we've added already
                int pos2 =
                    AL.IndexOf(left);
                if (pos2 >= 0)
                {
                    AL.RemoveAt(pos2);
                }

                pos2 = AL.IndexOf(right);
                if (pos2 >= 0)
                {
                    AL.RemoveAt(pos2);
                }
            } // foreach

            // now we need to tie together all the joins we just found, with commas
            for (int count = 0; count < joinStrings.Count; count++)
            {
                sbRetVal.Append(joinStrings[count]);
                if (count < joinStrings.Count - 1)
                {
                    sbRetVal.Append(",");
                }
            } // foreach

            // join tables between the beginning and end
            if (joinStrings.Count > 0 && AL.Count > 0)
            {
                sbRetVal.Append(",");
            }

            // now walk thru remaining tables and join them...
            for (int tCount = 0; tCount < AL.Count; tCount++)
            {
                sbRetVal.Append(FormatTableRef((Table)AL[tCount]));

                // commas for all but last one....
                if (tCount < AL.Count - 1)
                {
                    sbRetVal.Append(",");
                }
            } // foreach


            return sbRetVal.ToString();
        }


        private string GetGroupByClause()
        {
            StringBuilder sbRetVal = new StringBuilder();
            ArrayList groupItems =
                m_lstGroups.GetGroupItems();
            for (int count = 0; count < groupItems.Count; count++)
            {
                GroupItem gi = (GroupItem)groupItems[count];
                string temp = gi.Expression.SQLXLHSString;
                switch (gi.Expression.SQLXLHSType)
                {
                    case LHS_TYPE.LHS_FUNCTION:
                        // group uses the label instead of the sql...
                        string strAlias = string.Empty;
                        // When no aliased result item has this function expression, the raw
                        // function text is used unchanged.
                        if (GetAliasForComputedColumn(temp, ref strAlias))
                        {
                            temp = String.Format("{0}", UtilityFunctions.GARRETRAValidLiteral(strAlias));
                        }
                        break;

                    // quote columns
                    case LHS_TYPE.LHS_STRING:
                        string strTemp1 = QuoteNamesInList(temp);
                        temp = String.Format("({0})", strTemp1);
                        break;

                    case LHS_TYPE.LHS_COLUMN:
                        // clean it up
                        string strAlias2 = temp.Substring(0, temp.IndexOf('.'));
                        string strColumn2 = temp.Substring(temp.IndexOf('.') + 1);

                        strAlias2 = UtilityFunctions.GARRETRAValidLiteral(strAlias2, false);
                        strColumn2 = UtilityFunctions.GARRETRAValidLiteral(strColumn2, false);
                        temp = String.Format("{0}.{1}", strAlias2, strColumn2);

                        break;
                }

                // append the metric...
                if (count < groupItems.Count - 1)
                {
                    sbRetVal.AppendFormat("{0}, ", temp);
                }
                else
                {
                    sbRetVal.AppendFormat("{0}", temp);
                }
            }

            return sbRetVal.ToString();
        }


        // needs to be work-around to alias name if is is a function...
        private string GetOrderByClause()
        {
            StringBuilder sbRetVal = new StringBuilder();
            ArrayList cal = m_lstOrders.GetOrderItems();

            for (int count = 0; count < cal.Count; count++)
            {
                OrderItem oi = (OrderItem)cal[count];
                string temp = oi.Expression.SQLXLHSString;
                string sortType = string.Empty;
                // Only descending order is written. Any other sort type falls back to SQL's
                // default ascending order.
                if (oi.SortType == QM_SORTTYPE.SORTTYPE_DESCENDING)
                {
                    sortType = " DESCENDING";
                }

                switch (oi.Expression.SQLXLHSType)
                {
                    case LHS_TYPE.LHS_FUNCTION:
                        // Order By uses the label instead of the sql...
                        string strAlias = string.Empty;
                        if (GetAliasForComputedColumn(temp, ref strAlias))
                        {
                            temp = String.Format("{0}",
                                UtilityFunctions.GARRETRAValidLiteral(strAlias));
                        }
                        break;
                    case LHS_TYPE.LHS_STRING:
                        string tempstr =
                            QuoteNamesInList(temp);
                        temp = String.Format("({0})", tempstr);
                        break;
                    case LHS_TYPE.LHS_COLUMN:
                        // clean it up
                        string strAlias2 = temp.Substring(0, temp.IndexOf('.'));
                        string strColumn2 = temp.Substring(temp.IndexOf('.') + 1);

                        strAlias2 = UtilityFunctions.GARRETRAValidLiteral(strAlias2, false);
                        strColumn2 = UtilityFunctions.GARRETRAValidLiteral(strColumn2, false);
                        temp = String.Format("{0}.{1}", strAlias2, strColumn2);

                        break;
                }

                // append the metric...
                if (count < cal.Count - 1)
                {
                    sbRetVal.Append(temp + sortType + ", ");
                }
                else
                {
                    sbRetVal.Append(temp + sortType);
                }
            }

            string retval = string.Empty;
            // With no order items the clause is empty, so the select statement has no ORDER BY at
            // all.
            if (sbRetVal.Length > 0)
            {
                retval = String.Format(" ORDER BY {0}",
                    sbRetVal.ToString());
            }

            return retval;
        }


        /// <summary>
        /// removes a table from the query...
        /// </summary>
        private bool DeleteTable(Table t)
        {
            bool retval = false;
            if (m_lstTables.IsTableInQuery(t))
            {
                // get rid of group items (if any)
                m_lstGroups.RemoveGroupItems(t);

                // if we're out of group items, disable having option
                if (m_lstGroups.GetCount() == 0 && m_evQMEvent != null)
                {
                    QueryModelEventArgs te = new QueryModelEventArgs(QUERYMODEL_EVENT_TYPE.HAVING_OPTION_ENABLED);
                    te.obj = false;
                    m_evQMEvent(this, te);
                }

                // get rid of order items (if any)
                m_lstOrders.DeleteOrderItems(t);

                // get rid of result items (if any)
                m_lstResults.DeleteResultItems(t);

                // get rid of filter nodes (if any)
                m_WhereTree.RemoveNodes(t);
                m_HavingTree.RemoveNodes(t);

                // delete any joins that this table is involved in
                m_lstJoins.DeleteJoins(t);

                // get rid of table
                m_lstTables.DeleteTable(t);

                // disconnect the phone on the way out...
                t.AliasChanged -= new Table.AliasChangedHandler(OnTableAliasChanged);
                t.TableLocationChanged -=
                    new Table.TableLocationChangedHandler(OnNewTableLocationRequested);

                FireCodeChangedEvent();
                retval = true;
            }

            return retval;
        }


        /// <summary>
        /// returns an ITable based on Table.COLUMN string input
        /// </summary>
        /// <param name="strColumn"></param>
        /// <returns></returns>
        private ITable GetTableFromColumnName(ref string strColumn)
        {
            ITable retval = null;
            int posi =
                UtilityFunctions.FindNoCaseOutsideQuotes(strColumn, ".", 0);
            // posi > 0 requires a non-empty alias before the dot. "col" with no dot, or ".col",
            // returns null and leaves strColumn unchanged.
            if (posi > 0)
            {
                string strAlias = strColumn.Substring(0, posi);
                string strTemp = strColumn.Substring(posi + 1);

                // keep the COLUMN portion...
                strColumn = strTemp;

                // now, get the table, throw in the alias
                retval = m_lstTables.GetTable(strAlias, strTemp);
            }

            return retval;
        }


        /// <summary>
        /// Determines the output library to use when an input table is from the
        /// WORK library.
        /// 
        /// Checks the OutputLibraryList property set by the project hub (comma-
        /// delimited list) and if anything is there, checks to see if any of the
        /// libraries are physically connected.
        /// 
        /// Returns the first libref of the first physically connected library in 
        /// the list (by physically connected, I mean the library connection for the
        /// library has an associated libref).
        /// 
        /// If no list is provided or we can't get a server name
        /// to work with, we just return WORK.
        /// </summary>
        private string DetermineOutputLibrary()
        {
            // WORK is used when there is no library list or no server. Otherwise the first library
            // in the comma list that resolves to a libref on the server is used.
            if (m_strOutputLibraryList == string.Empty || m_strServer == string.Empty)
            {
                return "WORK";
            }

            string strRetVal = "WORK";

            // split up the output list and walk thru it
            string[] arrOutputLibs = m_strOutputLibraryList.Split(new char[] { ',' });
            if (arrOutputLibs != null)
            {
                if (arrOutputLibs.GetLength(0) > 0)
                {
                    // iterate through all value until we stumble onto a name
                    // which has a libref...return the first pair to match
                    strRetVal =
                        GARRETRA.EG.SDS.Model.Library.FindFirstLibref(m_strServer, arrOutputLibs, true);
                }
            }

            return strRetVal;
        }


        public void GetViewWarning(out bool bLibs, out bool bTempData)
        {
            bLibs = false;
            bTempData = false;

            // if the output type is ANY type of query, then check assign removal
            if (m_QOPType == QUERY_OP_TYPE.QUERY_OP_VIEW ||
                m_QOPType == QUERY_OP_TYPE.QUERY_OP_GLOBAL)
            {
                if (m_lstTables.AssignLibCode.Length > 0)
                {
                    bLibs = true;
                }

                ArrayList tables = m_lstTables.GetTableList();

                foreach (Table t in tables)
                {
                    // An input table on a server other than the query's counts as temporary data
                    // for the warning.
                    if (t.Server != Server)
                    {
                        bTempData = true;
                        break;
                    }
                }
            }
        }

        public JobManager JobMan
        {
            get { return m_JobMan; }
            set { m_JobMan = value; }
        }

        public int PreviewOutObs
        {
            get { return m_nPreviewOutObs; }
            set { m_nPreviewOutObs = value; }
        }

        /// <summary>
        /// Indicates whether the query has query parameters.
        /// </summary>
        public bool HasParameters
        {
            get
            {
                return (m_Params.GetParameterItemCount() > 0);
            }
        }

        /// <summary>
        /// Resets all parameter values.
        /// </summary>
        public void ResetParameters()
        {
            m_Params.ResetParameterValues();
        }

        #region IQueryModel methods

        /// <summary>
        /// adds an input table to the query
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public ITable AddTable(ICanBeInputData id)
        {
            // nothing is set null in m_lstTables, so if count gets screwed up, add to
            // .net catch...
            if (m_lstTables.GetTableCount() >= MAX_TABLES)
            {
                throw new QueryModelException(
                    QueryModelExceptionType.Too_Many_Tables,
                    "You have reached the max number of tables for a query");
            }

            // this one is used locally, thus all checks go on with the DataSource class
            Table t = m_lstTables.AddTable(id);

            // set the server up...based on first table ONLY...
            if (m_lstTables.GetTableCount() == 1)
            {
                // check if table has an active server...
                if (id.Server != null && id.Server.Length > 0)
                {
                    Server = id.Server;
                }
                else
                {
                    // else use default server for data model...
                    DmBridge bridge = id.DataModel as DmBridge;
                    Server = bridge.DefaultServer;
                }
            }

            // set the library and member to use based on the
            // current server (needed to handle WORK libs when
            // server changes)
            if (m_bTablesInited)
            {
                t.SetLibraryAndMemberOnTargetServer(m_strServer);
            }
            else
            {
                // will be initialized when tables are inited...
                t.QueryServer = m_strServer;
            }

            // add all columns to the result list as default for the table
            AddResultItems(t);

            ITable retval = t;

            t.AliasChanged += new Table.AliasChangedHandler(OnTableAliasChanged);
            t.TableLocationChanged += new Table.TableLocationChangedHandler(OnNewTableLocationRequested);

            // for COM event-listening clients.
            if (m_evQMEvent != null)
            {
                QueryModelEventArgs te = new
                    QueryModelEventArgs(retval, QUERYMODEL_EVENT_TYPE.TABLE_ADDED);
                m_evQMEvent(this, te);
            }

            return retval;
        }

        public int AliasLengthLimit
        {
            get { return m_lstResults.AliasLengthLimit; }
            set { m_lstResults.AliasLengthLimit = value; }
        }

        public bool IsNewLocationAcceptable(ITable tableToChange, ICanBeInputData id)
        {
            bool bRetVal = false;

            // make sure the table is valid
            Table t = tableToChange as Table;
            if (m_lstTables.IsTableInQuery(t))
            {
                // create a simple table to test with...
                Table newTable =
                    new Table(id);

                // walk the list of all lists which ref the table, check if they can change...
                bRetVal = m_WhereTree.CanChangeTable(t, newTable);
                if (bRetVal)
                {
                    bRetVal = m_HavingTree.CanChangeTable(t, newTable);
                }

                if (bRetVal)
                {
                    bRetVal = m_lstResults.CanChangeTable(t, newTable);
                }

                if (bRetVal)
                {
                    bRetVal = m_lstOrders.CanChangeTable(t, newTable);
                }

                if (bRetVal)
                {
                    bRetVal = m_lstGroups.CanChangeTable(t, newTable);
                }

                if (bRetVal)
                {
                    bRetVal = m_lstJoins.CanChangeTable(t, newTable);
                }

                if (bRetVal)
                {
                    bRetVal = m_Params.CanChangeTable(t, newTable);
                }
            }

            return bRetVal;
        }

        public QUERY_OP_TYPE OutputType
        {
            set { m_QOPType = value; }
            get { return m_QOPType; }
        }

        public QUERY_OP_TYPE GlobalOutputStyle
        {
            set { m_GlobalOPType = value; }
            get { return m_GlobalOPType; }
        }

        public void CloseAllTableAccessors()
        {
            // close all table accessors - force db close if query not view...
            m_lstTables.CloseAllTables(OutputType != QUERY_OP_TYPE.QUERY_OP_VIEW);
            m_bTablesInited = false;
            m_bResultTableAvailable = false;
        }

        public DmBridge OutputDataModel
        {
            get
            {
                // Any failure while building the SELECT makes this property return null rather
                // than throw.
                DmBridge dmb = new DmBridge();
                try
                {
                    dmb.SqlCount = false;
                    dmb.Server = m_strServer;
                    dmb.Command = GetSelectStatement();
                    dmb.SqlCommandSource = (int)EDmSqlCommandSource.idmQueryOwner;
                }
                catch (Exception)
                {
                    dmb = null;
                }
                return dmb;
            }
        }

        public static bool UsePasswordTags
        {
            get { return m_bUsePasswordTags; }
            set { m_bUsePasswordTags = value; }
        }

        public void GenerateNewOutputDataName()
        {
            // Output names are generated per server and library, so a server is required.
            if (m_strServer.Length == 0)
            {
                throw new QueryModelException(QueryModelExceptionType.Server_Not_Set,
                    "You must set the server first");
            }

            string strRequestedLibrary = string.Empty;
            // Report output is written to WORK, which every connection has. The other types use
            // the chosen library.
            if (GetOPType() == QUERY_OP_TYPE.QUERY_OP_REPORT)
            {
                // work is guaranteed in garretra connections...
                strRequestedLibrary = "WORK";
            }
            else
            {
                // we have known library to use...
                strRequestedLibrary = m_strLibrary;
            }

            string strAlias = "QURY";

            DmBridge dmb = new DmBridge();
            dmb.Server = m_strServer;

            // assign to member
            m_strOutputName =
                dmb.GenerateUniqueMemberName(m_strServer, strRequestedLibrary, strAlias);
            m_strDefaultOutputName = m_strOutputName;
        }


        public string GetLibrefString()
        {
            string strRetVal = string.Empty;

            // With no server this returns an empty string and picks no library or name.
            if (m_strServer.Length != 0)
            {
                // check if the library has be initialized...
                if (m_strLibrary.Length == 0)
                {
                    // based on server and input tables, try to find a connected library...
                    m_strLibrary = DetermineOutputLibrary();
                }

                // do the same thing for the output name...
                if (m_strOutputName.Length == 0)
                {
                    GenerateNewOutputDataName();
                }

                // get the sdslib ref for the library...
                string strSDSLibRef =
                    GetSDSLibRef(m_strLibrary, m_strServer);
                strRetVal = strSDSLibRef + "." + UtilityFunctions.GARRETRAValidLiteral(m_strOutputName);
            }

            return strRetVal;
        }

        // gets the libref for the library on the server, or the library name itself
        private string GetSDSLibRef(string strLibrary, string strServer)
        {
            string strRetVal = strLibrary;

            try
            {
                // look up the libref of the library
                strRetVal =
                    GARRETRA.EG.SDS.Model.Library.LibrefFromName(strServer, strLibrary);
            }
            catch
            {
            } // do nothing

            return strRetVal;
        }

        /// <summary>
        /// Gets the preview submit string.
        /// </summary>
        /// <returns>The preview submit string</returns>
        /// <remarks>The preview submit string should be used to populate a preview table.</remarks>
        public string GetPreviewSubmitString()
        {
            // The init string is rebuilt on each call so current parameter values go into the
            // submitted code.
            ResetInitCommand();

            // This can throw Server_Not_Valid when an input table cannot be mapped to the current
            // server. No code is built in that case.
            InitializeInputTables(); // preview is available...

            // force obs up since indirect relationship between inobs and outobs means that
            // when outobs hits, it can terminate the query before multiple tables can join
            // and filter...
            int nObs = m_nPreviewInObs;

            // only do this if # tables > 1..otherwise, changes always happen
            if (Math.Pow(nObs, m_lstTables.GetTableCount()) < m_nPreviewOutObs)
            {
                nObs = m_nPreviewOutObs;
            }

            // Preview always limits both counts, whatever the user's InObs/OutObs settings.
            string strObsCode = string.Format(" INOBS={0} OUTOBS={1}",
                nObs, m_nPreviewOutObs);

            string strSelect = GetSelectStatement();

            // here, we stitch it all together...
            StringBuilder sbSubmitString = new StringBuilder(m_strParamInitString);

            string strAssignLib = m_lstTables.AssignLibCode;
            if (strAssignLib.Length > 0)
            {
                sbSubmitString.AppendFormat("{0}{1}", strAssignLib, Environment.NewLine);
            }

            sbSubmitString.AppendFormat("{0}{1};{2}", PROC_SQL, strObsCode, Environment.NewLine);
            sbSubmitString.Append(strSelect);
            sbSubmitString.Append(END_QUERY);

            return sbSubmitString.ToString();
        }

        /// <summary>
        /// Fetches a validation submit string.
        /// </summary>
        /// <returns>The string to use when validating the query.</returns>
        public string GetValidateSubmitString()
        {
            ResetInitCommand();
            InitializeInputTables(); // preview is available, right?

            string strSelect = GetSelectStatement();
            string strAssignLib = m_lstTables.AssignLibCode;

            StringBuilder sbSubmitString =
                new StringBuilder(m_strParamInitString);

            if (strAssignLib.Length > 0)
            {
                sbSubmitString.AppendFormat("{0}{1}", strAssignLib, Environment.NewLine);
            }

            // The output is "PROC SQL;VALIDATE" followed by the SELECT. The statement is only
            // checked and no output table is created.
            sbSubmitString.AppendFormat("{0};{1}{2}", PROC_SQL, VALIDATE, Environment.NewLine);
            sbSubmitString.Append(strSelect);
            sbSubmitString.Append(END_QUERY);

            return sbSubmitString.ToString();
        }

        /// <summary>
        /// Builds the submit string that runs the query with no preview restrictions.
        /// </summary>
        /// <returns></returns>
        public string GetSubmitString(bool forceTable)
        {
            ResetInitCommand();
            InitializeInputTables();

            // The conditional drop runs before PROC SQL so that CREATE TABLE/VIEW can replace an
            // existing member of the same name.
            string strDropDS = GetDropCode(forceTable);
            string strObsCode = GetOBSCode();
            string strOutputLib = string.Empty;

            // see which output file to use...
            if (forceTable)
            {
                // force dataset env...
                strOutputLib = GetOutputString(GetLibrefString(), QUERY_OP_TYPE.QUERY_OP_DATASET);
            }
            else
            {
                strOutputLib = GetOutputString(GetLibrefString(), GetOPType());
            }

            string strSelect = GetSelectStatement();

            StringBuilder sbSubmitString = new StringBuilder(m_strParamInitString);
            // The newline is written twice, leaving a blank line between the drop macro call and
            // PROC SQL.
            sbSubmitString.AppendFormat("{0}{1}{1}", strDropDS, Environment.NewLine);
            sbSubmitString.AppendFormat("{0}{1};{2}", PROC_SQL, strObsCode, Environment.NewLine);
            sbSubmitString.Append(strOutputLib);
            sbSubmitString.Append(strSelect);
            sbSubmitString.Append(END_QUERY);

            return sbSubmitString.ToString();
        }

        public string LibrefAssignCode
        {
            get { return m_lstTables.AssignLibCode; }
        }

        public string LibrefUnassignCode
        {
            get { return m_lstTables.UnAssignLibCode; }
        }


        /// <summary>
        /// serializes the object into an XML blob for project
        /// auto-save and recovery.
        /// </summary>
        /// <param name="xWriter"></param>
        public void WriteSerializationString(XmlTextWriter xWriter)
        {
            xWriter.WriteStartElement(QUERYMODEL_TAG);

            // Elements are written under the same tags the XML constructor reads. Booleans and the
            // enum are stored as their ToString text.
            xWriter.WriteElementString(INOBS_TAG, m_bLimitInObs.ToString());
            xWriter.WriteElementString(NUMINOBS_TAG, m_nInObs.ToString());
            xWriter.WriteElementString(OUTOBS_TAG, m_bLimitOutObs.ToString());
            xWriter.WriteElementString(NUMOUTOBS_TAG, m_nOutObs.ToString());
            xWriter.WriteElementString(OUTPUTLIBLOC_TAG, m_strLibrary);
            xWriter.WriteElementString(OUTPUTMEMLOC_TAG, m_strOutputName);
            xWriter.WriteElementString(OUTPUT_TYPE_TAG, m_QOPType.ToString());
            xWriter.WriteElementString(SERVER_TAG, m_strServer);
            xWriter.WriteElementString(ALLOWDUPS_TAG, m_bAllowDupRows.ToString());

                        // INPUT TABLES
            xWriter.WriteStartElement(TABLES_TAG);
            m_lstTables.WriteSerializationString(xWriter);
            xWriter.WriteEndElement();


                        // RESULT ITEMS
            xWriter.WriteStartElement(RESULT_ITEMS_TAG);
            m_lstResults.WriteSerializationString(xWriter);
            xWriter.WriteEndElement();


                        // WHERE FILTERS
            xWriter.WriteStartElement(WHERE_FILTERS_TAG);
            m_WhereTree.WriteSerializationString(xWriter);
            xWriter.WriteEndElement();


                        // HAVING FILTERS
            xWriter.WriteStartElement(HAVING_FILTERS_TAG);
            m_HavingTree.WriteSerializationString(xWriter);
            xWriter.WriteEndElement();

                        // ORDER ITEMS
            xWriter.WriteStartElement(ORDER_ITEMS_TAG);
            m_lstOrders.WriteSerializationString(xWriter);
            xWriter.WriteEndElement();


                        // JOINS
            xWriter.WriteStartElement(JOIN_ITEMS_TAG);
            m_lstJoins.WriteSerializationString(xWriter);
            xWriter.WriteEndElement();

                        // misc GROUPS
            xWriter.WriteStartElement(GROUP_ITEMS_TAG);
            m_lstGroups.WriteSerializationString(xWriter);
            xWriter.WriteEndElement();


            // Parameters
            xWriter.WriteStartElement(PARAMETERS_TAG);
            m_Params.WriteSerializationString(xWriter);
            xWriter.WriteEndElement();


            // close the element...
            xWriter.WriteEndElement();
        }

        public void AddWhereAndFilter(IFilterNode filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("FilterNode", "FilterNode cannot be null");
            }

            m_WhereTree.AddAnd(filter as FilterNode);
        }

        public IGroupItem AddGroupItem(ITable table, ISQLExpression Exp, int pos)
        {
            if (Exp == null)
            {
                throw new ArgumentNullException("ISQLExpression", "You must pass in a valid SQLExpression");
            }

            // make sure that if we have a column that the table is in this query
            if (Exp.SQLXLHSType == LHS_TYPE.LHS_COLUMN && !m_lstTables.IsTableInQuery(table as Table))
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "If LHS_TYPE is LHS_COLUMN then you must pass in a valid table");
            }

            // ensure valid index
            if (pos < 1)
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "Invalid Index");
            }

            GroupItem gi = new GroupItem(Exp, pos, table);

            // insert the item
            m_lstGroups.AddGroupItem(gi);

            if (m_evQMEvent != null)
            {
                QueryModelEventArgs te =
                    new QueryModelEventArgs(QUERYMODEL_EVENT_TYPE.HAVING_OPTION_ENABLED);
                te.obj = true;
                m_evQMEvent(this, te);
            }

            return gi;
        }

        public void AddHavingAndFilter(IFilterNode filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("FilterNode", "FilterNode cannot be null");
            }

            // don't set right node link here as we can't confirm that user has finished
            // modifying the QS item
            m_HavingTree.AddAnd(filter as FilterNode);
        }

        public IJoin AddJoin(ITable LeftTable, ITable RightTable,
            QM_JOINTYPE JoinType,
            string leftColumnName, string rightColumnName, QM_JOINOP JoinOperation)
        {
            // check to make sure both tables are in list...
            Table left = LeftTable as Table;

            Table right = RightTable as Table;

            if (!m_lstTables.IsTableInQuery(left) ||
                !m_lstTables.IsTableInQuery(right))
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "Invalid Left or Right Table");
            }

            // check enums for valid values
            if (JoinOperation.Equals(QM_JOINOP.JOINOP_UNKNOWN))
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "Unknown join operation");
            }

            if (JoinType.Equals(QM_JOINTYPE.JT_UNKNOWN))
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "Unknown join type");
            }

            Join j = new Join();
            j.LeftTable = LeftTable;
            j.RightTable = RightTable;
            j.JoinOperator = JoinOperation;
            j.JoinType = JoinType;
            j.LeftColName = leftColumnName;
            j.RightColName = rightColumnName;

            m_lstJoins.AddJoin(j);

            return j;
        }


        public IOrderItem AddOrderItem(ITable table, ISQLExpression exp, int sortorder,
            QM_SORTTYPE sType)
        {
            // A table is required only for column expressions, since functions and free text can
            // span tables.
            if (exp.SQLXLHSType == LHS_TYPE.LHS_COLUMN &&
                !m_lstTables.IsTableInQuery(table as Table))
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "Invalid Table");
            }

            if (sType.Equals(QM_SORTTYPE.SORTTYPE_NOTSET))
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "Sort type has not been set");
            }

            OrderItem element = new OrderItem(table, exp, sortorder, sType);

            // insert element - fire off the expression changed event on event receipt
            m_lstOrders.AddOrderItem(element);

            return element;
        }


        /// <param name="table"> </param>
        /// <param name="Exp"> </param>
        /// <param name="Format"> </param>		
        public IResult AddResultItem(ITable table,
            ISQLExpression Exp, string Format)
        {
            if (Exp == null)
            {
                throw new ArgumentNullException("Expression can't be null");
            }

            // only check if table is valid if given...
            if (table != null)
            {
                if (!m_lstTables.IsTableInQuery(table as Table))
                {
                    throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                        "Invalid Table");
                }
                else if (Exp.SQLXLHSType.Equals(LHS_TYPE.LHS_FUNCTION))
                {
                    // big problem here...
                    throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                        "If expression is of type LHS_FUNCTION, you must pass in a table");
                }
            }

            // add a result item...
            ResultItem element = null;
            if (table == null)
            {
                element = new ResultItem(Exp, Format,
                    m_lstResults.GetNextCCAlias());
            }
            else
            {
                element = new ResultItem(table, Exp, Format);
            }

            m_lstResults.AddResultItem(element);

            // if result item is computed, invoke event be cancelled by the sequencer...
            if (element.IsComputed && m_evQMEvent != null)
            {
                // cook up call back and send off alert telling sequencer to
                // cancel/add row as needed when computed column is added...
                QueryModelEventArgs te =
                    new QueryModelEventArgs(element,
                    QUERYMODEL_EVENT_TYPE.COMPUTED_COLUMN_ADDED);
                m_evQMEvent(this, te);
            }

            return element;
        }

        public void ChangeResultItem(IResult result, bool bIsComputedNow)
        {
            // made this interface behavior as generic and easily testable as possible...
            // if they pass in the same state as we already have, return immediately...
            ResultItem resultItem = result as ResultItem;
            if (resultItem != null && resultItem.IsComputed != bIsComputedNow)
            {
                // toggle state
                resultItem.IsComputed = bIsComputedNow;

                if (bIsComputedNow)
                {
                    // if the user wants to toggle state, then we need to check if the
                    // sql expression is of LHS_TYPE.LHS_FUNCTION (valid computed column)
                    // check that here...
                    SQLExpression se = resultItem.Expression as SQLExpression;
                    // Only function expressions can become computed columns.
                    if (se.SQLXLHSType != LHS_TYPE.LHS_FUNCTION)
                    {
                        throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                            "LHS TYPE must be set to function");
                    }
                    else
                    {
                        // make sure the item has an alias since it's being toggled
                        if (resultItem.Alias != null && resultItem.Alias.Length == 0)
                        {
                            resultItem.Alias = m_lstResults.GetNextCCAlias();
                        }

                        if (m_evQMEvent != null)
                        {
                            // cook up call back and send off alert telling sequencer to
                            // cancel/add row as needed when computed column is added...
                            QueryModelEventArgs te =
                                new QueryModelEventArgs(result,
                                QUERYMODEL_EVENT_TYPE.COMPUTED_COLUMN_ADDED);
                            m_evQMEvent(this, te);
                        }
                    }
                }
                else
                {
                    // toggling to be a standard column, strip out alias...
                    resultItem.IsComputed = false;

                    string columnName = resultItem.Expression.SQLXLHSString;
                    // The table is found from the "alias.column" text. columnName is left holding
                    // only the column part for the format lookup below.
                    resultItem.table = GetTableFromColumnName(ref columnName);

                    // make sure the sequencer knows what's up...
                    QueryModelEventArgs te;
                    if (m_evQMEvent != null)
                    {
                        te = new QueryModelEventArgs(result,
                            QUERYMODEL_EVENT_TYPE.COMPUTED_COLUMN_DELETED);
                        m_evQMEvent(this, te);
                    }

                    resultItem.Alias = string.Empty;

                    // ugly, but grab format...
                    IQMColumnInfo ci = resultItem.table.GetColumnInfo(columnName);
                    if (ci != null)
                    {
                        resultItem.Format = ci.FormatName;
                    }
                }
            }
            else
            {
                // send up call back...as a tuple...
                if (m_evQMEvent != null)
                {
                    QueryModelEventArgs te =
                        new QueryModelEventArgs(result, QUERYMODEL_EVENT_TYPE.COMPUTED_COLUMN_CHANGE);
                    m_evQMEvent(this, te);
                }
            }
        }

        public void ApplyQuery()
        {
            try
            {
                // This builds the submit code only for its side effects, such as initing tables
                // and choosing an output name. Query-model errors are ignored.
                GetSubmitString(false);
            }
            catch (QueryModelException)
            {
            }
        }

        public IFilterNode CreateEmptyFilter()
        {
            FilterNode fn =
                new FilterNode();
            return fn;
        }

        public IFilterNode
            CreateNewFilter(ITable table, string ctext, string columnName,
            string Label, int Datatype, int MaxLen, string Format)
        {
            FilterNode retval = null;
            if (m_lstTables.IsTableInQuery(table as Table))
            {
                retval = new FilterNode(table, columnName, Label,
                    (JAZZ_DMCOLGROUP)Datatype, MaxLen,
                    Format, ctext);
            }
            else
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "You must pass in a valid table");
            }

            return retval;
        }

        public ISQLExpression CreateNewSQLExpression()
        {
            return new SQLExpression();
        }

        public IFilterNode DeleteWhereFilter(IFilterNode filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("IFilterNode",
                    "Filter to delete cannot be null");
            }

            FilterNode fn =
                m_WhereTree.RemoveNode(filter as FilterNode);
            return fn;
        }

        public void DeleteGroupItem(IGroupItem group)
        {
            if (group != null)
            {
                GroupItem gi = group as GroupItem;
                if (m_lstGroups.IsGroupInList(gi))
                {
                    m_lstGroups.RemoveGroupItem(gi);
                }

                // if we're out of group items, disable having option
                if (m_lstGroups.GetCount() == 0 && m_evQMEvent != null)
                {
                    QueryModelEventArgs te =
                        new QueryModelEventArgs(QUERYMODEL_EVENT_TYPE.HAVING_OPTION_ENABLED);
                    te.obj = false;
                    m_evQMEvent(this, te);
                }
            }
        }

        public IFilterNode DeleteHavingFilter(IFilterNode filter)
        {
            if (filter == null)
            {
                throw new ArgumentNullException("IFilterNode",
                    "Filter to delete cannot be null");
            }

            FilterNode fn =
                m_HavingTree.RemoveNode(filter as FilterNode);
            return fn;
        }

        public void DeleteJoin(IJoin join)
        {
            if (join != null)
            {
                Join j = join as Join;
                if (m_lstJoins.IsJoinInList(j))
                {
                    m_lstJoins.DeleteJoin(j);
                }
            }
        }

        public void DeleteOrderItem(IOrderItem order)
        {
            if (order != null)
            {
                OrderItem oi = order as OrderItem;
                if (m_lstOrders.IsOIInList(oi))
                {
                    m_lstOrders.DeleteOrderItem(oi);
                }
            }
        }

        public void DeleteResultItem(IResult result)
        {
            if (result != null)
            {
                ResultItem ri =
                    result as ResultItem;
                if (ri != null && m_lstResults.IsResultItemInList(ri))
                {
                    LHS_TYPE lType = ri.Expression.SQLXLHSType;
                    m_lstResults.DeleteResultItem(ri);

                    // we need to force index removal if it was a column...
                    if (lType == LHS_TYPE.LHS_COLUMN)
                    {
                        m_lstUniqueNames.Clear();
                    }

                    if (ri.IsComputed && m_evQMEvent != null)
                    {
                        // cook up call back and send off alert telling sequencer to
                        // cancel/add row as needed when computed column is added...
                        QueryModelEventArgs te =
                            new QueryModelEventArgs(result,
                            QUERYMODEL_EVENT_TYPE.COMPUTED_COLUMN_DELETED);
                        m_evQMEvent(this, te);
                    }
                }
            }
        }

        public void DeleteTable(ITable table)
        {
            Table t = table as Table;
            DeleteTable(t);

            // clear index list
            m_lstUniqueNames.Clear();

            if (m_evQMEvent != null)
            {
                QueryModelEventArgs te =
                    new QueryModelEventArgs(table, QUERYMODEL_EVENT_TYPE.TABLE_DELETED);
                m_evQMEvent(this, te);
            }
        }

        public IFilterNode GetFilter(QM_FILTERTYPE type, int nID)
        {
            IFilterNode fn = null;
            if (type == QM_FILTERTYPE.FT_HAVING)
            {
                fn = m_HavingTree.FindFilter(nID);
            }
            else if (type == QM_FILTERTYPE.FT_WHERE)
            {
                fn = m_WhereTree.FindFilter(nID);
            }

            return fn;
        }


        public int GetGroupItemCount()
        {
            return m_lstGroups.GetCount();
        }

        public IGroupItem[] GetGroupItems()
        {
            IGroupItem[] gi =
                new IGroupItem[m_lstGroups.GetCount()];
            ArrayList AL = m_lstGroups.GetGroupItems();
            AL.CopyTo(gi);
            return gi;
        }

        public IJoin[] GetJoinList()
        {
            ArrayList AL = m_lstJoins.GetJoins();
            IJoin[] joins =
                new IJoin[AL.Count];
            AL.CopyTo(joins);
            return joins;
        }

        public int GetOrderItemCount()
        {
            return m_lstOrders.GetCount();
        }

        public IOrderItem[] GetOrderItems()
        {
            ArrayList AL = m_lstOrders.GetOrderItems();
            IOrderItem[] items =
                new IOrderItem[AL.Count];
            AL.CopyTo(items);
            return items;
        }

        public int GetPositionForResultItem(IResult result)
        {
            int retVal = -1;
            if (m_lstResults.IsResultItemInList(result as ResultItem))
            {
                ArrayList AL = m_lstResults.GetResultItemList();
                retVal = AL.IndexOf(result);
            }

            return retVal;
        }

        public IResult[] GetResultItemList()
        {
            ArrayList AL = m_lstResults.GetResultItemList();
            IResult[] items = null;

            // An empty result list gives null, not an empty array.
            if (AL.Count > 0)
            {
                items = new IResult[AL.Count];
                AL.CopyTo(items);
            }

            return items;
        }

        public ITable GetTable(string ID)
        {
            return m_lstTables.GetTable(ID);
        }

        public ITable[] GetTableList()
        {
            // With no tables this returns null.
            ITable[] retval = null;
            if (m_lstTables.GetTableCount() > 0)
            {
                ArrayList AL = m_lstTables.GetTableList();
                // create the array...
                retval = new ITable[AL.Count];

                // populate it...
                for (int i = 0; i < AL.Count; ++i)
                {
                    retval[i] = AL[i] as ITable;
                }
            }

            return retval;
        }

        public IResult IsColumnResultItem(string ColName)
        {
            IResult retVal = m_lstResults.GetResultItemByColName(ColName);
            return retVal;
        }

        public void MoveJoinItem(IJoin join, int ToPosition)
        {
            if (join == null)
            {
                throw new ArgumentNullException("IJoin", "IJoin cannot be null");
            }

            Join j = join as Join;
            if (j == null)
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "You must pass in a Join object");
            }

            // ToPosition may equal the join count, which moves the join to the end.
            if (ToPosition < 0 || ToPosition > m_lstJoins.GetJoins().Count)
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument, "Invalid Position");
            }

            m_lstJoins.MoveJoinItem(j, ToPosition);
        }


        public void MoveOrderItem(IOrderItem order, int sortorder)
        {
            if (order == null)
            {
                throw new ArgumentNullException("IOrderItem", "OrderItem cannot be null");
            }

            OrderItem oi = order as OrderItem;
            if (oi == null)
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "You must pass in an OrderItem object");
            }

            // pull it out, reset sortorder, reinsert...
            if (sortorder != order.Index)
            {
                m_lstOrders.DeleteOrderItem(oi);

                // set it and reinsert
                order.Index = sortorder;
                m_lstOrders.AddOrderItem(oi);
            }
        }


        public void MoveResultItem(IResult result, int ToPosition, bool FireCodeChange)
        {
            if (result == null)
            {
                throw new ArgumentNullException("result",
                    "You must pass in a result item");
            }

            ResultItem ri = result as ResultItem;
            if (ri == null)
            {
                throw new QueryModelException(QueryModelExceptionType.Invalid_Argument,
                    "You must pass in a ResultItem object");
            }

            // move it
            m_lstResults.MoveResultItem(ri, ToPosition);

            if (FireCodeChange)
            {
                FireCodeChangedEvent();
            }
        }

        public bool AllowDuplicateRows
        {
            get { return m_bAllowDupRows; }
            set { m_bAllowDupRows = value; }
        }

        public IFilterNode HavingRoot
        {
            get { return m_HavingTree.TreeRoot; }
            set { m_HavingTree.TreeRoot = value as FilterNode; }
        }

        public bool IsValid
        {
            get
            {
                bool retVal = false;
                // A query is valid only with at least one valid table and at least one result
                // item.
                if (m_lstTables != null && m_lstTables.GetTableCount() > 0 &&
                    m_lstTables.ValidateTables() &&
                    m_lstResults != null &&
                    m_lstResults.GetCount() > 0)
                {
                    retVal = true;
                }

                return retVal;
            }
        }


        /// <summary>
        /// set new server name...ONLY use this if server has been physically
        /// disconnected, otherwise, properties that are server dependent will
        /// fail...
        /// </summary>
        /// <param name="strServer"></param>
        public void SetServerDisconnected(string strServer)
        {
            // This sets the field directly and skips every libref, accessor and remapping step of
            // the Server setter.
            m_strServer = strServer;
        }

        public string Server
        {
            get
            {
                return m_strServer;
            }

            // Library and output name are cleared first so GetLibrefString picks new ones for the
            // new server. The order is libref, then closing accessors, then remapping inputs.
            set
            {
                if (m_strServer != value)
                {
                    string strTemp = m_strServer;
                    try
                    {
                        // only assigned when server has changed
                        m_strServer = value;
                        m_strLibrary = string.Empty;
                        m_strOutputName = string.Empty;

                        // get the librefstring now so it is assign for all server connections...
                        GetLibrefString();

                        // force close everything - clears target input lib & member
                        CloseAllTableAccessors();

                        // since hasn't been initialized, force it...
                        InitializeInputTables();
                        FireCodeChangedEvent();
                    }
                    catch (Exception e)
                    {
                        m_strServer = strTemp;
                        try
                        {
                            m_strLibrary = string.Empty;
                            m_strOutputName = string.Empty;

                            GetLibrefString();
                            CloseAllTableAccessors();
                            InitializeInputTables();
                        }
                        catch (Exception)
                        {
                            // do nothing -- this is a recovery action and old server is given
                        }

                        throw new QueryModelException(QueryModelExceptionType.Server_Not_Valid,
                            "Invalid Server", e);
                    }
                }
            }
        }

        public IFilterNode WhereRoot
        {
            get { return m_WhereTree.TreeRoot; }
            set { m_WhereTree.TreeRoot = value as FilterNode; }
        }


        public ISASQueryModelParameterList GetParameterlist()
        {
            return m_Params;
        }


        public int GetTableCount()
        {
            return m_lstTables.GetTableCount();
        }


        public void FireCodeChangedEvent()
        {
            // Suspending drops code-changed events. Resuming fires one event so listeners catch up
            // on changes made while suspended.
            if (m_evCodeChanged != null && !m_bSuspendEvents)
            {
                EventArgs e = new EventArgs();
                m_evCodeChanged(this, e);
            }
        }

        #endregion

        #region Non COM Interface Methods
        public bool InObsEnabled
        {
            set { m_bLimitInObs = value; }
            get { return m_bLimitInObs; }
        }

        public int NumInObs
        {
            set { m_nInObs = value; }
            get { return m_nInObs; }
        }

        public bool OutObsEnabled
        {
            set { m_bLimitOutObs = value; }
            get { return m_bLimitOutObs; }
        }

        public int NumOutObs
        {
            set { m_nOutObs = value; }
            get { return m_nOutObs; }
        }

        public QUERY_OP_TYPE QueryOutputStyle
        {
            set { m_QOPType = value; }
            get { return m_QOPType; }
        }

        public string Library
        {
            set { m_strLibrary = value; }
            get { return m_strLibrary; }
        }

        public string OutputLibraryList
        {
            set { m_strOutputLibraryList = value; }
            get { return m_strOutputLibraryList; }
        }

        public string OutputName
        {
            set { m_strOutputName = value; }
            get { return m_strOutputName; }
        }

        public string ChangeOutputLocation()
        {
            string strRetVal = string.Empty;

            if (m_evPromptForLocation != null)
            {
                QueryModelEventArgs te = new QueryModelEventArgs(
                    QUERYMODEL_EVENT_TYPE.OUTPUT_LOCATION_REQUESTED);

                // so, request new location...
                m_evPromptForLocation(this, ref te);
                // The handler must set te.obj. The answer is expected as "library.member" and is
                // split at the first '.'.
                strRetVal = te.obj.ToString();

                if (strRetVal != null && strRetVal.Length > 0)
                {
                    int posi = strRetVal.IndexOf(".");
                    m_strLibrary = strRetVal.Substring(0, posi);
                    m_strOutputName = strRetVal.Substring(posi + 1);
                    FireCodeChangedEvent();
                }
            }

            return strRetVal;
        }

        public int PromptForParameters(object PGui, bool bTesting)
        {
            // Returns 0 when there are no parameters, -1 when setting up the dialog fails, and
            // otherwise the dialog's own result. Values are read back only when the dialog returns
            // 1.
            int retVal = -1;
            int numberOfParams = m_Params.GetParameterItemCount();
            if (numberOfParams > 0)
            {
                PGUILib._DPGui lpGui = PGui as PGUILib._DPGui;
                if (lpGui != null)
                {
                    // make room for the number of params we will add
                    Hashtable ht = new Hashtable(m_Params.GetParameterItemCount());

                    // clear UI controls
                    lpGui.clearControls();

                    // add controls to PGui instance
                    try
                    {
                        if (!AddParametersToPGUI(lpGui, ref ht))
                        {
                            throw new QueryModelException(QueryModelExceptionType.Parameter_Error,
                                "Error adding parameter to Prompt GUI");
                        }
                    }
                    catch
                    {
                        lpGui.clearControls();
                        lpGui = null;
                        retVal = -1;
                        return retVal;
                    }

                    // show prompt gui
                    retVal = lpGui.displayDialog();

                    if (retVal == 1)
                    {
                        ISASQueryModelParameter[] parms =
                            m_Params.GetParameterItems();
                        try
                        {
                            for (int count = 0; count < parms.Length; ++count)
                            {
                                ISASQueryModelParameter p = parms[count];
                                // A parameter with no control, such as a comment, has no entry and
                                // keeps its value.
                                int uiCont = ht.ContainsKey(count) ? (int)ht[count] : 0;

                                if (uiCont > 0)
                                {
                                    if (lpGui.IsOK(uiCont) == 1)
                                    {
                                        p.ParameterValue = lpGui.get_Value(uiCont);
                                    }
                                }
                            }
                        }
                        catch
                        {
                            retVal = -1;
                        }
                    }

                    // clear PGui
                    lpGui.clearControls();
                    lpGui = null;
                }
            }
            else
            {
                retVal = 0;
            }

            return retVal;
        }

        #endregion


        #region Event stuff

        public IWorkspace Workspace
        {
            get
            {
                IWorkspace retVal = null;

                DmBridge dmb = new DmBridge();
                dmb.Server = m_strServer;
                retVal = dmb.GetDataWorkspace();

                return retVal;
            }
        }


        /// <summary>
        /// Suspends/Resumes event firing.
        /// </summary>
        /// <param name="bSuspend">true to suspend, false to resume.</param>
        public void SuspendEvents(bool bSuspend)
        {
            if (bSuspend==false)
            {
                m_bSuspendEvents = false;
                FireCodeChangedEvent();
            }
            else
            {
                m_bSuspendEvents = true;
            }
        }

        public void OnQMEvent(System.Object sender, QueryModelEventArgs tea)
        {
            ICollection c = m_htCOMConsumers.Values;

            foreach (IQueryModelEvent i in c)
            {
                i.QueryModelEvent(tea);
            }
        }

        /// <summary>
        /// Adds a listener to event stream.
        /// </summary>
        /// <param name="te">The event interface passed in by the interested consumer</param>
        /// <returns>A pointer we keep around for removing the consumer later...</returns>
        public int AddListener(IQueryModelEvent te)
        {
            // Cookies start at 1 and only ever grow, so one never comes back after removal. The
            // relay into COM consumers is hooked only when the first consumer is added.
            m_curCookie++;
            if (m_htCOMConsumers.Count == 0)
            {
                m_evQMEvent += new QMEventHandler(OnQMEvent);
            }

            m_htCOMConsumers.Add(m_curCookie, te);
            return m_curCookie;
        }

        /// <summary>
        /// Removes the COM consumer from the list...
        /// </summary>
        /// <param name="cookie"></param>
        public void RemoveListener(int cookie)
        {
            IQueryModelEvent te = (IQueryModelEvent)m_htCOMConsumers[cookie];
            m_htCOMConsumers.Remove(cookie);
            // The COM reference is released when the consumer is removed. The relay is unhooked
            // once no consumers remain.
            System.Runtime.InteropServices.Marshal.ReleaseComObject(te);

            if (m_htCOMConsumers.Count == 0)
            {
                m_evQMEvent -= new QMEventHandler(OnQMEvent);
            }
        }

        ///	<summary>
        ///	used when user changes where the input data is coming from
        ///	</summary>
        ///	<param name="ea"> </param>
        ///	<exception cref="QueryModelException">
        ///	thrown if new location cause error...
        ///	</exception>
        internal void OnNewTableLocationRequested(System.Object sender,
            ref QueryModelEventArgs ea)
        {
            Table t =
                sender as Table;
            if (m_evPromptForLocation != null && t != null)
            {
                // checks may be brought here so that errors (if any) may be percolated up the
                // call stack where they can be processed...
                m_evPromptForLocation(sender, ref ea);

                // if the event was successful, then we update target, so we have to handle
                // all changes created in the affected items...
                if (ea.obj != null)
                {
                    // close all handles...
                    try
                    {
                        t.CleanupCachedStuff(true);
                    }
                    catch (QueryModelException e)
                    {
                        // if fails...we just press on...
                        if (e.Type != QueryModelExceptionType.DeAssignLibref_Failed)
                        {
                            throw e;
                        }
                    }

                    string strRetVal = ea.obj as string;

                    // let the query know so it can update the code...
                    if (strRetVal != null && strRetVal.Length > 0)
                    {
                        FireCodeChangedEvent();
                    }

                    // it's no longer up to the COM layer exclusively to push tuples around,
                    // so, send a call back to the custom modules (Sequencer, etc) so they
                    // can push the alerts out...
                    if (m_evQMEvent != null)
                    {
                        QueryModelEventArgs fini = new QueryModelEventArgs(
                            sender as ITable, QUERYMODEL_EVENT_TYPE.TABLE_LOCATION_CHANGED);
                        m_evQMEvent(this, fini);
                    }
                }
            }
        }

        internal void OnTableAliasChanged(System.Object sender, QueryModelEventArgs ea)
        {
            // item must be valid before we walk thru the lists and update
            // items...
            ITable tb = ea.table;
            if (tb != null)
            {
                // walk thru all internal lists and replace references where needed...
                m_lstResults.TableAliasChanged(tb);
                m_WhereTree.TableAliasChanged(ea);
                m_HavingTree.TableAliasChanged(ea);
                m_lstOrders.TableAliasChanged(tb);
                m_lstGroups.TableAliasChanged(tb);

                // force new list creation next time it's needed...
                m_lstUniqueNames.Clear();

                // pass the change on to the listeners...
                if (m_evQMEvent != null)
                {
                    m_evQMEvent(this, ea);
                }
            }
        }


        /// <summary>
        /// just hook up the event and cascade it...
        /// </summary>
        internal void ParamStatusChangedHandler(Object sender, QueryModelEventArgs ea)
        {
            if (m_evQMEvent != null)
            {
                m_evQMEvent(this, ea);
            }
        }
        #endregion
        #region Results Table Stuff

        /// <summary>
        /// Fired when callback is cancelled...
        /// </summary>
        /// <returns></returns>
        public bool CancelGetResultTable()
        {
            bool bRetVal = true;

            // m_RTJob must be set by an earlier SubmitResultTable call.
            m_RTJob.Cancel();

            m_CallBack = null;
            return bRetVal;
        }

        /// <summary>
        /// Returns results set if the view has been submitted to the server.
        /// </summary>
        public QueryModelResultTable ResultTable
        {
            get
            {
                QueryModelResultTable qmrt = null;
                if (m_bResultTableAvailable)
                {
                    // make string and send it up
                    DmBridge dmb =
                        new DmBridge();
                    string strRTDir =
                        String.Format("GARRETRA:\\Dataset\\{0}\\{1}\\{2}",
                        m_strServer, m_strRTLib, m_strRTMember);
                    dmb.Server = m_strServer;
                    dmb.ActiveDataSource = strRTDir;
                    qmrt = new QueryModelResultTable(dmb, this);

                    // initialize it...
                    qmrt.ActiveDataSource = strRTDir;
                    qmrt.Library = m_strRTLib;
                    qmrt.Member = m_strRTMember;
                }

                return qmrt;
            }
        }

        /// <summary>
        /// Synchronously executes a query to generate a results tree.
        /// </summary>
        public QueryModelResultTable GetResultTable()
        {
            QueryModelResultTable qmrt = null;

            // if we've opened the result table already...return it...
            if (m_bResultTableAvailable)
            {
                return ResultTable;
            }

            // if the server has not been set generate an exception...
            if (m_strServer.Length == 0)
            {
                throw new QueryModelException(QueryModelExceptionType.Server_Not_Set,
                    "You must set the server first");
            }

            // would use an IGarretraJobManager, but we don't own a handle to the one we need...
            if (m_JobMan != null)
            {
                try
                {
                    // generate the output name here...
                    DmBridge dmb =
                        new DmBridge();
                    dmb.Server = m_strServer;

                    // strip off dirname...
                    m_strRTLib = "WORK";

                    // generate a uniq name
                    m_strRTMember = dmb.GenerateUniqueMemberName(m_strServer, m_strRTLib, "QDIS");
                    string strOutputLib = string.Format("{0}.{1}", m_strRTLib, m_strRTMember);

                    // get the submit sqlnode...
                    ResetInitCommand();
                    InitializeInputTables();
                    string strDropDS = string.Format(string.Format(
                        "PROC SQL; DROP VIEW {0};", strOutputLib), new object[0]);
                    string strObsCode = GetOBSCode();

                    // code to create the view
                    string strTempView = GetOutputString(strOutputLib, QUERY_OP_TYPE.QUERY_OP_VIEW);

                    // turn off duplicate rows...
                    bool bIsDups = m_bAllowDupRows;
                    m_bAllowDupRows = false;
                    string strSelect;
                    try
                    {
                        strSelect = GetSelectStatement();
                    }
                    finally
                    {
                        m_bAllowDupRows = bIsDups;
                    }

                    StringBuilder sbSubmitString = new StringBuilder(m_strParamInitString);
                    sbSubmitString.AppendFormat("{0}{1}{1}", strDropDS, Environment.NewLine);
                    sbSubmitString
                        .AppendFormat("{0}{1};{2}", PROC_SQL, strObsCode, Environment.NewLine);
                    sbSubmitString.Append(strTempView);
                    sbSubmitString.Append(strSelect);
                    sbSubmitString.Append(END_QUERY);
                    m_strRTSubmit = sbSubmitString.ToString();
                    // The validation string is built after m_strRTSubmit and rebuilds the init
                    // command and the input tables again.
                    m_strRTValidate = GetValidateSubmitString();

                    // validate first, then run the query synchronously...
                    SubmitQueryJob();
                    if (m_bResultTableAvailable)
                    {
                        qmrt = ResultTable;
                    }
                }
                catch (Exception)
                {
                }
            }

            return qmrt;
        }

        private void SubmitQueryJob()
        {
            string jobDesc = "CQR";
            string logOutput = string.Empty;

            // Validation runs first. The view-creating code runs only when validation succeeds,
            // and only the failure path reports through the callback.
            bool bRetval = m_JobMan.SubmitSynchronous(m_strServer, m_strRTValidate, jobDesc,
                out logOutput);
            if (bRetval == false)
            {
                if (m_CallBack != null)
                {
                    m_CallBack(bRetval, logOutput);
                    m_CallBack = null;
                }
            }
            else
            {
                bRetval = m_JobMan.SubmitSynchronous(m_strServer, m_strRTSubmit,
                    jobDesc, out logOutput);

                // The result table is available only when the view was created.
                m_bResultTableAvailable = bRetval;
            }
        }


        /// <summary>
        /// Spawns a query to generate a results tree.
        /// </summary>
        public bool SubmitResultTable(QMResultTableReady callback)
        {
            // if the server has not been set generate an exception...
            if (m_strServer.Length == 0)
            {
                throw new QueryModelException(QueryModelExceptionType.Server_Not_Set,
                    "You must set the server first");
            }

            // The old result is marked unavailable at once and becomes available again only when
            // the new job's state handler sees it reaped without error.
            m_bResultTableAvailable = false;
            bool bRetVal = false;
            // would use an IGarretraJobManager, but we don't own a handle to the one we need...
            if (m_JobMan != null)
            {
                try
                {
                    m_CallBack = callback;

                    // generate the output name here...
                    DmBridge dmb = new DmBridge();
                    dmb.Server = m_strServer;

                    // strip off dirname...
                    m_strRTLib = "WORK";

                    // generate a uniq name
                    m_strRTMember = dmb.GenerateUniqueMemberName(m_strServer, m_strRTLib, "QDIS");
                    string strOutputLib = String.Format("{0}.{1}", m_strRTLib, m_strRTMember);

                    // get the submit sqlnode...
                    ResetInitCommand();
                    InitializeInputTables();
                    string strDropDS = string.Format(string.Format(
                        "PROC SQL; DROP VIEW {0};", strOutputLib));
                    string strObsCode = GetOBSCode();

                    // code to create the view
                    string strTempView = GetOutputString(strOutputLib, QUERY_OP_TYPE.QUERY_OP_VIEW);

                    // turn off duplicate rows...
                    bool bIsDups = m_bAllowDupRows;
                    m_bAllowDupRows = false;
                    string strSelect;
                    try
                    {
                        strSelect = GetSelectStatement();
                    }
                    finally
                    {
                        m_bAllowDupRows = bIsDups;
                    }

                    StringBuilder sbSubmitString = new StringBuilder(m_strParamInitString);
                    sbSubmitString.AppendFormat("{0}{1}{1}", strDropDS, Environment.NewLine);
                    sbSubmitString
                        .AppendFormat("{0}{1};{2}", PROC_SQL, strObsCode, Environment.NewLine);
                    sbSubmitString.Append(strTempView);
                    sbSubmitString.Append(strSelect);
                    sbSubmitString.Append(END_QUERY);
                    m_strRTSubmit = sbSubmitString.ToString();

                    // this one just launches the job...
                    m_RTJob =
                        new WorkspaceJob(m_strServer, "QRT", m_strRTSubmit, null, true, null);
                    m_RTJob.StateChanged +=
                        new JobEventHandler(RTJobStateChanged);

                    // just submit the job asynchronously and let the callback tell us if it worked...
                    m_JobMan.SubmitJob(m_RTJob);
                    bRetVal = true;
                }
                catch (Exception)
                {
                }
            }

            return bRetVal;
        }

        private void RTJobStateChanged(object sender, JobEventArgs e)
        {
            // Only the reaped state is handled, and only while a callback is set. Cancelling
            // clears the callback, so a cancelled job reports nothing.
            if (m_CallBack != null && e.JobState == GarretraJobState.Reaped)
            {
                bool bRetVal = true;

                // if the job failed, append results and return...
                if (m_RTJob.ExecutionError)
                {
                    bRetVal = false;
                    m_bResultTableAvailable = false;
                }
                else
                {
                    // if the job succeeded, then return the table...
                    m_bResultTableAvailable = true;
                }

                // send it off...
                m_CallBack(bRetVal, m_RTJob.Log);
            }
        }
        #endregion

    }
}
