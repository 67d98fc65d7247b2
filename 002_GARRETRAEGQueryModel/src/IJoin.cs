/*
 * Describes a join between a left and a right table on one pair of named columns. It carries a
 * join kind, a comparison operator and a read-only description.
 */
namespace GARRETRA.EG.QueryModel
{
	public interface IJoin
	{
		string Name 
		{ 
			get; set; 
		}

		ITable RightTable
		{ 
			get; set; 
		}

		ITable LeftTable
		{ 
			get; set;
		}
		
		QM_JOINTYPE JoinType
		{
			get; set;
		}

		string LeftColName
		{
			get; set;
		}

		string RightColName
		{
			get; set;
		}

		QM_JOINOP JoinOperator
		{
			get; set;
		}

		string Description
		{
			get;
		}

	}
}
