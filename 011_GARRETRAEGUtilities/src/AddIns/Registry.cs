namespace GARRETRA.EG.AddIns.Management
{
	/// <summary>
	/// Which installed add-ins an AddInRegistry reads: those installed for every user of the
	/// program (in AddInRegistry.SharedLocation).
	/// </summary>
	public enum Registry
	{
		EnterpriseOnly
	}
}
