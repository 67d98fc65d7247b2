/*
 * Holds one condition of a query filter, meaning its SQL expression and the column it tests, and
 * links it to neighbouring conditions through four references: the next AND node and its back
 * link, and the OR child and its back link. The AndNode and OrNode setters splice nodes into these
 * chains and keep the back links in step. FilterTree walks the forward links to build SQL and to
 * remove nodes. For persistence each link is written as the linked node's Guid string; the XML
 * constructor only stores those strings, and FilterTree must resolve them into references once
 * every node exists.
 */
using System;
using System.Xml;
using System.Collections;
using GARRETRA.EG.Utilities;
using GARRETRA.EG.DataAccess.DmBridgeToCom;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// ExpressionBuilderNode
	/// </summary>
	internal class FilterNode : IFilterNode
	{
		private const string RIGHTAND_TAG  = "RightAnd";
		private const string LEFTAND_TAG   = "LeftAnd";
		private const string ORCHILD_TAG   = "OrChild";
		private const string ORPARENT_TAG  = "OrParent";
		private const string TABLEID_TAG   = "TableID";
		private const string EXPRESSION_TAG = "Expression";
		private const string COLTYPE_TAG   = "ColumnType";
		private const string MAXCOLLEN_TAG = "MaxColLength";
		private const string COLLABEL_TAG  = "ColumnLabel";
		private const string COLNAME_TAG   = "ColumnName";
		private const string COLFORMAT_TAG  = "ColumnFormat";
		private const string CONTEXT_TAG    = "Context";
		private const string ID_TAG       = "ID";

		/// <summary>
		/// Operator choices offered for this node; AssignNodeOperators rebuilds it from m_colType,
		/// so it must be rebuilt whenever the type is set.
		/// </summary>
		private ArrayList m_lstOperators;

		private JAZZ_DMCOLGROUP		m_colType;

		// filter tree variables
		private Guid				m_ID;
		private FilterNode			m_RightAnd = null;  // m_RightAnd is implemented as 'andnext' rather than 'andchild'
		/// <summary>
		/// The m_str...ID fields are filled by the XML constructor and read by FilterTree to
		/// restore the links; the live links are the FilterNode fields beside them.
		/// </summary>
		internal String				m_strRightAndID = String.Empty;
		/// <summary>
		/// Back link to the node whose m_RightAnd points here; the AndNode setter maintains it and
		/// AndParent reads it.
		/// </summary>
		private FilterNode			m_LeftAnd = null;
		internal String				m_strLeftAndID = String.Empty;
		private FilterNode			m_OrChild = null;
		internal String				m_strOrChildID = String.Empty;
		/// <summary>
		/// Back link to the node whose m_OrChild points here; the OrNode setter and SetOrNode
		/// maintain it.
		/// </summary>
		private FilterNode			m_OrParent = null;
		internal String				m_strOrParentID = String.Empty;
		private ITable				m_Table = null;
		private ISQLExpression		m_Exp = null;

		//Column Info Tha tis stored in serialized file
		private	int					m_nMaxColLength = 0;
		private	String				m_strColLabel = String.Empty;
		private	String				m_strColName= String.Empty;
		private String				m_strColFormat = String.Empty;
		private String				m_strContext = String.Empty;

		public FilterNode()
		{
			Init();
		}
		/// <summary>
		/// Create Node based on an item in the ItemDictionary.
		/// </summary>
		public FilterNode(ITable iTable, String strColumnName, String strLabel, JAZZ_DMCOLGROUP DataType, int lMaxLen, String strFormat, String ctext)
		{
			// Init runs first so the node has an ID, an expression and a default string type
			// before the column data is copied in.
			Init();
			m_Table = iTable;
			m_strColName = strColumnName;
			m_strColLabel = strLabel;
			m_colType = DataType;
			m_nMaxColLength = lMaxLen;
			m_strColFormat = strFormat;
			// With a caller-supplied context, the expression's left side becomes context.column,
			// with each part passed through GARRETRAValidLiteral; Init has already created m_Exp,
			// so the null check passes here.
			if ( ctext != null && ctext.Length > 0 ) // if the calling process knows the context, we use it.
			{
				m_strContext = ctext;
				if ( m_Exp != null )
				{
					String s = UtilityFunctions.GARRETRAValidLiteral(ctext) + "." + UtilityFunctions.GARRETRAValidLiteral(strColumnName);
					m_Exp.SQLXLHSString = s;
				}
			}
			else
			{
				// Without a context the table's alias is preferred and its name is the fallback,
				// so iTable must not be null on this path.
				m_strContext = (iTable.Alias.Length > 0 ? iTable.Alias: iTable.TableName);
			}
			// Called again because Init built the list for the default string type;
			// AssignNodeOperators clears the list first, so a non-string column ends up without
			// the string-only operators.
			AssignNodeOperators();
		}
		/// <summary>
		/// Rebuilds a node from what WriteSerializationString wrote. The links to other nodes are
		/// kept as IDs, which FilterTree turns back into nodes.
		/// </summary>
		public FilterNode(XmlNode xNode, EGQueryModel qm)
		{
			m_lstOperators = new ArrayList();
			// ID, ColumnType and MaxColLength are read directly, so XML missing any of them fails
			// here, and Enum.Parse throws on a type name the enum lacks; the other elements fall
			// back to empty strings through ReadElement.
			m_ID = new Guid(xNode[ID_TAG].InnerText);
			m_strRightAndID = ReadElement(xNode, RIGHTAND_TAG);
			m_strLeftAndID = ReadElement(xNode, LEFTAND_TAG);
			m_strOrChildID = ReadElement(xNode, ORCHILD_TAG);
			m_strOrParentID = ReadElement(xNode, ORPARENT_TAG);
			// A table ID is looked up in the query model; without the element the node has no
			// table.
			if (null != xNode[TABLEID_TAG])
			{
				m_Table = qm.GetTable(xNode[TABLEID_TAG].InnerText);
			}
			if (null != xNode[EXPRESSION_TAG])
			{
				m_Exp = new SQLExpression(xNode[EXPRESSION_TAG]);
			}
			else
			{
				// A node written without an expression gets a fresh empty one, so m_Exp is
				// non-null after this constructor.
				m_Exp = new SQLExpression();
			}
			m_colType = (JAZZ_DMCOLGROUP)Enum.Parse(typeof(JAZZ_DMCOLGROUP), xNode[COLTYPE_TAG].InnerText);
			m_nMaxColLength = Convert.ToInt32(xNode[MAXCOLLEN_TAG].InnerText);
			m_strColLabel = ReadElement(xNode, COLLABEL_TAG);
			m_strColName = ReadElement(xNode, COLNAME_TAG);
			m_strColFormat = ReadElement(xNode, COLFORMAT_TAG);
			m_strContext = ReadElement(xNode, CONTEXT_TAG);
			AssignNodeOperators();
		}
		/// <summary>
		/// Returns the element's text, or an empty string when the element is absent.
		/// </summary>
		private static String ReadElement(XmlNode xNode, String strTag)
		{
			XmlElement xElem = xNode[strTag];
			return (xElem != null) ? xElem.InnerText : String.Empty;
		}
		private void Init()
		{
			m_ID = Guid.NewGuid();
			m_Exp = new SQLExpression();
			m_colType = JAZZ_DMCOLGROUP.JAZZ_DMCOLGROUP_STR;
			m_lstOperators = new ArrayList();
			AssignNodeOperators();
		}

		internal FilterNode internalLeftAnd
		{
			set{m_LeftAnd = value;}
		}
		internal FilterNode internalRightAnd
		{
			set{m_RightAnd = value;}
		}
		internal FilterNode internalOrChild
		{
			set{m_OrChild = value;}
		}
		internal FilterNode internalOrParent
		{
			set{m_OrParent = value;}
		}
		private void AssignNodeOperators()
		{
			// Eight operators apply to every type; three more (CONTAINS, sounds like, LIKE) are
			// added only for string columns, giving 8 or 11 entries.
			m_lstOperators.Clear();
			m_lstOperators.Add("=, equals");
			m_lstOperators.Add("<, less than");
			m_lstOperators.Add("<=, less than or equal to");
			m_lstOperators.Add(">, greater than");
			m_lstOperators.Add(">=, greater than or equal to");
			m_lstOperators.Add("BETWEEN,  between 2 values");
			m_lstOperators.Add("IS null");
			m_lstOperators.Add("IS missing");
			if ( m_colType == JAZZ_DMCOLGROUP.JAZZ_DMCOLGROUP_STR )
			{
				m_lstOperators.Add("CONTAINS, within the character value");
				m_lstOperators.Add("=*, sounds like");
				m_lstOperators.Add("LIKE,  character pattern matching");
			}
		}

		/// <summary>
		/// Returns the last And child starting at the current node.
		/// </summary>
		public FilterNode GetOldestAndChild(){
			// Starts at the AND next and follows OR children to the end of that chain. For
			// example, with this AND A, A OR B and B OR C, it returns C. It returns null when
			// there is no AND next.
			FilterNode fnRet = m_RightAnd;

			while ( fnRet != null && fnRet.m_OrChild != null){
				fnRet = fnRet.m_OrChild;
			}
			return fnRet;
		}
		
		/// <summary>
		/// Check if a given node is next to or in the chain of command of this node.
		/// </summary>
		public bool IsNodeInPath(FilterNode node){
			// Recurses only through forward links (AND next and OR child), so it answers whether
			// node is this one or reachable below it; parents are never visited.
			bool bRet = false;
			if ( node != null ){
				if ( node == this ){
					bRet = true;
				}else if ( node == m_RightAnd){
					bRet = true;
				}else if ( node == m_OrChild){
					bRet = true;
				}else if ( m_RightAnd != null &&  m_RightAnd.IsNodeInPath(node) == true){
					bRet = true;
				}else if (  m_OrChild != null && m_OrChild.IsNodeInPath(node) == true){
					bRet = true;
				}
			}
			return bRet;
		}
	
		/// <summary>
		/// Remove the node from calling node's path.
		/// </summary>
		public void RemoveNodeFromPath(FilterNode node){
			// Clears any direct AND or OR link to node, then recurses into whichever remaining
			// children still reach it, because the same node can be reached by more than one path.
			// The back links on node itself are left unchanged.
			if ( node != null ){
				if ( node == m_RightAnd ){
					m_RightAnd = null;			
				}
				if ( node == m_OrChild ){
					m_OrChild = null;
				}
				if ( m_RightAnd != null && m_RightAnd.IsNodeInPath(node) == true){
					m_RightAnd.RemoveNodeFromPath(node);
				}
				if ( m_OrChild != null && m_OrChild.IsNodeInPath(node) == true){
					m_OrChild.RemoveNodeFromPath(node);
				}
			}
		}
		/// <summary>
		/// The XML constructor looks elements up by name, so their order here is not relied on;
		/// links are written only when set.
		/// </summary>
		internal void WriteSerializationString(XmlTextWriter xWriter)
		{
			xWriter.WriteElementString(ID_TAG, m_ID.ToString());
			// Save all references as strings
			if ( m_RightAnd != null)
			{
				xWriter.WriteElementString(RIGHTAND_TAG, m_RightAnd.GetSerializationID());
			}
			if ( m_LeftAnd != null)
			{
				xWriter.WriteElementString(LEFTAND_TAG, m_LeftAnd.GetSerializationID());
			}
			if ( m_OrChild != null)
			{
				xWriter.WriteElementString(ORCHILD_TAG, m_OrChild.GetSerializationID());
			}
			if (m_OrParent != null)
			{
				xWriter.WriteElementString(ORPARENT_TAG, m_OrParent.GetSerializationID());
			}

			if ( m_Table != null)
			{
				xWriter.WriteElementString(TABLEID_TAG, m_Table.ID);
			}

			// Serialize the expression object...
			if ( m_Exp != null)
			{
				// The cast requires the expression to be a SQLExpression, which is the type Init
				// and the XML constructor create.
				xWriter.WriteStartElement(EXPRESSION_TAG);
				((SQLExpression)m_Exp).WriteSerializationString(xWriter);
				xWriter.WriteEndElement();
			}
			
			// Serialize column information.
			xWriter.WriteElementString(COLTYPE_TAG, m_colType.ToString());
			xWriter.WriteElementString(MAXCOLLEN_TAG, m_nMaxColLength.ToString());
			xWriter.WriteElementString(COLLABEL_TAG, m_strColLabel);
			xWriter.WriteElementString(COLNAME_TAG, m_strColName);
			xWriter.WriteElementString(COLFORMAT_TAG, m_strColFormat);
			xWriter.WriteElementString(CONTEXT_TAG, m_strContext);
		}
		internal String GetSerializationID()
		{
			return m_ID.ToString();
		}

		#region IFilterNode Members

		/// <summary>
		/// MemberwiseClone copies field by field, so the copy keeps the same ID, table, expression
		/// object, forward links and operator list object as the original; only its parent back
		/// links are cleared.
		/// </summary>
		public IFilterNode CloneNode()
		{
			FilterNode nd = (FilterNode)MemberwiseClone();
			nd.m_LeftAnd = null;
			nd.m_OrParent = null;
			nd.AssignNodeOperators();
			return nd;
		}

		public IFilterNode AndParent
		{
			get{return m_LeftAnd;}
		}

		public IFilterNode AndNode
		{
			get
			{
				return m_RightAnd;
			}
			set
			{
				// A null value detaches the AND next, and clears that node's back link only if it
				// still points here.
				if ( value == null ) // intent is to remove next and
				{
					if ( m_RightAnd != null && m_RightAnd.m_LeftAnd == this )
						m_RightAnd.m_LeftAnd = null;
					m_RightAnd = null;
				}
				else
				{
					// A non-null value is inserted between this node and the current AND next:
					// with A→B, setting A.AndNode = C gives A→C→B. Any AND next C had is replaced
					// by B; when C is B itself only the links are rewritten; with no current AND
					// next, C keeps its own chain.
					if ( m_RightAnd != null ){
						m_RightAnd.m_LeftAnd = (FilterNode)value;
						if ( (FilterNode) value != m_RightAnd ){
							((FilterNode)value).m_RightAnd = m_RightAnd;
						}
					}
					m_RightAnd = (FilterNode)value;
					((FilterNode)value).m_LeftAnd = this;
				}
			}
		}

		public IFilterNode OrParent
		{
			get{return m_OrParent;}
		}

		public IFilterNode OrNode
		{
			get
			{ 
				return m_OrChild;
			}
			set
			{
				if ( value == null ) // intent is to remove next and
				{
					if ( m_OrChild != null && m_OrChild.m_OrParent == this ){
						m_OrChild.m_OrParent = null;
					}
					m_OrChild = null;
				}
				else // add or node to tree
				{
					// Inserts value between this node and its current OR child, so A OR B plus C
					// gives A OR C OR B. It also points value's AND next at this node's AND next,
					// so both alternatives share one continuation and a node can be reached by two
					// paths.
					FilterNode fValue = (FilterNode)value;
					if ( m_OrChild != null ){
						m_OrChild.m_OrParent = fValue;
						fValue.m_OrChild = m_OrChild;
					}
					m_OrChild = fValue;
					fValue.m_OrParent = this;
					if ( m_RightAnd != null ){
						fValue.m_RightAnd = m_RightAnd;
					}
				}
			}
		}

		/// <summary>
		/// Same OR insertion as the OrNode setter, but without copying the AND next; a null
		/// argument is ignored.
		/// </summary>
		internal void SetOrNode(FilterNode newOr){
			if ( newOr != null ){
				if ( m_OrChild != null ){
					m_OrChild.m_OrParent = newOr;
					newOr.m_OrChild = m_OrChild;
				}
				m_OrChild = newOr;
				newOr.m_OrParent = this;
			}
		}

		public string[] GetOperatorsList()
		{
			// Returns a copy, so callers cannot change the node's list through it.
			String[] rv = new String[m_lstOperators.Count];
			m_lstOperators.CopyTo(rv);
			return rv;
		}

		public string Context
		{
			get{return m_strContext;}
			set{m_strContext = value;}
		}
		public string Format
		{
			get{return m_strColFormat;}
		}

		public string ItemString
		{
			get{return m_strColName;}
		}
		public string Label
		{
			get{return m_strColLabel;}
			set{m_strColLabel = value;}
		}
		public int length
		{
			get{return m_nMaxColLength;}
		}

		public ISQLExpression NodeData
		{
			get{return m_Exp;}
			set{m_Exp = value;}
		}
		public int SQLDataType
		{
			get{return (int)m_colType;}
		}
	
		public ITable Table
		{
			get{return m_Table;}
		}
		public int ID
		{
			// Derived from the Guid's hash code, so it fits in an int, but two nodes can share a
			// value; FilterTree.FindFilter returns the first match.
			get{return m_ID.GetHashCode();}
		}
		#endregion
	}
}
