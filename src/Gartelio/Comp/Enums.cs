using System;

namespace Gartelio.Comp
{
	/// <summary>
	/// The method KeyDetection.Start uses to detect the Key.
	/// </summary>
	public enum TDetectionMethod
	{
		LocalKey,
		NetworkKey,
		LocalAndNetworkKey,
		LocalOrNetworkKey,
		NetworkOrLocalKey,
		LocalOrNetworkKeyNoDefault,
		NetworkOrLocalKeyNoDefault
	}

	/// <summary>
	/// The type of a Key; its value is the SrvIdx of the Key's KeyCheck.
	/// </summary>
	public enum TActiveKeyType
	{
		LocalKey,
		NetworkKey,
		MobileKey
	}

	/// <summary>
	/// The limit that expired: days or executions.
	/// </summary>
	public enum TExpirationType
	{
		Day,
		Execution
	}

	/// <summary>
	/// The system signature that changed: hard disk or hardware.
	/// </summary>
	public enum TSignatureType
	{
		HD,
		HW
	}

	/// <summary>
	/// The action if the license does not pass genuine validation. Each action is one bit of the
	/// validation options word, apart from the bits 0x1 and 0x8 that KeyDetection sets.
	/// </summary>
	public enum TGenuineValidationAction
	{
		NoAction = 0,
		SetNonGenuineFlag = 0x2,
		InvalidateLicense = 0x4
	}

	/// <summary>
	/// The time interval to connect to the Activation Server.
	/// </summary>
	public enum TValidationInterval
	{
		OnceADay
	}

	/// <summary>
	/// The restriction on running under a terminal service.
	/// </summary>
	public enum TTerminalServiceRestriction
	{
		NoRestriction = 0,
		RestrictSession
	}

	/// <summary>
	/// The unit of the evaluation reminder interval.
	/// </summary>
	public enum TEvaluationReminderIntervalUnit
	{
	}

	/// <summary>
	/// The result of a license validation; it carries the whole code of the validation result.
	/// </summary>
	public enum TValidationResultType
	{
	}
}
