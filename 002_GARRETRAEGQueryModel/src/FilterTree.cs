/*
 * Keeps the root of a graph of FilterNodes and offers the operations a query needs on it: adding
 * AND and OR conditions, turning the graph into a WHERE or HAVING clause, removing nodes, renaming
 * table aliases, checking a table swap, and reading and writing XML. Every walk recurses from the
 * root through the forward links, the AND next and the OR child. Because the OrNode setter lets
 * two nodes share an AND next, a node can be reached twice, and GetNodeList drops such duplicates.
 * The XML holds the root's ID and then each reachable node, and loading resolves links by ID only
 * after all nodes exist.
 */
using System;
using System.Collections;
using System.Xml;

namespace GARRETRA.EG.QueryModel
{
	/// <summary>
	/// ExpressionTree
	/// </summary>
	internal class FilterTree
	{
		/// <summary>
		/// Tells RemoveNode which of its parent's links the removed node hung from.
		/// </summary>
		public enum CHILDTYPE{CHILDTYPE_AND, CHILDTYPE_OR};

		private const String ROOT_TAG = "FilterRoot";
		private const String NODE_TAG = "Filter";
		private ArrayList m_lstInformats;

		private FilterNode m_Root = null;
		
		/// <summary>
		/// Initialize an empty filter tree.
		/// </summary>
		public FilterTree()
		{
			m_lstInformats = new ArrayList();
			InitInformats();
		}

