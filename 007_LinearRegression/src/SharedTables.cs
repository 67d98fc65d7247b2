/*
 * A single static Hashtable field, shared process-wide and null until assigned.
 */
using System.Resources;

internal class SharedTables
{
	internal static System.Collections.Hashtable Table;
}
