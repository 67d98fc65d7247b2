using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;

using GARRETRA.EG.Controls.GraphicObjects;

namespace GARRETRA.EG.Controls
{
	/// <summary>
	/// GraphicObjectCollection class stores all the GraphicObjects in a collection. 
	/// It derives from the CollectionBase class to provide more functionality.
	/// </summary>
	[Serializable]
	public class GraphicObjectCollection: System.Collections.CollectionBase
	{
		/// <summary>
		/// Horizontal dot per inch value.
		/// </summary>
		protected int m_HorizRes = 72;
		/// <summary>
		/// Vertical dot per inch value.
		/// </summary>
		protected int m_VertRes = 72;

		/// <summary>
		/// Override constructor.
		/// </summary>
		public GraphicObjectCollection()
		{
		}

		/// <summary>
		/// This constructor creates a GraphicObjectCollection based on existing collection.
		/// </summary>
		/// <param name="Value">
		/// Existing collection.
		/// </param>
		public GraphicObjectCollection(GraphicObjectCollection Value)
		{
			// Each item goes through Add, so a GUID that is already present throws and the copy
			// stops part-way.
			this.AddRange(Value);
		}

		/// <summary>
		/// This constructor will add an array of graphic objects to the collection
		/// to create a graphic object collection.
		/// </summary>
		/// <param name="Value">
		/// An array of graphic objects.
		/// </param>
		public GraphicObjectCollection(GraphicObject[] Value)
		{
			this.AddRange(Value);
		}


		/// <summary>
		/// Hash table of <see cref="Guid">GUIDs</see> and <see cref="GraphicObject">GraphicObjects</see>.
		/// </summary>
		private Hashtable m_MapIDToGraphic = new Hashtable();

		/// <value>
		/// Returns a HashTable value that provides a GUID to <see cref="GraphicObject"/> lookup. 
		/// </value>
		public Hashtable GraphicMap
		{
			get
			{
				return(m_MapIDToGraphic);
			}
		}

		/// <value>
		/// Gets or sets the index value in the list.
		/// </value>
		public GraphicObject this[int index]
		{
			get
			{
				return ((GraphicObject)(this.List[index]));
			}
			set
			{
				// Swapping an item through the indexer updates GraphicMap and the item's Container.
				GraphicObject old = (GraphicObject)this.List[index];
				this.m_MapIDToGraphic.Remove(old.ID);
				try
				{
					this.m_MapIDToGraphic.Add(value.ID, value);
				}
				catch
				{
					this.m_MapIDToGraphic.Add(old.ID, old);
					throw;
				}
				value.Container = this;
				this.List[index] = value;
			}
		}


		/// <summary>
		/// Copies the collection to an array.
		/// </summary>
		/// <param name="array">
		/// A destination array.
		/// </param>
		/// <param name="index">
		/// An index value.
		/// </param>
		public void CopyTo(GraphicObject[] array, int index)
		{
			((ICollection)(this.List)).CopyTo(array, index);
		}


		/// <summary>
		/// Determines the index of a specific item in the collection.
		/// </summary>
		/// <param name="Value">
		/// Value of the object to look for in the list.
		/// </param>
		/// <returns>
		/// An integer index value.
		/// </returns>
		public int IndexOf(GraphicObject Value)
		{
			return(this.List.IndexOf(Value));
		}


		/// <summary>		
		/// Reorders the collection based on the position of the <paramref name="Value"/> argument.
		/// </summary>
		/// <param name="index">
		/// The index value to insert at.
		/// </param>
		/// <param name="Value">
		/// The value of the index to insert at.
		/// </param>
		public void Insert(int index, GraphicObject Value)
		{
			// Insert adds the item to GraphicMap and sets its Container, like Add.
			Value.Container = this;
			this.m_MapIDToGraphic.Add(Value.ID, Value);
			this.List.Insert(index, Value);
		}