		/// <summary>
		/// Initialize a filter tree with the given root.
		/// </summary>
		public FilterTree(FilterNode root)
		{
			m_Root = root;
			m_lstInformats = new ArrayList();
			InitInformats();
		}
		public FilterTree(XmlNode xNode, EGQueryModel qm)
		{
			// identify the root node in the serialization
			XmlElement xRoot = xNode[ROOT_TAG];
			// An absent FilterRoot element gives an empty root ID, which later yields a null root.
			String strRootID = String.Empty;
			if ( xRoot != null)
				strRootID = xRoot.InnerText;

			// One child is allowed without a root ID because the FilterRoot element is itself a
			// child node; more children mean nodes exist with no root.
			if ( strRootID.Length == 0 && xNode.ChildNodes.Count > 1) // error in serialization.
				throw new QueryModelException(QueryModelExceptionType.Serialization_Error, "There are FilterNodes, but no Root", null);
 
			// rebuild the tree prior to establishing links
			ArrayList nodes = new ArrayList(xNode.ChildNodes.Count-1);  
			// The first pass builds a node from every Filter element and skips other children;
			// links cannot be resolved yet because a node may name one that appears later.
			for( int i=0; i < xNode.ChildNodes.Count;i++)
			{
				if ( xNode.ChildNodes[i].Name == NODE_TAG)
				{
					FilterNode fn = new FilterNode(xNode.ChildNodes[i], qm);
					nodes.Add(fn);
				}
			}
			// An ID that matches no node leaves the root null, and the same holds for the links in
			// the loop below.
			m_Root = FindFilterByID(strRootID, nodes);  // Assign root node.
	
			// The second pass turns the stored ID strings into references through the internal
			// setters, which, unlike AndNode and OrNode, assign one field without touching the
			// other node.
			foreach(FilterNode fn in nodes)
			{
				if ( fn.m_strLeftAndID.Length > 0)
				{
					FilterNode left = FindFilterByID(fn.m_strLeftAndID, nodes);
					fn.internalLeftAnd = left;
				}
				if ( fn.m_strRightAndID.Length > 0)
				{
					FilterNode right = FindFilterByID(fn.m_strRightAndID, nodes);
					fn.internalRightAnd = right;
				}
				if ( fn.m_strOrChildID.Length > 0)
				{
					FilterNode orChild = FindFilterByID(fn.m_strOrChildID, nodes);
					fn.internalOrChild = orChild;
				}
				if ( fn.m_strOrParentID.Length > 0)
				{
					FilterNode orParent = FindFilterByID(fn.m_strOrParentID, nodes);
					fn.internalOrParent = orParent;
				}
			}
		}
		private void InitInformats()
		{
			#region Add data informats
			m_lstInformats.Add("BINARY");
			m_lstInformats.Add("BITS");
			m_lstInformats.Add("BZ");
			m_lstInformats.Add("CB");
			m_lstInformats.Add("COMMA");
			m_lstInformats.Add("COMMAX");
			m_lstInformats.Add("DATE");
			m_lstInformats.Add("DATETIME");
			m_lstInformats.Add("DDMMYY");
			m_lstInformats.Add("E");
			m_lstInformats.Add("EURDFDE");
			m_lstInformats.Add("EURDFDT");
			m_lstInformats.Add("EURDFMY");
			m_lstInformats.Add("FLOAT");
			m_lstInformats.Add("HEX");
			m_lstInformats.Add("IB");
			m_lstInformats.Add("IEEE");
			m_lstInformats.Add("JULIAN");
			m_lstInformats.Add("MINGUO");
			m_lstInformats.Add("MMDDYY");
			m_lstInformats.Add("MONYY");
			m_lstInformats.Add("MSEC");
			m_lstInformats.Add("NENGO");
			m_lstInformats.Add("NUMX");
			m_lstInformats.Add("OCTAL");
			m_lstInformats.Add("PD");
			m_lstInformats.Add("PDTIME");
			m_lstInformats.Add("PERCENT");
			m_lstInformats.Add("PIB");
			m_lstInformats.Add("PK");
			m_lstInformats.Add("PUNCH");
			m_lstInformats.Add("RB");
			m_lstInformats.Add("RMFDUR");
			m_lstInformats.Add("RMFSTAMP");
			m_lstInformats.Add("ROW");
			m_lstInformats.Add("SMFSTAMP");
			m_lstInformats.Add("S370FF");
			m_lstInformats.Add("S370FIB");
			m_lstInformats.Add("S370FIBU");
			m_lstInformats.Add("S370FPD");
			m_lstInformats.Add("S370FPDU");
			m_lstInformats.Add("S370FPIB");
			m_lstInformats.Add("S370FRB");
			m_lstInformats.Add("S370FZD");
			m_lstInformats.Add("S370FZDL");
			m_lstInformats.Add("S370FZDS");
			m_lstInformats.Add("S370FZDT");
			m_lstInformats.Add("S370FZDU");
			m_lstInformats.Add("TIME");
			m_lstInformats.Add("TODSTAMP");
			m_lstInformats.Add("TU");
			m_lstInformats.Add("VAXRB");
			m_lstInformats.Add("YEN");
			m_lstInformats.Add("YYMMDD");
			m_lstInformats.Add("YYQ");
			m_lstInformats.Add("ZDB");
			m_lstInformats.Add("ZDV");
			#endregion
		}

		/// <summary>
		/// Recursive method used to retrieve all the nodes from the root.
		/// </summary>
		private void AddChildrenToList(ref ArrayList NodeList, IFilterNode  fn)
		{
			if ( NodeList == null)
				throw new ArgumentNullException("NodeList", "NodeList cannot be null");
			// Preorder walk, OR child before AND next. The Contains check keeps a node reached by
			// two paths from being listed or walked twice, at the cost of a linear search per
			// visit.
			if ( fn != null && NodeList.Contains(fn) == false)
			{
				NodeList.Add(fn);
				AddChildrenToList(ref NodeList, fn.OrNode);
				AddChildrenToList(ref NodeList, fn.AndNode);
			}
		}
		
		/// <summary>
		/// Retrieves a node from the given array list. Array List is assumed to be of Filter nodes, and ID is the Serialization ID
		/// </summary>
		private FilterNode FindFilterByID(String strID, ArrayList ar)
		{
			// Linear search comparing Guid strings; returns the first match, or null.
			FilterNode ndRet = null;
			if ( ar != null)
			{
				foreach(FilterNode fn in ar)
				{
					if ( fn.GetSerializationID() == strID)
					{
						ndRet = fn;
						break;
					}
				}
			}
			return ndRet;
		}

