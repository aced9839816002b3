/*
 * Defines COM-visible enums naming data-set kinds and connector types.
 */
using System.Runtime.InteropServices;

namespace Torlatix.Connectors.Dms.ComFacade
{
	[ComVisible(true)]
	public enum DataSetType
	{
		BusinessUnits,
		Vendors
	}

	[ComVisible(true)]
	public enum DmsConnectorType
	{
		/// <summary>
		/// Values start at 1, so zero matches no connector type.
		/// </summary>
		Laserfiche = 1,
		Appian = 2,
		Xero = 3,
		MFiles = 4,
		Pega = 5,
		BluePrism = 6,
		UiPath = 7
	}
}
