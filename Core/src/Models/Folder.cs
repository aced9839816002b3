namespace Torlatix.Connectors.Dms.Models
{
	/// <summary>
	/// A folder of the DMS; Path is the folder path within the repository.
	/// </summary>
	public class Folder : Entity
	{
		public string Path { get; set; }
	}
}
