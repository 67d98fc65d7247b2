/*
 * Exercises the query model on its own: adding and removing tables, aliases, joins, AND/OR filter
 * trees, computed columns, grouping, ordering, prompt parameters, output options, saving and
 * reloading, distinct values, table relocation, events and a server job. The helpers build Data
 * elements for members of the Sample library on localhost, left-hand expressions, string filters
 * and a recorder of QMEvent arguments. Most checks look for substrings of the code that
 * GetSubmitString(false) writes. Librefs carry five varying digits, so tests match them with
 * patterns or read them from the table instead of writing them out.
 */
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.EG.DataAccess.DmBridgeToCom;
using GARRETRA.EG.JobManagement;
using GARRETRA.EG.QueryModel;
using GARRETRA.EG.ProjectElements;
using Xunit;

namespace GARRETRAEG.Tests
{
	public class QueryModelTests : TemporaryFolderTests
	{
		/// <summary>
		/// Static, so it is shared by every test; each Member call adds a further element to it,
		/// and two calls for the same member give two distinct Data elements.
		/// </summary>
		private static readonly ProjectCollection s_Project = new ProjectCollection();

		private static Data Member(string strMember)
		{
			// The open name puts the server (localhost) and library (Sample) in the path; the
			// model takes its Server from there.
			Data data = new Data(strMember, new GARRETRA.EG.SDS.Model.OpenName("GARRETRA:\\Dataset\\localhost\\Sample\\" + strMember));
			s_Project.AddElement(data);
			return data;
		}

		private static ISQLExpression Expression(EGQueryModel qm, LHS_TYPE type, string strText)
		{
			ISQLExpression e = qm.CreateNewSQLExpression();
			// Sets the left-hand side's type before its text.
			e.SetSQLXLHSType(type, 0);
			e.SQLXLHSString = strText;
			return e;
		}

		private static IFilterNode Filter(EGQueryModel qm, ITable t, string strColumn, string strCondition)
		{
			// The condition is given as a whole string on the left-hand side, and the tests expect
			// it to appear verbatim in the WHERE or HAVING code.
			IFilterNode f = qm.CreateNewFilter(t, null, strColumn, strColumn, 0, 8, string.Empty);
			f.NodeData.SetSQLXLHSType(LHS_TYPE.LHS_STRING, 0);
			f.NodeData.SQLXLHSString = strCondition;
			return f;
		}

		private static ArrayList Events(EGQueryModel qm)
		{
			ArrayList events = new ArrayList();
			// The handler stays attached for the model's life, so the list fills in firing order
			// and the latest event is at Count - 1.
			qm.QMEvent += delegate(object sender, QueryModelEventArgs e) { events.Add(e); };
			return events;
		}

		[Fact]
		public void AddTableSetsServerAliasLibrefAndResultColumns()
		{
			EGQueryModel qm = new EGQueryModel();
			ArrayList events = Events(qm);
			ITable t = qm.AddTable(Member("STUDENTS"));

			Assert.Equal("localhost", qm.Server);
			Assert.Equal("STUDENTS", t.Alias);
			// The libref is LIB, five digits, a dot and the member name.
			Assert.Matches(@"^LIB\d{5}\.STUDENTS$", t.LibRef);
			// 12 rows and 5 result columns come from the STUDENTS sample data, whose columns all
			// go into the result.
			Assert.Equal(12, t.GetNumRows());
			Assert.Equal((int)JAZZ_DMCOLGROUP.DMCOLGROUP_NUMERICDATE, t.GetColumnInfo("Born").ColGroup);
			Assert.Equal(5, qm.GetResultItemList().Length);
			Assert.Equal(QUERYMODEL_EVENT_TYPE.TABLE_ADDED, ((QueryModelEventArgs)events[0]).EventType);
		}

