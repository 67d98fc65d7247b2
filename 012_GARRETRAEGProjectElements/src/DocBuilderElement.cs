using System;
using System.IO;
using System.Net;
using System.Text;
using System.Xml;
using GARRETRA.EG.Controls.StyleEditor;

namespace GARRETRA.EG.ProjectElements
{
	/// <summary>
	/// A document builder, whose output style is named by the text of its Style child.
	/// </summary>
	public class DocBuilderElement : Element, IExportable
	{
		private StyleInfo m_Style = new StyleInfo(string.Empty);

		internal DocBuilderElement() : base(string.Empty, ElementType.DocBuilder)
		{
		}

		public StyleInfo Style
		{
			get { return m_Style; }
			set
			{
				m_Style = value;
				SetModified();
			}
		}

		/// <summary>
		/// Writes the document: an HTML page in the builder's output style (the style sheet of that
		/// name in the Styles folder beside the program) that holds the logs and results of the
		/// project's tasks in the project's order, each under its name, an HTML result as it is and
		/// other text preformatted.
		/// </summary>
		public void Export(string strFileName)
		{
			string strSheet = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Styles"), m_Style.Name + ".css");
			StringBuilder sb = new StringBuilder();
			sb.Append("<html>\n<head>\n<title>").Append(WebUtility.HtmlEncode(Label)).Append("</title>\n<style>\n");
			sb.Append(File.Exists(strSheet) ? File.ReadAllText(strSheet) : string.Empty);
			sb.Append("</style>\n</head>\n<body>\n<h1>").Append(WebUtility.HtmlEncode(Label)).Append("</h1>\n");
			foreach (Element element in Container.GetElementList())
			{
				ODSResult result = element as ODSResult;
				if (element is Log || null != result)
				{
					string strText = ((TextElement)element).Text;
					sb.Append("<h2>").Append(WebUtility.HtmlEncode(element.Label)).Append("</h2>\n");
					sb.Append(null != result && result.ResultType == ODSResult.ODSResultTypes.GARRETRA_HTML
						? strText : "<pre>" + WebUtility.HtmlEncode(strText) + "</pre>").Append('\n');
				}
			}
			sb.Append("</body>\n</html>\n");
			File.WriteAllText(strFileName, sb.ToString());
		}

		internal override void Read(XmlElement node)
		{
			m_Style = new StyleInfo(ChildText(node, "Style"));
		}

		internal override void Write(XmlElement node)
		{
			base.Write(node);
			SetChildText(node, "Style", m_Style.Name);
		}
	}
}
