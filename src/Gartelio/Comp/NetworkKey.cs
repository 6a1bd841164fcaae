using System;

namespace Gartelio.Comp
{
	/// <summary>
	/// The Network Key of a Key connection.
	/// </summary>
	public class NetworkKey : ValueKey
	{
		public NetworkKey() : base(TActiveKeyType.NetworkKey)
		{
		}
	}
}
