// Stand-in for the native half of mguardxlib (guardxlib), which is not part of this source tree.
// Only the native types that Module1.cs and MelvaNia_generated.module.cs name are declared here, the
// way a decompiler shows native C++ types: opaque blocks of the size the code shows, enums with only
// the members used. No job of the add-in reaches them.
using System.Runtime.InteropServices;

// List headers: grow step at 0, capacity at 4, count at 8, element array at 12.
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct bh { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct bi { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct bj { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct bk { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct bl { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct bn { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct Int32Array { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct br { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct bv { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct bw { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ChartTypeSettingValue { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ChartTargetSettingValue { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ChartOrderSettingValue { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct cb { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ch { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct VirusListActionArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ct { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct cu { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct cv { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct LicenseInfoArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct dc { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct dd { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ChangeLogEntryArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ActionArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct VirusRefArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct dh { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct FileShareArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ChartOptionsArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct SingleChartDataArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct dv { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct BoolArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct dy { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct UInt32Array { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct eb { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ec { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct hf { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct KnownVirusArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct FileRefArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ChangedEventTypeSettingValue { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct hw { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct hy { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct hz { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ResultPairArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ib { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ic { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct TaskSpecArray { }
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct ba { }
// String list: count at 0, head node at 4, tail at 8.
[StructLayout(LayoutKind.Sequential, Size = 12)]
internal struct StringList { }
[StructLayout(LayoutKind.Sequential)]
internal struct NativeString { }
[StructLayout(LayoutKind.Sequential)]
internal struct NODE { }
[StructLayout(LayoutKind.Sequential)]
internal struct MelvaniaPipe { }
[StructLayout(LayoutKind.Sequential)]
internal struct LicenseInfo2 { }
[StructLayout(LayoutKind.Sequential)]
internal struct ChangeLogEntry { }
[StructLayout(LayoutKind.Sequential)]
internal struct SingleChartData { }
[StructLayout(LayoutKind.Sequential)]
internal struct ResultPair { }
[StructLayout(LayoutKind.Sequential)]
internal struct TaskSpec { }
[StructLayout(LayoutKind.Sequential)]
internal struct CClientUnreachableEvent { }
[StructLayout(LayoutKind.Sequential)]
internal struct CIsOnlineEvent { }
[StructLayout(LayoutKind.Sequential)]
internal struct CIsGuardedEvent { }
[StructLayout(LayoutKind.Sequential)]
internal struct CConnectionRemovedEvent { }
[StructLayout(LayoutKind.Sequential)]
internal struct CHostListLDAPChangedEvent { }
[StructLayout(LayoutKind.Sequential)]
internal struct CConfigChangedEvent { }
[StructLayout(LayoutKind.Sequential)]
internal struct CCommandResultEvent { }
[StructLayout(LayoutKind.Sequential, Size = 32)]
internal struct FileShareStruct { }
[StructLayout(LayoutKind.Sequential, Size = 64)]
internal struct ChartOptionsStruct { }
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct VirusRef { }
[StructLayout(LayoutKind.Sequential)]
internal struct CMyDbTriggerEvent
{
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct DbTriggerEventStruct { }
}
internal enum ChartType { }
internal enum ChartTarget { }
internal enum ChartOrder { }
internal enum DATABASE_CHANGE_ACTION { }

namespace ismx.comm
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct CIsmxComm { }
}

namespace guardxlib
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct CParameterStore { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CSettingsStore { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CMelvaniaSessionContext { }
}

namespace guardxlib.comm
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct CConnectionFailureHandler { }
}

namespace guardxlib.i18n
{
    internal enum StringId
    {
        FEATURE_NOT_AVAILABLE_ON_CLIENT,
        INVALID_HEURISTIC_PACKAGE_SIGNATURE,
    }
}

namespace guardxlib.commands
{
    internal enum StdReturnValue
    {
        ST_NOT_IMPLEMENTED,
        ST_OPENINVALID_HEURISTIC_PACKAGE_SIGNATURE,
    }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CReturnMessages { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CBinaryParam { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CStringListParam { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct UInt32SettingValue { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct Int16SettingValue { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct Int64SettingValue { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct cw { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct cx { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct cy { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct cz { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct da { }
}

namespace guardxlib.commands.internal_
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct CMelvaniaPipeCommand { }
}

namespace guardxlib.commands.comm
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct CMelvaniaPipeCommT { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CMelvaniaTcpPipeComm { }
}

namespace guardxlib.commands.guardxservice
{
    [StructLayout(LayoutKind.Sequential)]
    internal struct LicenseRef { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CGetFilesytemCommand
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct FileRef { }
    }
}

namespace guardxlib.commands.melvania
{
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct KnownVirusEntry { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CVirusListActionCommand
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        internal struct Action { }
    }
}

namespace guardxlib.commands.ismx.admin
{
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    internal struct Action { }
    [StructLayout(LayoutKind.Sequential, Size = 480)]
    internal struct CChangedEvent
    {
        internal enum TYPE { }
    }
    [StructLayout(LayoutKind.Sequential, Size = 528)]
    internal struct CClientUnreachableEvent { }
    [StructLayout(LayoutKind.Sequential, Size = 464)]
    internal struct CIsOnlineEvent { }
    [StructLayout(LayoutKind.Sequential, Size = 464)]
    internal struct CIsGuardedEvent { }
    [StructLayout(LayoutKind.Sequential, Size = 456)]
    internal struct CRolloutEvent { }
    [StructLayout(LayoutKind.Sequential, Size = 472)]
    internal struct CCommandResultEvent { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CMyDbTriggerEvent { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CUploadVirusCommand { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CCheckClientPasswordCommand { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CLoginCommand { }
    [StructLayout(LayoutKind.Sequential)]
    internal struct CGetLicenseStatusCommand { }
}
