using System;

namespace Gartelio.Comp
{
	/// <summary>
	/// The properties of a Key.
	/// </summary>
	public class KeyProperties
	{
		private uint	m_UserID = 0;

		/// <summary>
		/// The user ID of the Key, passed to license validation.
		/// </summary>
		public uint UserID
		{
			get
			{
				return m_UserID;
			}
			set
			{
				m_UserID = value;
			}
		}
	}
}
