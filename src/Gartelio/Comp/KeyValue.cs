using System;
using System.ComponentModel;

namespace Gartelio.Comp
{
	/// <summary>
	/// The key values of a Key: a code to set them with, ten keys, the ten values read for them,
	/// and whether they are read at all.
	/// </summary>
	[TypeConverter(typeof(KeyValueConverter))]
	public class KeyValue
	{
		private string		m_KeyValueCode = string.Empty;
		private ushort[]	m_Key = new ushort[10];
		private ushort[]	m_Value = new ushort[10];
		private bool		m_Enabled = false;

		/// <summary>
		/// Specifies the code that sets the key values in the Key.
		/// </summary>
		[Description("Specifies the code that sets the key values in the Key.")]
		public string KeyValueCode
		{
			get
			{
				return m_KeyValueCode;
			}
			set
			{
				m_KeyValueCode = value;
			}
		}

		/// <summary>
		/// Indicates whether the key values are read when the Key detection is successful.
		/// </summary>
		[Description("Indicates whether the key values are read when the Key detection is successful.")]
		public bool Enabled
		{
			get
			{
				return m_Enabled;
			}
			set
			{
				m_Enabled = value;
			}
		}

		/// <summary>
		/// Gets Key01 to Key10, in order.
		/// </summary>
		[Browsable(false)]
		public ushort[] IndexedKey
		{
			get
			{
				return((ushort[])m_Key.Clone());
			}
		}

		/// <summary>
		/// Gets Value01 to Value10, in order.
		/// </summary>
		[Browsable(false)]
		public ushort[] IndexedValue
		{
			get
			{
				return((ushort[])m_Value.Clone());
			}
		}

		/// <summary>
		/// Specifies key 1.
		/// </summary>
		[Description("Specifies key 1.")]
		public ushort Key01
		{
			get
			{
				return m_Key[0];
			}
			set
			{
				m_Key[0] = value;
			}
		}

		/// <summary>
		/// Specifies key 2.
		/// </summary>
		[Description("Specifies key 2.")]
		public ushort Key02
		{
			get
			{
				return m_Key[1];
			}
			set
			{
				m_Key[1] = value;
			}
		}

		/// <summary>
		/// Specifies key 3.
		/// </summary>
		[Description("Specifies key 3.")]
		public ushort Key03
		{
			get
			{
				return m_Key[2];
			}
			set
			{
				m_Key[2] = value;
			}
		}

		/// <summary>
		/// Specifies key 4.
		/// </summary>
		[Description("Specifies key 4.")]
		public ushort Key04
		{
			get
			{
				return m_Key[3];
			}
			set
			{
				m_Key[3] = value;
			}
		}

		/// <summary>
		/// Specifies key 5.
		/// </summary>
		[Description("Specifies key 5.")]
		public ushort Key05
		{
			get
			{
				return m_Key[4];
			}
			set
			{
				m_Key[4] = value;
			}
		}

		/// <summary>
		/// Specifies key 6.
		/// </summary>
		[Description("Specifies key 6.")]
		public ushort Key06
		{
			get
			{
				return m_Key[5];
			}
			set
			{
				m_Key[5] = value;
			}
		}

		/// <summary>
		/// Specifies key 7.
		/// </summary>
		[Description("Specifies key 7.")]
		public ushort Key07
		{
			get
			{
				return m_Key[6];
			}
			set
			{
				m_Key[6] = value;
			}
		}

		/// <summary>
		/// Specifies key 8.
		/// </summary>
		[Description("Specifies key 8.")]
		public ushort Key08
		{
			get
			{
				return m_Key[7];
			}
			set
			{
				m_Key[7] = value;
			}
		}

		/// <summary>
		/// Specifies key 9.
		/// </summary>
		[Description("Specifies key 9.")]
		public ushort Key09
		{
			get
			{
				return m_Key[8];
			}
			set
			{
				m_Key[8] = value;
			}
		}

		/// <summary>
		/// Specifies key 10.
		/// </summary>
		[Description("Specifies key 10.")]
		public ushort Key10
		{
			get
			{
				return m_Key[9];
			}
			set
			{
				m_Key[9] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 1.
		/// </summary>
		[Description("Specifies the value of key 1.")]
		public ushort Value01
		{
			get
			{
				return m_Value[0];
			}
			set
			{
				m_Value[0] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 2.
		/// </summary>
		[Description("Specifies the value of key 2.")]
		public ushort Value02
		{
			get
			{
				return m_Value[1];
			}
			set
			{
				m_Value[1] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 3.
		/// </summary>
		[Description("Specifies the value of key 3.")]
		public ushort Value03
		{
			get
			{
				return m_Value[2];
			}
			set
			{
				m_Value[2] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 4.
		/// </summary>
		[Description("Specifies the value of key 4.")]
		public ushort Value04
		{
			get
			{
				return m_Value[3];
			}
			set
			{
				m_Value[3] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 5.
		/// </summary>
		[Description("Specifies the value of key 5.")]
		public ushort Value05
		{
			get
			{
				return m_Value[4];
			}
			set
			{
				m_Value[4] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 6.
		/// </summary>
		[Description("Specifies the value of key 6.")]
		public ushort Value06
		{
			get
			{
				return m_Value[5];
			}
			set
			{
				m_Value[5] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 7.
		/// </summary>
		[Description("Specifies the value of key 7.")]
		public ushort Value07
		{
			get
			{
				return m_Value[6];
			}
			set
			{
				m_Value[6] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 8.
		/// </summary>
		[Description("Specifies the value of key 8.")]
		public ushort Value08
		{
			get
			{
				return m_Value[7];
			}
			set
			{
				m_Value[7] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 9.
		/// </summary>
		[Description("Specifies the value of key 9.")]
		public ushort Value09
		{
			get
			{
				return m_Value[8];
			}
			set
			{
				m_Value[8] = value;
			}
		}

		/// <summary>
		/// Specifies the value of key 10.
		/// </summary>
		[Description("Specifies the value of key 10.")]
		public ushort Value10
		{
			get
			{
				return m_Value[9];
			}
			set
			{
				m_Value[9] = value;
			}
		}
	}
}
