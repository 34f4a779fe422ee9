/*
 * Status snapshot holding version numbers, time values, counters, protection and licence flags, a
 * serial, a host name and two state codes. Every member is a private field behind a pass-through
 * property with no validation, so the object holds whatever the caller writes. Boolean properties
 * marshal as one-byte values for interop. A copy constructor duplicates every field, and the
 * parameterless constructor leaves numbers at zero, flags false and strings null.
 */
using System.Runtime.InteropServices;

namespace mguardxlib
{
	public class CMGuardxInfo
	{
		/// <summary>
		/// Time values in this class are ulong; the code fixes no unit or epoch, so every writer
		/// and reader must agree on one.
		/// </summary>
		private ulong m_lLastTouch;

		/// <summary>
		/// Version fields are plain uints; this class gives them no internal structure or ordering
		/// rule.
		/// </summary>
		private uint m_iGuardXVersion;

		private uint m_iUpdateVersion;

		private uint m_iScanEngineVersion;

		private uint m_iVDBVersion;

		/// <summary>
		/// VDBDate pairs with VDBVersion only by name; nothing keeps the two consistent.
		/// </summary>
		private ulong m_lVDBDate;

		private uint m_iAntispamVersion;

		private uint m_iSDBVersion;

		private ulong m_lSDBDate;

		/// <summary>
		/// Last and next scan and update times are independent; nothing checks that a next time
		/// lies after the matching last time.
		/// </summary>
		private ulong m_lLastSystemScan;

		private ulong m_lNextSystemScan;

		private ulong m_lLastUpdate;

		private ulong m_lNextUpdate;

		/// <summary>
		/// FoundViruses and TotalVirusCount are separate uints; nothing enforces FoundViruses not
		/// exceeding TotalVirusCount, and a caller adding past uint.MaxValue wraps to zero unless
		/// running in a checked context.
		/// </summary>
		private uint m_iFoundViruses;

		private uint m_iTotalVirusCount;

		/// <summary>
		/// ScanIsRunning is a stored flag, not live state; it stays as last written until a caller
		/// updates it.
		/// </summary>
		private bool m_fScanIsRunning;

		/// <summary>
		/// Each protection flag is independent; turning one on does not touch the other protection
		/// or licensing flags.
		/// </summary>
		private bool m_fSystemProt;

		private bool m_fSystemProtPua;

		private bool m_fMailProt;

		private bool m_fInternetProt;

		private bool m_fSpywareProt;

		private bool m_fDialerProt;

		private bool m_fSpamCheck;

		private bool m_fAutoUpdateEnabled;

		private bool m_fSigQaEnbaled;

		private bool m_fEmailscanLicensed;

		private bool m_fAntispamLicensed;

		/// <summary>
		/// The two expiry flags and LicenseSecondsLeft are stored independently; a caller may set
		/// both flags true, or leave seconds above zero after expiry.
		/// </summary>
		private bool m_fLicenseWillExpire;

		private bool m_fLicenseHasExpired;

		/// <summary>
		/// Being a uint, the seconds count cannot go negative, so expiry has to be read from
		/// LicenseHasExpired rather than from the count.
		/// </summary>
		private uint m_iLicenseSecondsLeft;

		private bool m_fVdbNeedsUpdate;

		private string m_strSerial;

		/// <summary>
		/// MaxBadlistID is a plain uint with no range check.
		/// </summary>
		private uint m_iMaxBadlistID;

		/// <summary>
		/// Kept exactly as given; null after the parameterless constructor.
		/// </summary>
		private string m_strISMHost;

		/// <summary>
		/// SysScan and WatchState are raw uint codes; this class attaches no meaning to their
		/// values.
		/// </summary>
		private uint m_uiSysScan;

		private uint m_uiWatchState;

		public ulong LastTouch
		{
			get
			{
				return m_lLastTouch;
			}
			set
			{
				m_lLastTouch = value;
			}
		}

		public uint GuardXVersion
		{
			get
			{
				return m_iGuardXVersion;
			}
			set
			{
				m_iGuardXVersion = value;
			}
		}