		private FilterNode GetLastAnd(FilterNode StartHere)
		{
			// Follows AND links from StartHere to the node with no AND next; a null start gives
			// null.
			FilterNode fRet = null;
            if (StartHere != null)
			{
				if ( StartHere.AndNode == null)
				{
					fRet = StartHere;
				}
				else
				{
					fRet = GetLastAnd((FilterNode)StartHere.AndNode);
				}
			}
			return fRet;
		}

		#region Public Interfaces

		public void AddAnd(FilterNode AndNode)
		{
			// The first node becomes the root. Later ones are appended after the last node of the
			// root's AND chain, and the AndNode setter sets their back link.
			if ( m_Root == null)
			{
				m_Root = AndNode;
				return;
			}
			FilterNode nLastAnd = GetLastAnd(m_Root);
			nLastAnd.AndNode = AndNode;
		}

		public void AddOr(FilterNode OrNode)
		{
			// Later OR nodes go directly under the root, pushing any existing OR child down one
			// place, and the OrNode setter gives them the root's AND next.
			if ( m_Root == null)
			{
				m_Root = OrNode;
				return;
			}
			m_Root.OrNode = OrNode;
		}

		public string GenSQLExpression(FilterNode node)
		{	
			// Builds the clause by recursion: the node's own SQL is joined with the AND subtree,
			// and that result with the OR subtree. With A AND B and A OR C, where C shares B as
			// its AND next, the result is ( ( a AND b ) OR ( c AND b ) ). Empty subtree results
			// are skipped.
			String sRet = String.Empty;
			if ( node != null )
			{
				IFilterNode andNode = node.AndNode;
				IFilterNode orNode = node.OrNode;

				ISQLExpression nData = node.NodeData;
				if ( nData != null)
				{
					sRet = nData.GenerateSQL();
				}
				if ( andNode != null)
				{
					String strAnd = GenSQLExpression((FilterNode)andNode);
					if ( strAnd.Length > 0)
					{
						sRet = String.Format("( {0} AND {1} )", sRet, strAnd );
					}
				}
				
				if ( orNode != null)
				{
					String strOr = GenSQLExpression((FilterNode)orNode);
					if ( strOr.Length > 0)
					{
						sRet = String.Format("( {0} OR {1} )", sRet, strOr );
					}
				}
			}
			return sRet;
		}

		/// <summary>
		/// Generates expression SQL for calling filter node.
		/// </summary>
		public string GenSQLForFilterNode(FilterNode node)
		{	
			// Produces the same text as GenSQLExpression by the same steps.
			String sRet = String.Empty;
			if ( node != null )
			{
				IFilterNode andNode = node.AndNode;
				IFilterNode orNode = node.OrNode;

				ISQLExpression nData = node.NodeData;
				if ( nData != null)
				{
					sRet = nData.GenerateSQL();
				}
				if ( andNode != null)
				{
					String strAnd = GenSQLForFilterNode((FilterNode)andNode);
					if ( strAnd.Length > 0)
					{
						sRet = String.Format("( {0} AND {1} )", sRet, strAnd );
					}
				}
				
				if ( orNode != null)
				{
					String strOr = GenSQLForFilterNode((FilterNode)orNode);
					if ( strOr.Length > 0)
					{
						sRet = String.Format("( {0} OR {1} )", sRet, strOr );
					}
				}
			}
			return sRet;
		}

		/// <summary>
		/// Prepends WHERE to the result of GenSQLForFilterNode
		/// </summary>
		public string GetWhereString()
		{
			// An empty tree gives an empty string; unlike GetWhereExpression, the keyword has no
			// leading space.
			String sRet = GenSQLForFilterNode(m_Root);	
			if (sRet.Length > 0)
				sRet = "WHERE " + sRet;
			return sRet;
		}

