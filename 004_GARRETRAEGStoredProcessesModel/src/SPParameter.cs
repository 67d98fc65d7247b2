/*
 * Models one stored-process parameter. Its current settings sit in m_ fields, and the state last
 * accepted sits in matching arc_ fields. IsDirty compares the two, and setting it to false copies
 * the current values into the snapshot. The parameters of a group form a doubly linked list that
 * exists only as Prev/NextParameterId strings, looked up through app.Parameters. SwapParameters,
 * SetGroupID, RemoveFromLinkedList and AddParameterToList rewire those ids and then have the group
 * recompute its cached head and tail with SetLinkedListHeadAndTail. LoadFromXML and SaveToXML move
 * the state through the ParameterCerealBox struct with XmlSerializer, turning enums into names and
 * the 2-D pairs array into a flat one.
 */
using GARRETRAMetadata;
using System;
using System.IO;
using System.Text;
using System.Collections;
using System.Resources;
using System.Xml.Serialization;

namespace GARRETRA.EG.StoredProcesses.Model
{
    public class SPParameter
    {
        #region Private Fields

        /// <summary>
        /// Created on first use and kept for the life of the object. r() reads strings from it, and
        /// here it only supplies the assertion message in IsDirty.
        /// </summary>
        private ResourceManager m_rm = null;
        private ResourceManager RM
        {
            get
            {
                if (m_rm == null)
                {
                    m_rm = new ResourceManager("GARRETRA.EG.StoredProcesses.Model.Translate", this.GetType().Assembly);
                }
                return m_rm;
            }
        }
        private String r(String key) { return RM.GetString(key); }

        private String m_name;
        /// <summary>
        /// Each arc_ field is the snapshot partner of the m_ field declared just before it. It is
        /// written only when IsDirty is set to false and read only by the IsDirty getter.
        /// </summary>
        private String arc_name;
        private String m_garretraVariableName;
        private String arc_garretraVariableName;
        private String m_description;
        private String arc_description;
        private String m_defaultValue;
        private String arc_defaultValue;
        private SPParameterType m_parameterType;
        private SPParameterType arc_parameterType;

        private SPParameter.EParameterFlags m_parameterFlags;
        private SPParameter.EParameterFlags arc_parameterFlags;

        private String m_Id;
        private String arc_Id;
        private String m_groupId;
        private String arc_groupId;
        /// <summary>
        /// Neighbour ids in the group's linked list, where null or empty marks the tail (next) or
        /// the head (prev). They have no arc_ partners, so relinking alone does not make IsDirty
        /// true.
        /// </summary>
        private String m_nextParameterId;
        private String m_prevParameterId;
        private String m_displayName;
        private bool m_isDeleted;
        private bool m_isDirty;
        private bool m_isTaskParameter;
        private long m_taskKey;
        /// <summary>
        /// Metadata object this parameter was built from; null means IsNew is true.
        /// </summary>
        private Property m_propertyObject;

        private SPParameterType.EConstraintTypes m_constraintType;
        private SPParameterType.EConstraintTypes arc_constraintType;

        private SPParameterType.EListOptionTypes m_listOptionType;
        private SPParameterType.EListOptionTypes arc_listOptionType;

        /// <summary>
        /// Rows of two strings each; the IsDirty setter copies it on the assumption that the second
        /// dimension is 2.
        /// </summary>
        private String[,] m_enumeratedPairs;
        private String[,] arc_enumeratedPairs;

        private int m_listOptionMinimum;
        private int arc_listOptionMinimum;
        private int m_listOptionMaximum;
        private int arc_listOptionMaximum;

        private int m_stringLengthMinimum;
        private int arc_stringLengthMinimum;
        private int m_stringLengthMaximum;
        private int arc_stringLengthMaximum;

        private int m_integerRangeMinimum;
        private int arc_integerRangeMinimum;
        private int m_integerRangeMaximum;
        private int arc_integerRangeMaximum;
        private int m_integerRangeIncrement;
        private int arc_integerRangeIncrement;

        private double m_floatRangeMinimum;
        private double arc_floatRangeMinimum;
        private double m_floatRangeMaximum;
        private double arc_floatRangeMaximum;
        private double m_floatRangeIncrement;
        private double arc_floatRangeIncrement;
        private bool m_floatRangeMinimumExclusive;
        private bool arc_floatRangeMinimumExclusive;
        private bool m_floatRangeMaximumExclusive;
        private bool arc_floatRangeMaximumExclusive;

