/*
 * Drives the graph controls through their public and protected members: the graphic objects' links
 * and XML form, and a GraphicView shown on a real form that takes synthetic mouse, wheel and key
 * events. Each view test calls Show, which builds a form, fills a GraphicObjectCollection, docks
 * the view, shows and focuses it and paints it once. The forms are kept in a list and disposed
 * together after the test. Shift is held by writing Mono's X11 keyboard table, so the rotation
 * test needs that driver.
 */
using System.Collections;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using GARRETRA.EG.Controls;
using GARRETRA.EG.Controls.GraphicObjects;
using Xunit;

namespace GARRETRAEG.Tests
{
	public class ControlsTests : System.IDisposable
	{
		/// <summary>
		/// Every form that Show opens is kept here, so Dispose can free them even when an assert
		/// fails midway through a test.
		/// </summary>
		private ArrayList m_lstForms = new ArrayList();

		/// <summary>
		/// xUnit makes a new instance for each test and calls this afterwards, so each test's forms
		/// are gone before the next one runs.
		/// </summary>
		public void Dispose()
		{
			foreach(Form form in m_lstForms)
				form.Dispose();
		}

		[Fact]
		public void ConnectToMakesParentAndChild()
		{
			TaskGraphic a = new TaskGraphic(20, 20, 40, 40);
			TaskGraphic b = new TaskGraphic(150, 20, 40, 40);
			// One call links both ends: the returned arrow is registered as a parent arrow of b.
			// The asserts check the link from both sides and that it runs one way only.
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
			task.FillColor = System.Drawing.Color.FromArgb(10, 20, 30);
			// Flush pushes whatever the XmlTextWriter still holds into the StringWriter before its
			// text is parsed.
			StringWriter text = new StringWriter();
			XmlTextWriter writer = new XmlTextWriter(text);
			task.WriteSerializationString(writer);
			writer.Flush();

			XmlDocument doc = new XmlDocument();
			doc.LoadXml(text.ToString());
			// The object is rebuilt from the element alone. The fill is compared by ToArgb, so
			// only the channel values count.
			TaskGraphic read = new TaskGraphic(doc.DocumentElement);

			Assert.Equal("Summary Statistics", read.Label.Text);
			Assert.Equal(new System.Drawing.Point(30, 45), read.GetPosition());
			Assert.Equal(task.ID, read.ID);
			Assert.Equal(GraphicType.Task, read.Type);
			Assert.True(read.Visible);
			Assert.Equal(System.Drawing.Color.FromArgb(10, 20, 30).ToArgb(), read.FillColor.ToArgb());
			Assert.Equal(task.LineColor, read.LineColor);
		}
			/// <summary>
		/// Joins the protected mouse and key handlers as the message loop does, painting after a
		/// press as the loop would before the next move.
		/// </summary>
		private class TestView : GraphicView
		{
			public void Press(int x, int y)
			{
				OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
				Refresh();
			}
			public void Move(int x, int y) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, x, y, 0)); }
			public void Release(int x, int y) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0)); }
			/// <summary>
			/// A click is a press and a release at one point with no move between them, so it
			/// selects without dragging.
			/// </summary>
			public void Click(int x, int y) { Press(x, y); Release(x, y); }
			/// <summary>
			/// The wheel event carries only a delta, at the fixed point (10,10); the zoom test
			/// shows that a negative delta scrolls toward the bottom.
			/// </summary>
			public void Wheel(int delta) { OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 10, 10, delta)); }
			public void Key(Keys key) { OnKeyDown(new KeyEventArgs(key)); }
		}

		private TestView Show(params GraphicObject[] objects)
		{
			Form form = new Form();
			m_lstForms.Add(form);
			form.ClientSize = new Size(400, 300);
			TestView view = new TestView();
			view.Dock = DockStyle.Fill;
			// Dragging and label editing are on for every view, so the drag and F2 tests need no
			// setup of their own.
			view.AllowDragging = true;
			view.LabelEdit = true;
			GraphicObjectCollection drawing = new GraphicObjectCollection();
			foreach(GraphicObject graphic in objects)
				drawing.Add(graphic);
			view.SetDrawingObjects(drawing);
			form.Controls.Add(view);
			form.Show();
			// Focus lets key events such as F2 reach the view, and the refresh paints it once
			// before the first synthetic event.
			view.Focus();
			view.Refresh();
			return view;
		}

		/// <summary>
		/// Only direct children are searched, and the type must match exactly, so a subclass is not
		/// found; null comes back when none matches.
		/// </summary>
		private static Control Child(Control parent, System.Type type)
		{
			foreach(Control control in parent.Controls)
				if(control.GetType() == type)
					return control;
			return null;
		}

		[Fact]
		public void ClickSelectsAndRaisesSelectionChanged()
		{
			TaskGraphic a = new TaskGraphic(20, 20, 40, 40);
			EllipseGraphic oval = new EllipseGraphic(200, 20, 40, 40);
			oval.Label.Text = "Oval";
			TestView view = Show(a, oval);
			ArrayList seen = new ArrayList();
			// Each selected object is recorded in order, with null for a cleared selection, so the
			// last assert checks for one event per click.
			view.SelectionChanged += delegate(object sender, SelectionChangedEventArgs e) { seen.Add(e.SelectedObject); };

			// (30,30) lies inside a, which spans 20 to 60 on both axes.
			view.Click(30, 30);
			Assert.Same(a, view.SelectedObject);
			Assert.True(a.Selected);

			// A click on a shape's label picks the shape, for ellipses too.
			Point label = oval.Label.Center;
			view.Click(label.X, label.Y);
			Assert.Same(oval, view.SelectedObject);
			Assert.False(a.Selected);

			// (350,250) is on empty canvas, so the click clears the selection.
			view.Click(350, 250);
			Assert.Null(view.SelectedObject);
			Assert.False(oval.Selected);
			Assert.Equal(new object[] { a, oval, null }, seen.ToArray());
		}

		[Fact]
		public void RubberBandThenDragMovesTheSelection()
		{
			TaskGraphic a = new TaskGraphic(20, 20, 40, 40);
			TaskGraphic b = new TaskGraphic(150, 20, 40, 40);
			TaskGraphic c = new TaskGraphic(20, 200, 40, 40);
			TestView view = Show(a, b, c);
			int moves = 0;
			view.StatusUpdate += delegate(object sender, StatusUpdateEventArgs e) { if(e.Type == StatusUpdateType.GraphicMoved) moves++; };

			// A press on empty canvas at (10,10) starts a rubber band. Dragged to (250,100), it
			// encloses a (20..60) and b (150..190 across, 20..60 down), but not c, whose top is at
			// 200.
			view.Press(10, 10);
			view.Move(250, 100);
			view.Release(250, 100);
			Assert.True(a.Selected && b.Selected);
			Assert.False(c.Selected);

			// Pressing on a selected object drags the whole selection. The move from (30,30) to
			// (60,80) is (+30,+50), which takes a from (20,20) to (50,70) and b from (150,20) to
			// (180,70), while unselected c stays put. The count of 2 matches the two moved
			// objects.
			view.Press(30, 30);
			view.Move(60, 80);
			view.Release(60, 80);
			Assert.Equal(new Point(50, 70), a.GetPosition());
			Assert.Equal(new Point(180, 70), b.GetPosition());
			Assert.Equal(new Point(20, 200), c.GetPosition());
			Assert.Equal(2, moves);

			// On release a dragged object snaps to the shown grid.
			view.ShowGrid = true;
			view.SnapToGrid = true;
			// Without snapping, this drag of (+4,0) would leave a at (54,70); with the grid shown
			// and snapping on, the release rounds it back to (50,70).
			view.Press(55, 75);
			view.Move(59, 75);
			view.Release(59, 75);
			Assert.Equal(new Point(50, 70), a.GetPosition());
		}

		/// <summary>
		/// Holds Shift down, or lets it go, where Mono's X11 driver records the keyboard's state;
		/// Control.ModifierKeys reads it there.
		/// </summary>
		private static void HoldShift(bool bDown)
		{
			// The driver type, its static Keyboard field and that object's key_state_table are
			// internal to Mono's System.Windows.Forms, hence the reflection. Where the type is
			// absent, driver is null and the next line throws.
			System.Type driver = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11");
			object keyboard = driver.GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			byte[] keys = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
			// The table is indexed by virtual key code; 0x80, the high bit, marks the key as down,
			// and 0 releases it.
			keys[(int)Keys.ShiftKey] = (byte)(bDown ? 0x80 : 0);
		}

		[Fact]
		public void ShiftDragRotatesTheObjectAboutItsPosition()
		{
			TaskGraphic a = new TaskGraphic(100, 100, 40, 40);
			TestView view = Show(a);
			ArrayList messages = new ArrayList();
			view.StatusUpdate += delegate(object sender, StatusUpdateEventArgs e) { if(e.Type == StatusUpdateType.GraphicRotated) messages.Add(e.Message); };

			// Shift is held only for the press and released in finally, so a failing press cannot
			// leave it down for later tests. The drag still rotates, so the rotation mode is fixed
			// at the press.
			HoldShift(true);
			try
			{
				view.Press(130, 110);
			}
			finally
			{
				HoldShift(false);
			}
			// Measured from the position (100,100), the press at (130,110) lies at (30,10) and the
			// release at (110,130) lies at (10,30). The angle between them is about 53.1 degrees,
			// which is reported and stored as 53.
			view.Move(110, 130);
			view.Release(110, 130);

			// From 18.4 to 71.6 degrees about the top left corner.
			Assert.Equal(53f, a.Rotation);
			Assert.Equal(new Point(100, 100), a.GetPosition());
			Assert.Equal(new object[] { "Object Rotated to 53 degrees" }, messages.ToArray());
		}

		[Fact]
		public void LabelEditCommitsAndCancels()
		{
			TaskGraphic a = new TaskGraphic(20, 20, 40, 40);
			a.Label.Text = "Task A";
			TestView view = Show(a);
			view.SelectedObject = a;
			ArrayList messages = new ArrayList();
			view.StatusUpdate += delegate(object sender, StatusUpdateEventArgs e) { messages.Add(e.Message); };
			// The view's edit box is a child control named EditBox, and setting its Text stands
			// for typing.
			Control box = view.Controls["EditBox"];

			view.Key(Keys.F2);
			Assert.True(view.IsEditMode && box.Visible);
			box.Text = "Typed";
			// The label follows the box while editing, before anything is committed.
			Assert.Equal("Typed", a.Label.Text);
			// EndEdit(true) cancels: the typed text is dropped and the label gets back the text it
			// had before F2.
			view.EndEdit(true);
			Assert.Equal("Task A", a.Label.Text);

			view.Key(Keys.F2);
			box.Text = "";
			// Committing an empty text keeps the old label. Like the cancel, it raises no status
			// message; the final assert shows that only the real rename is reported.
			view.EndEdit(false);
			Assert.Equal("Task A", a.Label.Text);

			view.Key(Keys.F2);
			box.Text = "Renamed";
			view.EndEdit(false);
			Assert.False(view.IsEditMode || box.Visible);
			Assert.Equal("Renamed", a.Label.Text);
			Assert.Equal(new object[] { "Object Renamed to Renamed" }, messages.ToArray());
		}

		[Fact]
		public void SlowSecondClickOnLabelBeginsEdit()
		{
			TaskGraphic a = new TaskGraphic(20, 20, 40, 40);
			a.Label.Text = "Task A";
			TestView view = Show(a);
			view.AllowMouseClickEdit = true;
			Point label = a.Label.Center;

			view.Click(30, 30);
			// The second press comes at once, however long the first took to paint.
			typeof(GraphicView).GetField("m_LastClickDateTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(view, System.DateTime.Now);
			// A second click that counts as quick, landing on the label of the selected object,
			// starts no edit.
			view.Click(label.X, label.Y);
			Assert.False(view.IsEditMode);

			// Waiting longer than the system double-click time makes the next click a slow second
			// click, and on a selected object's label that begins editing.
			Thread.Sleep(SystemInformation.DoubleClickTime + 100);
			view.Click(label.X, label.Y);
			Assert.True(view.IsEditMode);
		}

		[Fact]
		public void AutoArrangeLaysOutTreesOrNudgesOverlaps()
		{
			TaskGraphic a = new TaskGraphic(300, 200, 40, 40);
			TaskGraphic b = new TaskGraphic(40, 250, 40, 40);
			TaskGraphic c = new TaskGraphic(100, 20, 40, 40);
			TaskGraphic d = new TaskGraphic(30, 30, 40, 40);
			a.ConnectTo(b);
			a.ConnectTo(c);
			TestView view = Show(a, b, c, d);

			view.AutoAlign = AutoAlignType.AlignTop;
			view.AutoArrange();
			// The lone root goes first at the top left; the tree follows below it, children one
			// column right, stacked 75 apart in reading order, the root 90 left of them.
			Assert.Equal(new Point(15, 15), d.GetPosition());
			// c comes before b even though it was connected second: c at y 20 precedes b at y 250
			// in reading order.
			Assert.Equal(new Point(30, 95), a.GetPosition());
			Assert.Equal(new Point(120, 95), c.GetPosition());
			Assert.Equal(new Point(120, 170), b.GetPosition());

			// Disabled only moves a shape off another that sits on the same spot.
			TaskGraphic e = new TaskGraphic(100, 100, 40, 40);
			TaskGraphic f = new TaskGraphic(100, 100, 40, 40);
			view = Show(e, f);
			view.AutoAlign = AutoAlignType.Disabled;
			view.AutoArrange();
			// The two shapes start on the same spot; afterwards they are 6 apart on each axis,
			// whichever one was moved.
			Assert.Equal(6, System.Math.Abs(e.X - f.X));
			Assert.Equal(6, System.Math.Abs(e.Y - f.Y));

			// Arrows that loop between two children end the search for descendants.
			TaskGraphic g = new TaskGraphic(20, 20, 40, 40);
			TaskGraphic h = new TaskGraphic(120, 20, 40, 40);
			TaskGraphic i = new TaskGraphic(220, 20, 40, 40);
			g.ConnectTo(h);
			h.ConnectTo(i);
			// h and i point at each other. The asserts check that the descendant search from g
			// still reaches i and stops, and the last AutoArrange only has to return.
			i.ConnectTo(h);
			Assert.True(g.IsDescendent(i));
			Assert.False(g.IsDescendent(e));
			Assert.False(e.IsCircular(i));
			view = Show(g, h, i);
			view.AutoAlign = AutoAlignType.AlignTop;
			view.AutoArrange();
		}

		[Fact]
		public void SnapRoundsToTheNearestGridLineOnlyWhenShown()
		{
			TestView view = Show();
			view.SnapToGrid = true;
			// With snapping on but the grid hidden, the value passes through unchanged: 16 stays
			// 16.
			Assert.Equal(16, view.SNAP2GRIDX(16));
			view.ShowGrid = true;
			// Once the grid is shown, 14 and 15 both go down to 10 while 16 goes up to 20.
			Assert.Equal(10, view.SNAP2GRIDX(14));
			Assert.Equal(10, view.SNAP2GRIDX(15));
			Assert.Equal(20, view.SNAP2GRIDY(16));
		}

		[Fact]
		public void ArrowKeysWalkTheGraph()
		{
			TaskGraphic a = new TaskGraphic(20, 20, 40, 40);
			TaskGraphic b = new TaskGraphic(120, 20, 40, 40);
			TaskGraphic c = new TaskGraphic(120, 100, 40, 40);
			TaskGraphic d = new TaskGraphic(20, 200, 40, 40);
			// a links to c before b. The asserts show the arrow keys following the links: Right
			// from a reaches its child b beside it and Left goes back to the parent; Down and Up
			// step between b and c; a key with nowhere to go returns the starting object.
			a.ConnectTo(c);
			a.ConnectTo(b);
			TestView view = Show(a, b, c, d);

			Assert.Same(b, view.GetNextGraphicObject(a, Keys.Right));
			Assert.Same(a, view.GetNextGraphicObject(b, Keys.Left));
			Assert.Same(c, view.GetNextGraphicObject(b, Keys.Down));
			Assert.Same(c, view.GetNextGraphicObject(c, Keys.Down));
			Assert.Same(b, view.GetNextGraphicObject(c, Keys.Up));
			Assert.Same(b, view.GetNextGraphicObject(b, Keys.Up));
			Assert.Same(b, view.GetNextGraphicObject(b, Keys.Right));
			// a and d share a column but are not linked, yet Down and Up move between them, so
			// vertical moves also reach unconnected shapes.
			Assert.Same(d, view.GetNextGraphicObject(a, Keys.Down));
			Assert.Same(a, view.GetNextGraphicObject(d, Keys.Up));
			Assert.Same(d, view.GetNextGraphicObject(d, Keys.Down));
			// With no current object there is nothing to move from, and null comes back.
			Assert.Null(view.GetNextGraphicObject(null, Keys.Down));
		}

		[Fact]
		public void ZoomAndScrollStayInBounds()
		{
			TaskGraphic a = new TaskGraphic(20, 20, 40, 40);
			TestView view = Show(a);
			// Zoom is clamped from below at 0.05, so 0 becomes 0.05.
			view.Zoom = 0;
			Assert.Equal(0.05f, view.Zoom);

			// At zoom 2, a's square from 20 to 60 is drawn from 40 to 120, so (100,100) now hits
			// it; the refresh paints at the new zoom before the click.
			view.Zoom = 2;
			view.Refresh();
			view.Click(100, 100);
			Assert.Same(a, view.SelectedObject);

			VScrollBar bar = (VScrollBar)Child(view, typeof(VScrollBar));
			Assert.True(bar.Visible);
			// A thousand notches down overshoots, and the bar stops at the value the assert
			// computes: Maximum minus the client height plus one. After that, a no longer lies
			// under (100,100).
			view.Wheel(-120 * 1000);
			Assert.Equal(bar.Maximum - view.ClientRectangle.Height + 1, bar.Value);
			view.Click(100, 100);
			Assert.Null(view.SelectedObject);
			// The same distance up stops at 0, the top.
			view.Wheel(120 * 1000);
			Assert.Equal(0, bar.Value);
		}
	}
}
