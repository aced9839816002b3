namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A repository (vault, library) of the DMS server.
	/// </summary>
	public class Repository : Entity
	{
		public string Name { get; set; }
	}
}