		/// <summary>
		/// Calls GenSQLExpression and prepends WHERE
		/// </summary>
		public string GetWhereExpression()
		{
			String sRet = GenSQLExpression(m_Root);	
			if (sRet.Length > 0)
				sRet = " WHERE " + sRet;
			return sRet;
		}

		public string GetHavingExpression()
		{
			// Same expression with HAVING in front instead of WHERE; an empty tree gives an empty
			// string.
			String sRet = GenSQLExpression(m_Root);	
			if (sRet.Length > 0)
				sRet = " HAVING " + sRet;
			return sRet;
		}

		/// <summary>
		/// Returns an array of all nodes in the list.
		/// </summary>
		public ArrayList GetNodeList()
		{
			ArrayList ar = new ArrayList();
			AddChildrenToList(ref ar, m_Root);
			return ar;
		}

		public FilterNode FindFilter(int id)
		{
			FilterNode fRet = null;

			// Matches on the int ID derived from each node's Guid hash and returns the first match
			// in GetNodeList order, or null.
			ArrayList ar = GetNodeList();
			foreach(FilterNode fn in ar)
			{
				if (fn.ID == id)
				{
					fRet = fn;
					break;
				}
			}
			return fRet;
		}

		public void RemoveNodes(ITable t)
		{
			ArrayList ndList = GetNodeList();

			// Works on a snapshot walked from the end; RemoveNode changes the links, not this
			// list, so every matching node collected up front is visited.
			for(int i=ndList.Count - 1; i >= 0; i--)
			{
				FilterNode nd = (FilterNode)ndList[i];
				if ( nd.Table == t)
				{
					RemoveNode(nd);
				}
			}
		}

