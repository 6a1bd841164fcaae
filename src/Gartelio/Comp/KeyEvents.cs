using System;

namespace Gartelio.Comp
{
	public delegate void SuccessEventHandler(object sender, SuccessEventArgs e);
	public delegate void DetectionEventHandler(object sender, DetectionEventArgs e);
	public delegate void ExpirationEventHandler(object sender, ExpirationEventArgs e);
	public delegate void DetectionErrorEventHandler(object sender, DetectionErrorEventArgs e);
	public delegate void SystemChangeEventHandler(object sender, SystemChangeEventArgs e);
	public delegate void BackgroundErrorEventHandler(object sender, BackgroundErrorEventArgs e);
	public delegate void ValidationResultEventHandler(object sender, ValidationResultEventArgs e);
	public delegate void BackgroundEventHandler(object sender, BackgroundEventArgs e);

	/// <summary>
	/// Data of OnSuccess: the detected Key, its properties and the values read for its KeyValue.
	/// </summary>
	public class SuccessEventArgs : System.EventArgs
	{
		private TActiveKeyType		m_ActiveKeyType;
		private KeyProperties		m_KeyProperties;
		private ushort[]			m_IndexedValue;
		private ushort				m_Count;

		public SuccessEventArgs(TActiveKeyType activeKeyType, KeyProperties keyProperties, ushort[] indexedValue, ushort count)
		{
			m_ActiveKeyType = activeKeyType;
			m_KeyProperties = keyProperties;
			m_IndexedValue = indexedValue;
			m_Count = count;
		}

		/// <summary>
		/// Gets the type of the detected Key.
		/// </summary>
		public TActiveKeyType ActiveKeyType
		{
			get
			{
				return m_ActiveKeyType;
			}
		}

		/// <summary>
		/// Gets the properties of the detected Key.
		/// </summary>
		public KeyProperties KeyProperties
		{
			get
			{
				return m_KeyProperties;
			}
		}

		/// <summary>
		/// Gets Value01 to Value10 of the Key's KeyValue, in order.
		/// </summary>
		public ushort[] IndexedValue
		{
			get
			{
				return m_IndexedValue;
			}
		}

		/// <summary>
		/// Gets the number of key values read.
		/// </summary>
		public ushort Count
		{
			get
			{
				return m_Count;
			}
		}
	}

	/// <summary>
	/// Data of OnActivationRequired, OnNotRegisteredMode, OnLimitMode and OnNoLimitMode.
	/// </summary>
	public class DetectionEventArgs : System.EventArgs
	{
		private TActiveKeyType		m_ActiveKeyType;
		private KeyProperties		m_KeyProperties;
		private bool				m_Terminated = false;
		private bool				m_Cancelled = false;

		public DetectionEventArgs(TActiveKeyType activeKeyType, KeyProperties keyProperties)
		{
			m_ActiveKeyType = activeKeyType;
			m_KeyProperties = keyProperties;
		}

		/// <summary>
		/// Gets the type of the detected Key.
		/// </summary>
		public TActiveKeyType ActiveKeyType
		{
			get
			{
				return m_ActiveKeyType;
			}
		}

		/// <summary>
		/// Gets the properties of the detected Key.
		/// </summary>
		public KeyProperties KeyProperties
		{
			get
			{
				return m_KeyProperties;
			}
		}

		/// <summary>
		/// Set to close the Key and end the process.
		/// </summary>
		public bool Terminated
		{
			get
			{
				return m_Terminated;
			}
			set
			{
				m_Terminated = value;
			}
		}

		/// <summary>
		/// Set to stop the detection, which then fails with ErrCode -1.
		/// </summary>
		public bool Cancelled
		{
			get
			{
				return m_Cancelled;
			}
			set
			{
				m_Cancelled = value;
			}
		}
	}

	/// <summary>
	/// Data of OnExpire.
	/// </summary>
	public class ExpirationEventArgs : System.EventArgs
	{
		private TActiveKeyType		m_ActiveKeyType;
		private TExpirationType		m_ExpirationType;
		private string				m_ErrStr;
		private bool				m_Terminated = false;
		private bool				m_UpdateLimitKey = false;

