/*
 * Shows a diagram read from an XML file in a DiagramView that can be edited with the mouse, with a
 * button that arranges the objects and a status line. ReadDiagram builds and connects the objects
 * before the view gets them. After that, the view's selection and status events write to the
 * status line, and the arrow keys move the selection from object to object.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.EG.Controls;
using GARRETRA.EG.Controls.GraphicObjects;

namespace ControlsExample
{
	/// <summary>
	/// A window with the diagram, an Auto Arrange button and a status line.
	/// </summary>
	public class DiagramForm : Form
	{
		private DiagramView view = new DiagramView();
		private Label status = new Label();

		/// <summary>
		/// Reads the tasks and arrows of the file, connects them and shows them.
		/// </summary>
		public DiagramForm(string file)
		{
			Text = "Diagram - " + file;
			ClientSize = new Size(640, 480);

			view.Dock = DockStyle.Fill;
			view.ShowGrid = true;
			view.SnapToGrid = true;
			view.LabelEdit = true;
			view.AllowDragging = true;
			view.AllowMouseClickEdit = true;
			view.AutoAlign = AutoAlignType.AlignTop;
			// The file is read here, so a missing or malformed file throws from the constructor
			// and no form is made.
			view.SetDrawingObjects(ReadDiagram(file));
			view.SelectionChanged += new GraphicView.SelectionChangedEventHandler(OnSelectionChanged);
			view.StatusUpdate += new GraphicView.StatusUpdateEventHandler(OnStatusUpdate);
			view.KeyDown += new KeyEventHandler(OnViewKeyDown);

			Button arrange = new Button();
			arrange.Text = "Auto Arrange";
			arrange.Dock = DockStyle.Top;
			arrange.Click += new EventHandler(OnArrange);
			status.Dock = DockStyle.Bottom;
			status.Text = "Click, Ctrl-click, drag or sweep to select; F2 renames; Ctrl+wheel zooms.";

			// Because the view is added first, it is docked last, so it fills only the space that
			// the button and the status line leave.
			Controls.Add(view);
			Controls.Add(arrange);
			Controls.Add(status);
		}

		private static GraphicObjectCollection ReadDiagram(string file)
		{
			XmlDocument doc = new XmlDocument();
			doc.Load(file);
			GraphicObjectCollection objects = new GraphicObjectCollection();
			// Every task goes into the collection before any arrow, since each arrow looks up both
			// of its ends in GraphicMap by ID.
			foreach(XmlNode node in doc.DocumentElement.SelectNodes(TaskGraphic.TASK_TAG))
				objects.Add(new TaskGraphic(node));
			foreach(XmlNode node in doc.DocumentElement.SelectNodes(ArrowGraphic.ARROW_TAG))
			{
				ArrowGraphic arrow = new ArrowGraphic(node);
				// Expects both IDs of the arrow to name tasks read above.
				GraphicObject from = (GraphicObject)objects.GraphicMap[arrow.ParentID];
				from.ConnectTo((GraphicObject)objects.GraphicMap[arrow.ChildID]);
			}
			return objects;
		}

		private void OnArrange(object sender, EventArgs e)
		{
			view.AutoArrange();
			// Invalidate asks for a repaint so that the new positions show.
			view.Invalidate();
		}

		private void OnViewKeyDown(object sender, KeyEventArgs e)
		{
			// Only the four arrow keys move the selection. GetNextGraphicObject gives the object
			// to select for that key, and EnsureVisible scrolls to it.
			if(e.KeyCode == Keys.Left || e.KeyCode == Keys.Right || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
			{
				view.SelectedObject = view.GetNextGraphicObject(view.SelectedObject, e.KeyCode);
				view.EnsureVisible(view.SelectedObject);
				view.Invalidate();
			}
		}

		private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// With no selection, or an object without a label, the line reads "Nothing selected".
			// Otherwise it shows the label's text and the object's Tag.
			status.Text = e.SelectedObject != null && e.SelectedObject.Label != null ?
				"Selected: " + e.SelectedObject.Label.Text + " (" + e.SelectedObject.Tag + ")" : "Nothing selected";
		}

		private void OnStatusUpdate(object sender, StatusUpdateEventArgs e)
		{
			// Messages from the view replace whatever the line showed, the selection text
			// included.
			status.Text = e.Message;
		}
	}
}