		[Fact]
		public void TableAliasesAreUniqueIgnoringCaseAndAtMost32Characters()
		{
			EGQueryModel qm = new EGQueryModel();
			Data lower = Member("STUDENTS");
			((DmBridge)lower.DataModel).TableName = "students";
			Data longName = Member("STUDENTS");
			((DmBridge)longName.DataModel).TableName = "Students of the spring term in year 2025";

			Assert.Equal("STUDENTS", qm.AddTable(Member("STUDENTS")).Alias);
			Assert.Equal("STUDENTS1", qm.AddTable(Member("STUDENTS")).Alias);
			// Aliases compare without case: students and students1 clash with STUDENTS and
			// STUDENTS1, so the counter goes on to students2.
			Assert.Equal("students2", qm.AddTable(lower).Alias);
			ITable first = qm.AddTable(longName);
			// Spaces become underscores and the text is cut to 31 characters; with the suffix the
			// second alias below has 32, while TableName keeps the full name.
			Assert.Equal("Students_of_the_spring_term_in_", first.Alias);
			Assert.Equal("Students of the spring term in year 2025", first.TableName);
			Assert.Equal("Students_of_the_spring_term_in_1", qm.AddTable(longName).Alias);
		}

		[Fact]
		public void DeleteTableRemovesWhatRefersToIt()
		{
			EGQueryModel qm = new EGQueryModel();
			ITable s = qm.AddTable(Member("STUDENTS"));
			ITable c = qm.AddTable(Member("SCORES"));
			qm.AddJoin(s, c, QM_JOINTYPE.JT_INNER, "ID", "ID", QM_JOINOP.JOINOP_EQUAL);
			qm.AddWhereAndFilter(Filter(qm, c, "Score", "SCORES.Score > 50"));
			qm.AddOrderItem(c, Expression(qm, LHS_TYPE.LHS_COLUMN, "SCORES.Score"), 1, QM_SORTTYPE.SORTTYPE_ASCENDING);

			// Deleting SCORES also removes the join, the WHERE filter and the order item that
			// refer to it, and the result goes back to the 5 STUDENTS columns.
			qm.DeleteTable(c);

			Assert.Equal(1, qm.GetTableCount());
			Assert.Empty(qm.GetJoinList());
			Assert.Null(qm.WhereRoot);
			Assert.Equal(0, qm.GetOrderItemCount());
			Assert.Equal(5, qm.GetResultItemList().Length);
			Assert.DoesNotContain("SCORES", qm.GetSubmitString(false));
		}

		[Fact]
		public void JoinsOfOneTablePairShareTheirOnClauseAndType()
		{
			EGQueryModel qm = new EGQueryModel();
			ITable s = qm.AddTable(Member("STUDENTS"));
			ITable c = qm.AddTable(Member("SCORES"));
			ITable t = qm.AddTable(Member("STUDENTS"));
			ITable alone = qm.AddTable(Member("SCORES"));
			IJoin j1 = qm.AddJoin(s, c, QM_JOINTYPE.JT_INNER, "ID", "ID", QM_JOINOP.JOINOP_EQUAL);
			qm.AddJoin(c, t, QM_JOINTYPE.JT_OUTERLEFT, "ID", "ID", QM_JOINOP.JOINOP_EQUAL);
			// j3 joins the same pair as j1, so it shares the join type: setting j1 to FULL changes
			// j3 too.
			IJoin j3 = qm.AddJoin(s, c, QM_JOINTYPE.JT_INNER, "Age", "Score", QM_JOINOP.JOINOP_LT);

			j1.JoinType = QM_JOINTYPE.JT_FULL;

			Assert.Equal(QM_JOINTYPE.JT_FULL, j3.JoinType);
			Assert.Equal("STUDENTS.Age < SCORES.Score", j3.Description);
			// Joins of one pair share a single ON clause, with their conditions ANDed; the c-t
			// join follows as a LEFT JOIN on alias STUDENTS1, and the unjoined table is listed
			// after a comma.
			string strFrom = string.Format(
				" FROM {0} AS STUDENTS FULL JOIN {1} AS SCORES ON (STUDENTS.ID = SCORES.ID) AND (STUDENTS.Age < SCORES.Score)"
				+ " LEFT JOIN {2} AS STUDENTS1 ON (SCORES.ID = STUDENTS1.ID),{3} AS SCORES1;",
				s.LibRef, c.LibRef, t.LibRef, alone.LibRef);
			Assert.Contains(strFrom, qm.GetSubmitString(false));
		}