		public ExpirationEventArgs(TActiveKeyType activeKeyType, TExpirationType expirationType, string errStr)
		{
			m_ActiveKeyType = activeKeyType;
			m_ExpirationType = expirationType;
			m_ErrStr = errStr;
		}

		/// <summary>
		/// Gets the type of the expired Key.
		/// </summary>
		public TActiveKeyType ActiveKeyType
		{
			get
			{
				return m_ActiveKeyType;
			}
		}

		/// <summary>
		/// Gets the limit that expired.
		/// </summary>
		public TExpirationType ExpirationType
		{
			get
			{
				return m_ExpirationType;
			}
		}

		/// <summary>
		/// Gets the error string.
		/// </summary>
		public string ErrStr
		{
			get
			{
				return m_ErrStr;
			}
		}

		/// <summary>
		/// Set to close the Keys and end the process.
		/// </summary>
		public bool Terminated
		{
			get
			{
				return m_Terminated;
			}
			set
			{
				m_Terminated = value;
			}
		}

		/// <summary>
		/// Set to try the limit-key update again.
		/// </summary>
		public bool UpdateLimitKey
		{
			get
			{
				return m_UpdateLimitKey;
			}
			set
			{
				m_UpdateLimitKey = value;
			}
		}
	}

	/// <summary>
	/// Data of OnDetectionError.
	/// </summary>
	public class DetectionErrorEventArgs : System.EventArgs
	{
		private TActiveKeyType		m_ActiveKeyType;
		private int					m_ErrCode;
		private string				m_ErrStr;
		private KeyCheck.TErrType	m_ErrType;
		private bool				m_Terminated = false;

		public DetectionErrorEventArgs(TActiveKeyType activeKeyType, int errCode, string errStr, KeyCheck.TErrType errType)
		{
			m_ActiveKeyType = activeKeyType;
			m_ErrCode = errCode;
			m_ErrStr = errStr;
			m_ErrType = errType;
		}

		/// <summary>
		/// Gets the type of the Key whose detection failed.
		/// </summary>
		public TActiveKeyType ActiveKeyType
		{
			get
			{
				return m_ActiveKeyType;
			}
		}

		/// <summary>
		/// Gets the error code.
		/// </summary>
		public int ErrCode
		{
			get
			{
				return m_ErrCode;
			}
		}

		/// <summary>
		/// Gets the error string.
		/// </summary>
		public string ErrStr
		{
			get
			{
				return m_ErrStr;
			}
		}

		/// <summary>
		/// Gets the error type.
		/// </summary>
		public KeyCheck.TErrType ErrType
		{
			get
			{
				return m_ErrType;
			}
		}

		/// <summary>
		/// Set to close the Keys and end the process.
		/// </summary>
		public bool Terminated
		{
			get
			{
				return m_Terminated;
			}
			set
			{
				m_Terminated = value;
			}
		}
	}

	/// <summary>
	/// Data of OnSystemChange.
	/// </summary>
	public class SystemChangeEventArgs : System.EventArgs
	{
		private TActiveKeyType		m_ActiveKeyType;
		private TSignatureType		m_SignatureType;
		private string				m_ErrStr;
		private bool				m_Terminated = false;
		private bool				m_Remake = false;

		public SystemChangeEventArgs(TActiveKeyType activeKeyType, TSignatureType signatureType, string errStr)
		{
			m_ActiveKeyType = activeKeyType;
			m_SignatureType = signatureType;
			m_ErrStr = errStr;
		}

		/// <summary>
		/// Gets the type of the Key.
		/// </summary>
		public TActiveKeyType ActiveKeyType
		{
			get
			{
				return m_ActiveKeyType;
			}
		}

		/// <summary>
		/// Gets the signature that changed.
		/// </summary>
		public TSignatureType SignatureType
		{
			get
			{
				return m_SignatureType;
			}
		}