        private String m_loadFromSASXML;

        #endregion

        #region Parameter Manipulators

        /// <summary>
        /// Swaps the position of the two parameters within their group's linked list
        /// </summary>
        /// <param name="a">First Parameter</param>
        /// <param name="b">Second Parameter</param>
        /// <param name="app">App reference</param>
        public static void SwapParameters( SPParameter a, SPParameter b, RemoteAppBase app )
        {
            // The relinking assumes b directly follows a, so that P→a→b→N becomes P→b→a→N. a's old
            // previous and b's old next are read first, and only afterwards are a.PrevParameterId
            // and b.NextParameterId overwritten.
            SPParameter aPrevParam = null;
            SPParameter bNextParam = null;

            if( a.PrevParameterId != null && a.PrevParameterId.Length >0 )
            {
                aPrevParam = (SPParameter)app.Parameters[ a.PrevParameterId ];
                aPrevParam.NextParameterId = b.Id;
                b.PrevParameterId = aPrevParam.Id;
            } 
            else // because this is the first element now
            {
                b.PrevParameterId = null;
            }

            if( b.NextParameterId != null && b.NextParameterId.Length >0 )
            {
                bNextParam = (SPParameter)app.Parameters[ b.NextParameterId ];
                bNextParam.PrevParameterId = a.Id;
                a.NextParameterId = bNextParam.Id;
            }
            else // because this is the new last element
            {
                a.NextParameterId = null;
            }

            // Only now may a's prev and b's next be replaced. Writing them any earlier would lose
            // the outer neighbours P and N.
            a.PrevParameterId = b.Id;
            b.NextParameterId = a.Id;
            // The group's cached FirstParameterID and LastParameterID are rebuilt from the new
            // links, so a and b must both belong to the group named in a.GroupID.
            SPParameterGroup group = (SPParameterGroup)app.ParameterGroups[ a.GroupID ];
            group.SetLinkedListHeadAndTail( app );
        }
        #endregion

        #region Enums
        /// <summary>
        /// Each member carries an explicit numeric code, so reordering the members does not change
        /// their values.
        /// </summary>
        public enum EParameterSQLType : int
        {
            String  = 12,
            Boolean = 16,
            Float   = 6,
            Integer = 4,
            Date    = 91
        }

        /// <summary>
        /// Bit flags combined with |. Each Is* property below sets or clears one bit, and Options
        /// returns the whole mask; for example, Modifiable|Visible is 0x03.
        /// </summary>
        [Flags]
        public enum EParameterFlags
        {
            Modifiable = 0x01, // 00000001
            Visible = 0x02, // 00000010
            Required = 0x04, // 00000100
            Expert = 0x08, // 00001000
        }
        #endregion