		[Fact]
		public void ComputedColumnsGetCCAliasesAndResultAliasesStayUnique()
		{
			EGQueryModel qm = new EGQueryModel();
			ArrayList events = Events(qm);
			qm.AddTable(Member("STUDENTS"));
			qm.AddTable(Member("SCORES"));
			// Computed columns with no table are aliased CC1, CC2 in order; a format of "5.1" is
			// written as FORMAT=5.1, and an empty one writes no FORMAT.
			IResult cc1 = qm.AddResultItem(null, Expression(qm, LHS_TYPE.LHS_FUNCTION, "AVG(SCORES.Score)"), "5.1");
			IResult cc2 = qm.AddResultItem(null, Expression(qm, LHS_TYPE.LHS_FUNCTION, "COUNT(*)"), string.Empty);

			Assert.Equal("CC1", cc1.Alias);
			Assert.Equal("CC2", cc2.Alias);
			Assert.Equal(QUERYMODEL_EVENT_TYPE.COMPUTED_COLUMN_ADDED, ((QueryModelEventArgs)events[events.Count - 1]).EventType);
			string strCode = qm.GetSubmitString(false);
			// SCORES.ID is written as ID1 because STUDENTS.ID already holds the name ID.
			Assert.Contains("SCORES.ID AS ID1 FORMAT=8.,", strCode);
			Assert.Contains("(AVG(SCORES.Score)) AS CC1 FORMAT=5.1, (COUNT(*)) AS CC2 ", strCode);

			cc2.Alias = "CC1";
			// CC1 is taken, so the requested alias gets a 1 appended, giving CC11.
			Assert.Equal("CC11", cc2.Alias);
			cc1.Alias = "Mean score";
			// An alias with a space is written as a quoted name literal, 'Mean score'n.
			Assert.Contains("(AVG(SCORES.Score)) AS 'Mean score'n FORMAT=5.1,", qm.GetSubmitString(false));
		}

		[Fact]
		public void FilterTreeWritesAndOrAndRelinksOnDelete()
		{
			EGQueryModel qm = new EGQueryModel();
			ITable s = qm.AddTable(Member("STUDENTS"));
			IFilterNode a = Filter(qm, s, "Age", "STUDENTS.Age > 12");
			IFilterNode b = Filter(qm, s, "Sex", "STUDENTS.Sex = 'F'");
			IFilterNode c = Filter(qm, s, "Name", "STUDENTS.Name = 'Chen'");
			qm.AddWhereAndFilter(a);
			qm.AddWhereAndFilter(b);
			// a now has b ANDed under it and c as its OR branch; the code repeats b in both
			// branches, giving (a AND b) OR (c AND b).
			a.OrNode = c;

			Assert.Same(a, b.AndParent);
			Assert.Contains(" WHERE ( ( STUDENTS.Age > 12 AND STUDENTS.Sex = 'F' ) OR ( STUDENTS.Name = 'Chen' AND STUDENTS.Sex = 'F' ) );",
				qm.GetSubmitString(false));
			// Deleting b returns a and leaves a OR c; deleting a then returns c, which becomes the
			// root and is still found by its ID.
			Assert.Same(a, qm.DeleteWhereFilter(b));
			Assert.Contains(" WHERE ( STUDENTS.Age > 12 OR STUDENTS.Name = 'Chen' );", qm.GetSubmitString(false));
			Assert.Same(c, qm.DeleteWhereFilter(a));
			Assert.Same(c, qm.WhereRoot);
			Assert.Contains(" WHERE STUDENTS.Name = 'Chen';", qm.GetSubmitString(false));
			Assert.Same(c, qm.GetFilter(QM_FILTERTYPE.FT_WHERE, c.ID));
		}