		/// <summary>
		/// Deletes a graphic object from a specific index, and removes its id from the
		/// collection.
		/// </summary>
		/// <param name="Value">
		/// The graphic object to remove from the list.
		/// </param>
		public void Remove(GraphicObject Value)
		{
			if(this.List.Contains(Value))
			{
				// The map entry is dropped first, while the ID is still readable from the item.
				this.m_MapIDToGraphic.Remove(Value.ID);
		
				List.Remove(Value);
			}
		}


		/// <summary>
		/// Adds a GraphicObject to the collection.
		/// </summary>
		/// <exception cref="ArgumentException">
		/// The <paramref name="Value"/> has a duplicate <see cref="Guid">GUID</see> in the list.
		/// </exception>
		/// <param name="Value">
		/// A graphic object to add to the collection
		/// </param>
		/// <returns>
		/// An integer index where the object was placed in the collection.
		/// </returns>
		public int Add(GraphicObject Value)
		{
			// Container is overwritten, so an object added to two collections points only at the
			// last one.
			Value.Container = this;
			// Hashtable.Add throws on a duplicate ID before the list is changed, so the list and
			// the map stay in step.
			this.m_MapIDToGraphic.Add(Value.ID, Value);
			return(this.List.Add(Value));
		}

		/// <summary>
		/// Inserts graphic objects (in an array) to the collection.
		/// </summary>
		/// <param name="Value">
		/// An array of graphic objects.
		/// </param>
		public void AddRange(GraphicObject[] Value)
		{
			for(int i=0 ; i<Value.Length ; i++)
			{
				Add(Value[i]);
			}
		}

		/// <summary>
		/// Inserts a series of graphic objects to the collection.
		/// </summary>
		/// <param name="Value">
		/// A graphic object collection.
		/// </param>
		public void AddRange(GraphicObjectCollection Value)
		{
			for(int i=0 ; i<Value.Count ; i++)
			{
				Add(Value[i]);
			}
		}


		/// <summary>
		/// Returns a value indicating whether a given member is in the collection.
		/// </summary>
		/// <param name="Value">
		/// The index value to look for in the collection.
		/// </param>
		/// <returns>
		/// True if a <see cref="GraphicObject"/> is in the collection, false otherwise.
		/// </returns>
		public Boolean Contains(GraphicObject Value)
		{
			return(List.Contains(Value));
		}

		/// <summary>
		/// Selects (or Deselects) all <see cref="GraphicObject"/> residing in the collection.
		/// </summary>
		/// <param name="Select">
		/// True causes the objects to become selected, false otherwise.
		/// </param>
		public void SelectObjects(bool Select)
		{
			if(InnerList != null)
			{
				if(InnerList.Count > 0)
				{
					GraphicObject currentObject;
					for(int i=0;i<InnerList.Count;i++)
					{
						// A null item throws here; Add would already have failed on such an item.
						currentObject = InnerList[i]as GraphicObject;
						currentObject.Selected = Select;
					}
				}
			}
		}
		/// <summary>
		/// Draws all the <see cref="GraphicObject"/> objects in the collection to the supplied <paramref name="g"/> object.
		/// </summary>
		/// <param name="g">
		/// A <see cref="Graphics"/> object to be used as the drawing surface.
		/// </param>
		/// <param name="scale">
		/// A float value that represents the scaling factor to be applied in this drawing.
		/// </param>
		/// <param name="focus">
		/// 
		/// </param>
		public void DrawObjects(Graphics g, float scale, GraphicObject focus)
		{
			GraphicsContainer gcont = null;
			Matrix oldMatrix = g.Transform;

			// The container holds the page-unit and scale changes, so they do not leak to the
			// caller's Graphics.
			gcont = g.BeginContainer();
			g.PageUnit = GraphicsUnit.Pixel;
			// scale of 2 doubles every drawn coordinate; hit tests are still done in unscaled
			// object coordinates.
			g.ScaleTransform(scale, scale);

			if(InnerList != null)
			{
				if(InnerList.Count > 0)
				{		
					// we need to bring the focused item to the top of the zorder.

					if(focus != null)
					{
						if(InnerList.Contains(focus))
						{
							// Moving the focused item to the end changes the collection's order
							// for good; drawing last puts it on top and FindObjectAtPoint checks
							// it first.
							InnerList.Remove(focus);
							InnerList.Add(focus);
						}
					}

					GraphicObject currentObject;
					for(int i=0;i<InnerList.Count;i++)
					{
						currentObject = InnerList[i]as GraphicObject;
						// Arrows are skipped here, so this pass never draws them.
						if(currentObject.Type != GraphicType.Arrow)
						{
							currentObject.Focus = (currentObject == focus);
							if(currentObject.Label != null)
							{
								// A focus on any object changes the fill of every label, not just
								// the focused one's.
								currentObject.Label.FillColor = (focus != null ? SystemColors.Highlight : SystemColors.Control);
								if(focus != null)
									currentObject.Label.Color = currentObject.Selected ? SystemColors.HighlightText : SystemColors.WindowText;
								else
									currentObject.Label.Color = currentObject.Selected ? SystemColors.ControlText : SystemColors.WindowText;
							}
							currentObject.Draw(g);
						}
					}
				}
			}

			g.EndContainer(gcont);
			// The transform is set back to the saved matrix as well as closing the container.
			g.Transform = oldMatrix;			
		}		


