/*
 * Models a parameter group: its name, id, Visible/Expert flags and the cached ids of the first and
 * last parameter in its list. Its arc_ snapshot fields are compared by IsDirty the same way
 * SPParameter does. The list itself lives in the parameters' Prev/NextParameterId links.
 * SetLinkedListHeadAndTail rebuilds the cached head and tail by scanning every parameter in the
 * app, and SPParameter calls it after each relink. LoadFromXML and SaveToXML move the state, plus
 * the metadata PropertyGroup's description, label and flags, through ParameterGroupCerealBox with
 * XmlSerializer.
 */
using System;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using GARRETRAMetadata;

namespace GARRETRA.EG.StoredProcesses.Model
{
	public class SPParameterGroup : HierarchicalHashtableElement
	{
        #region Private Fields
        private String m_name;
        /// <summary>
        /// arc_ fields hold the state accepted by the last IsDirty = false and are read only by the
        /// IsDirty getter.
        /// </summary>
        private String arc_name;

        private String m_Id;
        private String arc_Id;

        private String m_firstParameterId;
        private String arc_firstParameterId;
        private String m_lastParameterId;
        private String arc_lastParameterId;

        // Flags representing the flags this object can have
        private EParameterGroupFlags m_parameterGroupFlags;
        private EParameterGroupFlags arc_parameterGroupFlags;

        private bool m_isDirty;
        private PropertyGroup m_propertyGroupObject;
        /// <summary>
        /// Neither compared by IsDirty nor written to XML.
        /// </summary>
        private bool m_isExpanded = false;

        #endregion
        #region Enums
        /// <summary>
        /// Uses the same bit values as the matching SPParameter flags, 0x02 and 0x08. Groups have
        /// no Modifiable or Required bit.
        /// </summary>
        [Flags]
        public enum EParameterGroupFlags
        {
            Visible = 0x02, // 00000010
            Expert = 0x08, // 00001000
        }
        #endregion

        #region Public API
        /// <summary>
        /// Refer to the ARC in these cases
        /// </summary>
        public bool IsDirty
        {
            get
            {
                // Head and tail ids are compared, so a parameter relink that changes the first or
                // last member makes the group dirty. IsExpanded and the PropertyGroup are not
                // compared.
                if ( m_isDirty           ||
                    arc_name != m_name ||
                    arc_Id != m_Id ||
                    arc_parameterGroupFlags != m_parameterGroupFlags ||
                    arc_firstParameterId != m_firstParameterId ||
                    arc_lastParameterId != m_lastParameterId 
                    )
                {
                    return true;
                }

                return false;
            }
            set
            {
                // Setting false copies the current values into the snapshot; setting true only
                // forces the getter to report dirty.
                m_isDirty = value;
                if( m_isDirty == false ) // not dirty, propogate changes ARC
                {
                    arc_name            = m_name;
                    arc_Id              = m_Id;
                    arc_parameterGroupFlags = m_parameterGroupFlags;

                    arc_firstParameterId = m_firstParameterId;
                    arc_lastParameterId = m_lastParameterId;
                }
            }
        }

        public String Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public String Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public bool IsExpanded
        {
            get { return m_isExpanded; }
            set { m_isExpanded = value; }
        }

        public String FirstParameterID
        {
            get { return m_firstParameterId; }
            set { m_firstParameterId = value; }
        }

        public String LastParameterID
        {
            get { return m_lastParameterId; }
            set { m_lastParameterId = value; }
        }
        public bool IsVisible 
        {
            get { return !( ( m_parameterGroupFlags & EParameterGroupFlags.Visible ) == 0 ); }
            set { if( value == true ) m_parameterGroupFlags |= EParameterGroupFlags.Visible;
                else m_parameterGroupFlags &= ~EParameterGroupFlags.Visible;
            }
        }

        public bool IsExpert 
        {
            get { return !( ( m_parameterGroupFlags & EParameterGroupFlags.Expert ) == 0 ); }
            set { if( value == true ) m_parameterGroupFlags |= EParameterGroupFlags.Expert;
                else m_parameterGroupFlags &= ~EParameterGroupFlags.Expert;
            }
        }

        /// <summary>
        /// A group without a metadata PropertyGroup counts as new. LoadFromXML always attaches one,
        /// so a loaded group is never new.
        /// </summary>
        public bool IsNew { get { return m_propertyGroupObject == null; } }

        public String OptionsString
        {
            get
            {
                StringBuilder options = new StringBuilder();

                options.Append( this.IsExpert ? "E" : String.Empty );
                options.Append( this.IsVisible ? "V" : String.Empty );

                return options.ToString();
            }
        }

