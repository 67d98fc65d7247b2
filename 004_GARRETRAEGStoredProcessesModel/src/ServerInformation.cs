/*
 * Holds a read-only record of one server's details. The constructor stores each value once and the
 * getters return it unchanged, with no checks, so null or empty strings pass straight through.
 */
using GARRETRAMetadata;
namespace GARRETRA.EG.StoredProcesses.Model
{
    public class ServerInformation
    {
        /// <summary>
        /// Set only by the constructor; nothing in this class changes it afterwards.
        /// </summary>
        private EServerType m_eServerType;

        private string m_logicalServerName;
        private string m_productName;
        private string m_softwareVersion;
        private string m_vendor;
        private string m_physicalMachine;
    
        public string LogicalServerName { get { return m_logicalServerName; } }
    
        public string ProductName { get { return m_productName; } }
    
        public string SoftwareVersion { get { return m_softwareVersion; } }
    
        public string Vendor { get { return m_vendor; } }
    
		public EServerType ServerType { get { return m_eServerType; } }

        public string PhysicalMachine { get { return m_physicalMachine; } }

        /// <summary>
        /// Assigns each argument to its field as given; the name argument becomes
        /// LogicalServerName.
        /// </summary>
        public ServerInformation(string name, EServerType serverType, string productName, string softwareVersion, string vendor, string physicalMachine)
        {
            m_logicalServerName = name;
            m_eServerType = serverType;
            m_productName = productName;
            m_softwareVersion = softwareVersion;
            m_vendor = vendor;
            m_physicalMachine = physicalMachine;
        }
    }
}
