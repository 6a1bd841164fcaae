using System;
using System.ComponentModel;

namespace Gartelio.Comp
{
	/// <summary>
	/// Holds the connections to the Local, Network and Mobile Key.
	/// </summary>
	public class KeyConnection : System.ComponentModel.Component
	{
		private LocalKey		m_LocalKey = new LocalKey();
		private NetworkKey		m_NetworkKey = new NetworkKey();
		private MobileKey		m_MobileKey = new MobileKey();

		/// <summary>
		/// The Local Key.
		/// </summary>
		[Description("The Local Key.")]
		public LocalKey LocalKey
		{
			get
			{
				return m_LocalKey;
			}
		}

		/// <summary>
		/// The Network Key.
		/// </summary>
		[Description("The Network Key.")]
		public NetworkKey NetworkKey
		{
			get
			{
				return m_NetworkKey;
			}
		}

		/// <summary>
		/// The Mobile Key.
		/// </summary>
		[Description("The Mobile Key.")]
		public MobileKey MobileKey
		{
			get
			{
				return m_MobileKey;
			}
		}

		/// <summary>
		/// Closes the connection to the Key of the given type.
		/// </summary>
		public void Close(TActiveKeyType activeKeyType)
		{
			switch(activeKeyType)
			{
				case TActiveKeyType.LocalKey:
					m_LocalKey.Close();
					break;
				case TActiveKeyType.NetworkKey:
					m_NetworkKey.Close();
					break;
				case TActiveKeyType.MobileKey:
					m_MobileKey.Close();
					break;
			}
		}
	}
}
