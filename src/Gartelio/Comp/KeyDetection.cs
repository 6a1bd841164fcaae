/*
 * Checks a license key through a linked KeyConnection and reports each license state by raising
 * events whose handlers can cancel detection or end the process. Start, which EndInit also calls
 * when Active is set outside design mode, picks one Detect method from DetectionMethod. Each
 * Detect method raises OnStart and then runs RunDetection on one key, on both keys in turn, or on
 * a main key with a backup. RunDetection opens and initialises the key, handles the not-registered
 * case, and passes the chosen key to CheckLicenseMode, which routes it by SrvIdx to the local or
 * the network sequence. Failures at any step go through HandleError, which copies the failing
 * key's error into ErrCode, ErrStr and ErrType and decides whether the caller may go on.
 * Background checks registered with the key report back through HandleBackgroundError.
 */
using System;
using System.ComponentModel;

namespace Gartelio.Comp
{
	/// <summary>
	/// Detects the license Key and raises events for the detected license state.
	/// </summary>
	public class KeyDetection : System.ComponentModel.Component, ISupportInitialize
	{
		/// <summary>
		/// Must be assigned before Start, since every detection path, HandleError and Close read
		/// its LocalKey or NetworkKey.
		/// </summary>
		private KeyConnection		m_KeyConnection = null;
		private LocalKeyOptions		m_LocalKeyOptions = new LocalKeyOptions();
		private NetworkKeyOptions	m_NetworkKeyOptions = new NetworkKeyOptions();
		/// <summary>
		/// Selects the Detect method that Start runs; a value outside the seven handled cases makes
		/// Start return false and leaves the error state unchanged.
		/// </summary>
		private TDetectionMethod	m_DetectionMethod;
		/// <summary>
		/// Read only when the validation background check is set up, where it adds bit 0x1 to the
		/// options value.
		/// </summary>
		private bool				m_AutoValidation = false;
		/// <summary>
		/// Its numeric value is the starting bit set of the validation options, and any value other
		/// than NoAction turns validation setup on even without AutoValidation.
		/// </summary>
		private TGenuineValidationAction		m_GValAct = TGenuineValidationAction.NoAction;
		private TValidationInterval				m_ValInt = TValidationInterval.OnceADay;
		/// <summary>
		/// AutoValidation alone starts validation only when this URL differs from string.Empty.
		/// </summary>
		private string						m_strValUrl = string.Empty;

		/// <summary>
		/// Last error seen: 0 with errSuccess after a full success, -1 with errSuccess after a
		/// handler cancels, otherwise the failing key's own code, string and type.
		/// </summary>
		private int					m_ErrCode = 0;
		private string				m_ErrStr = string.Empty;
		private KeyCheck.TErrType	m_ErrType = KeyCheck.TErrType.errSuccess;

		/// <summary>
		/// When false, UpdateLimitKey is called with flag 1 instead of 0.
		/// </summary>
		private bool				m_UpdateExecCount = true;
		/// <summary>
		/// Besides starting detection from EndInit, this flag decides whether an error with no
		/// OnDetectionError handler ends the process.
		/// </summary>
		private bool				m_Active = true;
		/// <summary>
		/// Passed with the module name to NetKeyLogin, so it is used only on the network path.
		/// </summary>
		protected string			m_strApplicationName = string.Empty;
		protected string			m_strModuleName = string.Empty;

		/// <summary>
		/// Each event below is stored in one of these private delegates through explicit add and
		/// remove accessors; the detection code tests a delegate for null before raising it, and
		/// several steps change course depending on whether a handler is attached.
		/// </summary>
		private System.EventHandler m_pevOnStart;
		private SuccessEventHandler m_pevOnSuccess;
		private DetectionEventHandler m_pevOnActivationRequired;
		private ExpirationEventHandler m_pevOnExpire;
		private DetectionEventHandler m_pevOnNotRegisteredMode;
		private DetectionEventHandler m_pevOnLimitMode;
		private DetectionEventHandler m_pevOnNoLimitMode;
		private DetectionErrorEventHandler m_pevOnDetectionError;
		private SystemChangeEventHandler m_pevOnSystemChange;
		private BackgroundErrorEventHandler	m_pevOnBackgroundError;
		private ValidationResultEventHandler	m_pevOnValidationResult;
		private BackgroundEventHandler	m_pevOnEvaluationReminder;

		public KeyDetection()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Adding to the container lets the container dispose this component together with its
		/// other members.
		/// </summary>
		public KeyDetection(System.ComponentModel.IContainer container)
		{
			container.Add(this);
			InitializeComponent();
		}

		/// <summary>
		/// Occurs when the Key detection is started.
		/// </summary>
		[Description("Occurs when the Key detection is started.")]
		public event System.EventHandler		OnStart
		{
			add
			{
				m_pevOnStart += value;
			}
			remove
			{
				m_pevOnStart -= value;
			}
		}

		/// <summary>
		/// Occurs when the Key detection is successful.
		/// </summary>
		[Description("Occurs when the Key detection is successful.")]
		public event SuccessEventHandler		OnSuccess
		{
			add
			{
				m_pevOnSuccess += value;
			}
			remove
			{
				m_pevOnSuccess -= value;
			}
		}

		/// <summary>
		/// Occurs when the Key detection requires license activation.
		/// (The method Activate or AutoActivate of the KeyActivation component must be called.)
		/// </summary>
		[Description("Occurs when the Key detection requires license activation. (The method Activate or AutoActivate of the KeyActivation component must be called.)")]
		public event DetectionEventHandler	OnActivationRequired
		{
			// Handlers can set Terminated to close the key and exit the process with -1, or
			// Cancelled to make detection return false with ErrCode -1.
			add
			{
				m_pevOnActivationRequired += value;
			}
			remove
			{
				m_pevOnActivationRequired -= value;
			}
		}

