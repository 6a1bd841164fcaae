using System;
using System.ComponentModel;

namespace Gartelio.Comp
{
	/// <summary>
	/// The options of the Local Key detection.
	/// </summary>
	[TypeConverter(typeof(LocalKeyOptionsConverter))]
	public class LocalKeyOptions
	{
		private uint								m_BackgroundInterval = 0;
		private TTerminalServiceRestriction			m_TerminalServiceRestriction = TTerminalServiceRestriction.NoRestriction;
		private int									m_EvaluationReminderInterval = 0;
		private TEvaluationReminderIntervalUnit		m_EvaluationReminderIntervalUnit;

		/// <summary>
		/// Specifies the time interval of the background check of the Key (0: no background check).
		/// </summary>
		[Description("Specifies the time interval of the background check of the Key (0: no background check).")]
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
		/// Specifies the time interval of the evaluation reminder (0: no reminder).
		/// </summary>
		[Description("Specifies the time interval of the evaluation reminder (0: no reminder).")]
		public int EvaluationReminderInterval
		{
			get
			{
				return m_EvaluationReminderInterval;
			}
			set
			{
				m_EvaluationReminderInterval = value;
			}
		}

		/// <summary>
		/// Determines the unit of the evaluation reminder interval.
		/// </summary>
		[Description("Determines the unit of the evaluation reminder interval.")]
		public TEvaluationReminderIntervalUnit EvaluationReminderIntervalUnit
		{
			get
			{
				return m_EvaluationReminderIntervalUnit;
			}
			set
			{
				m_EvaluationReminderIntervalUnit = value;
			}
		}
	}
}