		[Fact]
		public void HavingIsWrittenOnlyWithGroupBy()
		{
			EGQueryModel qm = new EGQueryModel();
			ArrayList events = Events(qm);
			ITable s = qm.AddTable(Member("STUDENTS"));
			qm.AddHavingAndFilter(Filter(qm, s, "Age", "COUNT(*) > 1"));
			// HAVING is not written while there is no GROUP BY.
			Assert.DoesNotContain("HAVING", qm.GetSubmitString(false));

			IGroupItem g = qm.AddGroupItem(s, Expression(qm, LHS_TYPE.LHS_COLUMN, "STUDENTS.Sex"), 1);
			// Adding the first group item fires an event whose obj is true; deleting the last
			// fires false, and HAVING disappears again.
			Assert.True((bool)((QueryModelEventArgs)events[events.Count - 1]).obj);
			Assert.Contains(" GROUP BY STUDENTS.Sex HAVING COUNT(*) > 1;", qm.GetSubmitString(false));

			qm.DeleteGroupItem(g);
			Assert.False((bool)((QueryModelEventArgs)events[events.Count - 1]).obj);
			Assert.DoesNotContain("HAVING", qm.GetSubmitString(false));
		}

		[Fact]
		public void GroupAndOrderItemsKeepTheirPositions()
		{
			EGQueryModel qm = new EGQueryModel();
			ITable s = qm.AddTable(Member("STUDENTS"));
			IResult cc = qm.AddResultItem(null, Expression(qm, LHS_TYPE.LHS_FUNCTION, "MAX(STUDENTS.Age)"), string.Empty);
			qm.AddGroupItem(s, Expression(qm, LHS_TYPE.LHS_COLUMN, "STUDENTS.Name"), 1);
			qm.AddGroupItem(s, Expression(qm, LHS_TYPE.LHS_COLUMN, "STUDENTS.Sex"), 1);
			IOrderItem byAge = qm.AddOrderItem(null, cc.Expression, 1, QM_SORTTYPE.SORTTYPE_DESCENDING);
			qm.AddOrderItem(s, Expression(qm, LHS_TYPE.LHS_COLUMN, "STUDENTS.Name"), 1, QM_SORTTYPE.SORTTYPE_ASCENDING);
			// Position 1 puts a new item first, so items added later come first: Sex before Name,
			// and Name before CC1. Ascending is written without a keyword, and the computed column
			// is ordered by its alias.
			Assert.Contains(" GROUP BY STUDENTS.Sex, STUDENTS.Name ORDER BY STUDENTS.Name, CC1 DESCENDING;", qm.GetSubmitString(false));

			// Moving byAge to position 1 brings it to the front.
			qm.MoveOrderItem(byAge, 1);
			Assert.Contains(" ORDER BY CC1 DESCENDING, STUDENTS.Name;", qm.GetSubmitString(false));
			Assert.Equal(2, qm.GetGroupItemCount());
		}