        #region Public API
        /// <summary>
        /// Refer to the ARC in these cases
        /// </summary>
        public bool IsDirty
        {
            // A difference between any compared scalar field and its snapshot, or an explicit
            // m_isDirty, returns true at once. DisplayName, the linked-list ids, IsDeleted, the
            // task fields and LoadFromSASXML are not compared. The strings are compared by value,
            // as C# == does for String.
            get
            {
                if ( m_isDirty           ||
                     arc_name            != m_name            ||
                     arc_garretraVariableName != m_garretraVariableName ||
                     arc_description     != m_description     ||
                     arc_defaultValue    != m_defaultValue    ||
                     arc_parameterFlags  != m_parameterFlags ||
                     arc_constraintType  != m_constraintType  ||
                     arc_listOptionType  != m_listOptionType  ||
                     arc_listOptionMinimum   != m_listOptionMinimum   ||
                     arc_listOptionMaximum   != m_listOptionMaximum   ||
                     arc_Id              != m_Id ||
                     arc_stringLengthMinimum != m_stringLengthMinimum ||
                     arc_stringLengthMaximum != m_stringLengthMaximum ||
                     arc_integerRangeMinimum != m_integerRangeMinimum ||
                     arc_integerRangeMaximum != m_integerRangeMaximum ||
                     arc_integerRangeIncrement != m_integerRangeIncrement ||
                     arc_floatRangeMinimum != m_floatRangeMinimum ||
                     arc_floatRangeMaximum != m_floatRangeMaximum ||
                     arc_floatRangeIncrement != m_floatRangeIncrement ||
                     arc_floatRangeMinimumExclusive != m_floatRangeMinimumExclusive ||
                     arc_floatRangeMaximumExclusive != m_floatRangeMaximumExclusive ||
                     arc_groupId != m_groupId
                     )
                {
                    return true;
                }

                // now check the arrays for differences
                bool isDirty = false;

                // Enumerated Pairs
                if( m_enumeratedPairs == null && arc_enumeratedPairs == null )
                {
                    isDirty = false;
                }
                else if( ( m_enumeratedPairs == null && arc_enumeratedPairs != null ) ||
                    ( m_enumeratedPairs != null && arc_enumeratedPairs == null ) )
                {
                    isDirty = true;
                }
                else if( m_enumeratedPairs.Length != arc_enumeratedPairs.Length )
                {
                    isDirty = true;
                }
                else // compare values in each array
                {
                    // Equal-length arrays are walked in row-major order and compared element by
                    // element through ToString, stopping at the first difference. For example,
                    // {{"a","1"},{"b","2"}} against {{"a","1"},{"b","3"}} differs at the fourth
                    // element.
                    IEnumerator enumerator1 = arc_enumeratedPairs.GetEnumerator();
                    enumerator1.Reset();
                    IEnumerator enumerator2 = m_enumeratedPairs.GetEnumerator();
                    enumerator2.Reset();

                    while( enumerator2.MoveNext() )
                    {
                        if( !enumerator1.MoveNext() )
                        {
                            // Reached only if the snapshot runs out of elements before the current
                            // array does. The assertion reports it and the parameter is treated as
                            // changed.
                            System.Diagnostics.Trace.Assert(false, r("Problem with parameter enumerator array"), r("Problem with parameter enumerator array") );
                            isDirty = true;
                            break;
                        }
                        
                        if( enumerator2.Current.ToString() != enumerator1.Current.ToString() )
                        {
                            isDirty = true;
                            break;
                        }
                    }
                }

                // Parameter Type
                if( arc_parameterType == null )
                {
                    // No snapshot of the type has been taken yet, because IsDirty was never set to
                    // false, so the parameter counts as changed.
                    isDirty = true;
                }

                if( m_parameterType != null && arc_parameterType != null )
                {
                    // The type's own Compare decides equality. A null current type with a non-null
                    // snapshot adds nothing here.
                    isDirty = isDirty || !m_parameterType.Compare( arc_parameterType );
                }

                return isDirty;
            }
            set
            {
                // Setting true only forces the getter to report dirty. Setting false also makes
                // the current state the new baseline.
                m_isDirty = value;

                if( m_isDirty == false ) // not dirty, propagate changes ARC
                {
                    arc_name            = m_name;
                    arc_garretraVariableName = m_garretraVariableName;
                    arc_description     = m_description;
                    arc_defaultValue    = m_defaultValue;
                    arc_parameterFlags  = m_parameterFlags;

                    arc_constraintType  = m_constraintType;
                    arc_listOptionType  = m_listOptionType;
                    arc_listOptionMinimum   = m_listOptionMinimum;
                    arc_listOptionMaximum   = m_listOptionMaximum;
                    arc_stringLengthMinimum = m_stringLengthMinimum;
                    arc_stringLengthMaximum = m_stringLengthMaximum;
                    arc_integerRangeMinimum = m_integerRangeMinimum;
                    arc_integerRangeMaximum = m_integerRangeMaximum;
                    arc_integerRangeIncrement = m_integerRangeIncrement;
                    arc_floatRangeMinimum = m_floatRangeMinimum;
                    arc_floatRangeMaximum = m_floatRangeMaximum;
                    arc_floatRangeIncrement = m_floatRangeIncrement;
                    arc_floatRangeMinimumExclusive = m_floatRangeMinimumExclusive;
                    arc_floatRangeMaximumExclusive = m_floatRangeMaximumExclusive;

                    arc_Id              = m_Id;
                    arc_groupId         = m_groupId;

                    if( m_enumeratedPairs != null && m_enumeratedPairs.Length >0 )
                    {
                        // The copy is a fresh array, so later edits to EnumeratedPairs do not
                        // reach the snapshot. Its shape is Length/2 by 2: three pairs give a
                        // Length of 6 and a 3x2 copy.
                        arc_enumeratedPairs = new String[m_enumeratedPairs.Length / 2,2];
                        for( int i = 0; i < (m_enumeratedPairs.Length/2); i++ )
                        {
                            arc_enumeratedPairs[i,0] = m_enumeratedPairs[i,0];
                            arc_enumeratedPairs[i,1] = m_enumeratedPairs[i,1];
                        }
                    }
                    else
                    {
                        // A null or empty current array leaves the snapshot array null.
                        arc_enumeratedPairs = null;
                    }

                    if( arc_parameterType == null )
                    {
                        // The snapshot type object is created once, and later calls overwrite it
                        // in place through DeepCopyTo.
                        arc_parameterType = new SPParameterType( String.Empty, 0, null );
                    }
                    // m_parameterType must be set before IsDirty is set to false, because
                    // DeepCopyTo is called on it.
                    m_parameterType.DeepCopyTo( arc_parameterType );
                }
            }
        }

