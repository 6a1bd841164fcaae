using System;

namespace Gartelio.Comp
{
	/// <summary>
	/// The Mobile Key of a Key connection.
	/// </summary>
	public class MobileKey : KeyBase
	{
		public MobileKey() : base(TActiveKeyType.MobileKey)
		{
		}
	}
}
