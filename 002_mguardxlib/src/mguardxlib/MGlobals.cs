/*
 * Defines plain data holders for antivirus management state: scan progress, license details,
 * detected and known viruses, server settings, email report schedules, task records, host status,
 * LDAP queries and per-host settings. MGlobals adds two static day counts that any code can change
 * at run time. The classes hold no logic beyond defaults and copying. Several classes offer a
 * parameterless constructor and a copy constructor that copies each member one by one, sharing
 * string references. Only EmailReport_managed copies a collection into a new list. Bool properties
 * with MarshalAs(U1) on their accessors are marshaled as one-byte values when passed to native
 * code.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security.Cryptography;

namespace mguardxlib {
 /**
 * Random parameters and values
 */  
 public class MGlobals {

#region Defines

  /** Number of days until the VDB is considered to be outdated **/
  public static uint VdbValidityPeriod = 7;

  /** Number of days before the license is expires where we start logging a warning **/
  public static uint LicenseExpireWarningDays = 14;

#endregion

}

  /**
   * Additional information about the current scan on a client.
   **/
  public class CMScanInformation
  {
    /// <summary>
    /// Start and finish times (WhenStarted, WhenFinished) are kept as text rather than numeric
    /// timestamps, so no parsing or time-zone handling happens in this class.
    /// </summary>
    public string ProfileName {get; set;}
    public string WhenStarted {get; set;}
    /// <summary>
    /// MarshalAs(U1) on both accessors makes the flag cross to native code as a one-byte bool
    /// instead of the default four-byte form; the same pattern repeats on the other bool properties
    /// that carry it.
    /// </summary>
    public bool IsRunning { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
    public bool IsPaused { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
    public bool IsScheduledExecution { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
    public bool WillShutdownAfterScan { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
    public string CurrentPath { get; set; }
    /// <summary>
    /// The three counters are signed ints set by whoever fills the object; nothing here keeps them
    /// consistent with each other or non-negative.
    /// </summary>
    public int NumFilesScanned { get; set; }
    public int NumVirusesFound { get; set; }
    public int NumFilesCounted { get; set; }
    public string WhenFinished { get; set; }
  } // CMScanInformation

  /**
   * CMAction
   **/
  public class CMAction
  {
    /// <summary>
    /// Plain public fields with no constructor: a new CMAction has Hostname null, LocalId 0 and
    /// Type at its enum's zero value until the caller assigns them.
    /// </summary>
    public string Hostname;
    public UInt32 LocalId;
    public CMVirusListAction Type;
  } // CMAction

  /**
   * Standard return message
   **/
  public class CMReturnMessage
  {
    /// <summary>
    /// Stores the status value and its text together so one object can be returned as the outcome
    /// of an operation.
    /// </summary>
    public CMReturnMessage(CMStdReturnValue val, string msg) {
      Value = val;
      Message = msg;
    }

    /// <summary>
    /// Leaves Value at the enum's zero value and Message null, so code reading a default instance
    /// must handle a null Message.
    /// </summary>
    public CMReturnMessage() {
    }
    public CMStdReturnValue Value;
    public string Message;

  } // CMReturnMessage

  /**
   * Class to hold the information about a license.
   **/
  public class CMLicenseInfo
  {
    public string Product { get; set; }
    public string Serial { get; set; }
    public string Owner { get; set; }

    /** Milliseconds since unix epoch **/
    public UInt64 EndDate { get; set; }

    /** License flags, bit meaning: LicenseFlags **/
    public UInt32 Flags { get; set; }

    /// <summary>
    /// Marshaled as a one-byte bool like the other flags; it is copied by both copy constructors
    /// below.
    /// </summary>
    public bool IsBest { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }
    public string DealerName { get; set; }
    public string DealerUrl { get; set; }

    /// <summary>
    /// Copies every property of newData into the new instance. newData is passed by ref only to
    /// take the caller's variable: it is read and never reassigned, so the caller's reference is
    /// unchanged. A null newData throws a NullReferenceException on the first read.
    /// </summary>
    public CMLicenseInfo(ref CMLicenseInfo newData)
    {
      this.Product = newData.Product;
      this.Serial = newData.Serial;
      this.Owner = newData.Owner;
      this.EndDate = newData.EndDate;
      this.Flags = newData.Flags;
      this.IsBest = newData.IsBest;
      this.DealerName = newData.DealerName;
      this.DealerUrl = newData.DealerUrl;
    } // LicenseInfo

    /// <summary>
    /// Same member-by-member copy as the ref overload, but callable with any expression rather than
    /// an assignable variable; both must be updated together when a property is added, or the new
    /// property keeps its default in copies.
    /// </summary>
    public CMLicenseInfo(CMLicenseInfo newData)
    {
      this.Product = newData.Product;
      this.Serial = newData.Serial;
      this.Owner = newData.Owner;
      this.EndDate = newData.EndDate;
      this.Flags = newData.Flags;
      this.IsBest = newData.IsBest;
      this.DealerName = newData.DealerName;
      this.DealerUrl = newData.DealerUrl;
    } // LicenseInfo

    /// <summary>
    /// All strings start null, EndDate and Flags start at 0 and IsBest starts false.
    /// </summary>
    public CMLicenseInfo() {}
  } // CMLicenseInfo

  /**
   * CMVirusRef
   **/
  public class CMVirusRef
  {
    public string Hostname { get; set; }
    public UInt32 LocalId { get; set; }
    public UInt32 SigId { get; set; }
    public string Name { get; set; }
    public string Filepath { get; set; }
    public string Filename { get; set; }
    public UInt32 FileSize { get; set; }
    public CMEntryStatus Status { get; set; }
    public CMRemoverHint RemoverHint { get; set; }
    public string RemoverTxt { get; set; }
    public UInt64 Timestamp { get; set; }
    public CMFoundType FoundType { get; set; }

    /// <summary>
    /// Each ref string parameter is only read, so the caller's variables are left unchanged; ref
    /// only forces the caller to pass variables rather than literals or expressions. FileSize is a
    /// UInt32, so it holds sizes up to 4,294,967,295 bytes.
    /// </summary>
    public CMVirusRef(ref string hostname, UInt32 localId, UInt32 sigId, ref string name, ref string filepath,
                      ref string filename, UInt32 fileSize, CMEntryStatus status, CMRemoverHint removerHint,
                      ref string removerTxt, UInt64 timestamp, CMFoundType foundType)
    {
      this.Hostname = hostname;
      this.LocalId = localId;
      this.SigId = sigId;
      this.Name = name;
      this.Filepath = filepath;
      this.Filename = filename;
      this.FileSize = fileSize;
      this.RemoverTxt = removerTxt;
      this.Timestamp = timestamp;
      this.Status = status;
      this.RemoverHint = removerHint;
      this.FoundType = foundType;
    }

    /// <summary>
    /// Copies all twelve properties from virus; the ref parameter is read and never reassigned, and
    /// the strings are shared with the source.
    /// </summary>
    public CMVirusRef(ref CMVirusRef virus)
    {
      this.Hostname = virus.Hostname;
      this.LocalId = virus.LocalId;
      this.SigId = virus.SigId;
      this.Name = virus.Name;
      this.Filepath = virus.Filepath;
      this.Filename = virus.Filename;
      this.FileSize = virus.FileSize;
      this.RemoverTxt = virus.RemoverTxt;
      this.Timestamp = virus.Timestamp;
      this.Status = virus.Status;
      this.RemoverHint = virus.RemoverHint;
      this.FoundType = virus.FoundType;
    }

    /// <summary>
    /// Leaves every string null, every number 0 and each enum at its zero value.
    /// </summary>
    public CMVirusRef() {}

  } // CMVirusRef

  /**
   * CMKnownVirusRef
   **/
  public class CMKnownVirusRef
  {
    /// <summary>
    /// The parameters share their names with the properties, so this. selects the property. There
    /// is no parameterless constructor, so every instance is created with both values supplied.
    /// </summary>
    public CMKnownVirusRef(UInt32 LocalId, CMEntryStatus Status)
    {
      this.LocalId = LocalId;
      this.Status = Status;
    }
    public UInt32 LocalId {get; set;}
    public CMEntryStatus Status { get; set; }
  } // KnownVirusRef

  /** ManagedISMXSettings **/
  public class CMISMXSettings
  {
    /**
     * Path to share on server with updates.
     **/
    public string SharePath { get; set; }

    // Portnumber
    public ushort ServerPort { get; set; }

    /** Portnummer of the update port on the client. **/
    public ushort ClientUpdatePort { get; set; }

    /** Force the client to run an update. **/
    public bool IsmxForceUpdate { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /** Always force the use of TCP connections when the client updates. **/
    public bool ForceTcpClientUpdate { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerTarget::RequestITILComment */
    public bool RequestITILComment { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* Targets: Email Notification. */
    public bool Mail_Notify { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerTarget::Mail_Auth */
    public bool Mail_Auth { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerTarget::Mail_Server */
    public string Mail_Server { get; set; }

    /* ESMPServerTarget::Mail_User */
    public string Mail_User { get; set; }

    /* ESMPServerTarget::Mail_Password */
    public string Mail_Password { get; set; }

    /* ESMPServerTarget::Mail_Recipient */
    public string Mail_Recipient { get; set; }

    /* ESMPServerTarget::Mail_Sender */
    public string Mail_Sender { get; set; }

    /* ESMPServerTarget::Mail_Type_Virus */
    public bool Mail_Type_Virus { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerTarget::Mail_Type_OldVdb */
    public bool Mail_Type_OldVdb { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerTarget::Mail_Type_OldClientVdb */
    public bool Mail_Type_OldClientVdb { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerTarget::Mail_Type_NewClient */
    public bool Mail_Type_NewClient { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerTarget::Httpproxy_Server */
    public string Proxy_Server { get; set; }

    /* ESMPServerTarget::Httpproxy_Port */
    public ushort Proxy_Port { get; set; }

    /* ESMPServerTarget::Httpproxy_Username */
    public string Proxy_User { get; set; }

    /* ESMPServerTarget::Httpproxy_Password */
    public string Proxy_Password { get; set; }

    /* ESMPServerTarget::AutoAddTarget */
    public bool AutoAdd { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerTarget::EnableITILLogChanges */
    public bool EnableITILLogChanges { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerTarget::RequestITILRfCID */
    public bool RequestITILRfCID { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPModules::ConfigurationFileAlert_informUser */
    public bool Configfile_InformUser { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPModules::ConfigurationFileAlert_useOwnOptions */
    public bool Configfile_UseOwnConfig { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPConfig::QualityReportEnable */
    public bool QualityReport { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    /* ESMPServerPerformance::maxClients */
    public uint PerformanceMaxConnections { get; set; }

    /* ESMPServerPerformance::maxDownloads */
    public uint PerformanceMaxDownloads { get; set; }

    /* enableDebugLogging */
    public bool EnableDebugLogging { [return: MarshalAs(UnmanagedType.U1)] get; [param: MarshalAs(UnmanagedType.U1)] set; }

    public string Mail_Admin_Mailbox { get; set; }

    /// <summary>
    /// Copies all 31 properties one by one; the order has no effect because every setter only
    /// stores its value. A property added to the class must also be added here, or copies keep its
    /// default. A null newData throws a NullReferenceException on the first read.
    /// </summary>
    public CMISMXSettings(CMISMXSettings newData)
    {
      this.AutoAdd = newData.AutoAdd;
      this.ClientUpdatePort = newData.ClientUpdatePort;
      this.Configfile_InformUser = newData.Configfile_InformUser;
      this.Configfile_UseOwnConfig = newData.Configfile_UseOwnConfig;
      this.EnableITILLogChanges = newData.EnableITILLogChanges;
      this.ForceTcpClientUpdate = newData.ForceTcpClientUpdate;
      this.IsmxForceUpdate = newData.IsmxForceUpdate;
      this.Mail_Auth = newData.Mail_Auth;
      this.Mail_Notify = newData.Mail_Notify;
      this.Mail_Password = newData.Mail_Password;
      this.Mail_Recipient = newData.Mail_Recipient;
      this.Mail_Sender = newData.Mail_Sender;
      this.Mail_Server = newData.Mail_Server;
      this.Mail_Type_NewClient = newData.Mail_Type_NewClient;
      this.Mail_Type_OldClientVdb = newData.Mail_Type_OldClientVdb;
      this.Mail_Type_OldVdb = newData.Mail_Type_OldVdb;
      this.Mail_Type_Virus = newData.Mail_Type_Virus;
      this.Mail_User = newData.Mail_User;
      this.Proxy_Password = newData.Proxy_Password;
      this.Proxy_Port = newData.Proxy_Port;
      this.Proxy_Server = newData.Proxy_Server;
      this.Proxy_User = newData.Proxy_User;
      this.QualityReport = newData.QualityReport;
      this.RequestITILComment = newData.RequestITILComment;
      this.RequestITILRfCID = newData.RequestITILRfCID;
      // Both ports are ushort values, limited to 0 through 65,535.
      this.ServerPort = newData.ServerPort;
      this.SharePath = newData.SharePath;
      this.PerformanceMaxConnections = newData.PerformanceMaxConnections;
      this.PerformanceMaxDownloads = newData.PerformanceMaxDownloads;
      this.EnableDebugLogging = newData.EnableDebugLogging;
      this.Mail_Admin_Mailbox = newData.Mail_Admin_Mailbox;
    }

    /// <summary>
    /// Leaves every flag false, every port and limit 0 and every string null.
    /// </summary>
    public CMISMXSettings() {}
  }

  // ManagedISMX

  /**
   * EmailReport_managed
   **/
  public class EmailReport_managed
  {
    /** Name of the report **/
    public string ReportName;

    /** Email list **/
    public List<string> EmailAdrList;

    /** Type of the report **/
    public REPORT_TYPE Type;

    /** Hour when the report should trigger (scheduled type only) **/
    public uint Hour;

    /** Minute when the report should trigger (scheduled type only) **/
    public uint Minute;

    /** One bit set for all days this report should trigger, bit 0-6 for Su-Mo (scheduled type only) **/
    public uint Daymask;

    /** Should the test report be included? */
    public bool EnableTestReport;

    /** Should the virus report be included? */
    public bool EnableVirusReport;

    /** Should the version report be included?  */
    public bool EnableVersionReport;

    /** Should the client report be included? */
    public bool EnableClientReport;

    /** Should the server report be included? */
    public bool EnableServerReport;

    /** Should the reports be sent when the server starts? */
    public bool SendAtStartup;

    /** Enabled? **/
    public bool IsEnabled;

    /** Internal ID, 0 is not valid **/
    public Int64 ID;

    /// <summary>
    /// Copies every public field of emailReport. The ref parameter is read and never reassigned.
    /// </summary>
    public EmailReport_managed(ref EmailReport_managed emailReport)
    {
      // Daymask is copied as a raw bitmask; with the bit order stated on the field, 65 (binary
      // 1000001) selects bits 0 and 6 only.
      this.Daymask = emailReport.Daymask;

      // Building a new List means adding or removing addresses on the copy never changes the
      // source's list, though the address strings are shared. A null source list becomes an empty
      // list, so the copy's EmailAdrList is never null.
      var newEmailAdrList = emailReport.EmailAdrList;
      if (newEmailAdrList == null) {
        this.EmailAdrList = new List<string>();
      }
      else {
        this.EmailAdrList = new List<string>(newEmailAdrList);
      }

      this.EnableClientReport = emailReport.EnableClientReport;
      this.EnableServerReport = emailReport.EnableServerReport;
      this.EnableTestReport = emailReport.EnableTestReport;
      this.EnableVersionReport = emailReport.EnableVersionReport;
      this.EnableVirusReport = emailReport.EnableVirusReport;
      this.Hour = emailReport.Hour;
      // The ID is copied unchanged, so the copy and the source carry the same identifier.
      this.ID = emailReport.ID;
      this.IsEnabled = emailReport.IsEnabled;
      this.Minute = emailReport.Minute;
      this.ReportName = emailReport.ReportName;
      this.SendAtStartup = emailReport.SendAtStartup;
      this.Type = emailReport.Type;
    }

    /// <summary>
    /// Unlike the copy constructor, this leaves EmailAdrList null, so code that reads it from a
    /// default instance must handle null.
    /// </summary>
    public EmailReport_managed() {}
  } // EmailReport_managed

  public class ReportShortInfo
  {
    /** Name of the report **/
    public string ReportName;

    /** Is the report enabled? **/
    public bool IsEnabled;

    /// <summary>
    /// Copies both fields; the ref parameter is only read.
    /// </summary>
    public ReportShortInfo(ref ReportShortInfo copyStruct)
    {
      this.ReportName = copyStruct.ReportName;
      this.IsEnabled = copyStruct.IsEnabled;
    }

    public ReportShortInfo() {}
  } // ReportShortInfo

  /// <summary>
  /// The two build numbers are numeric while all other versions and both dates are free text;
  /// nothing here parses or compares them.
  /// </summary>
  public class MFullVersionInfo
  {
    public UInt32 VdbBuildNumber;
    public UInt32 SdbBuildNumber;
    public string AntiSpamVer;
    public string AutoUpdateVer;
    public string ProductVer;
    public string T3ModuleVer;
    public string Ismx;
    public string VdbDate;
    public string SdbDate;
  } // MFullVersionInfo

    /**
     * Information about a task that the manager handled
     **/
    public class MTaskSpec
    {
      public string Issuer { get; set; }
      public string Id { get; set; }
      public int UniqueId { get; set; }
      public MTaskState State { get; set; }
      public UInt64 Timestamp { get; set; }
      public UInt64 ExecTimestamp { get; set; }
      /// <summary>
      /// HasParent is an int rather than a bool, and both parent fields are public fields, not
      /// properties; nothing here ties ParentUniqueId to HasParent.
      /// </summary>
      public int HasParent;
      public int ParentUniqueId;

      /// <summary>
      /// Copies all eight members, properties and fields alike, from newTask; a null newTask throws
      /// a NullReferenceException.
      /// </summary>
      public MTaskSpec(MTaskSpec newTask)
      {
        this.Issuer = newTask.Issuer;
        this.Id = newTask.Id;
        this.UniqueId = newTask.UniqueId;
        this.State = newTask.State;
        this.Timestamp = newTask.Timestamp;
        this.ExecTimestamp = newTask.ExecTimestamp;
        this.HasParent = newTask.HasParent;
        this.ParentUniqueId = newTask.ParentUniqueId;
      }

      public MTaskSpec() {}
    } // MTaskSpec

    /**
     * Result for a task.
     **/
    public class MTaskItem
    {
      /// <summary>
      /// Pairs one host name with the result of a task on that host.
      /// </summary>
      public string Hostname { get; set; }
      public CMStdReturnValue Result { get; set; }
    } // MTaskItem

  /**
   * HostInfo
   **/
  public class CMHostInfo
  {
    /// <summary>
    /// Unlike the settings classes, these bools are public fields with no MarshalAs attribute.
    /// </summary>
    public string Name;
    public bool IsManaged;
    public bool InheritSettings;
    public bool IsOnline;
    public bool IsGuarded;
    public UInt32 VirusCount;
    public UInt64 LastUpdate;
    public UInt64 LastTouch;
    public int Id;

    /// <summary>
    /// Copies all nine fields from hostInfo; Name is a shared string reference.
    /// </summary>
    public CMHostInfo(CMHostInfo hostInfo)
    {
      Name = hostInfo.Name;
      IsManaged = hostInfo.IsManaged;
      InheritSettings = hostInfo.InheritSettings;
      IsOnline = hostInfo.IsOnline;
      IsGuarded = hostInfo.IsGuarded;
      VirusCount = hostInfo.VirusCount;
      LastUpdate = hostInfo.LastUpdate;
      LastTouch = hostInfo.LastTouch;
      Id = hostInfo.Id;
    }

    /// <summary>
    /// Leaves Name null, every flag false and every number 0.
    /// </summary>
    public CMHostInfo() {}
  }

  // HostInfo

  /**
   * LDAP information.
   **/
  public class MLdapInfo
  {
    public int Id;
    public string Type;
    public string Attr;
    public string Filter;
    public string LdapSearchPath;
    public List<string> Exclusions;
    public string Servername;
    public string AuthenticationMethod;
    public string Username;
    public string Password;

    /// <summary>
    /// Exclusions starts as an empty list so callers can Add to it without a null check; every
    /// other field starts null or 0.
    /// </summary>
    public MLdapInfo() {
      Exclusions = new List<string>();
    }
  }

  /**
   * Host settings.
   **/
  public class CMHostSettings
  {
    /// <summary>
    /// Private backing fields for the public properties below; the copy constructor reads them
    /// directly instead of going through the properties.
    /// </summary>
    private Boolean manageNewClients;
    private Boolean inheritSettings;
    private Boolean allowBinaryUpdate;
    private Boolean allowInternetDownload;
    private Boolean disableKickOff;
    private Boolean overruleAvLang;
    private UInt32 binaryUpdateFrom;
    private UInt32 binaryUpdateTo;
    private string configName;
    private string username;
    private string password;
    private string secId;

    private string avLanguage;
    private int fileshareID;


    /**
     * Copy constructor.
     **/
    public CMHostSettings(CMHostSettings hostSettings)
    {
      // Copies all fourteen backing fields; the order has no effect because each is a plain
      // assignment. A field added later must be copied here too, or copies keep its default.
      this.manageNewClients = hostSettings.manageNewClients;
      this.inheritSettings = hostSettings.inheritSettings;
      this.allowBinaryUpdate = hostSettings.allowBinaryUpdate;
      this.allowInternetDownload = hostSettings.allowInternetDownload;
      this.disableKickOff = hostSettings.disableKickOff;
      this.binaryUpdateFrom = hostSettings.binaryUpdateFrom;
      this.binaryUpdateTo = hostSettings.binaryUpdateTo;
      this.configName = hostSettings.configName;
      this.username = hostSettings.username;
      this.password = hostSettings.password;
      this.secId = hostSettings.secId;

      this.overruleAvLang = hostSettings.overruleAvLang;
      this.avLanguage = hostSettings.avLanguage;
      this.fileshareID = hostSettings.fileshareID;
    }

    /// <summary>
    /// inheritSettings defaults to true, so a new object inherits settings unless told otherwise;
    /// every other flag starts false, the numbers 0 and the strings null.
    /// </summary>
    public CMHostSettings()
    {
      inheritSettings = true;
    }

    /// <summary>
    /// Explicit accessors wrap the private field only to attach MarshalAs(U1), so the bool crosses
    /// to native code as one byte; the same holds for the five bool properties that follow.
    /// </summary>
    public bool ManageNewClients
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return manageNewClients;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        manageNewClients = value;
      }
    }

    public bool InheritSettings
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return inheritSettings;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        inheritSettings = value;
      }
    }

    public bool AllowBinaryUpdate
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return allowBinaryUpdate;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        allowBinaryUpdate = value;
      }
    }
    public bool AllowInternetDownload
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return allowInternetDownload;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        allowInternetDownload = value;
      }
    }
    public bool DisableKickOff
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return disableKickOff;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        disableKickOff = value;
      }
    }

    public bool OverruleAvLang
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        return overruleAvLang;
      }
      [param: MarshalAs(UnmanagedType.U1)]
      set
      {
        overruleAvLang = value;
      }
    }

    /// <summary>
    /// The From and To values are stored as given; nothing here checks that From is less than or
    /// equal to To.
    /// </summary>
    public UInt32 BinaryUpdateFrom
    {
      get
      {
        return binaryUpdateFrom;
      }
      set
      {
        binaryUpdateFrom = value;
      }
    }
    public UInt32 BinaryUpdateTo
    {
      get
      {
        return binaryUpdateTo;
      }
      set
      {
        binaryUpdateTo = value;
      }
    }

    public string ConfigName
    {
      get
      {
        return configName;
      }
      set
      {
        configName = value;
      }
    }

    public string Username
    {
      get
      {
        return username;
      }
      set
      {
        username = value;
      }
    }

    public string Password
    {
      get
      {
        return password;
      }
      set
      {
        password = value;
      }
    }

    public string SecId
    {
      get
      {
        return secId;
      }
      set
      {
        secId = value;
      }
    }

    public string AvLanguage
    {
      get
      {
        return avLanguage;
      }
      set
      {
        avLanguage = value;
      }
    }

    /// <summary>
    /// Stored and returned without range checks; the default is 0.
    /// </summary>
    public int FileshareID
    {
      get
      {
        return fileshareID;
      }
      set
      {
        fileshareID = value;
      }
    }
  }

// CMHostSettings

  public class CMConfig
  {
    /// <summary>
    /// Pairs a numeric Id with a Name; both are public fields with no constructor, so they start as
    /// 0 and null.
    /// </summary>
    public UInt32 Id;
    public string Name;
  }
}
