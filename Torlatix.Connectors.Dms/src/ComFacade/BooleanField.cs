/*
 * Exposes a boolean model field to COM callers through the shared typed wrapper, either created
 * empty or built around an existing field.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	/// <summary>
	/// COM view of a boolean field.
	/// </summary>
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class BooleanField : TypedFieldWrapper<Models.BooleanField, bool>, IBooleanField
	{
		public BooleanField() : base()
		{
		}

		public BooleanField(Models.BooleanField field): base(field)
		{
		}
	}
}
