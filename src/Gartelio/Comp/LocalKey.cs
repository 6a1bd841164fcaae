using System;

namespace Gartelio.Comp
{
	/// <summary>
	/// The Local Key of a Key connection.
	/// </summary>
	public class LocalKey : ValueKey
	{
		public LocalKey() : base(TActiveKeyType.LocalKey)
		{
		}
	}
}