		/// <summary>
		/// Occurs when the Key detection finds the Key with a limit exceeded.
		/// </summary>
		[Description("Occurs when the Key detection finds the Key with a limit exceeded.")]
		public event ExpirationEventHandler	OnExpire
		{
			// Raised only by HandleError during UpdateLimitKey retries, for codes 37 and 53;
			// setting UpdateLimitKey on the arguments makes the update run again.
			add
			{
				m_pevOnExpire += value;
			}
			remove
			{
				m_pevOnExpire -= value;
			}
		}
		/// <summary>
		/// Occurs when the Key detection finds the Key in Not Registered mode.
		/// </summary>
		[Description("Occurs when the Key detection finds the Key in Not Registered mode.")]
		public event DetectionEventHandler	OnNotRegisteredMode
		{
			add
			{
				m_pevOnNotRegisteredMode += value;
			}
			remove
			{
				m_pevOnNotRegisteredMode -= value;
			}
		}

		/// <summary>
		/// Occurs when the Key detection finds the Key in Limit mode.
		/// </summary>
		[Description("Occurs when the Key detection finds the Key in Limit mode.")]
		public event DetectionEventHandler	OnLimitMode
		{
			add
			{
				m_pevOnLimitMode += value;
			}
			remove
			{
				m_pevOnLimitMode -= value;
			}
		}

		/// <summary>
		/// Occurs when the Key detection finds the Key in No Limit mode.
		/// </summary>
		[Description("Occurs when the Key detection finds the Key in No Limit mode.")]
		public event DetectionEventHandler	OnNoLimitMode
		{
			add
			{
				m_pevOnNoLimitMode += value;
			}
			remove
			{
				m_pevOnNoLimitMode -= value;
			}
		}

		/// <summary>
		/// Occurs when the Key detection is failed.
		/// </summary>
		[Description("Occurs when the Key detection is failed.")]
		public event DetectionErrorEventHandler OnDetectionError
		{
			// With no handler attached, an error that reaches the general branch of HandleError
			// ends the process whenever Active is true.
			add
			{
				m_pevOnDetectionError += value;
			}
			remove
			{
				m_pevOnDetectionError -= value;
			}
		}

		/// <summary>
		/// Occurs when the Key detection finds a system change, including computer hardware.
		/// </summary>
		[Description("Occurs when the Key detection finds a system change, including computer hardware.")]
		public event SystemChangeEventHandler OnSystemChange
		{
			// Raised for codes 262, 315, 316 and 317; setting Remake asks the key check to remake
			// its license and lets the caller go on.
			add
			{
				m_pevOnSystemChange += value;
			}
			remove
			{
				m_pevOnSystemChange -= value;
			}
		}

		/// <summary>
		/// Occurs when the Key detection in background process is failed.
		/// </summary>
		[Description("Occurs when the Key detection in background process is failed.")]
		public event BackgroundErrorEventHandler	OnBackgroundError
		{
			add
			{
				m_pevOnBackgroundError += value;
			}
			remove
			{
				m_pevOnBackgroundError -= value;
			}
		}

		/// <summary>
		/// Occurs when the license validation is performed.
		/// </summary>
		[Description("Occurs when the license validation is performed.")]
		public event ValidationResultEventHandler	OnValidationResult
		{
			// Unlike the other events, no Terminated flag is checked after this one is raised.
			add
			{
				m_pevOnValidationResult += value;
			}
			remove
			{
				m_pevOnValidationResult -= value;
			}
		}

		/// <summary>
		/// Occurs when the Key detection finds the Key with an evaluation reminder triggered.
		/// (The time interval is specified in the property EvaluationReminderInterval.)
		/// </summary>
		[Description("Occurs when the Key detection finds the Key with an evaluation reminder triggered. (The time interval is specified in the property EvaluationReminderInterval.)")]
		public event BackgroundEventHandler	OnEvaluationReminder
		{
			// Raised from HandleBackgroundError when the background code is 77.
			add
			{
				m_pevOnEvaluationReminder += value;
			}
			remove
			{
				m_pevOnEvaluationReminder -= value;
			}
		}

		#region ISupportInitialize Members

		/// <summary>
		/// Nothing has to be prepared before the designer assigns properties.
		/// </summary>
		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
			// EndInit runs after the designer has assigned every property and handler, so Start
			// sees the final DetectionMethod, options and subscribers.
			if(!DesignMode && Active)
			{
				Start();
			}
		}

		#endregion

		/// <summary>
		/// Opens the Key connection, and then starts the Key detection.
		/// (The DetectionMethod property must be set to determine the method to detect the Key.)
		/// </summary>
		[Description("Opens the Key connection, and then starts the Key detection. (The DetectionMethod property must be set to determine the method to detect the Key.)")]
		public bool			Start()
		{
			switch(DetectionMethod)
			{
				case TDetectionMethod.LocalKey:
					return(DetectLocalKey());
				case TDetectionMethod.NetworkKey:
					return(DetectNetworkKey());
				case TDetectionMethod.LocalAndNetworkKey:
					return(DetectLocalAndNetworkKey());
				case TDetectionMethod.LocalOrNetworkKey:
					return(DetectLocalOrNetworkKey());
				case TDetectionMethod.NetworkOrLocalKey:
					return(DetectNetworkOrLocalKey());
				case TDetectionMethod.LocalOrNetworkKeyNoDefault:
					return(DetectLocalOrNetworkKeyNoDefault());
				case TDetectionMethod.NetworkOrLocalKeyNoDefault:
					return(DetectNetworkOrLocalKeyNoDefault());
				// Unknown methods fail without raising OnStart.
				default:
					return(false);
			}
		}

