namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// Base of the models that the DMS identifies by an Id.
	/// </summary>
	public class Entity
	{
		public string Id { get; set; }
	}
}