		public uint UpdateVersion
		{
			get
			{
				return m_iUpdateVersion;
			}
			set
			{
				m_iUpdateVersion = value;
			}
		}

		public uint ScanEngineVersion
		{
			get
			{
				return m_iScanEngineVersion;
			}
			set
			{
				m_iScanEngineVersion = value;
			}
		}

		public uint VDBVersion
		{
			get
			{
				return m_iVDBVersion;
			}
			set
			{
				m_iVDBVersion = value;
			}
		}

		public ulong VDBDate
		{
			get
			{
				return m_lVDBDate;
			}
			set
			{
				m_lVDBDate = value;
			}
		}

		public uint AntispamVersion
		{
			get
			{
				return m_iAntispamVersion;
			}
			set
			{
				m_iAntispamVersion = value;
			}
		}

		public uint SDBVersion
		{
			get
			{
				return m_iSDBVersion;
			}
			set
			{
				m_iSDBVersion = value;
			}
		}

		public ulong SDBDate
		{
			get
			{
				return m_lSDBDate;
			}
			set
			{
				m_lSDBDate = value;
			}
		}

		public ulong LastSystemScan
		{
			get
			{
				return m_lLastSystemScan;
			}
			set
			{
				m_lLastSystemScan = value;
			}
		}

		public ulong NextSystemScan
		{
			get
			{
				return m_lNextSystemScan;
			}
			set
			{
				m_lNextSystemScan = value;
			}
		}

		public ulong LastUpdate
		{
			get
			{
				return m_lLastUpdate;
			}
			set
			{
				m_lLastUpdate = value;
			}
		}

		public ulong NextUpdate
		{
			get
			{
				return m_lNextUpdate;
			}
			set
			{
				m_lNextUpdate = value;
			}
		}

		public uint FoundViruses
		{
			get
			{
				return m_iFoundViruses;
			}
			set
			{
				m_iFoundViruses = value;
			}
		}

		public uint TotalVirusCount
		{
			get
			{
				return m_iTotalVirusCount;
			}
			set
			{
				m_iTotalVirusCount = value;
			}
		}

		public bool ScanIsRunning
		{
            // The U1 attributes on each bool getter and setter make interop pass a single byte
            // rather than the four-byte Win32 BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fScanIsRunning;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fScanIsRunning = value;
			}
		}