		[Fact]
		public void ParametersWriteLetStatementsAndTellWhetherAnyIsLeft()
		{
			EGQueryModel qm = new EGQueryModel();
			ArrayList events = Events(qm);
			qm.AddTable(Member("STUDENTS"));
			ISASQueryModelParameterList list = qm.GetParameterlist();
			ISASQueryModelParameter age = list.AddParameterItem();
			age.ParameterName = "MinAge";
			age.ParameterPrompt = "Youngest (age)";
			age.ParameterType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_NUMBER;
			age.ParameterQuoteStyle = CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_NUMBER;
			age.ParameterDefault = "13";
			ISASQueryModelParameter name = list.AddParameterItem();
			name.ParameterName = "Name";
			name.ParameterValue = "O'Neil";
			ISASQueryModelParameter sexes = list.AddParameterItem();
			sexes.ParameterName = "Sexes";
			sexes.ParameterType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_MULTILIST;
			sexes.ParameterSeperator = ",";
			sexes.ParameterValue = "F\nM";
			ISASQueryModelParameter start = list.AddParameterItem();
			start.ParameterName = "Start";
			start.ParameterType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_DATE;
			start.ParameterQuoteStyle = CSQLPARM_QUOTESTYLES.CSQLPARM_QUOTESTYLE_DATE;
			start.ParameterValue = "01SEP2025";
			ISASQueryModelParameter note = list.AddParameterItem();
			note.ParameterName = "Note";
			note.ParameterType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_COMMENT;
			note.ParameterValue = "spring /* term */";

			string strCode = qm.GetSubmitString(false);
			string[] lines = strCode.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			// Numbers are written in double parentheses, parentheses in the prompt are escaped as
			// %( and %), and the type's label closes the comment.
			Assert.Equal("%LET MinAge=%NRSTR((13)); /* Youngest %(age%)? <Number Prompt> */", lines[0]);
			// A single quote in the value is escaped as %'.
			Assert.Equal("%LET Name=%NRSTR(\"O%'Neil\"); /* <String Prompt> */", lines[1]);
			// Each line of a multiple list gets its own %NRSTR, joined by the separator: F and M
			// give two parts joined by a comma.
			Assert.Equal("%LET Sexes=%NRSTR(\"F\"),%NRSTR(\"M\"); /* <Multiple Selection Prompt> */", lines[2]);
			// The date quote style writes the value as a "..."D literal.
			Assert.Equal("%LET Start=\"01SEP2025\"D; /* <Date Prompt> */", lines[3]);
			Assert.Equal("/*  Note=spring / * term * /;  */", lines[4]);
			Assert.StartsWith("%_eg_conditional_dropds(", lines[5]);

			// The last event reports that parameters exist; deleting all of them fires
			// HAS_PARAMETERS with false.
			Assert.True((bool)((QueryModelEventArgs)events[events.Count - 1]).obj);
			foreach (ISASQueryModelParameter p in list.GetParameterItems())
			{
				list.DeleteParameterItem(p);
			}
			QueryModelEventArgs last = (QueryModelEventArgs)events[events.Count - 1];
			Assert.Equal(QUERYMODEL_EVENT_TYPE.HAS_PARAMETERS, last.EventType);
			Assert.False((bool)last.obj);
			Assert.False(qm.HasParameters);
		}

		[Fact]
		public void PromptForParametersSetsTheValuesTheUserGives()
		{
			EGQueryModel qm = new EGQueryModel();
			// A comment parameter comes first in the list; only MinAge's value is checked
			// afterwards.
			ISASQueryModelParameter note = qm.GetParameterlist().AddParameterItem();
			note.ParameterType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_COMMENT;
			ISASQueryModelParameter age = qm.GetParameterlist().AddParameterItem();
			age.ParameterName = "MinAge";
			age.ParameterPrompt = "Youngest age";
			age.ParameterType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_NUMBER;
			age.ParameterDefault = "13";

			int nResult = 0;
			Dialogs.Answer(delegate { nResult = qm.PromptForParameters(new PGUILib.PGui(), false); }, delegate(Form dialog)
			{
				// Every TextBox in the dialog's first child control gets 14, and the accept button
				// confirms the dialog.
				foreach (Control control in dialog.Controls[0].Controls)
				{
					if (control is TextBox)
					{
						control.Text = "14";
					}
				}
				((Button)dialog.AcceptButton).PerformClick();
			});

			Assert.Equal(1, nResult);
			Assert.Equal("14", age.ParameterValue);
		}

