// Stand-in for the native half of mguardxlib (guardxlib), which is not part of this source tree:
// the functions that Module1.cs and MelvaNia_generated.module.cs call and that have no body there.
// Lists follow BoolArrayInit, SingleChartDataArrayInit and FileShareArrayInit (grow step at 0,
// capacity at 4, count at 8, array at 12) with the element size their callers imply, 4 bytes where
// nothing shows it. The pipe commands have no transport here: they send and read nothing. No job of
// the add-in reaches these functions.
using System.Runtime.InteropServices;

internal partial class Module1
{
    /// <summary>
    /// The setting that a login or client password check writes its verdict to.
    /// </summary>
    internal static unsafe sbyte* cym = null;

    #region Lists

    /// <summary>
    /// Resets a list to nStartCount elements of elementSize bytes, as BoolArrayInit does. Elements
    /// that own memory are released by the caller before.
    /// </summary>
    static unsafe bool InitList(void* list, uint nStartCount, uint nGrowCount, uint elementSize)
    {
        void* new_array;

        if (*(int*)((nint)list + 12) != 0)
        {
            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 0) = nGrowCount > 1 ? (int)nGrowCount : 1;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount * elementSize);
            *(int*)((nint)list + 12) = (int)new_array;
            if (new_array == null)
            {
                *(int*)((nint)list + 4) = 0;
                *(int*)((nint)list + 8) = 0;
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Makes list a copy of source with the same grow step, capacity and elements.
    /// </summary>
    static unsafe bool CopyList(void* list, void* source, uint elementSize)
    {
        uint count = (uint)(*(int*)((nint)source + 8));
        if (!InitList(list, (uint)(*(int*)((nint)source + 4)), (uint)(*(int*)source), elementSize))
            return false;
        if (count != 0)
        {
            System.Buffer.MemoryCopy((void*)*(int*)((nint)source + 12), (void*)*(int*)((nint)list + 12), count * elementSize, count * elementSize);
            *(int*)((nint)list + 8) = (int)count;
        }
        return true;
    }

    /// <summary>
    /// Deletes the element that one slot of a pointer list owns. Null slots are skipped.
    /// </summary>
    static unsafe void DeleteSlot(int slot)
    {
        void* item = (void*)*(int*)slot;
        if (item != null)
            delete(item);
    }

    internal static unsafe bool eod(ct* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 4); }
    internal static unsafe bool eof(cu* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 4); }
    internal static unsafe bool eoh(cv* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 4); }
    internal static unsafe bool eol(dv* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 4); }
    internal static unsafe bool epk(dh* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 4); }
    internal static unsafe bool eqb(ec* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 4); }
    internal static unsafe bool dau(ba* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 4); }
    /// <summary>
    /// The int list that GrowInt32Array grows.
    /// </summary>
    internal static unsafe bool Int32ArrayInit(Int32Array* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 4); }
    /// <summary>
    /// The VirusRef list that GrowVirusRefArray grows, 8 bytes a element.
    /// </summary>
    internal static unsafe bool VirusRefArrayInit(VirusRefArray* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 8); }
    /// <summary>
    /// The Action list that ActionArrayAdd fills inline, 12 bytes a element.
    /// </summary>
    internal static unsafe bool ActionArrayInit(eb* list, uint nStartCount, uint nGrowCount) { return InitList(list, nStartCount, nGrowCount, 12); }

    /// <summary>
    /// The list of owned ChartOptionsStruct copies that ChartOptionsArrayAdd fills; each counted one
    /// is deleted.
    /// </summary>
    internal static unsafe bool ChartOptionsArrayInit(ChartOptionsArray* list, uint nStartCount, uint nGrowCount)
    {
        if (*(int*)((nint)list + 12) != 0)
        {
            for (uint i = 0; i < (uint)(*(int*)((nint)list + 8)); ++i)
                DeleteSlot((int)(i << 2) + *(int*)((nint)list + 12));
        }
        return InitList(list, nStartCount, nGrowCount, 4);
    }

    internal static unsafe bool eoe(ct* list, ct* source) { return CopyList(list, source, 4); }
    internal static unsafe bool eog(cu* list, cu* source) { return CopyList(list, source, 4); }
    internal static unsafe bool eoi(cv* list, cv* source) { return CopyList(list, source, 4); }

    internal static unsafe void equ(int slot) { DeleteSlot(slot); }
    internal static unsafe void eqw(int slot) { DeleteSlot(slot); }
    internal static unsafe void DeleteResultPair(int slot) { DeleteSlot(slot); }
    internal static unsafe void ere(int slot) { DeleteSlot(slot); }
    internal static unsafe void erf(int slot) { DeleteSlot(slot); }

    /// <summary>
    /// Copies an 8-byte FileRef into its slot.
    /// </summary>
    internal static unsafe void ConstructFileRef(int slot, guardxlib.commands.guardxservice.CGetFilesytemCommand.FileRef* NewElement)
    {
        *(long*)slot = *(long*)NewElement;
    }

    /// <summary>
    /// Copies a 12-byte Action into its slot.
    /// </summary>
    internal static unsafe void ConstructAction(int slot, guardxlib.commands.ismx.admin.Action* NewElement)
    {
        *(long*)slot = *(long*)NewElement;
        *(int*)(slot + 8) = *(int*)((nint)NewElement + 8);
    }

    // The elements below own nothing that is known here, so destroying one releases nothing.
    internal static unsafe void DestroyFileRef(int slot) { }
    internal static unsafe void DestroyLicenseRef(guardxlib.commands.guardxservice.LicenseRef* a) { }
    internal static unsafe void DestroyLicenseInfo(LicenseInfo2* a) { }
    internal static unsafe void DestroyChangeLogEntry(ChangeLogEntry* a) { }
    internal static unsafe void DestroyFileShare(FileShareStruct* a) { }
    internal static unsafe void DestroySingleChartData(SingleChartData* a) { }
    internal static unsafe void DestroyTaskSpec(TaskSpec* a) { }

    internal static unsafe FileShareStruct* CopyFileShare(FileShareStruct* a, FileShareStruct* source)
    {
        *a = *source;
        return a;
    }

    internal static unsafe ChartOptionsStruct* CopyChartOptions(ChartOptionsStruct* a, ChartOptionsStruct* source)
    {
        *a = *source;
        return a;
    }

    #endregion

    #region String lists and parameters

    /// <summary>
    /// Appends a copy of the string to a string list: count at 0, head at 4, tail at 8; a node links
    /// to the next at 0 and holds its string at 8.
    /// </summary>
    static unsafe void AddString(StringList* list, sbyte* lpszString)
    {
        int length = 0;
        while (lpszString[length] != 0)
            ++length;
        NODE* node = (NODE*)malloc((uint)(length + 9));
        if (node == null)
            return;
        *(int*)node = 0;
        *(int*)((nint)node + 4) = 0;
        System.Buffer.MemoryCopy(lpszString, (void*)((nint)node + 8), length + 1, length + 1);
        if (*(int*)((nint)list + 8) != 0)
            *(int*)*(int*)((nint)list + 8) = (int)node;
        else
            *(int*)((nint)list + 4) = (int)node;
        *(int*)((nint)list + 8) = (int)node;
        *(int*)list += 1;
    }

    /// <summary>
    /// Appends a copy of every string of source to list.
    /// </summary>
    internal static unsafe void CopyStringList(StringList* list, StringList* source)
    {
        for (NODE* node = (NODE*)*(int*)((nint)source + 4); node != null; node = (NODE*)*(int*)node)
            AddString(list, (sbyte*)((nint)node + 8));
    }

    /// <summary>
    /// Reads the lines of an open file into the list. Reading files is not part of this stand-in,
    /// so nothing is added and no line is available.
    /// </summary>
    internal static unsafe uint ReadFromHandle(StringList* list, void* hFile)
    {
        return 0;
    }

    internal static unsafe bool StringEquals(sbyte* lpszString1, sbyte* lpszString2)
    {
        while (*lpszString1 != 0 && *lpszString1 == *lpszString2)
        {
            ++lpszString1;
            ++lpszString2;
        }
        return *lpszString1 == *lpszString2;
    }

    internal static unsafe string ToManagedString(sbyte* lpszString)
    {
        return new string(lpszString);
    }

    /// <summary>
    /// Looks up a parameter. The store is a string list of "name=value" entries; the value of the
    /// first entry with the name is returned, null when there is none.
    /// </summary>
    internal static unsafe sbyte* FindParameter(guardxlib.CParameterStore* store, sbyte* pName)
    {
        for (NODE* node = (NODE*)*(int*)((nint)store + 4); node != null; node = (NODE*)*(int*)node)
        {
            sbyte* entry = (sbyte*)((nint)node + 8);
            sbyte* name = pName;
            while (*name != 0 && *entry == *name)
            {
                ++entry;
                ++name;
            }
            if (*name == 0 && *entry == 61)
                return entry + 1;
        }
        return null;
    }

    /// <summary>
    /// Assigns a copy of the string to a string object, which holds its buffer at offset 0.
    /// </summary>
    internal static unsafe void AssignString(NativeString* dest, sbyte* lpszString)
    {
        int length = 0;
        if (lpszString != null)
        {
            while (lpszString[length] != 0)
                ++length;
        }
        sbyte* copy = (sbyte*)malloc((uint)(length + 1));
        if (copy == null)
            return;
        if (lpszString != null)
            System.Buffer.MemoryCopy(lpszString, copy, length, length);
        copy[length] = 0;
        if (*(int*)dest != 0)
            free(*(int*)dest);
        *(int*)dest = (int)copy;
    }

    /// <summary>
    /// Parses a 16-bit unsigned value as ParseUInt32 does; a value above 65535 is rejected.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ParseUInt16(sbyte* a, ushort* dest)
    {
        uint value;
        if (!ParseUInt32(a, &value) || value > 65535u)
            return false;
        *dest = (ushort)value;
        return true;
    }

    /// <summary>
    /// Parses a signed 64-bit value as ParseInt32 does.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ParseInt64(sbyte* a, long* dest)
    {
        var negative = *a == 45;
        if (negative || *a == 43)
        {
            ++a;
        }
        if (*a == 45)
        {
            return false;
        }
        ulong value;
        if (!ParseUInt64(a, &value))
        {
            return false;
        }
        *dest = negative ? -(long)value : (long)value;
        return true;
    }

    #endregion

    #region Events

    // An event is copied whole; the stand-in gives no new ids, and so a copy owns nothing that
    // destroying it would release.
    internal static unsafe guardxlib.commands.ismx.admin.CChangedEvent* CopyChangedEvent(guardxlib.commands.ismx.admin.CChangedEvent* a, guardxlib.commands.ismx.admin.CChangedEvent* source, bool fGenerateNewId)
    {
        *a = *source;
        return a;
    }
    internal static unsafe guardxlib.commands.ismx.admin.CClientUnreachableEvent* CopyClientUnreachableEvent(guardxlib.commands.ismx.admin.CClientUnreachableEvent* a, guardxlib.commands.ismx.admin.CClientUnreachableEvent* source, bool fGenerateNewId)
    {
        *a = *source;
        return a;
    }
    internal static unsafe guardxlib.commands.ismx.admin.CIsOnlineEvent* CopyIsOnlineEvent(guardxlib.commands.ismx.admin.CIsOnlineEvent* a, guardxlib.commands.ismx.admin.CIsOnlineEvent* source, bool fGenerateNewId)
    {
        *a = *source;
        return a;
    }
    internal static unsafe guardxlib.commands.ismx.admin.CIsGuardedEvent* CopyIsGuardedEvent(guardxlib.commands.ismx.admin.CIsGuardedEvent* a, guardxlib.commands.ismx.admin.CIsGuardedEvent* source, bool fGenerateNewId)
    {
        *a = *source;
        return a;
    }
    internal static unsafe guardxlib.commands.ismx.admin.CRolloutEvent* CopyRolloutEvent(guardxlib.commands.ismx.admin.CRolloutEvent* a, guardxlib.commands.ismx.admin.CRolloutEvent* source, bool fGenerateNewId)
    {
        *a = *source;
        return a;
    }
    internal static unsafe guardxlib.commands.ismx.admin.CCommandResultEvent* CopyCommandResultEvent(guardxlib.commands.ismx.admin.CCommandResultEvent* a, guardxlib.commands.ismx.admin.CCommandResultEvent* source, bool fGenerateNewId)
    {
        *a = *source;
        return a;
    }
    internal static unsafe void eam(guardxlib.commands.ismx.admin.CClientUnreachableEvent* a) { }
    internal static unsafe void eav(guardxlib.commands.ismx.admin.CIsOnlineEvent* a) { }
    internal static unsafe void ebe(guardxlib.commands.ismx.admin.CIsGuardedEvent* a) { }
    internal static unsafe void ecv(guardxlib.commands.ismx.admin.CCommandResultEvent* a) { }
    internal static unsafe void dqp(guardxlib.commands.ismx.admin.CMyDbTriggerEvent* a) { }
    internal static unsafe void eye(guardxlib.commands.ismx.admin.CMyDbTriggerEvent* a) { }

    #endregion

    #region Pipe commands

    // No transport: a command is not sent, nothing is written or read, and its state stays as it is.
    internal static unsafe void SendPipeCommand(guardxlib.commands.comm.CMelvaniaPipeCommT* a, guardxlib.commands.internal_.CMelvaniaPipeCommand* pCmd, int timeout, bool fAsync, bool fForceConnection, guardxlib.comm.CConnectionFailureHandler* h) { }
    internal static unsafe void SendPipeCommand(guardxlib.commands.comm.CMelvaniaPipeCommT* a, guardxlib.commands.internal_.CMelvaniaPipeCommand* pCmd, int timeout, bool fForceConnection, guardxlib.comm.CConnectionFailureHandler* h) { }
    internal static unsafe void ProcessPipeCommandResult(guardxlib.commands.internal_.CMelvaniaPipeCommand* a, MelvaniaPipe* @in, MelvaniaPipe* @out, guardxlib.CMelvaniaSessionContext* context) { }
    internal static unsafe bool PipeCommandWrite(guardxlib.commands.internal_.CMelvaniaPipeCommand* a, MelvaniaPipe* @out) { return false; }
    internal static unsafe bool PipeCommandRead(guardxlib.commands.internal_.CMelvaniaPipeCommand* a, MelvaniaPipe* @in) { return false; }
    internal static unsafe bool PipeCommandReadResult(guardxlib.commands.internal_.CMelvaniaPipeCommand* a, MelvaniaPipe* @in) { return false; }
    internal static unsafe bool PipeCommandReadEvent(guardxlib.commands.internal_.CMelvaniaPipeCommand* a, MelvaniaPipe* @in) { return false; }
    internal static unsafe void AddBinaryParam(guardxlib.commands.internal_.CMelvaniaPipeCommand* a, guardxlib.commands.CBinaryParam* param) { }
    internal static unsafe void AddReturnMessage(guardxlib.commands.CReturnMessages* a, guardxlib.commands.StdReturnValue value, guardxlib.i18n.StringId message) { }
    internal static unsafe void SetBoolSetting(guardxlib.CSettingsStore* a, sbyte* pName, bool value) { }
    internal static unsafe void ClosePipe(guardxlib.commands.comm.CMelvaniaPipeCommT* a) { }

    #endregion
}