        /// <summary>
        /// unique variable name.
        /// </summary>
        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        /// <summary>
        /// Display Name, which is a translated Name property
        /// </summary>
        public String DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; }
        }

        public String Id
        {
            get { return m_Id; }
            set { m_Id = value; }
        }

        public String PrevParameterId
        {
            get { return m_prevParameterId; }
            set { m_prevParameterId = value; }
        }

        public String NextParameterId
        {
            get { return m_nextParameterId; }
            set { m_nextParameterId = value; }
        }

        /// <summary>
        /// Read-only here. The group changes only through SetGroupID or AddParameterToList, which
        /// also keep the linked lists consistent.
        /// </summary>
        public String GroupID
        {
            get { return m_groupId; }
        }

        /// <summary>
        /// Returns and stores the array itself, not a copy.
        /// </summary>
        public String[,] EnumeratedPairs
        {
            get { return m_enumeratedPairs; }
            set { m_enumeratedPairs = value; }
        }

        public SPParameterType.EConstraintTypes ConstraintType
        {
            get { return m_constraintType; }
            set { m_constraintType = value; }
        }

        public SPParameterType.EListOptionTypes ListOptionType
        {
            get { return m_listOptionType; }
            set { m_listOptionType = value; }
        }

        public int ListOptionMinimum
        {
            get { return m_listOptionMinimum; }
            set { m_listOptionMinimum = value; }
        }

        public int ListOptionMaximum
        {
            get { return m_listOptionMaximum; }
            set { m_listOptionMaximum = value; }
        }

        public int StringLengthMinimum
        {
            get { return m_stringLengthMinimum; }
            set { m_stringLengthMinimum = value; }
        }

        public int StringLengthMaximum
        {
            get { return m_stringLengthMaximum; }
            set { m_stringLengthMaximum = value; }
        }

        public int IntegerRangeMinimum
        {
            get { return m_integerRangeMinimum; }
            set { m_integerRangeMinimum = value; }
        }

        public int IntegerRangeMaximum
        {
            get { return m_integerRangeMaximum; }
            set { m_integerRangeMaximum = value; }
        }

        public int IntegerRangeIncrement
        {
            get { return m_integerRangeIncrement; }
            set { m_integerRangeIncrement = value; }
        }

        public double FloatRangeMinimum
        {
            get { return m_floatRangeMinimum; }
            set { m_floatRangeMinimum = value; }
        }

        public double FloatRangeMaximum
        {
            get { return m_floatRangeMaximum; }
            set { m_floatRangeMaximum = value; }
        }

        public double FloatRangeIncrement
        {
            get { return m_floatRangeIncrement; }
            set { m_floatRangeIncrement = value; }
        }

        public bool FloatRangeMinimumExclusive
        {
            get { return m_floatRangeMinimumExclusive; }
            set { m_floatRangeMinimumExclusive = value; }
        }

        public bool FloatRangeMaximumExclusive
        {
            get { return m_floatRangeMaximumExclusive; }
            set { m_floatRangeMaximumExclusive = value; }
        }

        public String Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

        public String DefaultValue
        {
            get { return m_defaultValue; }
            set { m_defaultValue = value; }
        }

        public String GARRETRAVariableName
        {
            get { return m_garretraVariableName; }
            set { m_garretraVariableName = value; }
        }

        public String TypeName
        {
            // Needs ParameterType to be set; both this property and SQLType read from it.
            get { return m_parameterType.OriginalName; }
        }

        public SPParameterType ParameterType
        {
            get { return m_parameterType; }
            set { m_parameterType = value; }
        }

        public int SQLType
        {
            get { return m_parameterType.OriginalSqlType; }
        }

        public EParameterFlags Options
        {
            get { return m_parameterFlags; }
        }

        public String OptionsString
        {
            get
            {
                // Builds a short code in the fixed order *, E, M, R, V. For example, a
                // constrained, modifiable, visible parameter gives "*MV", and one with no
                // constraint and no flags gives an empty string.
                StringBuilder options = new StringBuilder();

                options.Append( ( m_constraintType != SPParameterType.EConstraintTypes.None ) ? "*" : String.Empty );
                options.Append( this.IsExpert ? "E" : String.Empty );
                options.Append( this.IsModifiable ? "M" : String.Empty );
                options.Append( this.IsRequired ? "R" : String.Empty );
                options.Append( this.IsVisible ? "V" : String.Empty );

                return options.ToString();
            }
        }

        public Property PropertyObject 
        {
            get { return m_propertyObject; }
        }

        public bool IsModifiable 
        {
            // True when the bit is set. The setter ORs the bit in or masks it out and leaves the
            // other flags unchanged.
            get { return !( ( m_parameterFlags & EParameterFlags.Modifiable ) == 0 ); }
            set { if( value == true ) m_parameterFlags |= EParameterFlags.Modifiable;
                else m_parameterFlags &= ~EParameterFlags.Modifiable; 
            }
        }

        public bool IsVisible 
        {
            get { return !( ( m_parameterFlags & EParameterFlags.Visible ) == 0 ); }
            set { if( value == true ) m_parameterFlags |= EParameterFlags.Visible;
                else m_parameterFlags &= ~EParameterFlags.Visible;
            }
        }

        public bool IsRequired 
        {
            get { return !( ( m_parameterFlags & EParameterFlags.Required ) == 0 ); }
            set { if( value == true ) m_parameterFlags |= EParameterFlags.Required;
                else m_parameterFlags &= ~EParameterFlags.Required;
            }
        }

        public bool IsExpert 
        {
            get { return !( ( m_parameterFlags & EParameterFlags.Expert ) == 0 ); }
            set { if( value == true ) m_parameterFlags |= EParameterFlags.Expert;
                else m_parameterFlags &= ~EParameterFlags.Expert;
            }
        }


        public bool IsDeleted { get { return m_isDeleted; } }
        /// <summary>
        /// A parameter with no metadata Property object counts as new, which is always the case
        /// after the parameterless constructor.
        /// </summary>
        public bool IsNew { get { return m_propertyObject == null; } }

        public bool IsTaskParameter
        {
            get { return m_isTaskParameter; }
            set { m_isTaskParameter = value;}
        }

        public long TaskKey
        {
            get { return m_taskKey; }
            set { m_taskKey = value; }
        }

        public String LoadFromSASXML
        {
            get { return m_loadFromSASXML; }
            set { m_loadFromSASXML = value; }
        }

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public SPParameter() : this( null )
        {}

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="propertyObject">Metadata Property Object (Null if new)</param>
        public SPParameter( Property propertyObject )
        {
            m_isTaskParameter = false;
            m_isDeleted = false;
            // Flags and linked-list ids start empty, and so do the arc_ fields. Because
            // arc_parameterType is null, IsDirty reports true until it is set to false.
            m_propertyObject = propertyObject;
        }

        #region Marshalling

        /// <summary>
        /// A flat copy of the state with public fields, in a form XmlSerializer can handle. Enums
        /// are stored by name, the parameter type by its original name and SQL code, and the 2-D
        /// pairs array as a 1-D array plus its two dimensions.
        /// </summary>
        public struct ParameterCerealBox
        {
            // preserving basic data types
            public bool     isDeleted;
            public bool     isTaskParameter;
            public bool     floatRangeMinimumExclusive;
            public bool     floatRangeMaximumExclusive;
            public double   floatRangeMinimum;
            public double   floatRangeMaximum;
            public double   floatRangeIncrement;
            public int      listOptionMinimum;
            public int      listOptionMaximum;
            public int      stringLengthMinimum;
            public int      stringLengthMaximum;
            public int      integerRangeMinimum;
            public int      integerRangeMaximum;
            public int      integerRangeIncrement;
            public long     taskKey;
            public String   name;
            public String   garretraVariableName;
            public String   description;
            public String   defaultValue;
            public String   id;
            public String   groupId;
            public String   nextParameterId;
            public String   prevParameterId;
            public String   displayName;
            public String   loadFromSASXML;
            public String[] enumeratedPairs;
            public int      enumedPairSize1;
            public int      enumedPairSize2;
            public EParameterFlags parameterFlags;
            // serializing string equivalents of: Parameter Constraints, List Options, Parameter Type, and SQL type
            public String   constraintType;
            public String   listOptionType;
            public String   parameterType;
            public int      parameterSQLType;
        }

        public void LoadFromXML( String xml )
        {
            ParameterCerealBox box;
            XmlSerializer cereal = new XmlSerializer( typeof( ParameterCerealBox ) );
            // Overwrites the m_ fields from the XML but leaves every arc_ field untouched. IsDirty
            // therefore compares against the previous snapshot, and setting it to false accepts
            // the loaded state. m_propertyObject is not restored, so IsNew stays as the
            // constructor set it.
            StringReader input = new StringReader( xml.ToString() );
            box = (ParameterCerealBox)cereal.Deserialize( input );

            // start transferring data off the struct into the object members

            m_isDeleted               = box.isDeleted;
            m_isTaskParameter         = box.isTaskParameter;
            m_floatRangeMinimumExclusive = box.floatRangeMinimumExclusive;
            m_floatRangeMaximumExclusive = box.floatRangeMaximumExclusive;
            m_floatRangeMinimum       = box.floatRangeMinimum;
            m_floatRangeMaximum       = box.floatRangeMaximum;
            m_floatRangeIncrement     = box.floatRangeIncrement;
            m_listOptionMinimum       = box.listOptionMinimum;
            m_listOptionMaximum       = box.listOptionMaximum;
            m_stringLengthMinimum     = box.stringLengthMinimum;
            m_stringLengthMaximum     = box.stringLengthMaximum;
            m_integerRangeMinimum     = box.integerRangeMinimum;
            m_integerRangeMaximum     = box.integerRangeMaximum;
            m_integerRangeIncrement   = box.integerRangeIncrement;
            m_taskKey                 = box.taskKey;
            m_name                    = box.name;
            m_garretraVariableName         = box.garretraVariableName;
            m_description             = box.description;
            m_defaultValue            = box.defaultValue;
            m_Id                      = box.id;
            m_groupId                 = box.groupId;
            m_nextParameterId         = box.nextParameterId;
            m_prevParameterId         = box.prevParameterId;
            m_displayName             = box.displayName;
            m_parameterFlags          = box.parameterFlags;
            m_loadFromSASXML          = box.loadFromSASXML;

            // turn the constraint type string into an enum
            m_constraintType = (SPParameterType.EConstraintTypes)Enum.Parse( 
                typeof( SPParameterType.EConstraintTypes ),
                box.constraintType );

            // turn the list options string into an enum
            m_listOptionType = (SPParameterType.EListOptionTypes)Enum.Parse(
                typeof( SPParameterType.EListOptionTypes ),
                box.listOptionType );


            // Parameter type is a little special, so we'll look it up from from the Parameter Type
            // string
            SPParameterTypes paramTypes = new SPParameterTypes();
            // Enum.Parse above throws when a stored name is missing or unknown. The parameter type
            // is looked up in a new SPParameterTypes by name and SQL code instead of being rebuilt
            // from the XML.
            m_parameterType = paramTypes[ box.parameterType, box.parameterSQLType ];

            // rebuild the enumeratedPairs 2-dimensional array from the 1-dimensional one from the cereal box
            if( box.enumedPairSize1 != 0 )
            {
                // Elements are placed back in the order SaveToXML flattened them. For a 3x2 array,
                // flat index i*2+j holds [i,j], so element 3 lands at [1,1].
                EnumeratedPairs = new String[box.enumedPairSize1, box.enumedPairSize2];
                int linear = 0;
                for( int i = 0 ; i < box.enumedPairSize1 ; i++ )
                {
                    for( int j = 0 ; j < box.enumedPairSize2 ; j++ )
                    {
                        EnumeratedPairs[i, j] = box.enumeratedPairs[linear];
                        ++linear;
                    }
                }
            }
            else
            {
                // A first dimension of zero, which SaveToXML writes for a null array, restores
                // null.
                EnumeratedPairs = null;
            }
        }

        public String SaveToXML()
        {

            // start transferring the object members onto the struct

            ParameterCerealBox box;

            // box is not created with new, so C# requires every field to be assigned before it is
            // serialized. Any field added to ParameterCerealBox must also be assigned in this
            // method, or the code will not compile.
            box.isDeleted               = m_isDeleted;
            box.isTaskParameter         = m_isTaskParameter;
            box.floatRangeMinimumExclusive = m_floatRangeMinimumExclusive;
            box.floatRangeMaximumExclusive = m_floatRangeMaximumExclusive;
            box.floatRangeMinimum       = m_floatRangeMinimum;
            box.floatRangeMaximum       = m_floatRangeMaximum;
            box.floatRangeIncrement     = m_floatRangeIncrement;
            box.listOptionMinimum       = m_listOptionMinimum;
            box.listOptionMaximum       = m_listOptionMaximum;
            box.stringLengthMinimum     = m_stringLengthMinimum;
            box.stringLengthMaximum     = m_stringLengthMaximum;
            box.integerRangeMinimum     = m_integerRangeMinimum;
            box.integerRangeMaximum     = m_integerRangeMaximum;
            box.integerRangeIncrement   = m_integerRangeIncrement;
            box.taskKey                 = m_taskKey;
            box.name                    = m_name;
            box.garretraVariableName         = m_garretraVariableName;
            box.description             = m_description;
            box.defaultValue            = m_defaultValue;
            box.id                      = m_Id;
            box.groupId                 = m_groupId;
            box.nextParameterId         = m_nextParameterId;
            box.prevParameterId         = m_prevParameterId;
            box.displayName             = m_displayName;
            box.parameterFlags          = m_parameterFlags;
            box.loadFromSASXML          = m_loadFromSASXML;

            // Turn the enumerations into strings
            // flatten out the enumeratedPairs 2-D array into a 1-D array for serialization
            box.constraintType          = m_constraintType.ToString();
            box.listOptionType          = m_listOptionType.ToString();
            // Needs ParameterType to be set. Only its name and SQL code are saved, and LoadFromXML
            // looks the type up from them.
            box.parameterType           = m_parameterType.OriginalName;
            box.parameterSQLType        = m_parameterType.OriginalSqlType;
            if( this.EnumeratedPairs != null )
            {
                box.enumedPairSize1         = this.EnumeratedPairs.GetLength(0);
                box.enumedPairSize2         = this.EnumeratedPairs.GetLength(1);
                // Row-major flattening: a 2x2 array becomes [0,0],[0,1],[1,0],[1,1] at indexes 0
                // to 3.
                box.enumeratedPairs           = new String[box.enumedPairSize1 * box.enumedPairSize2];
                int linear = 0;
                for( int i = 0 ; i < box.enumedPairSize1 ; i++ )
                {
                    for( int j = 0 ; j < box.enumedPairSize2 ; j++ )
                    {
                        box.enumeratedPairs.SetValue( EnumeratedPairs[i,j], linear );
                        ++linear;
                    }
                }
            }
            else
            {
                // Zero sizes tell LoadFromXML to restore null.
                box.enumedPairSize1         = 0;
                box.enumedPairSize2         = 0;
                box.enumeratedPairs         = null;
            }

            // serialize it to XML
            
            XmlSerializer cereal = new XmlSerializer( typeof( ParameterCerealBox ) );
            StringWriter output = new StringWriter();
            cereal.Serialize( output, box );

            return output.ToString();
        }

        #endregion

        /// <summary>
        /// Moves the parameter to the tail of the group with the given id, or out of every group
        /// when the id is "deleted". The old group is refreshed only after m_groupId is cleared, so
        /// its head/tail scan no longer sees this parameter. This is why a move within the same
        /// group works: the group's LastParameterID then points at the remaining tail, not at this
        /// parameter.
        /// </summary>
        public void SetGroupID( String Id, RemoteAppBase app )
        {
            // take the parameter out of its linked list, no problem if it's the only one
            RemoveFromLinkedList( app );

            // remove the group's ParameterID if this is the only parameter in the list
            if( m_groupId != null && m_groupId.Length > 0 )
            {
                SPParameterGroup oldGroup = (SPParameterGroup)app.ParameterGroups[ m_groupId ];
                m_groupId = null;
                oldGroup.SetLinkedListHeadAndTail( app );
            }

            // For "deleted", the parameter stays unlinked and its group id stays null.
            if( Id == "deleted" )
                return;

            // add to the group at the end
            m_groupId = Id;
            SPParameterGroup g = (SPParameterGroup)app.ParameterGroups[ m_groupId ];
            // In an empty group both links stay null, so the parameter is the only member and the
            // refresh makes it both head and tail.
            if( g.LastParameterID != null && g.LastParameterID.Length > 0 )
            {
                SPParameter p = (SPParameter)app.Parameters[ g.LastParameterID ];
                p.NextParameterId = this.Id;
                this.PrevParameterId = p.Id;
            }
            g.SetLinkedListHeadAndTail( app );
        }

        /// <summary>
        /// Splices this parameter out of its list, so P→X→N becomes P→N and X is left with no
        /// neighbours. Works when either neighbour is missing. The group's cached head and tail are
        /// not updated here, so callers run SetLinkedListHeadAndTail afterwards.
        /// </summary>
        public void RemoveFromLinkedList( RemoteAppBase app )
        {
            SPParameter prevParam=null, nextParam=null;
            if( this.PrevParameterId != null && this.PrevParameterId.Length > 0 )
            {
                prevParam = (SPParameter)app.Parameters[ this.PrevParameterId ];
                prevParam.NextParameterId = this.NextParameterId;
            }
            if( this.NextParameterId != null && this.NextParameterId.Length > 0 )
            {
                nextParam = (SPParameter)app.Parameters[ this.NextParameterId ];
                nextParam.PrevParameterId = this.PrevParameterId;
            }
            this.PrevParameterId = null;
            this.NextParameterId = null;
        }

        /// <summary>
        /// A null anchor makes AddParameterToList insert at the head.
        /// </summary>
        public void AddParameterToBeginningOfList( String newGroupId, RemoteAppBase app )
        {
            AddParameterToList(newGroupId,null,app);
        }

        /// <summary>
        /// Unlinks the parameter from its old group the same way SetGroupID does. It then links it
        /// at the head of newGroupId when insertAfterParam is null, or directly after
        /// insertAfterParam otherwise. insertAfterParam is expected to be in newGroupId; in an
        /// empty group it is ignored and the parameter becomes the only member.
        /// </summary>
        public void AddParameterToList( String newGroupId, SPParameter insertAfterParam, RemoteAppBase app )
        {
            // take the parameter out of its linked list, no problem if it's the only one
            RemoveFromLinkedList( app );

            // remove the group's ParameterID if this is the only parameter in the list
            if( m_groupId != null && m_groupId.Length > 0 )
            {
                SPParameterGroup oldGroup = (SPParameterGroup)app.ParameterGroups[ m_groupId ];
                m_groupId = null;
                oldGroup.SetLinkedListHeadAndTail( app );
            }

            // add to the group
            m_groupId = newGroupId;
            SPParameterGroup g = (SPParameterGroup)app.ParameterGroups[ m_groupId ];

            // if the group already has parameters...
            if( g.FirstParameterID != null && g.FirstParameterID.Length > 0 )
            {
                if( insertAfterParam == null ) // Insert at the Head
                {
                    SPParameter p = (SPParameter)app.Parameters[ g.FirstParameterID ];
                    p.PrevParameterId = this.Id;
                    this.NextParameterId = p.Id;
                }
                else // otherwise, we're going to insert it after this certain parameter
                {
                    SPParameter afterParam = insertAfterParam;
                    SPParameter afterNextParam = null;

                    // if there is something after the selecte parameter...
                    //     set the thing after it to be us and link us there
                    if( afterParam.NextParameterId != null &&
                        afterParam.NextParameterId.Length > 0 )
                    {
                        afterNextParam = (SPParameter)app.Parameters[ afterParam.NextParameterId ];
                    }

                    // Change the Prev for the item after us
                    afterParam.NextParameterId = this.Id;
                    // The old successor was read before afterParam.NextParameterId was
                    // overwritten. For A→C, inserting X after A gives A→X→C.
                    if( afterNextParam != null )
                    {
                        afterNextParam.PrevParameterId = this.Id;
                    }

                    // Insert into List
                    this.PrevParameterId = afterParam.Id;
                    this.NextParameterId = null; // initialize to null
                    if( afterNextParam != null )
                    {
                        this.NextParameterId = afterNextParam.Id;
                    }
                }
            }

            g.SetLinkedListHeadAndTail( app );
        }

        /// <summary>
        /// Only marks the parameter. It stays in its group's linked list, and IsDirty does not
        /// compare this flag.
        /// </summary>
        public void Delete()
        {
            this.m_isDeleted = true;
        }
    }
}