		[Fact]
		public void OutputOptionsShapeTheSubmitCode()
		{
			EGQueryModel qm = new EGQueryModel();
			// Nowhere is passed over, and the library is set from Sample, upper-cased to SAMPLE.
			qm.OutputLibraryList = "Nowhere, Sample";
			qm.AddTable(Member("STUDENTS"));
			Assert.Equal("SAMPLE", qm.Library);
			// Without an output name the table is named QURY and four digits, and any older copy
			// is dropped first.
			Assert.Matches(@"^%_eg_conditional_dropds\(SAMPLE\.QURY\d{4}\);", qm.GetSubmitString(false));

			qm.OutputName = "Result";
			qm.InObsEnabled = true;
			qm.NumInObs = 10;
			qm.OutObsEnabled = true;
			qm.NumOutObs = 5;
			qm.AllowDuplicateRows = false;
			// The InObs and OutObs settings become INOBS and OUTOBS, and refusing duplicate rows
			// adds DISTINCT.
			Assert.Contains("PROC SQL INOBS=10 OUTOBS=5;" + Environment.NewLine + " CREATE TABLE SAMPLE.Result AS SELECT DISTINCT ",
				qm.GetSubmitString(false));
			qm.QueryOutputStyle = QUERY_OP_TYPE.QUERY_OP_VIEW;
			// A view is written with a plain PROC SQL, without INOBS or OUTOBS.
			Assert.Contains("PROC SQL;" + Environment.NewLine + " CREATE VIEW SAMPLE.Result AS SELECT", qm.GetSubmitString(false));
			qm.QueryOutputStyle = QUERY_OP_TYPE.QUERY_OP_REPORT;
			// Report style opens with two blank lines and selects straight to output, with no
			// CREATE.
			Assert.StartsWith(Environment.NewLine + Environment.NewLine + "PROC SQL INOBS=10 OUTOBS=5;" + Environment.NewLine + "SELECT DISTINCT ",
				qm.GetSubmitString(false));
			// With true the code still creates the table, even in report style.
			Assert.Contains(" CREATE TABLE SAMPLE.Result AS ", qm.GetSubmitString(true));
		}

		[Fact]
		public void PreviewAndValidateCodeAssignTheLibrariesAndSubmitCodeDoesNot()
		{
			EGQueryModel qm = new EGQueryModel();
			ITable s = qm.AddTable(Member("STUDENTS"));
			ITable c = qm.AddTable(Member("SCORES"));
			// The libref before the dot is the one the LIBNAME statements assign.
			string strLibnames = string.Format("LIBNAME {0} \"", s.LibRef.Split('.')[0]);

			string strPreview = qm.GetPreviewSubmitString();
			Assert.StartsWith(strLibnames, strPreview);
			// The preview always limits rows to INOBS=5 OUTOBS=25, whatever the model's own
			// settings.
			Assert.Contains("PROC SQL INOBS=5 OUTOBS=25;" + Environment.NewLine + "SELECT STUDENTS.ID FORMAT=8., ", strPreview);
			string strValidate = qm.GetValidateSubmitString();
			Assert.StartsWith(strLibnames, strValidate);
			Assert.Contains("PROC SQL;VALIDATE" + Environment.NewLine + "SELECT STUDENTS.ID", strValidate);
			// Only the preview and validate code assign the librefs; LibrefUnassignCode holds the
			// CLEAR statements.
			Assert.DoesNotContain("LIBNAME", qm.GetSubmitString(false));
			Assert.Contains(string.Format("LIBNAME {0} CLEAR;", c.LibRef.Split('.')[0]), qm.LibrefUnassignCode);
		}

		[Fact]
		public void SavedQueryLoadsBackAndWritesTheSameCode()
		{
			Data students = Member("STUDENTS");
			Data scores = Member("SCORES");
			EGQueryModel qm = new EGQueryModel();
			ITable s = qm.AddTable(students);
			ITable c = qm.AddTable(scores);
			qm.AddJoin(s, c, QM_JOINTYPE.JT_OUTERLEFT, "ID", "ID", QM_JOINOP.JOINOP_EQUAL);
			IFilterNode a = Filter(qm, s, "Age", "STUDENTS.Age > &MinAge");
			qm.AddWhereAndFilter(a);
			qm.AddWhereAndFilter(Filter(qm, c, "Score", "SCORES.Score > 50"));
			a.OrNode = Filter(qm, s, "Sex", "STUDENTS.Sex = 'F'");
			IResult cc = qm.AddResultItem(null, Expression(qm, LHS_TYPE.LHS_FUNCTION, "AVG(SCORES.Score)"), "5.1");
			qm.AddGroupItem(s, Expression(qm, LHS_TYPE.LHS_COLUMN, "STUDENTS.Name"), 1);
			qm.AddHavingAndFilter(Filter(qm, c, "Score", "COUNT(*) > 1"));
			qm.AddOrderItem(null, cc.Expression, 1, QM_SORTTYPE.SORTTYPE_DESCENDING);
			ISASQueryModelParameter p = qm.GetParameterlist().AddParameterItem();
			p.ParameterName = "MinAge";
			p.ParameterType = CSQLPARM_PARAMTYPES.CSQLPARM_PARAMTYPE_NUMBER;
			p.ParameterDefault = "12";
			qm.QueryOutputStyle = QUERY_OP_TYPE.QUERY_OP_VIEW;

			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			// The model writes its elements inside a Query element, which then serves as the root
			// the loading constructor reads.
			writer.WriteStartElement("Query");
			qm.WriteSerializationString(writer);
			writer.WriteEndElement();
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text.ToString());
			EGQueryModel loaded = new EGQueryModel(doc.DocumentElement);
			foreach (ITable t in loaded.GetTableList())
			{
				// The saved query holds only the tables' DataIDs, so each loaded table is linked
				// back to its Data element by ID.
				t.InputData = (t.DataID == students.ID) ? students : scores;
			}

