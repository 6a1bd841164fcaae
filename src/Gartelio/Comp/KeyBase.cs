using System;
using System.ComponentModel;

namespace Gartelio.Comp
{
	/// <summary>
	/// What every Key shares: its own KeyCheck, made with the Key's type as SrvIdx, which the Key
	/// opens, closes and reads its last error from.
	/// </summary>
	public abstract class KeyBase : IKey
	{
		private KeyCheck		m_KeyCheck;
		private KeyProperties	m_KeyProperties = new KeyProperties();

		protected KeyBase(TActiveKeyType activeKeyType)
		{
			m_KeyCheck = new KeyCheck((int)activeKeyType);
		}

		/// <summary>
		/// Opens the Key connection.
		/// </summary>
		public bool Open()
		{
			return(m_KeyCheck.Open());
		}

		/// <summary>
		/// Closes the Key connection.
		/// </summary>
		public void Close()
		{
			m_KeyCheck.Close();
		}

		/// <summary>
		/// Gets the licence runtime connection of the Key.
		/// </summary>
		[Browsable(false)]
		public KeyCheck KeyCheck
		{
			get
			{
				return m_KeyCheck;
			}
		}

		/// <summary>
		/// Gets the properties of the Key.
		/// </summary>
		[Browsable(false)]
		public KeyProperties KeyProperties
		{
			get
			{
				return m_KeyProperties;
			}
		}

		/// <summary>
		/// Gets the error code.
		/// </summary>
		[Browsable(false)]
		public int ErrCode
		{
			get
			{
				return m_KeyCheck.ErrCode;
			}
		}

		/// <summary>
		/// Gets the error string.
		/// </summary>
		[Browsable(false)]
		public string ErrStr
		{
			get
			{
				return m_KeyCheck.ErrStr;
			}
		}

		/// <summary>
		/// Gets the error type.
		/// </summary>
		[Browsable(false)]
		public KeyCheck.TErrType ErrType
		{
			get
			{
				return m_KeyCheck.ErrType;
			}
		}
	}
}