		/// <summary>
		/// Prints the <see cref="GraphicObject"/> objects onto a graphics surface.
		/// </summary>
		/// <param name="g">
		/// A graphics device to serve as a drawing surface.
		/// </param>
		public void PrintObjects(Graphics g)
		{
			// Unlike DrawObjects, no scale is applied and arrows are drawn too; the page unit
			// change stays on g.
			g.PageUnit = GraphicsUnit.Pixel;		
			
			if(InnerList != null)
			{
				if(InnerList.Count > 0)
				{					
					GraphicObject currentObject;
					for(int i=0;i<InnerList.Count;i++)
					{
						currentObject = InnerList[i] as GraphicObject;
						currentObject.Draw(g);
					}
				}
			}
		}		
		/// <summary>
		/// Finds the first instance of a <see cref="GraphicObject"/> in the collection
		/// that the <paramref name="pt"/> hits with a <see cref="GraphicObject.HitTest(Point)"/>.
		/// </summary>
		/// <param name="pt">
		/// A Point value.
		/// </param>
		/// <returns>
		/// A GraphicObject value.
		/// </returns>
		public GraphicObject FindObjectAtPoint(Point pt)
		{
			if(InnerList != null)
			{
				if(InnerList.Count > 0)
				{
					GraphicObject currentObject;
					//reverse loop to select topmost object where point is in the bounds
					// of the object.
					for(int i=InnerList.Count - 1;i >= 0;i--)
					{
						currentObject = InnerList[i] as GraphicObject;
						if(currentObject.HitTest(pt))
						{
							return(currentObject);
						}
						else if(currentObject.Label != null)
						{
							// A click on the label selects the owning object; the label itself is
							// never returned.
							if(currentObject.Label.HitTest(pt))
								return(currentObject);
						}
					}
				}
			}
			// Null when the collection is empty or nothing is hit.
			return(null);
		}


		/// <value>
		/// Sets or gets the horizontal dot-per-inch for the current client area.
		/// </value>
		public int HorizontalResolution
		{
			set
			{
				m_HorizRes = value;
			}
			get
			{
				return(m_HorizRes);
			}
		}

		/// <value>
		/// Sets or gets the vertical dot-per-inch for the current client area.
		/// </value>
		public int VerticalResolution
		{
			set
			{
				m_VertRes = value;
			}
			get
			{
				return(m_VertRes);
			}
		}
		
		/// <summary>
		/// Overriden <c>OnClear</c> function to also clear the hash table.
		/// </summary>
		protected override void OnClear()
		{
			// The list is cleared by the base class; clearing the map here keeps the two in step.
			m_MapIDToGraphic.Clear();
		}
	}
}
