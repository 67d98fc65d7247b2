/*
 * Defines the COM-visible contract for building a query: tables, joins, result columns, WHERE and
 * HAVING filter trees, grouping and ordering. It also covers output options such as row limits,
 * output style, library and output name. Each collection is handled through add, delete and list
 * calls, and joins, results and order items can also be moved by position. Filter nodes are
 * created with CreateNewFilter or CreateEmptyFilter and reached through WhereRoot and HavingRoot.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.QueryModel
{
    [Guid("82340390-8A6D-4a8c-8965-D01AE20BFCCF")]
	public interface IQueryModel
	{
		#region Methods

        void DeleteTable(ITable table);

        ITable[] GetTableList();

        ITable GetTable( string ID );

        int GetTableCount();



        IJoin AddJoin( ITable LeftTable, ITable RightTable, QM_JOINTYPE JoinType, string leftColumnName, string rightColumnName, QM_JOINOP JoinOperation );

        void DeleteJoin(IJoin join);

        IJoin[] GetJoinList();

        void MoveJoinItem( IJoin join, int ToPosition );



        IResult AddResultItem(ITable table, ISQLExpression Exp, string Format);

        void DeleteResultItem(IResult result);

        int GetPositionForResultItem(IResult result);

        IResult[] GetResultItemList();

        /// <summary>
        /// The FireCodeChange flag is passed with each result move. MoveJoinItem and MoveOrderItem
        /// take no such flag.
        /// </summary>
        void MoveResultItem(IResult result, int ToPosition, bool FireCodeChange);

        /// <summary>
        /// This returns an IResult, not a bool, despite the Is prefix.
        /// </summary>
        IResult IsColumnResultItem(string ColName);

        void ChangeResultItem(IResult result, bool IsComputedNow);     



        void AddWhereAndFilter(IFilterNode filter);

        /// <summary>
        /// Deleting a WHERE or HAVING filter returns an IFilterNode, whereas the group, order and
        /// join deletes return nothing.
        /// </summary>
        IFilterNode DeleteWhereFilter(IFilterNode filter);

        IFilterNode WhereRoot { get; set; }

        

        void AddHavingAndFilter(IFilterNode filter);

        IFilterNode DeleteHavingFilter(IFilterNode filter);

        IFilterNode HavingRoot { get; set; }

        

        IGroupItem AddGroupItem(ITable table, ISQLExpression Exp, int pos);

        void DeleteGroupItem(IGroupItem group);

        int GetGroupItemCount();

        IGroupItem[] GetGroupItems();



        /// <summary>
        /// The sort position is an int passed alongside the direction. MoveOrderItem later changes
        /// it through a parameter with the same sortorder name.
        /// </summary>
        IOrderItem AddOrderItem(ITable table, ISQLExpression exp, int sortorder, QM_SORTTYPE sType);

        void DeleteOrderItem(IOrderItem order);

        int GetOrderItemCount();

        IOrderItem[] GetOrderItems();

        void MoveOrderItem(IOrderItem order, int sortorder);



        /// <summary>
        /// Builds a filter node from a table, column name, label, data type code, maximum length
        /// and format. This matches the metadata that IFilterNode exposes as Table, Label,
        /// SQLDataType, length and Format.
        /// </summary>
        IFilterNode CreateNewFilter( ITable table, 
									 string ctext, 
									 string columnName,
									 string Label,
									 int Datatype, 
									 int MaxLen, 
									 string Format );



        IFilterNode CreateEmptyFilter();

        

        /// <summary>
        /// Looks up a filter by section (per QM_FILTERTYPE) and by the integer ID that IFilterNode
        /// exposes.
        /// </summary>
        IFilterNode GetFilter(QM_FILTERTYPE type, int nID);



        ISQLExpression CreateNewSQLExpression();

        

        void ApplyQuery();
    
		#endregion //Methods

		#region Properties

		string Server { get; set; }

		bool AllowDuplicateRows { get; set; }

		ISASQueryModelParameterList GetParameterlist();
		void FireCodeChangedEvent();
		string ChangeOutputLocation(); 

        bool InObsEnabled { get; set; }

        int NumInObs { get; set; }

        bool OutObsEnabled { get; set; }

        int NumOutObs { get; set; }

        QUERY_OP_TYPE QueryOutputStyle { get; set; }

        /// <summary>
        /// This property is read-only, unlike QueryOutputStyle, which callers can set.
        /// </summary>
        QUERY_OP_TYPE GlobalOutputStyle { get; }

        string Library { get; set; }

        string OutputName { get; set; }

		#endregion //Properties

		#region ISASProcPromptingEnabled Methods

		int PromptForParameters(object PGui, bool bTesting);
		#endregion //ISASProcPromptingEnabled Methods

        IWorkspace Workspace { get; }

      void SuspendEvents(bool bSuspend);

    }
}