		/// <summary>
		/// Gets the error string.
		/// </summary>
		public string ErrStr
		{
			get
			{
				return m_ErrStr;
			}
		}

		/// <summary>
		/// Set to close the Keys and end the process.
		/// </summary>
		public bool Terminated
		{
			get
			{
				return m_Terminated;
			}
			set
			{
				m_Terminated = value;
			}
		}

		/// <summary>
		/// Set to remake the license for the changed system.
		/// </summary>
		public bool Remake
		{
			get
			{
				return m_Remake;
			}
			set
			{
				m_Remake = value;
			}
		}
	}

	/// <summary>
	/// Data of OnBackgroundError.
	/// </summary>
	public class BackgroundErrorEventArgs : System.EventArgs
	{
		private TActiveKeyType		m_ActiveKeyType;
		private int					m_ErrCode;
		private string				m_ErrStr;
		private bool				m_Terminated = false;

		public BackgroundErrorEventArgs(TActiveKeyType activeKeyType, int errCode, string errStr)
		{
			m_ActiveKeyType = activeKeyType;
			m_ErrCode = errCode;
			m_ErrStr = errStr;
		}

		/// <summary>
		/// Gets the type of the Key.
		/// </summary>
		public TActiveKeyType ActiveKeyType
		{
			get
			{
				return m_ActiveKeyType;
			}
		}

		/// <summary>
		/// Gets the error code.
		/// </summary>
		public int ErrCode
		{
			get
			{
				return m_ErrCode;
			}
		}

		/// <summary>
		/// Gets the error string.
		/// </summary>
		public string ErrStr
		{
			get
			{
				return m_ErrStr;
			}
		}

		/// <summary>
		/// Set to close the Keys and end the process.
		/// </summary>
		public bool Terminated
		{
			get
			{
				return m_Terminated;
			}
			set
			{
				m_Terminated = value;
			}
		}
	}

	/// <summary>
	/// Data of OnValidationResult.
	/// </summary>
	public class ValidationResultEventArgs : System.EventArgs
	{
		private TActiveKeyType			m_ActiveKeyType;
		private TValidationResultType	m_ValidationResult;
		private int						m_ErrCode;
		private string					m_ErrStr;

		public ValidationResultEventArgs(TActiveKeyType activeKeyType, TValidationResultType validationResult, int errCode, string errStr)
		{
			m_ActiveKeyType = activeKeyType;
			m_ValidationResult = validationResult;
			m_ErrCode = errCode;
			m_ErrStr = errStr;
		}

		/// <summary>
		/// Gets the type of the Key.
		/// </summary>
		public TActiveKeyType ActiveKeyType
		{
			get
			{
				return m_ActiveKeyType;
			}
		}

		/// <summary>
		/// Gets the validation result.
		/// </summary>
		public TValidationResultType ValidationResult
		{
			get
			{
				return m_ValidationResult;
			}
		}

		/// <summary>
		/// Gets the code of the validation result.
		/// </summary>
		public int ErrCode
		{
			get
			{
				return m_ErrCode;
			}
		}

		/// <summary>
		/// Gets the text of the validation result.
		/// </summary>
		public string ErrStr
		{
			get
			{
				return m_ErrStr;
			}
		}
	}

	/// <summary>
	/// Data of OnEvaluationReminder.
	/// </summary>
	public class BackgroundEventArgs : System.EventArgs
	{
		private TActiveKeyType		m_ActiveKeyType;
		private bool				m_Terminated = false;

		public BackgroundEventArgs(TActiveKeyType activeKeyType)
		{
			m_ActiveKeyType = activeKeyType;
		}

		/// <summary>
		/// Gets the type of the Key.
		/// </summary>
		public TActiveKeyType ActiveKeyType
		{
			get
			{
				return m_ActiveKeyType;
			}
		}

		/// <summary>
		/// Set to close the Keys and end the process.
		/// </summary>
		public bool Terminated
		{
			get
			{
				return m_Terminated;
			}
			set
			{
				m_Terminated = value;
			}
		}
	}
}