			Regex librefs = new Regex(@"LIB\d{5}\.");
			// Librefs differ between the two models, so they are masked before the code is
			// compared.
			Assert.Equal(librefs.Replace(qm.GetSubmitString(false), "LIB."), librefs.Replace(loaded.GetSubmitString(false), "LIB."));
			Assert.Equal(s.ID, loaded.GetTableList()[0].ID);
			Assert.Equal("SCORES", loaded.GetTableList()[1].Alias);
		}

		[Fact]
		public void DistinctValuesComeFromTheDataAlsoAfterTheTableCloses()
		{
			EGQueryModel qm = new EGQueryModel();
			Table s = (Table)qm.AddTable(Member("STUDENTS"));

			// A count of 0 returns every value, as the 12 names and 5 ages below show; start and
			// count otherwise select a slice.
			IQMColumnValue[] sexes = s.GetDistinctValues("Sex", 0, 0);
			Assert.Equal(new string[] { "F", "M" }, new string[] { sexes[0].RawValue, sexes[1].RawValue });
			IQMColumnValue[] born = s.GetDistinctValues("Born", 0, 2);
			// The missing date sorts first and is shown as a dot.
			Assert.Equal(".", born[0].DisplayValue);
			// DisplayValue follows the current culture's short date, while FormattedValue follows
			// the column's format.
			Assert.Equal(new DateTime(2010, 4, 17).ToString("d"), born[1].DisplayValue);
			Assert.Equal("2010-04-17", born[1].FormattedValue);
			Assert.Equal(12, s.GetDistinctValueCount("Born"));

			// After the table closes, values are still read from the data.
			s.Close(true);
			IQMColumnValue[] names = s.GetDistinctValues("Name", 0, 0);
			Assert.Equal(12, names.Length);
			Assert.Equal("O'Neil, Kai", names[11].RawValue);
			// Skipping the first two of the 5 ages gives 13 and 14.
			IQMColumnValue[] ages = s.GetDistinctValues("Age", 2, 2);
			Assert.Equal(new string[] { "13", "14" }, new string[] { ages[0].DisplayValue, ages[1].DisplayValue });
			Assert.Equal(5, s.GetDistinctValues("Age", 0, 0).Length);
			Assert.Equal(5, s.GetDistinctValueCount("Age"));
		}

		[Fact]
		public void TableLocationChangesOnlyWhenTheHostNamesOneAndColumnsMustMatch()
		{
			EGQueryModel qm = new EGQueryModel();
			ArrayList events = Events(qm);
			ITable s = qm.AddTable(Member("STUDENTS"));
			qm.AddWhereAndFilter(Filter(qm, s, "Age", "STUDENTS.Age > 12"));
			object asked = null;
			string strAnswer = null;
			// The handler records what the model asks for and answers with strAnswer; a null
			// answer leaves the location unchanged.
			qm.QMPromptEvent += delegate(object sender, ref QueryModelEventArgs ea)
			{
				asked = ea.obj;
				ea.obj = strAnswer;
			};

			Assert.True(qm.IsNewLocationAcceptable(s, Member("STUDENTS")));
			// A STUDENTS element is accepted as the new location and a SCORES element is refused.
			Assert.False(qm.IsNewLocationAcceptable(s, Member("SCORES")));
			Assert.False(s.ChangeTableLocation(QM_FODType.GARRETRAServerBinder));
			Assert.Equal(QM_FODType.GARRETRAServerBinder, asked);
			strAnswer = "GARRETRA:\\Dataset\\localhost\\Sample\\STUDENTS";
			Assert.True(s.ChangeTableLocation(QM_FODType.GARRETRAServerBinder));
			Assert.Equal(QUERYMODEL_EVENT_TYPE.TABLE_LOCATION_CHANGED, ((QueryModelEventArgs)events[events.Count - 1]).EventType);
		}

