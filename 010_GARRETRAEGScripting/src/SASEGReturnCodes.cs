/*
 * Defines a public set of named numeric error codes, 999 through 1046, each one above the one
 * before it, so that any of 48 failures can be reported as a single integer. The Guid attribute
 * gives the enum a fixed identifier when it is exported to a COM type library, so COM clients see
 * the same type across builds.
 */
using System;
using System.Runtime.InteropServices;

namespace GARRETRA.EG.Scripting
{
	/// <summary>
    /// Custom error codes enum
	/// </summary>
    [Guid("23D2E945-5932-4e80-992E-9E6A7712F77E")]
    public enum SASEGReturnCodes
    {
        /// <summary>
        /// The not-implemented code sits just below the 1000-based run, so every other value here
        /// is 1000 or more.
        /// </summary>
        EG_E_NOTIMPLEMENTEDYET                = 999,
        EG_E_OPENFAILED                       = 1000,
        EG_E_NEWPROJECTFAILED                 = 1001,
        EG_E_INVALIDOPTION                    = 1002,
        EG_E_NODEFAULTSASSERVER               = 1003,
        EG_E_RUNFAILED                        = 1004,
        EG_E_SAVEASFAILED                     = 1005,
        EG_E_SENDMAILFAILED                   = 1006,
        EG_E_INVALIDSERVER                    = 1007,
        EG_E_SAVEASDATASETFAILED              = 1008,
        EG_E_CLOSEFAILED                      = 1009,
        EG_E_SAVEFAILED                       = 1010,
        EG_E_INVALIDDATASETNAME               = 1011,
        EG_E_INVALIDLIBRARYNAME               = 1012,
        EG_E_INVALIDLIBREFFORMAT              = 1013,
        EG_E_INVALIDINDEX                     = 1014,
        /// <summary>
        /// Codes 1015 through 1041 form one block of 27 names with a MAPI part, kept together in
        /// order.
        /// </summary>
        EG_E_MAPI_USER_ABORT                  = 1015,
		EG_E_MAPI_FAILURE                     = 1016,
		EG_E_MAPI_LOGIN_FAILURE               = 1017,
		EG_E_MAPI_DISK_FULL                   = 1018,
		EG_E_MAPI_INSUFFICIENT_MEMORY         = 1019,
		EG_E_MAPI_BLK_TOO_SMALL               = 1020,
		EG_E_MAPI_TOO_MANY_SESSIONS           = 1021,
		EG_E_MAPI_TOO_MANY_FILES              = 1022,
		EG_E_MAPI_TOO_MANY_RECIPIENTS         = 1023,
		EG_E_MAPI_ATTACHMENT_NOT_FOUND        = 1024,
		EG_E_MAPI_ATTACHMENT_OPEN_FAILURE     = 1025,
		EG_E_MAPI_ATTACHMENT_WRITE_FAILURE    = 1026,
		EG_E_MAPI_UNKNOWN_RECIPIENT           = 1027,
		EG_E_MAPI_BAD_RECIPTYPE               = 1028,
		EG_E_MAPI_NO_MESSAGES                 = 1029,
		EG_E_MAPI_INVALID_MESSAGE             = 1030,
		EG_E_MAPI_TEXT_TOO_LARGE              = 1031,
		EG_E_MAPI_INVALID_SESSION             = 1032,
		EG_E_MAPI_TYPE_NOT_SUPPORTED          = 1033,
		EG_E_MAPI_AMBIGUOUS_RECIPIENT         = 1034,
		EG_E_MAPI_MESSAGE_IN_USE              = 1035,
		EG_E_MAPI_NETWORK_FAILURE             = 1036,
		EG_E_MAPI_INVALID_EDITFIELDS          = 1037,
		EG_E_MAPI_INVALID_RECIPS              = 1038,
		EG_E_MAPI_NOT_SUPPORTED               = 1039,
		EG_E_MAPI_NO_LIBRARY                  = 1040,
		EG_E_MAPI_INVALID_PARAMETER           = 1041,
        /// <summary>
        /// After the MAPI block the numbering resumes at 1042 with no gap.
        /// </summary>
        EG_E_INVALID_STYLE                    = 1042,
        EG_E_INVALID_GRAPH_IMAGE_FORMAT       = 1043,
        EG_E_INVALID_OUTPUT_TABLE_TYPE        = 1044,
        EG_E_INVALIDCHANNEL                   = 1045,
        /// <summary>
        /// Callers receive these integers, so renumbering an existing member changes what any
        /// stored or compared code refers to.
        /// </summary>
        EG_E_INVALID_PROJECT_FILE             = 1046
    }
}