		/// <summary>
		/// Opens the Local Key connection, and then detects the Local Key.
		/// </summary>
		[Description("Opens the Local Key connection, and then detects the Local Key.")]
		public bool			DetectLocalKey()
		{
			// OnStart is raised before any key is opened.
			if(	m_pevOnStart != null )
			{
				m_pevOnStart(this, new System.EventArgs());
			}
			if(!(RunDetection(KeyConnection.LocalKey)))
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Opens the Network Key connection, and then detects the Network Key.
		/// </summary>
		[Description("Opens the Network Key connection, and then detects the Network Key.")]
		public bool		DetectNetworkKey()
		{
			if(	m_pevOnStart != null )
			{
				m_pevOnStart(this, new System.EventArgs());
			}
			if(!(RunDetection(KeyConnection.NetworkKey)))
			{
				return false;
			}
			else
			{
				return true;
			}
		}

		/// <summary>
		/// Opens the Local and Network Key connection, and then detects both the Local and Network Key.
		/// </summary>
		[Description("Opens the Local and Network Key connection, and then detects both the Local and Network Key.")]
		public bool		DetectLocalAndNetworkKey()
		{
			if(	m_pevOnStart != null )
			{
				m_pevOnStart(this, new System.EventArgs());
			}
			// Both keys must pass, and the network key is not tried once the local key fails; each
			// success raises its own OnSuccess, so handlers can see two successes.
			if(!(RunDetection(KeyConnection.LocalKey)))
			{
				return false;
			}
			if(!(RunDetection(KeyConnection.NetworkKey)))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Opens the Local and Network Key connection.
		/// Then, detects the Local Key first; if failed, detects the Network Key.
		/// (The default is Local Key.)
		/// </summary>
		[Description("Opens the Local and Network Key connection. Then, detects the Local Key first; if failed, detects the Network Key. (The default is Local Key.)")]
		public bool				DetectLocalOrNetworkKey()
		{
			if(	m_pevOnStart != null )
			{
				m_pevOnStart(this, new System.EventArgs());
			}
			// Flag 0: when the main key is not registered, an unregistered backup is not used, so
			// the main key stays the default.
			return(RunDetection(KeyConnection.LocalKey, KeyConnection.NetworkKey, 0));
		}

		/// <summary>
		/// Opens the Local and Network Key connection.
		/// Then, detects the Network Key first; if failed, detects the Local Key.
		/// (The default is Network Key.)
		/// </summary>
		[Description("Opens the Local and Network Key connection. Then, detects the Network Key first; if failed, detects the Local Key. (The default is Network Key.)")]
		public bool		DetectNetworkOrLocalKey()
		{
			if(	m_pevOnStart != null )
			{
				m_pevOnStart(this, new System.EventArgs());
			}
			return(RunDetection(KeyConnection.NetworkKey, KeyConnection.LocalKey, 0));
		}

		/// <summary>
		/// Opens the Local and Network Key connection.
		/// Then, detects the Local Key first; if failed, detects the Network Key.
		/// </summary>
		[Description("Opens the Local and Network Key connection. Then, detects the Local Key first; if failed, detects the Network Key.")]
		public bool DetectLocalOrNetworkKeyNoDefault()
		{
			if(	m_pevOnStart != null )
			{
				m_pevOnStart(this, new System.EventArgs());
			}
			// Flag 1: the backup is used whenever the main key cannot open or is not registered,
			// even if the backup is not registered either.
			return(RunDetection(KeyConnection.LocalKey, KeyConnection.NetworkKey, 1));
		}

		/// <summary>
		/// Opens the Local and Network Key connection.
		/// Then, detects the Network Key first; if failed, detects the Local Key.
		/// </summary>
		[Description("Opens the Local and Network Key connection. Then, detects the Network Key first; if failed, detects the Local Key.")]
		public bool DetectNetworkOrLocalKeyNoDefault()
		{
			if(	m_pevOnStart != null )
			{
				m_pevOnStart(this, new System.EventArgs());
			}
			return(RunDetection(KeyConnection.NetworkKey, KeyConnection.LocalKey, 1));
		}

		/// <summary>
		/// Opens the key, initialises it, reads its properties, deals with an unregistered key, and
		/// then runs the mode-specific checks; every failure returns false after HandleError has
		/// stored the error.
		/// </summary>
		private bool		RunDetection(IKey	mainKey)
		{
			if(!(mainKey.Open()))
			{
				HandleError(mainKey.KeyCheck, (TActiveKeyType)mainKey.KeyCheck.SrvIdx, false);
				return(false);
			}
			// Initialisation failure goes on only if HandleError returns true, which with cont
			// false happens only when an OnSystemChange handler sets Remake.
			if (!(mainKey.KeyCheck.InitLicKey()) && !(HandleError(mainKey.KeyCheck, (TActiveKeyType)mainKey.KeyCheck.SrvIdx, false)))
			{
				return false;
			}
			if(!(mainKey.KeyCheck.GetKeyProperties()))
			{
				HandleError(mainKey.KeyCheck, (TActiveKeyType)mainKey.KeyCheck.SrvIdx, false);
				return(false);
			}

			// An unregistered key first raises OnActivationRequired and then goes through
			// HandleNotRegisteredMode, so both events fire for it.
			if(!(mainKey.KeyCheck.IsRegistered()))
			{
				if(m_pevOnActivationRequired != null)
				{
					DetectionEventArgs	e;
					e = new DetectionEventArgs((TActiveKeyType)mainKey.KeyCheck.SrvIdx, mainKey.KeyProperties);
					m_pevOnActivationRequired(this, e);
					if(e.Terminated)
					{
						// The key is closed before the process exits so it is not left open.
						mainKey.Close();
						System.Environment.Exit(-1);
					}
					if(e.Cancelled)
					{
						// A cancel is marked by ErrCode -1 while ErrType stays errSuccess, which
						// separates it from errors reported by a key.
						this.m_ErrCode = -1;
						this.m_ErrStr = string.Empty;
						this.m_ErrType = KeyCheck.TErrType.errSuccess;
						return false;
					}
				}
				if(!(HandleNotRegisteredMode(mainKey)))
				{
					return false;
				}
			}

			if(!(CheckLicenseMode(mainKey)))
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Chooses which of two keys runs. Example: the main key fails to open and the backup opens
		/// but is unregistered; with flag 0 the error is reported against the main key and false is
		/// returned, while with flag 1 the backup runs.
		/// </summary>
		private bool		RunDetection(IKey mainKey, IKey backupKey, uint defaultIsBackUpKey)
		{
			IKey pRunKey = mainKey;
			if(!(mainKey.Open()))
			{
				if(!backupKey.Open())
				{
					// pRunKey is still mainKey here, so the error stored is the main key's, even
					// when the backup also failed to open.
					HandleError(pRunKey.KeyCheck, (TActiveKeyType)pRunKey.KeyCheck.SrvIdx, false);
					return(false);
				}
				else
				{
					if(!(backupKey.KeyCheck.IsRegistered()) && ((defaultIsBackUpKey & 1u) == 0 ))
					{
						HandleError(pRunKey.KeyCheck, (TActiveKeyType)pRunKey.KeyCheck.SrvIdx, false);
						return(false);
					}
					else
					{
						pRunKey = backupKey;
					}
				}
			}
			else if( !(mainKey.KeyCheck.IsRegistered()) && backupKey.Open() )
			{
				// A registered backup always wins over an unregistered main key; an unregistered
				// backup wins only when bit 0 of the flag is set.
				if(backupKey.KeyCheck.IsRegistered())
				{
					pRunKey = backupKey;
				}
				else
				{
					if((defaultIsBackUpKey & 1u) != 0)
					{
						pRunKey = backupKey;
					}
				}
			}

			if (!(pRunKey.KeyCheck.InitLicKey()) && !(HandleError(pRunKey.KeyCheck, (TActiveKeyType)pRunKey.KeyCheck.SrvIdx, false)))
			{
				return false;
			}
			// This overload decides on activation by LicenseMode 0 instead of IsRegistered, and
			// raises the event only when a handler is attached.
			if(pRunKey.KeyCheck.LicenseMode == 0 && m_pevOnActivationRequired != null)
			{
				DetectionEventArgs	e;
				e = new DetectionEventArgs((TActiveKeyType)pRunKey.KeyCheck.SrvIdx, pRunKey.KeyProperties);
				m_pevOnActivationRequired(this, e);
				if(e.Terminated)
				{
					// Either key may be open at this point, so both are closed before exiting.
					mainKey.Close();
					backupKey.Close();
					System.Environment.Exit(-1);
				}
				if(e.Cancelled)
				{
					this.m_ErrCode = -1;
					this.m_ErrStr = string.Empty;
					this.m_ErrType = KeyCheck.TErrType.errSuccess;
					return false;
				}
			}

			if(!(HandleNotRegisteredMode(pRunKey)))
			{
				return false;
			}
			if(!(CheckLicenseMode(pRunKey)))
			{
				return false;
			}
			return true;
		}

		/// <summary>
		/// Returns true at once for a registered key; otherwise it refreshes the key properties and
		/// raises OnNotRegisteredMode, and with no handler an unregistered key still passes.
		/// </summary>
		private bool		HandleNotRegisteredMode(IKey mainKey)
		{
			if(!mainKey.KeyCheck.IsRegistered())
			{
				if(!(mainKey.KeyCheck.GetKeyProperties()))
				{
					HandleError(mainKey.KeyCheck, (TActiveKeyType)mainKey.KeyCheck.SrvIdx, false);
					return(false);
				}
				if( m_pevOnNotRegisteredMode != null )
				{
					DetectionEventArgs	e;
					e = new DetectionEventArgs((TActiveKeyType)mainKey.KeyCheck.SrvIdx, mainKey.KeyProperties);
					m_pevOnNotRegisteredMode(this, e);
					if(e.Terminated)
					{
						mainKey.Close();
						System.Environment.Exit(-1);
					}
					if(e.Cancelled)
					{
						this.m_ErrCode = -1;
						this.m_ErrStr = string.Empty;
						this.m_ErrType = KeyCheck.TErrType.errSuccess;
						return false;
					}
				}
			}
			return(true);
		}

		private bool		CheckLicenseMode(IKey	mainKey)
		{
			// SrvIdx 1 or 6 selects the network sequence and any other value the local one; the
			// same SrvIdx is cast to TActiveKeyType elsewhere for reporting.
			if(mainKey.KeyCheck.SrvIdx == 1 ||
				mainKey.KeyCheck.SrvIdx == 6)
			{
				if(!(RunNetworkKeyDetection(mainKey.KeyCheck)))
				{
					return false;
				}
			}
			else
			{
				if(!(RunLocalKeyDetection(mainKey.KeyCheck)))
				{
					return false;
				}
			}
			return(true);
		}

		/// <summary>
		/// Local sequence: refresh properties, raise the mode event, update the limit key, register
		/// background and validation checks, apply the session restriction, handle KeyValue, then
		/// clear the error and raise OnSuccess.
		/// </summary>
		private bool		RunLocalKeyDetection(KeyCheck pCheckCom)
		{
			ushort	count = 0;

			if(!(pCheckCom.GetKeyProperties()))
			{
				HandleError(pCheckCom, TActiveKeyType.LocalKey, false);
				return(false);
			}

			// LicenseMode 2 raises OnLimitMode and 1 raises OnNoLimitMode; any other mode, or a
			// missing handler, raises neither.
			if( pCheckCom.LicenseMode == 2 && m_pevOnLimitMode != null )
			{
				DetectionEventArgs e = new DetectionEventArgs(TActiveKeyType.LocalKey, KeyConnection.LocalKey.KeyProperties);
				m_pevOnLimitMode(this, e);
				if(e.Terminated)
				{
					KeyConnection.Close(TActiveKeyType.LocalKey);
					System.Environment.Exit(-1);
				}
				if(e.Cancelled)
				{
					this.m_ErrCode = -1;
					this.m_ErrStr = string.Empty;
					this.m_ErrType = KeyCheck.TErrType.errSuccess;
					return false;
				}
			}
			else if( pCheckCom.LicenseMode == 1 && m_pevOnNoLimitMode != null )
			{
				DetectionEventArgs e = new DetectionEventArgs(TActiveKeyType.LocalKey, KeyConnection.LocalKey.KeyProperties);
				m_pevOnNoLimitMode(this, e);
				if(e.Terminated)
				{
					KeyConnection.Close(TActiveKeyType.LocalKey);
					System.Environment.Exit(-1);
				}
				if(e.Cancelled)
				{
					this.m_ErrCode = -1;
					this.m_ErrStr = string.Empty;
					this.m_ErrType = KeyCheck.TErrType.errSuccess;
					return false;
				}
			}

			uint	dwLogOffFlag = 0;
			if(!UpdateExecCount)
			{
				dwLogOffFlag = 1;
			}
			bool	bLimitKeyUpdate = false;
			bool	bRetry = true;
			// Retries while HandleError returns true, which needs an OnExpire handler setting
			// UpdateLimitKey or an OnSystemChange handler setting Remake. Once HandleError returns
			// false the loop ends and the method goes on to the background setup without returning
			// false.
			while(bRetry)
			{
				bLimitKeyUpdate = pCheckCom.UpdateLimitKey(dwLogOffFlag);
				if(!bLimitKeyUpdate)
				{
					bRetry = HandleError(pCheckCom, TActiveKeyType.LocalKey, true);
				}
				else
				{
					bRetry = false;
				}
			}

			// Runs only when at least one interval is positive; HandleBackgroundError is passed as
			// the callback only when a background error or reminder handler is attached.
			if( m_LocalKeyOptions.BackgroundInterval > 0 || m_LocalKeyOptions.EvaluationReminderInterval > 0 )
			{
				if( m_pevOnBackgroundError != null || m_pevOnEvaluationReminder != null )
				{
					if( pCheckCom.SetBackgroundCheck(m_LocalKeyOptions.BackgroundInterval, 0,
						m_LocalKeyOptions.EvaluationReminderInterval,
						(int)m_LocalKeyOptions.EvaluationReminderIntervalUnit, new KeyCheck.evResultProc(HandleBackgroundError))==false )
					{
						HandleError(pCheckCom, TActiveKeyType.LocalKey, false);
						return(false);
					}
				}
				else if( pCheckCom.SetBackgroundCheck(m_LocalKeyOptions.BackgroundInterval, 0,
						m_LocalKeyOptions.EvaluationReminderInterval,
						(int)m_LocalKeyOptions.EvaluationReminderIntervalUnit)==false )
				{
					HandleError(pCheckCom, TActiveKeyType.LocalKey, false);
					return(false);
				}
			}

			// Builds the options bits from GenuineValidation, then bit 0x1 for AutoValidation, the
			// ValidationInterval value, and 0x8 on this local path. Example: NoAction with
			// AutoValidation true gives (uint)NoAction | 0x1 | (uint)ValidationInterval | 0x8.
			if((m_AutoValidation && m_strValUrl != string.Empty) || this.m_GValAct != TGenuineValidationAction.NoAction)
			{
				uint	options = (uint)this.m_GValAct;

				if(m_AutoValidation)
				{
					options |= 0x00000001;
				}

				options |=	(uint)(m_ValInt);

				options |= 0x00000008;


				if( m_pevOnBackgroundError != null || m_pevOnEvaluationReminder != null )
				{
					// A BackgroundInterval of 0 is replaced by 20 so the validation check still
					// gets an interval.
					if( pCheckCom.SetBackgroundCheck( m_LocalKeyOptions.BackgroundInterval == 0 ? 20 :m_LocalKeyOptions.BackgroundInterval, 0, new KeyCheck.evResultProc(HandleBackgroundError), this.m_strValUrl, KeyConnection.LocalKey.KeyIDEx1, this.KeyConnection.LocalKey.KeyProperties.UserID, options )==false )
					{
						HandleError(pCheckCom, TActiveKeyType.LocalKey, false);
						return(false);
					}
				}
				else if( pCheckCom.SetBackgroundCheck(m_LocalKeyOptions.BackgroundInterval == 0 ? 20 :m_LocalKeyOptions.BackgroundInterval, 0, this.m_strValUrl, KeyConnection.LocalKey.KeyIDEx1, this.KeyConnection.LocalKey.KeyProperties.UserID, options )==false )
				{
					HandleError(pCheckCom, TActiveKeyType.LocalKey, false);
					return false;
				}
			}

			if( m_LocalKeyOptions.TerminalServiceRestriction == TTerminalServiceRestriction.RestrictSession )
			{
				// With RestrictSession, CheckProcess is called with an empty string and 1, and any
				// nonzero result fails detection.
				if(pCheckCom.CheckProcess(string.Empty, 1) != 0)
				{
					HandleError(pCheckCom, TActiveKeyType.LocalKey, false);
					return(false);
				}
			}


			//KeyValue::Begin
			if(KeyConnection.LocalKey.KeyValue != null)
			{
				// When enabled, a non-empty KeyValueCode is written through SetKeyValue, and then
				// GetKeyValue reads the count for IndexedKey; count stays 0 otherwise and is
				// passed on to OnSuccess.
				if(KeyConnection.LocalKey.KeyValue.Enabled)
				{
					if(KeyConnection.LocalKey.KeyValue.KeyValueCode != null &&
						KeyConnection.LocalKey.KeyValue.KeyValueCode != string.Empty)
					{
						pCheckCom.KeyValueCode = KeyConnection.LocalKey.KeyValue.KeyValueCode;
						if(!(pCheckCom.SetKeyValue()))
						{
							HandleError(pCheckCom, TActiveKeyType.LocalKey, false);
							return(false);
						}
					}

					count = pCheckCom.GetKeyValue(this.KeyConnection.LocalKey.KeyValue.IndexedKey);
				}
			}
			//KeyValue::End

			m_ErrCode = 0;
			// The error state is cleared only after every earlier step has passed.
			m_ErrStr = string.Empty;
			m_ErrType = KeyCheck.TErrType.errSuccess;

			if(m_pevOnSuccess != null)
			{
				// The event carries the local key's properties, its IndexedValue and the count
				// read from GetKeyValue.
				SuccessEventArgs e = new SuccessEventArgs(TActiveKeyType.LocalKey, KeyConnection.LocalKey.KeyProperties, KeyConnection.LocalKey.KeyValue.IndexedValue, count);
				m_pevOnSuccess(this, e);
			}

			return(true);
		}

		/// <summary>
		/// Network sequence: same as the local one up to the limit-key update, then NetKeyLogin,
		/// client and server background checks, validation and KeyValue; it has no evaluation
		/// reminder or session-process check.
		/// </summary>
		private bool		RunNetworkKeyDetection(KeyCheck pCheckCom)
		{
			ushort	count = 0;

			if(!(pCheckCom.GetKeyProperties()))
			{
				HandleError(pCheckCom, TActiveKeyType.NetworkKey, false);
				return(false);
			}

			if( pCheckCom.LicenseMode == 2 && m_pevOnLimitMode != null )
			{
				DetectionEventArgs e = new DetectionEventArgs(TActiveKeyType.NetworkKey, KeyConnection.NetworkKey.KeyProperties);
				m_pevOnLimitMode(this, e);
				if(e.Terminated)
				{
					KeyConnection.Close(TActiveKeyType.NetworkKey);
					System.Environment.Exit(-1);
				}
				if(e.Cancelled)
				{
					this.m_ErrCode = -1;
					this.m_ErrStr = string.Empty;
					this.m_ErrType = KeyCheck.TErrType.errSuccess;
					return false;
				}
			}
			else if( pCheckCom.LicenseMode == 1 && m_pevOnNoLimitMode != null )
			{
				DetectionEventArgs e = new DetectionEventArgs(TActiveKeyType.NetworkKey, KeyConnection.NetworkKey.KeyProperties);
				m_pevOnNoLimitMode(this, e);
				if(e.Terminated)
				{
					KeyConnection.Close(TActiveKeyType.NetworkKey);
					System.Environment.Exit(-1);
				}
				if(e.Cancelled)
				{
					this.m_ErrCode = -1;
					this.m_ErrStr = string.Empty;
					this.m_ErrType = KeyCheck.TErrType.errSuccess;
					return false;
				}
			}
			// As on the local path, a false UpdateExecCount turns into flag 1 for UpdateLimitKey.
			uint	dwLogOffFlag = 0;
			if(!UpdateExecCount)
			{
				dwLogOffFlag = 1;
			}
			bool	bLimitKeyUpdate = false;
			bool	bRetry = true;
			while(bRetry)
			{
				bLimitKeyUpdate = pCheckCom.UpdateLimitKey(dwLogOffFlag);
				if(!bLimitKeyUpdate)
				{
					bRetry = HandleError(pCheckCom, TActiveKeyType.NetworkKey, true);
				}
				else
				{
					bRetry = false;
				}
			}

			// The session restriction is passed to NetKeyLogin as 1 here instead of going through
			// CheckProcess.
			uint	TerServRestrict = 0;
			if( m_NetworkKeyOptions.TerminalServiceRestriction == TTerminalServiceRestriction.RestrictSession )
			{
				TerServRestrict = 1;
			}
			// Login uses ApplicationName and ModuleName, so both should be set before a network
			// detection.
			if(!(pCheckCom.NetKeyLogin(ApplicationName, ModuleName, TerServRestrict)))
			{
				HandleError(pCheckCom, TActiveKeyType.NetworkKey, false);
				return(false);
			}
			if( m_NetworkKeyOptions.BackgroundInterval > 0 )
			{
				// Only a background error handler, not a reminder handler, makes
				// HandleBackgroundError the callback on this path.
				if( m_pevOnBackgroundError != null )
				{
					if( pCheckCom.SetClientBackgroundCheck(m_NetworkKeyOptions.BackgroundInterval, 0, new KeyCheck.evResultProc(HandleBackgroundError))==false )
					{
						HandleError(pCheckCom, TActiveKeyType.NetworkKey, false);
						return(false);
					}
				}
				else if( pCheckCom.SetClientBackgroundCheck(m_NetworkKeyOptions.BackgroundInterval, 0)==false )
				{
					HandleError(pCheckCom, TActiveKeyType.NetworkKey, false);
					return(false);
				}
			}
			// The server-side check is set separately from the client one and has no callback.
			if( m_NetworkKeyOptions.ServerBackgroundInterval > 0 )
			{
				if(pCheckCom.SetServerBackgroundCheck(m_NetworkKeyOptions.ServerBackgroundInterval, 0)==false)
				{
					HandleError(pCheckCom, TActiveKeyType.NetworkKey, false);
					return(false);
				}
			}


			if((m_AutoValidation && m_strValUrl != string.Empty) || this.m_GValAct != TGenuineValidationAction.NoAction)
			{
				uint	options = (uint)this.m_GValAct;

				if(m_AutoValidation)
				{
					options |= 0x00000001;
				}

				// Unlike the local path, bit 0x8 is not added to the options here.
				options |=	(uint)(m_ValInt);


				if( m_pevOnBackgroundError != null )
				{
					if( pCheckCom.SetClientBackgroundCheck(m_NetworkKeyOptions.BackgroundInterval == 0 ? 20 :m_NetworkKeyOptions.BackgroundInterval, 0, new KeyCheck.evResultProc(HandleBackgroundError), this.m_strValUrl, KeyConnection.NetworkKey.KeyIDEx1, this.KeyConnection.NetworkKey.KeyProperties.UserID, options )==false )
					{
						HandleError(pCheckCom, TActiveKeyType.NetworkKey, false);
						return(false);
					}
				}
				else if( pCheckCom.SetClientBackgroundCheck(m_NetworkKeyOptions.BackgroundInterval == 0 ? 20 :m_NetworkKeyOptions.BackgroundInterval, 0, this.m_strValUrl, KeyConnection.NetworkKey.KeyIDEx1, this.KeyConnection.NetworkKey.KeyProperties.UserID, options )==false )
				{
					HandleError(pCheckCom, TActiveKeyType.NetworkKey, false);
					return(false);
				}
			}


			//KeyValue::Begin
			if(KeyConnection.NetworkKey.KeyValue != null)
			{
				if(KeyConnection.NetworkKey.KeyValue.Enabled)
				{
					if(KeyConnection.NetworkKey.KeyValue.KeyValueCode != null &&
						KeyConnection.NetworkKey.KeyValue.KeyValueCode != string.Empty)
					{
						pCheckCom.KeyValueCode = KeyConnection.NetworkKey.KeyValue.KeyValueCode;
						if(!(pCheckCom.SetKeyValue()))
						{
							HandleError(pCheckCom, TActiveKeyType.NetworkKey, false);
							return(false);
						}
					}

					count = pCheckCom.GetKeyValue(this.KeyConnection.NetworkKey.KeyValue.IndexedKey);
				}
			}
			//KeyValue::End

			m_ErrCode = 0;
			m_ErrStr = string.Empty;
			m_ErrType = KeyCheck.TErrType.errSuccess;

			if(m_pevOnSuccess != null)
			{
				SuccessEventArgs e = new SuccessEventArgs(TActiveKeyType.NetworkKey, KeyConnection.NetworkKey.KeyProperties, KeyConnection.NetworkKey.KeyValue.IndexedValue, count);
				m_pevOnSuccess(this, e);
			}

			return(true);
		}

		/// <summary>
		/// Closes the Key connection.
		/// </summary>
		public void Close()
		{
			// Closes both keys whichever one was used, so it is safe to call after any detection
			// method.
			KeyConnection.Close(TActiveKeyType.LocalKey);
			KeyConnection.Close(TActiveKeyType.NetworkKey);
		}

		/// <summary>
		/// Copies the error from the KeyConnection key that matches activeKeyType, raises OnExpire,
		/// OnSystemChange or OnDetectionError, and returns true only when the caller may retry or
		/// go on.
		/// </summary>
		private bool HandleError(KeyCheck pCheckCom, TActiveKeyType activeKeyType, bool cont)
		{
			// The error is read from KeyConnection's key object, not from pCheckCom, except after
			// a failed remake.
			if(activeKeyType == TActiveKeyType.NetworkKey)
			{
				m_ErrCode = KeyConnection.NetworkKey.ErrCode;
				m_ErrStr = KeyConnection.NetworkKey.ErrStr;
				m_ErrType = KeyConnection.NetworkKey.ErrType;
			}
			else if(activeKeyType == TActiveKeyType.MobileKey)
			{
				m_ErrCode = KeyConnection.MobileKey.ErrCode;
				m_ErrStr = KeyConnection.MobileKey.ErrStr;
				m_ErrType = KeyConnection.MobileKey.ErrType;
			}
			else
			{
				m_ErrCode = KeyConnection.LocalKey.ErrCode;
				m_ErrStr = KeyConnection.LocalKey.ErrStr;
				m_ErrType = KeyConnection.LocalKey.ErrType;
			}

			// cont is true only from the UpdateLimitKey loops, so expiry events are raised only
			// there.
			if(cont)
			{
				if(m_ErrCode == 37 || m_ErrCode == 53 )
				{
					TExpirationType	exp = TExpirationType.Day;

					// Example: code 37 gives Day and code 53 gives Execution; with no OnExpire
					// handler both codes fall through to the later checks.
					if(m_pevOnExpire != null)
					{
						if(m_ErrCode == 37)
						{
							exp = TExpirationType.Day;
						}
						else if(m_ErrCode == 53)
						{
							exp = TExpirationType.Execution;
						}
						ExpirationEventArgs e1 = new ExpirationEventArgs(activeKeyType, exp, m_ErrStr);
						m_pevOnExpire(this, e1);
						if(e1.Terminated)
						{
							Close();
							System.Environment.Exit(-1);
						}
						// True tells the caller's loop to call UpdateLimitKey again; false ends it
						// without raising OnDetectionError.
						if(e1.UpdateLimitKey)
						{
							return true;
						}
						return false;
					}
				}
			}

			// 262 maps to the HD signature type and 315, 316 and 317 to HW; without an
			// OnSystemChange handler these codes go on to the general branch.
			if(m_ErrCode == 262 ||
				m_ErrCode == 315 ||
				m_ErrCode == 316 ||
				m_ErrCode == 317)
			{
				if(m_pevOnSystemChange != null)
				{
					TSignatureType	signatureType = TSignatureType.HD;
					if(m_ErrCode == 262)
					{
						signatureType = TSignatureType.HD;
					}
					else
					{
						signatureType = TSignatureType.HW;
					}
					SystemChangeEventArgs e1 = new SystemChangeEventArgs(activeKeyType, signatureType, m_ErrStr);
					m_pevOnSystemChange(this, e1);
					if(e1.Terminated)
					{
						Close();
						System.Environment.Exit(-1);
					}
					if(e1.Remake)
					{
						// A failed remake takes the code and string from pCheckCom, while ErrType
						// keeps the value copied from the key.
						if(pCheckCom.RemakeLicense()==false)
						{
							m_ErrCode = pCheckCom.ErrCode;
							m_ErrStr = pCheckCom.ErrStr;
							if(m_pevOnDetectionError != null)
							{
								DetectionErrorEventArgs e2 = new DetectionErrorEventArgs(activeKeyType, m_ErrCode, m_ErrStr, m_ErrType);
								m_pevOnDetectionError(this, e2);
								if(e2.Terminated)
								{
									Close();
									System.Environment.Exit(-1);
								}
							}
							else if (Active)
							{
								System.Environment.Exit(-1);
							}
						}
						// The caller may go on after a remake attempt whatever its outcome, unless
						// the process was ended.
						return true;
					}
					// Declining the remake returns false without raising OnDetectionError.
					return false;
				}
			}

			if(m_pevOnDetectionError != null)
			{
				DetectionErrorEventArgs e1 = new DetectionErrorEventArgs(activeKeyType, m_ErrCode, m_ErrStr, m_ErrType);
				m_pevOnDetectionError(this, e1);
				if(e1.Terminated)
				{
					Close();
					System.Environment.Exit(-1);
				}
			}
			else if (Active)
			{
				System.Environment.Exit(-1);
			}

			return(false);
		}

		/// <summary>
		/// Callback registered with the key check for background results; the code decides which
		/// event is raised.
		/// </summary>
		private void	HandleBackgroundError(int keyType, int	errCode, string errStr)
		{
			// keyType 4 is mapped to 2 before the value is cast to TActiveKeyType.
			if(keyType == 4)
			{
				keyType = 2;
			}

			if(errCode == 77)
			{
				if(m_pevOnEvaluationReminder != null)
				{
					BackgroundEventArgs e = new BackgroundEventArgs((TActiveKeyType)keyType);
					m_pevOnEvaluationReminder(this, e);
					if(e.Terminated)
					{
						Close();
						System.Environment.Exit(-1);
						return;
					}
				}
			}
			else if((errCode & 0x000000ff) == 0x00000061)
			{
				if(m_pevOnValidationResult != null)
				{
					TValidationResultType validationResult = (TValidationResultType)errCode;

					ValidationResultEventArgs e = new ValidationResultEventArgs((TActiveKeyType)keyType, validationResult, errCode, errStr);
					m_pevOnValidationResult(this, e);
				}
			}
			else
			{
				// Every other code, including 77 with no reminder handler attached, is dropped
				// when there is no background error handler.
				if(m_pevOnBackgroundError != null)
				{
					BackgroundErrorEventArgs e = new BackgroundErrorEventArgs((TActiveKeyType)keyType, errCode, errStr);
					m_pevOnBackgroundError(this, e);
					if(e.Terminated)
					{
						Close();
						System.Environment.Exit(-1);
					}
				}
			}
		}

		/// <summary>
		/// Links the Key detection to a Key connection.
		/// </summary>
		[Category("Data"),
		Description("Links the Key detection to a Key connection.")]
		public KeyConnection KeyConnection
		{
			get
			{
				return m_KeyConnection;
			}
			set
			{
				m_KeyConnection = value;
			}
		}

		/// <summary>
		/// Determines the method to detect the Key.
		/// </summary>
		[Description("Determines the method to detect the Key.")]
		[Category("Behavior")]
		public TDetectionMethod DetectionMethod
		{
			get
			{
				return m_DetectionMethod;
			}
			set
			{
				m_DetectionMethod = value;
			}
		}

		/// <summary>
		/// Indicates whether the Key detection operates automatically when the application is started.
		/// </summary>
		[Description("Indicates whether the Key detection operates automatically when the application is started.")]
		[Category("Behavior")]
		public bool Active
		{
			get
			{
				return m_Active;
			}
			set
			{
				m_Active = value;
			}
		}


		/// <summary>
		/// Indicates whether the UpdateLimitKey method of the Key connection updates the Exec-Count (number of executions) when the Key detection is successful. 
		/// </summary>
		[Description("Indicates whether the UpdateLimitKey method of the Key connection updates the Exec-Count (number of executions) when the Key detection is successful.")]
		[Category("Behavior")]
		public bool UpdateExecCount
		{
			get
			{
				return m_UpdateExecCount;
			}
			set
			{
				m_UpdateExecCount = value;
			}
		}

		/// <summary>
		/// Indicates whether the Key detection automatically connect to the Activation Server to update and validate the license.
		/// </summary>
		[Category("Behavior")]
		[Description("Indicates whether the Key detection automatically connect to the Activation Server to update and validate the license.")]
		public bool AutoValidation
		{
			get
			{
				return this.m_AutoValidation;
			}
			set
			{
				this.m_AutoValidation = value;
			}
		}

		/// <summary>
		/// Determines the action if the license does not pass genuine validation.
		/// NoAction: Performs no action.
		/// SetNonGenuineFlag: Bit-30 of the Options property is set.
		/// InvalidateLicense: Invalidates the Key.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines the action if the license does not pass genuine validation. NoAction: Performs no action. SetNonGenuineFlag: Bit-30 of the Options property is set. InvalidateLicense: Invalidates the Key.")]
		public TGenuineValidationAction GenuineValidation
		{
			get
			{
				return m_GValAct;
			}
			set
			{
				m_GValAct = value;
			}
		}

		/// <summary>
		/// Determines the required time interval to connect to the Activation Server to update and validate the license.
		/// </summary>
		[Category("Behavior")]
		[Description("Determines the required time interval to connect to the Activation Server to update and validate the license.")]
		public TValidationInterval ValidationInterval
		{
			get
			{
				return m_ValInt;
			}
			set
			{
				m_ValInt = value;
			}
		}

		/// <summary>
		/// Specifies the Web Service URL of the Activation Server for license validation.
		/// </summary>
		[Category("Data")]
		[Description("Specifies the Web Service URL of the Activation Server for license validation.")]
		public string ValidationWebServiceURL
		{
			get
			{
				return m_strValUrl;
			}
			// Whitespace is trimmed, so " x " is stored as "x"; null is stored as null.
			set
			{
				if(value == null)
				{
					this.m_strValUrl = value;
				}
				else
				{
					this.m_strValUrl = value.Trim();
				}
			}
		}

		/// <summary>
		/// The Local Key options
		/// </summary>
		[Category("Behavior")]
		[Description("The Local Key options")]
		public LocalKeyOptions LocalKeyOptions
		{
			get
			{
				return m_LocalKeyOptions;
			}
			// The options object is read at each detection, so changes to it take effect at the
			// next Start.
			set
			{
				m_LocalKeyOptions = value;
			}
		}

		/// <summary>
		/// The Network Key options
		/// </summary>
		[Category("Behavior")]
		[Description("The Network Key options")]
		public NetworkKeyOptions NetworkKeyOptions
		{
			get
			{
				return m_NetworkKeyOptions;
			}
			set
			{
				m_NetworkKeyOptions = value;
			}
		}

		/// <summary>
		/// Specifies the application name.
		/// </summary>
		[Description("Specifies the application name.")]
		public string ApplicationName
		{
			get
			{
				return m_strApplicationName;
			}
			set
			{
				m_strApplicationName = value;
			}
		}

		/// <summary>
		/// Specifies the module name (1-8 characters).
		/// </summary>
		[Description("Specifies the module name (1-8 characters).")]
		public string ModuleName
		{
			get
			{
				return m_strModuleName;
			}
			set
			{
				m_strModuleName = value;
			}
		}

		/// <summary>
		/// Gets the error code.
		/// </summary>
		[Browsable(false)]
		[Description("Gets the error code.")]
		public int ErrCode
		{
			// Read this after a false result from Start or a Detect method to tell a cancel (-1)
			// from an error reported by a key.
			get
			{
				return m_ErrCode;
			}
		}

		/// <summary>
		/// Gets the error string.
		/// </summary>
		[Browsable(false)]
		[Description("Gets the error string.")]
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
		[Browsable(false)]
		[Description("Gets the error type.")]
		public KeyCheck.TErrType ErrType
		{
			get
			{
				return m_ErrType;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Disposes only the designer container before the base Component disposal; the keys
			// are closed through Close.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary> 
		/// Required method for designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion
	}
}
