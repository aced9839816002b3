namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// Kinds of contacts to import. Members and order follow DataSetType, so one casts to the other.
	/// </summary>
	public enum ContactType
	{
		BusinessUnits,
		Vendors
	}
}
