// STAND-IN. This is not the licence runtime. KeyDetection drives a licence runtime (the key
// device, the network licence server and the activation server) through KeyCheck; none of them
// can be had here, so this plain stand-in takes its place. Like a licence server that cannot be
// reached, it refuses every key: Open fails, and every call that checks, logs in or sets
// something fails, leaving one error that says the runtime is not present. Nothing makes it
// accept.
using System;

/// <summary>
/// Stand-in for the licence runtime: refuses every key.
/// </summary>
public sealed class KeyCheck
{
	/// <summary>
	/// The kind of the last error.
	/// </summary>
	public enum TErrType
	{
		errSuccess,
		errRuntimeNotPresent
	}

	/// <summary>
	/// Receives the results of a background check: key type, error code and error string.
	/// </summary>
	public delegate void evResultProc(int keyType, int errCode, string errStr);

	private const int			NotPresentCode = 1;
	private const string		NotPresentText = "The licence runtime is not present: this stand-in refuses every key.";

	private int					m_SrvIdx;
	private int					m_ErrCode = 0;
	private string				m_ErrStr = string.Empty;
	private TErrType			m_ErrType = TErrType.errSuccess;
	private string				m_KeyValueCode = string.Empty;

	public KeyCheck(int srvIdx)
	{
		m_SrvIdx = srvIdx;
	}

	/// <summary>
	/// The key type this runtime connection serves (0 local, 1 network, 2 mobile).
	/// </summary>
	public int SrvIdx
	{
		get
		{
			return m_SrvIdx;
		}
	}

	/// <summary>
	/// No licence is ever found, so there is no licence mode.
	/// </summary>
	public int LicenseMode
	{
		get
		{
			return 0;
		}
	}

	public int ErrCode
	{
		get
		{
			return m_ErrCode;
		}
	}

	public string ErrStr
	{
		get
		{
			return m_ErrStr;
		}
	}

	public TErrType ErrType
	{
		get
		{
			return m_ErrType;
		}
	}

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
	/// Records that the runtime is not present, and fails.
	/// </summary>
	private bool Refuse()
	{
		m_ErrCode = NotPresentCode;
		m_ErrStr = NotPresentText;
		m_ErrType = TErrType.errRuntimeNotPresent;
		return(false);
	}

	public bool Open()
	{
		return(Refuse());
	}

	public void Close()
	{
	}

	public bool InitLicKey()
	{
		return(Refuse());
	}

	public bool GetKeyProperties()
	{
		return(Refuse());
	}

	public bool IsRegistered()
	{
		return(Refuse());
	}

	public bool UpdateLimitKey(uint logOffFlag)
	{
		return(Refuse());
	}

	public bool SetBackgroundCheck(uint interval, int flags, int reminderInterval, int reminderIntervalUnit)
	{
		return(Refuse());
	}

	public bool SetBackgroundCheck(uint interval, int flags, int reminderInterval, int reminderIntervalUnit, evResultProc resultProc)
	{
		return(Refuse());
	}

	public bool SetBackgroundCheck(uint interval, int flags, string validationUrl, uint keyIDEx1, uint userID, uint options)
	{
		return(Refuse());
	}

	public bool SetBackgroundCheck(uint interval, int flags, evResultProc resultProc, string validationUrl, uint keyIDEx1, uint userID, uint options)
	{
		return(Refuse());
	}

	public bool SetClientBackgroundCheck(uint interval, int flags)
	{
		return(Refuse());
	}

	public bool SetClientBackgroundCheck(uint interval, int flags, evResultProc resultProc)
	{
		return(Refuse());
	}

	public bool SetClientBackgroundCheck(uint interval, int flags, string validationUrl, uint keyIDEx1, uint userID, uint options)
	{
		return(Refuse());
	}

	public bool SetClientBackgroundCheck(uint interval, int flags, evResultProc resultProc, string validationUrl, uint keyIDEx1, uint userID, uint options)
	{
		return(Refuse());
	}

	public bool SetServerBackgroundCheck(uint interval, int flags)
	{
		return(Refuse());
	}

	/// <summary>
	/// Any non-zero result is a failure.
	/// </summary>
	public int CheckProcess(string processName, int restriction)
	{
		Refuse();
		return(m_ErrCode);
	}

	public bool SetKeyValue()
	{
		return(Refuse());
	}

	/// <summary>
	/// Returns how many values were read: none.
	/// </summary>
	public ushort GetKeyValue(ushort[] keys)
	{
		Refuse();
		return(0);
	}

	public bool NetKeyLogin(string applicationName, string moduleName, uint terminalServiceRestriction)
	{
		return(Refuse());
	}

	public bool RemakeLicense()
	{
		return(Refuse());
	}
}