		public bool SystemProt
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fSystemProt;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fSystemProt = value;
			}
		}

		public bool SystemProtPua
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fSystemProtPua;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fSystemProtPua = value;
			}
		}

		public bool MailProt
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fMailProt;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fMailProt = value;
			}
		}

		public bool InternetProt
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fInternetProt;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fInternetProt = value;
			}
		}

		public bool SpywareProt
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fSpywareProt;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fSpywareProt = value;
			}
		}

		public bool DialerProt
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fDialerProt;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fDialerProt = value;
			}
		}

		public bool SpamCheck
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fSpamCheck;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fSpamCheck = value;
			}
		}

		public bool AutoUpdateEnabled
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fAutoUpdateEnabled;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fAutoUpdateEnabled = value;
			}
		}

		public bool SigQaEnbaled
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fSigQaEnbaled;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fSigQaEnbaled = value;
			}
		}

		public bool EmailscanLicensed
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fEmailscanLicensed;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fEmailscanLicensed = value;
			}
		}

		public bool AntispamLicensed
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fAntispamLicensed;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fAntispamLicensed = value;
			}
		}

		public bool LicenseWillExpire
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fLicenseWillExpire;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fLicenseWillExpire = value;
			}
		}

		public bool LicenseHasExpired
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fLicenseHasExpired;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fLicenseHasExpired = value;
			}
		}

		public uint LicenseSecondsLeft
		{
			get
			{
				return m_iLicenseSecondsLeft;
			}
			set
			{
				m_iLicenseSecondsLeft = value;
			}
		}

		/// <summary>
		/// VdbNeedsUpdate is stored, not computed from VDBVersion or VDBDate; changing those does
		/// not update it.
		/// </summary>
		public bool VdbNeedsUpdate
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fVdbNeedsUpdate;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fVdbNeedsUpdate = value;
			}
		}

		public string Serial
		{
			get
			{
				return m_strSerial;
			}
			set
			{
				m_strSerial = value;
			}
		}

		public uint MaxBadlistID
		{
			get
			{
				return m_iMaxBadlistID;
			}
			set
			{
				m_iMaxBadlistID = value;
			}
		}

		public string ISMHost
		{
			get
			{
				return m_strISMHost;
			}
			set
			{
				m_strISMHost = value;
			}
		}

		public uint SysScan
		{
			get
			{
				return m_uiSysScan;
			}
			set
			{
				m_uiSysScan = value;
			}
		}

		public uint WatchState
		{
			get
			{
				return m_uiWatchState;
			}
			set
			{
				m_uiWatchState = value;
			}
		}

		/// <summary>
		/// Copies all 36 fields one by one, so the new instance is independent for every value-type
		/// field; the two strings are shared, which is harmless since strings are immutable. A null
		/// argument throws NullReferenceException.
		/// </summary>
		public CMGuardxInfo(CMGuardxInfo guardxinfo)
		{
			m_lLastTouch = guardxinfo.m_lLastTouch;
			m_iGuardXVersion = guardxinfo.m_iGuardXVersion;
			m_iUpdateVersion = guardxinfo.m_iUpdateVersion;
			m_iScanEngineVersion = guardxinfo.m_iScanEngineVersion;
			m_iVDBVersion = guardxinfo.m_iVDBVersion;
			m_lVDBDate = guardxinfo.m_lVDBDate;
			m_iAntispamVersion = guardxinfo.m_iAntispamVersion;
			m_iSDBVersion = guardxinfo.m_iSDBVersion;
			m_lSDBDate = guardxinfo.m_lSDBDate;
			m_lLastSystemScan = guardxinfo.m_lLastSystemScan;
			m_lNextSystemScan = guardxinfo.m_lNextSystemScan;
			m_lLastUpdate = guardxinfo.m_lLastUpdate;
			m_lNextUpdate = guardxinfo.m_lNextUpdate;
			m_iFoundViruses = guardxinfo.m_iFoundViruses;
			m_iTotalVirusCount = guardxinfo.m_iTotalVirusCount;
			m_fScanIsRunning = guardxinfo.m_fScanIsRunning;
			m_fSystemProt = guardxinfo.m_fSystemProt;
			m_fSystemProtPua = guardxinfo.m_fSystemProtPua;
			m_fMailProt = guardxinfo.m_fMailProt;
			m_fInternetProt = guardxinfo.m_fInternetProt;
			m_fSpywareProt = guardxinfo.m_fSpywareProt;
			m_fDialerProt = guardxinfo.m_fDialerProt;
			m_fSpamCheck = guardxinfo.m_fSpamCheck;
			m_fAutoUpdateEnabled = guardxinfo.m_fAutoUpdateEnabled;
			m_fSigQaEnbaled = guardxinfo.m_fSigQaEnbaled;
			m_fEmailscanLicensed = guardxinfo.m_fEmailscanLicensed;
			m_fAntispamLicensed = guardxinfo.m_fAntispamLicensed;
			m_fLicenseWillExpire = guardxinfo.m_fLicenseWillExpire;
			m_fLicenseHasExpired = guardxinfo.m_fLicenseHasExpired;
			m_iLicenseSecondsLeft = guardxinfo.m_iLicenseSecondsLeft;
			m_fVdbNeedsUpdate = guardxinfo.m_fVdbNeedsUpdate;
			m_strSerial = guardxinfo.m_strSerial;
			m_iMaxBadlistID = guardxinfo.m_iMaxBadlistID;
			m_strISMHost = guardxinfo.m_strISMHost;
			// WatchState is copied before SysScan, the reverse of declaration order; order does
			// not matter because each assignment is independent.
			m_uiWatchState = guardxinfo.m_uiWatchState;
			m_uiSysScan = guardxinfo.m_uiSysScan;
		}

		/// <summary>
		/// Leaves every field at its default: zero for numbers, false for flags, null for Serial
		/// and ISMHost.
		/// </summary>
		public CMGuardxInfo()
		{
		}
	}
}