		/// <summary>
		/// Removes the specified node from the tree.
		/// </summary>
		/// <param name="NodeToRemove">The node to remove</param>
		/// <returns>The next node that is the root of the remaining tree.</returns>
		public FilterNode RemoveNode(FilterNode NodeToRemove)
		{
			FilterNode fnRet = null;
			// The parent is the AND parent if there is one, otherwise the OR parent. lastNextOf is
			// the end of the OR chain hanging from the AND next, and it is non-null exactly when
			// there is an AND next.
			IFilterNode parent = NodeToRemove.AndParent;
			if ( parent == null)
			{
				parent = NodeToRemove.OrParent;
			}
			IFilterNode fnBaseChild = NodeToRemove.AndNode;
			IFilterNode fnOrChild = NodeToRemove.OrNode;
			IFilterNode lastNextOf = NodeToRemove.GetOldestAndChild();
			

            NodeToRemove.AndNode = null; // whenever the Next off and node is stored nondirectly from this algorithm on, it will be attached to either fnBaseParent or NodeToRemove.parent
			// Detaching both forward links through the setters also clears the children's back
			// links to this node.
			NodeToRemove.OrNode = null;

			// When the root goes, a child is promoted. If there is only one child, it becomes
			// root. If there are both and the OR child already reaches the AND next, the OR child
			// becomes root and is relinked to that AND next. Otherwise the AND next becomes root
			// and takes the OR child.
			if ( m_Root == NodeToRemove)
			{
				if (fnBaseChild == null && fnOrChild == null)
				{
					m_Root = null;
				}
				else if ( fnBaseChild != null && fnOrChild == null)
				{
					m_Root = (FilterNode)fnBaseChild;
				}
				else if (fnBaseChild == null && fnOrChild != null)
				{
					m_Root = ((FilterNode)fnOrChild);
				}
				else if ( ((FilterNode)fnOrChild).IsNodeInPath((FilterNode)fnBaseChild))
				{
					m_Root = (FilterNode)fnOrChild;
					fnOrChild.AndNode = fnBaseChild;
				}
				else
				{
					m_Root = (FilterNode)fnBaseChild;
					fnBaseChild.OrNode = fnOrChild;
				}
				fnRet = m_Root;

			}

			if ( parent != null) // There is something left in the tree, combine the right pieces.
			{
				CHILDTYPE ctType;
				FilterNode fnParAnd = (FilterNode)parent.AndNode;
				FilterNode fnParOr = (FilterNode)parent.OrNode;
				// Any child that is not the parent's AND next is treated as its OR child; the link
				// is cut before the replacement is chosen.
				if ( NodeToRemove == fnParAnd)
				{
					ctType = CHILDTYPE.CHILDTYPE_AND;
					parent.AndNode = null;
				}
				else
				{
					ctType = CHILDTYPE.CHILDTYPE_OR;
					parent.OrNode = null;
				}

				if ( fnBaseChild == null && fnOrChild == null )
				{
					if ( ctType == CHILDTYPE.CHILDTYPE_OR){
						parent.OrNode = null;

					}else{
						parent.AndNode = null;

					}
				}
				else if ( ctType == CHILDTYPE.CHILDTYPE_OR){  
					// The removed node was an OR child. If its AND next is reachable from neither
					// the parent's AND chain nor its own OR child, that AND next takes its place
					// and the OR child goes to the end of the AND next's OR chain. With no AND
					// next, the OR child is inserted under the parent.
					bool bAndInPath = false;

					if ( fnParAnd != null){
						bAndInPath = fnParAnd.IsNodeInPath((FilterNode)fnBaseChild);
					}
					bool bOrInPath = false;
					if ( fnOrChild != null){
						bOrInPath = ((FilterNode)fnOrChild).IsNodeInPath((FilterNode)fnBaseChild);
					}

					if ( bAndInPath == false && bOrInPath == false){
						if ( lastNextOf != null){
							lastNextOf.OrNode = fnOrChild;
							parent.OrNode =  (FilterNode)fnBaseChild;
							fnRet = (FilterNode)fnBaseChild;


						}else{
							((FilterNode)parent).SetOrNode((FilterNode)fnOrChild);
							fnRet = (FilterNode)fnOrChild;
						}
					}else{
						// The AND next is still reachable elsewhere, so only the OR child moves
						// up.
						parent.OrNode =  fnOrChild;
						fnRet = (FilterNode)fnOrChild;
					}

				}else{  // we are removing an and node

					// The removed node was an AND next. If it had no AND next itself, or its OR
					// child already reaches it, the OR child takes the AND position. Otherwise its
					// AND next takes that position and receives the OR child, unless that is
					// already its direct OR child.
					bool bOrInPath = false;
					if ( fnOrChild != null){
						bOrInPath = ((FilterNode)fnOrChild).IsNodeInPath((FilterNode)fnBaseChild);
					}

					if (fnBaseChild == null || bOrInPath)
					{
						parent.AndNode = fnOrChild;
						fnRet = (FilterNode)fnOrChild;
					}
					else
					{
						parent.AndNode = fnBaseChild;  // and node remains
						fnRet = (FilterNode)fnBaseChild;
						if ( fnOrChild != null && fnOrChild != fnBaseChild.OrNode)
						{
							fnBaseChild.OrNode = fnOrChild;
						}
					}
				}
				// The parent's original OR child may still reach the removed node through a shared
				// AND next, so that path is cut as well.
				if ( fnParOr != null && fnParOr.IsNodeInPath(NodeToRemove) == true)
				{
					fnParOr.RemoveNodeFromPath(NodeToRemove);
				}
				// When nothing replaces the removed node, the parent is returned.
				if ( fnRet == null)
					fnRet = (FilterNode)parent;
			}

			return fnRet;
		}
		#endregion
		