        public PropertyGroup PropertyGroup 
        {
            get { return m_propertyGroupObject; }
        }

        #endregion

        public SPParameterGroup( string key ) : this( null, key )
		{
		}

		/// <summary>
		/// The key passed to the base class also becomes Id. Flags come from the metadata group
		/// when one is given; otherwise the group defaults to visible and not expert.
		/// </summary>
		public SPParameterGroup( PropertyGroup group, string key ) : base( key )
		{
            m_Id = key;
            this.m_propertyGroupObject = group;
            if( group != null )
            {
                this.IsVisible  = group.Visible;
                this.IsExpert   = group.Expert;
            }
            else
            {
                this.IsVisible = true;
                this.IsExpert  = false;
            }
		}

        #region Marshalling

        public struct ParameterGroupCerealBox
        {
            // preserving basic data types
            public String   name;
            public String   id;
            public String   firstParameterId;
            public String   lastParameterId;
            public EParameterGroupFlags parameterGroupFlags;
            public String description;
            public String label;
            public bool expert;
            public bool modifiable;
            public bool visible;
        }

        public void LoadFromXML( String xml )
        {
            ParameterGroupCerealBox box;
            XmlSerializer cereal = new XmlSerializer( typeof( ParameterGroupCerealBox ) );
            StringReader input = new StringReader( xml.ToString() );
            box = (ParameterGroupCerealBox)cereal.Deserialize( input );

            // start transferring data off the struct into the object members
            m_name                        = box.name;
            // Group flags and the PropertyGroup's expert and visible values are restored from
            // separate fields, so they can disagree. arc_ fields are left as they were, so IsDirty
            // reflects the load until it is set to false.
            this.m_Id                     = box.id;
            this.m_firstParameterId       = box.firstParameterId;
            this.m_lastParameterId        = box.lastParameterId;
            this.m_parameterGroupFlags    = box.parameterGroupFlags;
            // A new PropertyGroupClass replaces any existing metadata object.
            this.m_propertyGroupObject = new PropertyGroupClass();
            m_propertyGroupObject.Description   = box.description;
            m_propertyGroupObject.Label          = box.label;
            m_propertyGroupObject.Expert         = box.expert;
            m_propertyGroupObject.Modifiable     = box.modifiable;
            m_propertyGroupObject.Visible        = box.visible;
        }

        public String SaveToXML()
        {
            ParameterGroupCerealBox box = new ParameterGroupCerealBox();

            box.name                        = m_name;
            box.id                     = this.m_Id;
            box.firstParameterId       = this.m_firstParameterId;
            box.lastParameterId        = this.m_lastParameterId;
            box.parameterGroupFlags    = this.m_parameterGroupFlags;
            if( m_propertyGroupObject != null )
            {
                box.description                 = m_propertyGroupObject.Description;
                box.label                       = m_propertyGroupObject.Label;
                box.expert                      = m_propertyGroupObject.Expert;
                box.modifiable                  = m_propertyGroupObject.Modifiable;
                box.visible                     = m_propertyGroupObject.Visible;
            }
            else
            { // if there is no propertyGroup Object, don't die, somewhere it was expected
                // These defaults match a new group: empty text, not expert, modifiable and
                // visible.
                box.description                 = "";
                box.label                       = "";
                box.expert                      = false;
                box.modifiable                  = true;
                box.visible                     = true;
            }

            XmlSerializer cereal = new XmlSerializer( typeof( ParameterGroupCerealBox ) );
            StringWriter output = new StringWriter();
            cereal.Serialize( output, box );

            return output.ToString();
        }
        #endregion

        public void SetLinkedListHeadAndTail( RemoteAppBase app )
        {
            // Head and tail are recomputed from scratch. Among parameters whose GroupID equals
            // this Id, the one with no next id is the tail and the one with no previous id is the
            // head, and a lone member is both. An empty group leaves both null. The scan stops as
            // soon as both are found, so it expects exactly one head and one tail per group.
            this.FirstParameterID = null;
            this.LastParameterID = null;
            foreach( SPParameter p in app.Parameters.Values )
            {
                if( FirstParameterID != null && LastParameterID != null )
                    break; // done
                if( p.GroupID == this.Id )
                {
                    if( p.NextParameterId == null || p.NextParameterId.Length == 0 )
                    {
                        LastParameterID = p.Id;
                    }
                    if( p.PrevParameterId == null || p.PrevParameterId.Length == 0 )
                    {
                        FirstParameterID = p.Id;
                    }
                }
            }
	
        }
	}
}
