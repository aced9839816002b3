/*
 * Wraps a metadata template model for COM and converts an interface back to a model. ToModel hands
 * back the model inside a MetadataTemplate unchanged, so later edits to that model affect the
 * caller's object. Any other implementation has its Id and Name copied into a new model.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class MetadataTemplate : EntityWrapper<Models.MetadataTemplate>, IMetadataTemplate
	{
		public MetadataTemplate() : base()
		{
			
		}

		public MetadataTemplate(Models.MetadataTemplate template) : base(template)
		{
			
		}

		public MetadataTemplate(IMetadataTemplate template) : base(template)
		{
			Name = template.Name;
		}

		public string Name
		{
			get
			{
				return Raw.Name;
			}
			set
			{
				Raw.Name = value;
			}
		}

		internal static Models.MetadataTemplate ToModel(IMetadataTemplate template)
		{
			if (template is MetadataTemplate)
			{
				return ((MetadataTemplate)template).Raw;
			}
			return new MetadataTemplate(template).Raw;
		}
	}
}
