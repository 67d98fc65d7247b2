/*
 * Wraps a project cube for scripting and builds child wrappers for its details and slices. The
 * constructor creates both collections empty. Init then asks the project collection for the cube's
 * children of each kind, wraps each one, initializes it and adds it. Until Init runs, the
 * collections stay empty.
 */
using System.Collections;
using System.Runtime.InteropServices;
using GARRETRA.EG.ProjectElements;

namespace GARRETRA.EG.Scripting
{
	[GuidAttribute("EFF658C9-AA7A-4327-9D85-8F7A8A9AD758"), ClassInterface(ClassInterfaceType.None), ProgId("")]
	public class Cube : Element, ISASEGCube
	{
		private CubeSliceCollection _sliceColl = null;
		private CubeDetailCollection _detailColl = null;

		public Cube(object parent, GARRETRA.EG.ProjectElements.Cube element) : base(parent, element)
		{
			type = SASEGItemType.egCube;
			// Created in the constructor rather than in Init, so the collection properties do not
			// return null before Init has run.
			_sliceColl = new CubeSliceCollection(this);
			_detailColl = new CubeDetailCollection(this);
		}

		#region Public Properties

		/// <summary>
		/// Gets or sets the underlying element
		/// </summary>
		public new GARRETRA.EG.ProjectElements.Cube Element
		{
			get { return (GARRETRA.EG.ProjectElements.Cube)element; }
			set { element = value; }
		}

		#endregion

		#region Protected and Private Methods
		protected internal override void Init(ProjectCollection pc)
		{
			base.Init (pc);

			// Details are loaded before slices, and each child's own Init, which gathers the tasks
			// that use it, runs before the child is added.
			ArrayList details = pc.GetCubeChildren(Element, GARRETRA.EG.ProjectElements.CubeChild.CHILDType.Detail);
			foreach (GARRETRA.EG.ProjectElements.CubeChild cd in details)
			{
				// The cast assumes GetCubeChildren returns only detail elements for the Detail
				// kind; any other element throws InvalidCastException here.
				CubeDetail cubeDetail = new CubeDetail(this, (GARRETRA.EG.ProjectElements.CubeDetail)cd);
				cubeDetail.Init(pc);
				_detailColl.AddElement(cubeDetail);
			}

			ArrayList slices = pc.GetCubeChildren(Element, GARRETRA.EG.ProjectElements.CubeChild.CHILDType.Slice);
			foreach (GARRETRA.EG.ProjectElements.CubeChild cs in slices)
			{
				CubeSlice cubeSlice = new CubeSlice(this, (GARRETRA.EG.ProjectElements.CubeSlice)cs);
				cubeSlice.Init(pc);
				_sliceColl.AddElement(cubeSlice);
			}
		}
		#endregion
		
		#region ISASEGCube Members
		/// <summary>
		/// Gets the notes of this element
		/// </summary>
		public ISASEGNotes Notes
		{
			get
			{
				return notes as ISASEGNotes;
			}
		}
		/// <summary>
		/// Gets the CubeSliceCollection 
		/// </summary>
		public ISASEGCubeSliceCollection CubeSliceCollection 
		{
			get
			{
				return _sliceColl as ISASEGCubeSliceCollection;
			}
		}
		/// <summary>
		/// Gets the CubeDetailCollection 
		/// </summary>
		public ISASEGCubeDetailCollection CubeDetailCollection 
		{
			get
			{
				return _detailColl as ISASEGCubeDetailCollection;
			}
		}
		/// <summary>
		/// Gets a string containing the GARRETRA Metadata server that this cube comes from.
		/// </summary>
		public string Server
		{
			get
			{
				return Element.CubeServer;
			}
		}
		#endregion
	}
}
