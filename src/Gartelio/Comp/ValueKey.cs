using System;
using System.ComponentModel;

namespace Gartelio.Comp
{
	/// <summary>
	/// What the Local and Network Key share beside KeyBase: the extended Key ID and the key values.
	/// </summary>
	public abstract class ValueKey : KeyBase
	{
		private uint		m_KeyIDEx1 = 0;
		private KeyValue	m_KeyValue = new KeyValue();

		protected ValueKey(TActiveKeyType activeKeyType) : base(activeKeyType)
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
