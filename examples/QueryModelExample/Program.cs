using System;
using System.IO;
using System.Text;
using System.Xml;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.ProjectElements;
using GARRETRA.EG.QueryModel;
using GARRETRA.EG.SDS.Model;

namespace QueryModelExample
{
	/// <summary>
	/// Builds a query over two members of the stand-in server (a join, a filter with a parameter,
	/// a computed column, groups and an order), prints its code and the distinct values of a
	/// column, then saves the query as XML and loads it back.
	/// </summary>
	public class Program
	{
		public static void Main(string[] args)
		{
			string strServer = new DmBridge().DefaultServer;
			ProjectCollection project = new ProjectCollection();
			Data students = new Data("STUDENTS", new OpenName(Data.GetOpenName(strServer, "Sample", "STUDENTS")));
			Data scores = new Data("SCORES", new OpenName(Data.GetOpenName(strServer, "Sample", "SCORES")));
			project.AddElement(students);
			project.AddElement(scores);

			EGQueryModel qm = new EGQueryModel();
			ITable s = qm.AddTable(students);
			ITable c = qm.AddTable(scores);
			qm.AddJoin(s, c, QM_JOINTYPE.JT_INNER, "ID", "ID", QM_JOINOP.JOINOP_EQUAL);

			// Of the columns added with the tables, keep the name and the sex, and add the mean score.
			foreach (IResult r in qm.GetResultItemList())
			{
				if (r.table != s || (r.Expression.SQLXLHSString != s.Alias + ".Name" && r.Expression.SQLXLHSString != s.Alias + ".Sex"))
				{
					qm.DeleteResultItem(r);
				}
			}
			ISQLExpression mean = qm.CreateNewSQLExpression();
			mean.SetSQLXLHSType(LHS_TYPE.LHS_FUNCTION, (int)JAZZ_DMCOLGROUP.DMCOLGROUP_NUMERIC);
			mean.SQLXLHSString = "AVG(" + c.Alias + ".Score)";
			qm.AddResultItem(null, mean, "5.1");
			qm.AddGroupItem(s, Column(qm, s, "Name"), 1);
			qm.AddGroupItem(s, Column(qm, s, "Sex"), 2);
			qm.AddOrderItem(null, mean, 1, QM_SORTTYPE.SORTTYPE_DESCENDING);

			// Students of at least the age the MinAge parameter gives.
			ISASQueryModelParameter minAge = qm.GetParameterlist().AddParameterItem();
			minAge.ParameterName = "MinAge";
			minAge.ParameterPrompt = "Youngest age";
			minAge.ParameterType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_NUMBER;
			minAge.ParameterQuoteStyle = CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_NUMBER;
			minAge.ParameterDefault = "13";
			IFilterNode filter = qm.CreateNewFilter(s, null, "Age", "Age in years", (int)JAZZ_DMCOLGROUP.DMCOLGROUP_NUMERIC, 8, "3.");
			filter.NodeData.SetSQLXLHSType(LHS_TYPE.LHS_STRING, 0);
			filter.NodeData.SQLXLHSString = s.Alias + ".Age >= &MinAge";
			qm.AddWhereAndFilter(filter);

			Console.WriteLine("--- Submit code (after the libname code the host puts first) ---");
			Console.WriteLine(qm.LibrefAssignCode + qm.GetSubmitString(false));
			Console.WriteLine("--- Preview code ---");
			Console.WriteLine(qm.GetPreviewSubmitString());
			Console.WriteLine("--- {0} distinct values of {1}.Age ---", s.GetDistinctValueCount("Age"), s.Alias);
			foreach (IQMColumnValue v in s.GetDistinctValues("Age", 0, 0))
			{
				Console.WriteLine(v.DisplayValue);
			}

			string strFile = Path.Combine(Path.GetTempPath(), "QueryModelExample.xml");
			XmlTextWriter writer = new XmlTextWriter(strFile, Encoding.UTF8);
			writer.Formatting = Formatting.Indented;
			writer.WriteStartElement("Query");
			qm.WriteSerializationString(writer);
			writer.WriteEndElement();
			writer.Close();

			XmlDocument doc = new XmlDocument();
			doc.Load(strFile);
			EGQueryModel loaded = new EGQueryModel(doc.DocumentElement);
			foreach (ITable t in loaded.GetTableList())
			{
				t.InputData = (t.DataID == students.ID) ? students : scores;
			}
			Console.WriteLine("--- Submit code of the query saved in {0} and loaded back ---", strFile);
			Console.WriteLine(loaded.GetSubmitString(false));
		}

		private static ISQLExpression Column(EGQueryModel qm, ITable t, string strColumn)
		{
			ISQLExpression e = qm.CreateNewSQLExpression();
			e.SetSQLXLHSType(LHS_TYPE.LHS_COLUMN, t.GetColumnInfo(strColumn).ColGroup);
			e.SQLXLHSString = t.Alias + "." + strColumn;
			return e;
		}
	}
}