		#region Public Properties
		public FilterNode TreeRoot
		{
			get{return m_Root;}
			// A new root keeps the old tree as its AND next, so value must not be null while a
			// root exists.
			set{if ( m_Root != null)
					value.AndNode = m_Root;
				m_Root = value;}
		}
		#endregion
		public void TableAliasChanged(QueryModelEventArgs tea ){
			ITable t = tea.table;
			ArrayList nodes = GetNodeList();
			SQLExpression sa;
			String s;
			foreach(FilterNode fn in nodes){
				// Only nodes whose data is a SQLExpression are touched.
				sa = fn.NodeData as SQLExpression;
				if ( sa != null){
					if ( fn.Table == t ){
						if ( t.Alias.Length > 0 ){
							fn.Context = t.Alias;
						}else{
							fn.Context = t.TableName;
						}
                        // The text before the first '.' is replaced and the rest is kept: OLD.AGE
                        // with new alias T1 becomes T1.AGE. Text without a '.' is left as it is.
                        s = sa.SQLXLHSString;
						if ( s.IndexOf('.') >= 0 ){
							String s1 = s.Substring(s.IndexOf('.'));
							sa.SQLXLHSString = (t.Alias.Length > 0 ? t.Alias : t.TableName) + s1;
						}
					}
					// A column reference on the right side is renamed in any node, not only in
					// those of t, when its prefix equals the previous alias.
					if ( sa.SQLXRHSType == RHS_TYPE.RHS_COLUMN){
						s = sa.RightHandSideStringOne;
						if ( s.IndexOf('.') >= 0 ){
							String s1 = s.Substring(0, s.IndexOf('.'));
							if ( s1.Equals(tea.OldAlias)){
								sa.RightHandSideStringOne =  (t.Alias.Length > 0 ? t.Alias : t.TableName) + s.Substring(s.IndexOf('.'));
							}
						}
					}
				}
			}
		}

        internal void WriteSerializationString(XmlTextWriter xWriter)
        {
            // Write out root...
            if (m_Root != null)
            {
                // The root element is always written, and is empty for an empty tree, which the
                // XML constructor's root check expects.
                xWriter.WriteElementString(ROOT_TAG, m_Root.GetSerializationID());
            }
            else
            {
                xWriter.WriteElementString(ROOT_TAG, String.Empty);
            }

            // Only nodes reachable from the root are written, each once, inside its own Filter
            // element.
            ArrayList children = GetNodeList();

            if (children != null && children.Count > 0)
            {
                foreach (FilterNode f in children)
                {
                    xWriter.WriteStartElement(NODE_TAG);
                    f.WriteSerializationString(xWriter);
                    xWriter.WriteEndElement();
                }
            }
        }

        internal bool CanChangeTable(Table curTable, Table newTable)
        {
            // Starts true, so an empty tree, or one with no named column on curTable, allows the
            // change.
            bool bRet = true; // assume success
            ArrayList nodes = GetNodeList();
            if (nodes != null && nodes.Count > 0)
            {
                foreach (FilterNode fn in nodes)
                {
                    if (fn.Table == curTable && fn.ItemString != null && fn.ItemString.Length > 0)  // node belongs to the curtable
                    {
                        bRet = false;  // remove assumption
                        #region Verify node's column exists and measurement is same.
                        String columnName = fn.ItemString;
                        if (columnName != null && columnName.Length > 0)
                        {
                            // Any prefix up to the first '.' is dropped, so T1.AGE is looked up as
                            // AGE.
                            int i = columnName.IndexOf(".");
                            if (i >= 0)
                            {
                                columnName = columnName.Substring(i + 1);
                            }
                            IQMColumnInfo col = newTable.GetColumnInfo(columnName);
                            if (col != null)
                            {
                                // A column missing from curTable gives group 0, so the new column
                                // must then report group 0 as well.
                                long groupType = 0;
                                IQMColumnInfo curColInfo = curTable.GetColumnInfo(columnName);
                                if (curColInfo != null)
                                {
                                    groupType = curColInfo.ColGroup;
                                }
                                if (col.ColGroup == groupType)
                                {
                                    bRet = true;
                                }
                            }
                        }
                        #endregion
                        if (bRet == false) //all it takes is one...
                            break;
                    }
                }
            }
            return bRet;
        }
	}
}
