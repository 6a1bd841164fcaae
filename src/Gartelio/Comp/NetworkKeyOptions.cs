using System;
using System.ComponentModel;

namespace Gartelio.Comp
{
	/// <summary>
	/// The options of the Network Key detection.
	/// </summary>
	[TypeConverter(typeof(NetworkKeyOptionsConverter))]
	public class NetworkKeyOptions
	{
		private uint							m_BackgroundInterval = 0;
		private TTerminalServiceRestriction		m_TerminalServiceRestriction = TTerminalServiceRestriction.NoRestriction;
		private uint							m_ServerBackgroundInterval = 0;

		/// <summary>
		/// Specifies the time interval of the client background check (0: no background check).
		/// </summary>
		[Description("Specifies the time interval of the client background check (0: no background check).")]
		public uint BackgroundInterval
		{
			get
			{
				return m_BackgroundInterval;
			}
			set
			{
				m_BackgroundInterval = value;
			}
		}

		/// <summary>
		/// Determines the restriction on running under a terminal service.
		/// </summary>
		[Description("Determines the restriction on running under a terminal service.")]
		public TTerminalServiceRestriction TerminalServiceRestriction
		{
			get
			{
				return m_TerminalServiceRestriction;
			}
			set
			{
				m_TerminalServiceRestriction = value;
			}
		}

		/// <summary>
		/// Specifies the time interval of the server background check (0: no background check).
		/// </summary>
		[Description("Specifies the time interval of the server background check (0: no background check).")]
		public uint ServerBackgroundInterval
		{
			get
			{
				return m_ServerBackgroundInterval;
			}
			set
			{
				m_ServerBackgroundInterval = value;
			}
		}
	}
}
