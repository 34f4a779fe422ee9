/*
 * Declares the value sets the client library shares: chart layout choices, database and trigger
 * actions, entry and detection states, log classes, removal hints, command return codes, virus
 * list actions, task states and Windows versions, plus the IMClientComm contract for a client
 * connection and its logging. Command outcomes travel as CMStdReturnValue, which CMCmdCompResult
 * keeps in retValue. CMLogType levels reach IMClientComm.Log as a plain uint, so callers cast
 * them. Where an enum's lowest name is not 0, a default or zero-filled value matches no name.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.XPath;


namespace mguardxlib
{
    /// <summary>
    /// M_CHART_ORDER_NONE is 0, so a chart setting left unset reads as unordered.
    /// </summary>
    public enum CMChartDataOrder
    {
        M_CHART_ORDER_NONE = 0,
        M_CHART_ORDER_ASCENDING = 1,
        M_CHART_ORDER_DESCENDING = 2,
    }

    public enum CMChartDataTarget
    {
        M_CHART_TARGET_NONE = 0,
        M_CHART_TARGET_HOST = 1,
        M_CHART_TARGET_VIRUS = 2,
        M_CHART_TARGET_ONLINE = 3,
        M_CHART_TARGET_INFECTED = 4,
        M_CHART_TARGET_ADMINISTRATED = 5,
    }

    public enum CMChartDataType
    {
        M_CHART_TYPE_NONE = 0,
        M_CHART_TYPE_ALL = 1,
        M_CHART_TYPE_TOP = 2,
        M_CHART_TYPE_TOP_COUNT = 3,
        M_CHART_TYPE_PER = 4,
    }

    /// <summary>
    /// Values 1 to 8 run row by row from top left to bottom right with no centre position; 0 means
    /// no legend position.
    /// </summary>
    public enum CMChartLegendPosition
    {
        M_LP_NONE = 0,
        M_LP_TOP_LEFT = 1,
        M_LP_TOP = 2,
        M_LP_TOP_RIGHT = 3,
        M_LP_LEFT = 4,
        M_LP_RIGHT = 5,
        M_LP_BOTTOM_LEFT = 6,
        M_LP_BOTTOM = 7,
        M_LP_BOTTOM_RIGHT = 8,
    }

    /// <summary>
    /// Pie shapes occupy 1 to 3 and bar shapes 11 to 14, so the two groups never share a number and
    /// a shape value alone shows which group it belongs to.
    /// </summary>
    public enum CMChartShape
    {
        M_CS_NONE = 0,
        M_CS_PIE_FILL = 1,
        M_CS_PIE_SLICE = 2,
        M_CS_PIE_EMPTY = 3,
        M_CS_BAR_HOR = 11,
        M_CS_BAR_HOR_STACK = 12,
        M_CS_BAR_VERT = 13,
        M_CS_BAR_VERT_STACK = 14,
    }

    public enum CMChartType
    {
        M_CT_NONE = 0,
        M_CT_PIE = 1,
        M_CT_BAR = 2,
        M_CT_LINE = 3,
    }

    /// <summary>
    /// Numbering starts at 1, so default(CMDatabaseChangeAction), which is 0, is none of the named
    /// actions.
    /// </summary>
    public enum CMDatabaseChangeAction
    {
        M_DB_NOTHING = 1,
        M_DB_INSERT = 2,
        M_DB_UPDATE = 3,
        M_DB_DELETE = 4,
    }

    /// <summary>
    /// Numbering starts at 0 here, unlike CMDatabaseChangeAction, so the same word maps to
    /// different numbers (update is 1 here and 3 there) and a cast between the two enums does not
    /// keep the meaning.
    /// </summary>
    public enum CMDbTriggerAction
    {
        M_ADD = 0,
        M_UPDATE = 1,
        M_REMOVE = 2,
    }

    public enum CMDbTriggerType
    {
        M_FILESHARES = 0,
        M_LDAP = 1,
    }

    public enum CMEntryStatus
    {
        M_ENTRYSTATUS_EXIST = 0,
        M_ENTRYSTATUS_NOT_EXIST = 1,
        M_ENTRYSTATUS_REMOVED = 2,
        M_ENTRYSTATUS_REMOVED_NOBACKUP = 3,
        M_ENTRYSTATUS_EMAIL = 4,
        M_ENTRYSTATUS_EMAIL_NOBACKUP = 5,
        M_ENTRYSTATUS_SHAREPOINT = 6,
        M_ENTRYSTATUS_SHAREPOINT_REMOVED = 7,
        M_ENTRYSTATUS_IGNORE = 8,
    }

    public enum CMFoundType
    {
        FOUNDTYPE_VIRUS = 0,
        FOUNDTYPE_PUA = 1,
    }

    /// <summary>
    /// The first five names are masks of one hex digit each; the named flags below sit inside them,
    /// so masking tests the class, e.g. keAction_Info 0x400 &amp; MLOG_INFO 0xF00 gives 0x400,
    /// non-zero, while 0x400 &amp; MLOG_ALERT 0xF gives 0.
    /// </summary>
    public enum CMLogType
    {
        MLOG_ALERT = 0xF,
        MLOG_WARN = 0xF0,
        MLOG_INFO = 0xF00,
        MLOG_DBG = 0xF000,
        MLOG_SYS = 0xF0000,
        /// <summary>
        /// Critical runtime error, such as an infection found; a bit of the MLOG_ALERT digit.
        /// </summary>
        keRuntime_Crit = 0x1,
        /// <summary>
        /// Runtime event at an external interface, such as a mail client add-in; a bit of the
        /// MLOG_ALERT digit.
        /// </summary>
        keRuntime_Ext_If = 0x2,
        /// <summary>
        /// Information about an e-mail; a bit of the MLOG_INFO digit.
        /// </summary>
        keInfo_Email = 0x100,
        /// <summary>
        /// Runtime event of the virus scan; a bit of the MLOG_INFO digit.
        /// </summary>
        keRuntime_Virus = 0x200,
        /// <summary>
        /// Information about an action taken; a bit of the MLOG_INFO digit.
        /// </summary>
        keAction_Info = 0x400,
        /// <summary>
        /// Detail of an uninterrupted run, for debugging; a bit of the MLOG_DBG digit.
        /// </summary>
        keRuntime_Uninterrupt = 0x1000,
    }

    /// <summary>
    /// Values 1 to 4 and 9 match CMVirusListAction values whose names end the same way; 5, 6 and 8
    /// have no value there, and 7 meets VLA_REMOVE under a different name.
    /// </summary>
    public enum CMRemoverHint
    {
        TIPTYPE_UNDEFINED = 0,
        TIPTYPE_DELETE = 1,
        TIPTYPE_BACKUP_AND_DELETE = 2,
        TIPTYPE_CLEAN_SYSTEM = 3,
        TIPTYPE_TMP_IGNORE = 4,
        TIPTYPE_CANT_REMOVE = 5,
        TIPTYPE_POSSIBLE_NOVIRUS = 6,
        TIPTYPE_CALLRMV = 7,
        TIPTYPE_CALLRMVEX = 8,
        TIPTYPE_IGNORE = 9,
    }

    public enum CMRolloutAction
    {
        Finish = 0,
        Start = 1,
    }

    public enum CMScanManagerExclusionHandling
    {
        ExclusionsUndecided = 0,
        ExclusionsScan = 1,
        ExclusionsNotScan = 2,
    }

    public enum CMStandardChart
    {
        M_SC_NO = 0,
        M_SC_MANAGED_HOSTS = 1,
        M_SC_ONLINE_HOSTS = 2,
        M_SC_INFECTED_HOSTS = 3,
        M_SC_VIRUS_TOP_5 = 4,
        M_SC_VIRUS_PER_OS = 5,
    }

    /// <summary>
    /// RV_OK is 100, not 0, so default(CMStdReturnValue), such as an unassigned
    /// CMCmdCompResult.retValue, is 0 and matches no name.
    /// </summary>
    public enum CMStdReturnValue
    {
        RV_INITIALIZATION_INCOMPLETE = 1,
        RV_PIPEIO_ERROR = 2,
        RV_NOT_SEND = 3,
        RV_CANCELED = 4,
        RV_PERMISSION_DENIED = 5,
        RV_OK = 100,
        /// <summary>
        /// This name and the eleven after it, down to RV_ERROR_SENDING, all equal 101, so a
        /// returned 101 cannot say which of them occurred, ToString gives only one name, and a
        /// switch cannot list two of them as separate cases.
        /// </summary>
        RV_UNKNOWN_COMMAND = 101,
        RV_PROFILE_NAME_EMPTY = 101,
        RV_ERROR_CREATING_ZIP = 101,
        RV_PROFILE_NAME_INVALID = 101,
        RV_PROFILE_HANDLING_ERROR = 101,
        RV_NO_BINARYUPDATE_AVAILABLE = 101,
        RV_ERR_DELETING_LICENSE = 101,
        RV_ERR_DELETING_ISMX_SECTION = 101,
        RV_ERROR_COUNTING_FILES = 101,
        RV_ERROR_CLEANING = 101,
        RV_ERROR_EMPTY_QUERY = 101,
        RV_ERROR_SENDING = 101,
        RV_NO_SERIAL = 102,
        RV_NO_RESULT = 102,
        RV_ERROR_CREATING_PROCESS_2 = 102,
        RV_LICENSE_NO_LIC_AVAILABLE = 102,
        RV_LICENSE_CANNOT_VALIDATE_102 = 102,
        RV_ERROR_SCAN_RUNNING = 102,
        RV_LICENSE_ERROR_LOADING = 103,
        RV_ERR_DELETING_LICENSES = 103,
        RV_ERROR_SCAN_REMOVABLE_MEDIUM = 103,
        RV_ERROR_READING_DRIVE = 103,
        RV_ERROR_INTERNAL = 104,
        RV_ERROR_SCANNING_SPAM = 104,
        RV_LICENSE_EXISTS = 105,
        RV_SEND_ERROR = 106,
        RV_ERROR_SCANNING_NOT_ALLOWED = 107,
        RV_ERROR_READING_FILE = 110,
        RV_ERROR_CREATING_FILE = 110,
        RV_ERROR_CREATING_PROCESS = 110,
        RV_ERROR_SL_NOT_EXISTS = 110,
        RV_ERROR_ADDING_FILES = 111,
        RV_ERROR_MOVING_FILE = 112,
        RV_ERROR_EMPTY_FILE = 113,
        RV_ERROR_RELOADING_VDB = 114,
        RV_ERROR_WRITING_FILE = 115,
        RV_ERROR_CONTAINS_EXCLUSIONS = 116,
        RV_ERROR_SUPPORTZIP_WITHOUT_DBBACKUP = 117,
        RV_ERR_SAVING_HOSTDATA = 120,
        RV_CORRUPT_FILE_VERSION = 120,
        /// <summary>
        /// Equal to the 110 codes above, as RV_EMPTY_HOSTLIST below is, even though it stands apart
        /// from them; all six names are one value.
        /// </summary>
        RV_OPENFILE_FAILED = 110,
        RV_UP2DATE = 130,
        RV_INVALID_HOST = 140,
        RV_NOT_AN_UPDATE_SERVER = 141,
        RV_UNKOWN_GROUP = 150,
        RV_CANNOT_ADD_HOST = 180,
        RV_CANNOT_DELETE_HOST = 181,
        RV_CANNOT_MOVE_HOST = 182,
        RV_EMPTY_HOSTLIST = 110,
        RV_HOSTDATA_NA = 130,
        RV_TOO_MANY_LISTENERS = 170,
        RV_CANNOT_REGISTER_OBSERVER = 170,
        RV_CANNOT_UNREGISTER_OBSERVER = 180,
        RV_EMPTY_PASSWORD = 190,
        RV_NO_MODULE = 200,
        RV_INVALID_LICENSESTORE = 220,
        /// <summary>
        /// RV_PERMISSION_DENIED is 5 and this one is 404, so a comparison against either name does
        /// not match the other.
        /// </summary>
        RV_PERMISSION_DENIED_404 = 404,
        RV_ERR_READING_VU_BINARY = 230,
        RV_CANNOT_OPEN_LOG = 230,
        RV_ERROR_FETCHING_DATA = 250,
        /// <summary>
        /// Values from 200 to 290 are reused across unrelated names: 260, for example, is
        /// RV_ERR_SAVING_CONF, RV_NO_ISMX_LICENSE and RV_LICENSEFILE_NA, so a returned 260 alone
        /// does not tell them apart.
        /// </summary>
        RV_ERR_SAVING_CONF = 260,
        RV_ERR_DELETING_CONF = 270,
        RV_UNKOWN_CONFIG = 280,
        RV_ERR_CONFIG_ALREADY_EXISTS = 290,
        /// <summary>
        /// Distinct from RV_LICENSE_CANNOT_VALIDATE_102, which is 102, so each needs its own test.
        /// </summary>
        RV_LICENSE_CANNOT_VALIDATE = 255,
        RV_NO_ISMX_LICENSE = 260,
        RV_LICENSE_EXPIRED = 270,
        RV_CANNOT_COPY_TO_SHARE = 280,
        RV_NO_PASSWORD_SET = 200,
        RV_WRONG_PASSWORD = 210,
        /// <summary>
        /// RV_COMMENT_REQUIRED and RV_ITIL_COMMENT_REQUIRED are one value, as are the two 352 names
        /// below, while RV_RfC_REQUIRED alone holds 351.
        /// </summary>
        RV_COMMENT_REQUIRED = 350,
        RV_ITIL_COMMENT_REQUIRED = 350,
        RV_RfC_REQUIRED = 351,
        RV_COMMENT_AND_RfC_REQUIRED = 352,
        RV_ITIL_COMMENT_AND_RfC_REQUIRED = 352,
        RV_UPDATE_RUNNING = 300,
        RV_OLD_UPDATEVERSION = 310,
        RV_WRONG_CLIENTVERSION = 320,
        RV_OLD_SERVERVERSION = 330,
        RV_OLD_VUVERSION = 340,
        RV_NO_SUCH_DIFF = 220,
        RV_NO_BINARYUPDATE_ALLOWED = 230,
        RV_INVALID_SETTING = 240,
        RV_DOTNETBIN_NA = 250,
        RV_LICENSEFILE_NA = 260,
        RV_LICENSEFILE_CORRUPT = 270,
        RV_IKCLEANUP_NA = 280,
        RV_CLIENTLIMIT_REACHED = 400,
        RV_ALREADY_MANAGED = 410,
        RV_NOT_YOUR_CLIENT = 420,
        RV_CLIENT_NOT_MANAGED = 430,
        RV_CLIENTLIMIT_EXCEEDED = 440,
        RV_INCOMPLETE = 500,
        RV_ERROR_CLEANING_SYTEM = 600,
        RV_ERROR_INVALID_FILE_HANDLE = 800,
        RV_ERROR_RAS_NO_CONNECTION = 1000,
        RV_ERROR = 666,
        RV_LICENSE_ISNOT_BEST = 271,
        RV_ROLLOUT_ISRUNNING = 705,
        RV_ERROR_INVALID_LOGIN = 2000,
        RV_TIMEOUT_OCCURRED = 5000,
        RV_CONNECTION_OK_SERVICE_NOT_INSTALLED = 5001,
    }

    /// <summary>
    /// Declaration order does not follow value: VLA_IGNORE is 9 yet comes after VLA_RESTORE at 100,
    /// so sorting by value puts VLA_RESTORE last.
    /// </summary>
    public enum CMVirusListAction
    {
        VLA_NOP = 0,
        VLA_DELETE = 1,
        VLA_BACKUP_AND_DELETE = 2,
        VLA_CLEAN_SYSTEM = 3,
        VLA_TMP_IGNORE = 4,
        VLA_REMOVE = 7,
        VLA_RESTORE = 100,
        VLA_IGNORE = 9,
    }

    /// <summary>
    /// Session getters return ValueType, so each result arrives boxed and the caller must unbox it
    /// to the right value type; the bool parameter and results marshal as one byte through
    /// MarshalAs U1.
    /// </summary>
    public unsafe interface IMClientComm
    {
        ValueType GetComm();
        ValueType GetInitSession([MarshalAs(UnmanagedType.U1)] bool fReconnect);
        ValueType GetInitSession();
        ValueType GetObserverSession();
        [return: MarshalAs(UnmanagedType.U1)]
        bool StartObserverSession();
        void StopObserverSession();
        [return: MarshalAs(UnmanagedType.U1)]
        bool IsWatcherConnected();
        void SetEventHWND(ValueType hEventWND);
        /// <summary>
        /// Log and LogInfo come in managed string and raw sbyte pointer forms; the pointer forms
        /// need an unsafe context at the call site and the bytes they point to must stay valid for
        /// the call.
        /// </summary>
        void Log(uint dwType, string LogTxt);
        void Log(uint dwType, sbyte* pszLog);
        void LogDebug(string LogTxt);
        void LogInfo(sbyte* pszLog1, sbyte* pszLog2);
        void LogWindowsVersion();
    }

    /// <summary>
    /// TS_UNKNOWN is 0, so a task state left unset reads as unknown rather than as any stage.
    /// </summary>
    public enum MTaskState
    {
        TS_UNKNOWN = 0,
        TS_PENDING = 1,
        TS_ACTIVE = 2,
        TS_WAITING = 3,
        TS_PROCESSED_COMPLETE = 4,
        TS_PROCESSED_INCOMPLETE = 5,
    }

    /// <summary>
    /// Windows7 is 0, so an unset OSVersion reads as Windows7, and no name stands for an unknown
    /// version.
    /// </summary>
    public enum OSVersion
    {
        Windows7 = 0,
        WindowsServ2008R2 = 1,
        WindowsServ2008 = 2,
        WindowsVista = 3,
        WindowsServer2003R2 = 4,
        WindowsHomeServer = 5,
        WindowsServer2003 = 6,
        WindowsXPProfx64 = 7,
        WindowsXP = 8,
        Windows2000 = 9,
    }
}
