/*
 * COM view of a decimal field that adds Precision and Scale to the inherited name, flags and
 * default value. Both numbers are forwarded unchanged to the wrapped model, with no range check
 * here.
 */
using Torlatix.Connectors.Dms.Models;
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ClassInterface(ClassInterfaceType.None)]
	[ComVisible(true)]
	public class DecimalField : TypedFieldWrapper<Models.DecimalField, decimal>, IDecimalField
	{
		public DecimalField()
			: base()
		{
		}

		public DecimalField(Models.DecimalField field)
			: base(field)
		{
		}

		public int Precision
		{
			get
			{
				return Raw.Precision;
			}
			set
			{
				Raw.Precision = value;
			}
		}

		public int Scale
		{
			get
			{
				return Raw.Scale;
			}
			set
			{
				Raw.Scale = value;
			}
		}
	}
}
