using GARRETRA.EG.SDS.Model;
using GARRETRA.EG.Utilities;

namespace GARRETRA.EG.EGProjectFileAdjuster
{
    /// <summary>
    /// Extends the OpenName class to allow server name changes.
    /// </summary>
    public class EGAOpenName : GARRETRA.EG.SDS.Model.OpenName
    {
        /// <summary>
        /// Takes an existing open name and parses it into the base class's fields, so the server
        /// can then be replaced and the name rebuilt.
        /// </summary>
        public EGAOpenName(string on) : base(on) { }
        /// <summary>
        /// Write-only, it replaces the stored server name used by ConstructOpenName, which must be
        /// called afterwards to get text with the new server.
        /// </summary>
        public string Server
        {
           set
           {
               this.m_Server = value;
           } 
        }

        /// <summary>
        /// Constructs the open ("text") name for this member, using the current server name
        /// so that it is reusable by the File saver.
        /// </summary>
        /// <returns>An open name</returns>
        public string ConstructOpenName()
        {
            // Any name outside the GARRETRA namespace, or of another type, is returned unchanged.
            string openName = this.m_OpenName;

            if (this.m_Namespace == GARRETRA.EG.Utilities.OpenName.eNamespace.GARRETRA)
            {
                string typeStr = this.Type.Name;
                switch (typeStr)
                {
                    case "File":
                    case "Folder":
                    case "Table":
                        Folder.eHostType hostType = this.HostType;
                        // Only native host paths are rebuilt; other host types keep their original
                        // text.
                        if (hostType == Folder.eHostType.Native)
                        {
                            if (string.IsNullOrEmpty(this.ShortPath))
                            {
                                // Without a short path an empty name is returned rather than one
                                // ending in a bare delimiter.
                                openName = string.Empty;
                            }
                            else
                            {
                                // For example, a File on server A with root R, delimiter "\" and
                                // path x.garretra gives "GARRETRA:\File\A[R]\x.garretra".
                                openName = string.Format("GARRETRA:\\{0}\\{1}[{2}]{3}{4}", this.Type.Name, this.m_Server, this.FolderRoot, this.PathDelimiter, this.ShortPath);
                            }
                        }
                        break;
                    case "Dataset":
                        openName = string.Format("GARRETRA:\\Dataset\\{0}\\{1}\\{2}", this.m_Server, this.LibraryName, this.DatasetName);
                        break;
                }
            }
            return openName;
        }

        /// <summary>
        /// Creates an OpenName object specifically for cubes, which have different open name
        /// constraints.
        /// </summary>
        public GARRETRA.EG.Utilities.OpenName GetCubeOpenName()
        {
            // ServerName returns the server that the Server setter stored.
            return GARRETRA.EG.DataAccess.Cube.CubeUtilities.CubeOpenName.CreateOpenName(
                this.ProviderName, 
                this.ProviderString, 
                this.ServerName, 
                this.CatalogName, 
                this.CubeName, 
                this.UserName, 
                this.Password);
        }
    }
}
