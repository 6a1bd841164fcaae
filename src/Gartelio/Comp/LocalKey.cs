using System;
using System.ComponentModel;

namespace Gartelio.Comp
{
	/// <summary>
	/// The Local Key of a Key connection.
	/// </summary>
	public class LocalKey : KeyBase
	{
		private uint		m_KeyIDEx1 = 0;
		private KeyValue	m_KeyValue = new KeyValue();

		public LocalKey() : base(TActiveKeyType.LocalKey)
		{
		}

		/// <summary>
		/// Specifies the extended Key ID passed to license validation.
		/// </summary>
		[Description("Specifies the extended Key ID passed to license validation.")]
		public uint KeyIDEx1
		{
			get
			{
				return m_KeyIDEx1;
			}
			set
			{
				m_KeyIDEx1 = value;
			}
		}

		/// <summary>
		/// The key values read from the Key when the detection is successful.
		/// </summary>
		[Description("The key values read from the Key when the detection is successful.")]
		public KeyValue KeyValue
		{
			get
			{
				return m_KeyValue;
			}
			set
			{
				m_KeyValue = value;
			}
		}
	}
}
