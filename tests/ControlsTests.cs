using System.IO;
using System.Xml;
using GARRETRA.EG.Controls.GraphicObjects;
using Xunit;

namespace GARRETRAEG.Tests
{
	public class ControlsTests
	{
		[Fact]
		public void ConnectToMakesParentAndChild()
		{
			TaskGraphic a = new TaskGraphic(20, 20, 40, 40);
			TaskGraphic b = new TaskGraphic(150, 20, 40, 40);
			ArrowGraphic arrow = a.ConnectTo(b);

			// a.IsChild(b): b is a child of a; b.IsParent(a): a is a parent of b.
			Assert.True(a.IsChild(b));
			Assert.True(b.IsParent(a));
			Assert.Contains(b, a.GetChildren().ToArray());
			Assert.Contains(a, b.GetParents().ToArray());
			Assert.True(b.GetParentArrows().Contains(arrow));
			Assert.False(b.IsChild(a));
			Assert.NotEqual(a.ID, b.ID);
		}

		[Fact]
		public void TaskGraphicXmlRoundTrip()
		{
			TaskGraphic task = new TaskGraphic(30, 45, 40, 40);
			task.Label.Text = "Summary Statistics";
			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			task.WriteSerializationString(writer);
			writer.Flush();

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text.ToString());
			TaskGraphic read = new TaskGraphic(doc.DocumentElement);

			Assert.Equal("Summary Statistics", read.Label.Text);
			Assert.Equal(new System.Drawing.Point(30, 45), read.GetPosition());
			Assert.Equal(task.ID, read.ID);
			Assert.Equal(GraphicType.Task, read.Type);
			Assert.True(read.Visible);
		}
	}
}
