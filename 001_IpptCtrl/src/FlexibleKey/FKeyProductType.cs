using System;
using System.Windows.Forms;

namespace IpptCtrl.FlexibleKey
{
    /// <summary>
	/// Select Product Type for Flexible Key.
	/// </summary>
	public enum FKeyProductType
	{
		/// <summary>
		/// Unknown
		/// </summary>
		Unknown = -1,
		/// <summary>
		/// NT136 Phone lcd module 
		/// </summary>
		NT136 = 0,
		/// <summary>
		/// NT366 Phone lcd module
		/// </summary>
		NT366 = 1
	}
}