		[Fact]
		public void AliasChangeRewritesExpressionsAndCodeChangesCanBeHeldBack()
		{
			EGQueryModel qm = new EGQueryModel();
			ArrayList events = Events(qm);
			int nCodeChanges = 0;
			qm.QMCCEvent += delegate(object sender, EventArgs e) { nCodeChanges++; };
			ITable s = qm.AddTable(Member("STUDENTS"));
			qm.AddWhereAndFilter(Filter(qm, s, "Age", "STUDENTS.Age > 12"));

			// Renaming the alias fires TABLE_ALIAS_CHANGE with the old alias and rewrites the
			// result and filter expressions to S.
			s.Alias = "S";
			QueryModelEventArgs change = (QueryModelEventArgs)events[events.Count - 1];
			Assert.Equal(QUERYMODEL_EVENT_TYPE.TABLE_ALIAS_CHANGE, change.EventType);
			Assert.Equal("STUDENTS", change.OldAlias);
			string strCode = qm.GetSubmitString(false);
			Assert.Contains("SELECT S.ID FORMAT=8., S.Name FORMAT=$12.,", strCode);
			Assert.Contains(" AS S WHERE S.Age > 12;", strCode);

			nCodeChanges = 0;
			qm.SuspendEvents(true);
			// While events are suspended the code-change events are held back; resuming fires a
			// single one.
			qm.MoveResultItem(qm.GetResultItemList()[4], 0, true);
			qm.FireCodeChangedEvent();
			Assert.Equal(0, nCodeChanges);
			qm.SuspendEvents(false);
			Assert.Equal(1, nCodeChanges);
			// Moving result item 4, Born, to position 0 puts it first in the SELECT.
			Assert.Contains("SELECT S.Born FORMAT=DATE9., S.ID", qm.GetSubmitString(false));

			// Without an alias the columns are qualified by the table's name.
			s.Alias = string.Empty;
			strCode = qm.GetSubmitString(false);
			Assert.Contains("SELECT STUDENTS.Born FORMAT=DATE9., STUDENTS.ID", strCode);
			Assert.Contains(".STUDENTS WHERE STUDENTS.Age > 12;", strCode);
		}

		[Fact]
		public void ResultTableJobRunsTheViewCodeOnTheServer()
		{
			EGQueryModel qm = new EGQueryModel();
			qm.AddTable(Member("STUDENTS"));
			// The job manager has to be set before a result table can be submitted.
			qm.JobMan = new JobManager();
			ManualResetEvent done = new ManualResetEvent(false);
			bool bSuccess = false;
			string strLog = null;

			// The callback reports success and the job log, and it sets done so the test can wait
			// for it.
			Assert.True(qm.SubmitResultTable(delegate(bool bOK, string strJobLog)
			{
				bSuccess = bOK;
				strLog = strJobLog;
				done.Set();
			}));

			// Waits up to 10 seconds for the job to finish.
			Assert.True(done.WaitOne(10000));
			Assert.True(bSuccess);
			Assert.Matches(@"PROC SQL; DROP VIEW WORK\.QDIS\d{4};", strLog);
			// The distinct view goes to WORK as QDIS and four digits; the job drops any older view
			// first, then creates it.
			Assert.Matches(@"CREATE VIEW WORK\.QDIS\d{4} AS SELECT DISTINCT STUDENTS\.ID", strLog);
		}
	}
}
