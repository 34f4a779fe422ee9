/*
 * Helpers over native structures, reached through fixed byte offsets, plus pipe-command and event
 * handlers built on them. The growable arrays share one header: grow step at offset 0, capacity at
 * 4, element count at 8 and buffer pointer at 12. Their Init functions empty an array and set its
 * capacity and step, Add appends and grows the array by the stored step when it is full, and
 * RemoveAll resets an array through Init with a start count of zero while keeping its step. The
 * decimal parsers feed the parameter getters and the setting-value readers, which write a stored
 * default when a name is absent. Event handlers copy event data into new heap blocks and pass them
 * to a window through SendMessageA, and the send paths post state messages through PostMessageA.
 */
using System;
using System.Runtime.InteropServices;

internal partial class Module1
{
/// <summary>
/// Empties the array and sets its capacity and grow step; the array holds 8-byte FileRef elements.
/// For example, (a, 0, 16) leaves no buffer, capacity 0 and step 16, so the first Add grows the
/// array to 16 slots. Returns false only when the start allocation fails.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool FileRefArrayInit(FileRefArray* a, uint nStartCount, uint nGrowCount)
{
    uint index;
    // Every existing element is destroyed before the buffer is freed, so the array must already be
    // initialised; uninitialised memory in the buffer field would be read as a pointer.
    if (*(int*)((byte*)a + 12) != 0)
    {
        index = 0;
        if (0u < (uint)(*(int*)((byte*)a + 8)))
        {
            do
            {
                // The address of element index is buffer + index * 8; for example, index 3 sits at
                // buffer + 24.
                DestroyFileRef((int)(index * 8u) + *(int*)((byte*)a + 12));
                index = index + 1;
            }
            while (index < (uint)(*(int*)((byte*)a + 8)));
        }
        free(*(int*)((byte*)a + 12));
        *(int*)((byte*)a + 12) = 0;
    }
    *(int*)((byte*)a + 8) = 0;
    void* buffer;
    uint growCount;
    // A step of 0 or 1 becomes 1, so a later grow with nGrow 0 still adds at least one slot.
    if (nGrowCount > 1)
    {
        growCount = nGrowCount;
    }
    else
    {
        growCount = 1;
    }
    *(int*)a = (int)growCount;
    *(int*)((byte*)a + 4) = (int)nStartCount;
    if (nStartCount != 0)
    {
        // The buffer is allocated raw; its slots are constructed one at a time by FileRefArrayAdd.
        buffer = malloc(nStartCount << 3);
        *(int*)((byte*)a + 12) = (int)buffer;
        // On failure the capacity and count are zeroed, so the array stays consistent as an empty
        // array with a null buffer.
        if (buffer == null)
        {
            *(int*)((byte*)a + 4) = 0;
            *(int*)((byte*)a + 8) = 0;
            return false;
        }
    }
    return true;
}
/// <summary>
/// Appends a copy of NewElement and returns the index it was stored at. For example, with count 3
/// the element is built in slot 3, the count becomes 4 and 3 is returned.
/// </summary>
internal static unsafe uint FileRefArrayAdd(FileRefArray* a, guardxlib.commands.guardxservice.CGetFilesytemCommand.FileRef* NewElement)
{
    if ((uint)(*(int*)((byte*)a + 8)) >= (uint)(*(int*)((byte*)a + 4)))
    {
        // A full array (count equal to capacity) grows by the stored step, because nGrow 0 tells
        // GrowFileRefArray to use the value at offset 0.
        GrowFileRefArray(a, 0);
    }
    ConstructFileRef(*(int*)((byte*)a + 8) * 8 + *(int*)((byte*)a + 12), NewElement);
    // The index is read before the count is increased, so the return value is the slot that was
    // just filled.
    var index = (uint)(*(int*)((byte*)a + 8));
    *(int*)((byte*)a + 8) = (int)index + 1;
    return index;
}
/// <summary>
/// Parses an unsigned decimal string, with an optional leading '+', into dest. "+42" gives 42,
/// while "-5", "", "+" and "12a" return false. dest is written only on success.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool ParseUInt64(sbyte* a, ulong* dest)
{
    var current = *a;
    // A leading '-' (45) is rejected at once, because the result is unsigned.
    if (current == 45)
    {
        return false;
    }
    if (current == 43)
    {
        ++a;
    }
    current = *a;
    // The first character after an optional sign must be a digit, so an empty string or a lone
    // sign fails without reaching the loop.
    if (current >= 48 && current <= 57)
    {
        ulong value = 0;
        while (current != 0)
        {
            if (current < 48 || current > 57)
            {
                return false;
            }
            // Each digit shifts the value one decimal place: for "42", 0*10+4 gives 4, then 4*10+2
            // gives 42.
            value = (ulong)(current - 48) + value * 10;
            ++a;
            current = *a;
        }
        *dest = value;
        return true;
    }
    return false;
}
/// <summary>
/// Looks up pName and copies its text into dest. When the name is missing, Default is copied
/// instead and the result is false, so a false return still leaves dest filled.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool GetStringParameter(guardxlib.CParameterStore* a, sbyte* pName, NativeString* dest, sbyte* Default)
{
    var result = FindParameter(a, pName);
    if (result == null)
    {
        AssignString(dest, Default);
        return false;
    }
    AssignString(dest, result);
    return true;
}
/// <summary>
/// Returns false with dest set to Default when the name is missing. When the name is present, the
/// result comes from ParseInt32.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool GetInt32Parameter(guardxlib.CParameterStore* a, sbyte* pName, int* dest, int Default)
{
    var result = FindParameter(a, pName);
    if (result == null)
    {
        *dest = Default;
        return false;
    }
    // On a parse failure ParseInt32 does not write dest, so dest keeps whatever it held before the
    // call.
    return ParseInt32(result, dest);
}
/// <summary>
/// Takes the address of a LicenseRef pointer, destroys the object it points to and frees its
/// memory. A null pointer does nothing.
/// </summary>
internal static unsafe void DeleteLicenseRef(guardxlib.commands.guardxservice.LicenseRef** pa)
{
    var license = (guardxlib.commands.guardxservice.LicenseRef*)*(int*)pa;
    if (license != null)
    {
        DestroyLicenseRef(license);
        delete((void*)license);
    }
}
/// <summary>
/// Adds nGrow slots of 4 bytes each to the array's capacity; nGrow 0 means use the grow step stored
/// at offset 0.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool GrowUInt32Array(ch* a, uint nGrow)
{
    if (nGrow == 0u)
    {
        nGrow = (uint)(*(int*)a);
    }
    // Addition binds tighter than the shift, so the byte size is (capacity + nGrow) * 4; capacity
    // 16 with step 16 reallocates to 128 bytes.
    var buffer = (uint*)realloc(*(int*)((byte*)a + 12), (uint)(*(int*)((byte*)a + 4)) + nGrow << 2);
    // realloc leaves the old block in place when it fails, so on a false return the buffer pointer
    // and capacity are unchanged.
    if (buffer == null)
    {
        return false;
    }
    *(int*)((byte*)a + 12) = (int)buffer;
    *(int*)((byte*)a + 4) = *(int*)((byte*)a + 4) + (int)nGrow;
    return true;
}
/// <summary>
/// Same growth rule as GrowUInt32Array, with 8-byte Action elements.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool GrowActionArray(VirusListActionArray* a, uint nGrow)
{
    if (nGrow == 0u)
    {
        nGrow = (uint)(*(int*)a);
    }
    var buffer = (guardxlib.commands.melvania.CVirusListActionCommand.Action*)realloc(*(int*)((byte*)a + 12), (uint)(*(int*)((byte*)a + 4)) + nGrow << 3);
    if (buffer == null)
    {
        return false;
    }
    *(int*)((byte*)a + 12) = (int)buffer;
    *(int*)((byte*)a + 4) = *(int*)((byte*)a + 4) + (int)nGrow;
    return true;
}
/// <summary>
/// Same growth rule as GrowUInt32Array, with 8-byte KnownVirusEntry elements.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool GrowKnownVirusArray(KnownVirusArray* a, uint nGrow)
{
    if (nGrow == 0u)
    {
        nGrow = (uint)(*(int*)a);
    }
    var buffer = (guardxlib.commands.melvania.KnownVirusEntry*)realloc(*(int*)((byte*)a + 12), (uint)(*(int*)((byte*)a + 4)) + nGrow << 3);
    if (buffer == null)
    {
        return false;
    }
    *(int*)((byte*)a + 12) = (int)buffer;
    *(int*)((byte*)a + 4) = *(int*)((byte*)a + 4) + (int)nGrow;
    return true;
}
/// <summary>
/// Same growth rule, with 8-byte FileRef elements; FileRefArrayAdd calls it with nGrow 0 to grow by
/// the stored step.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool GrowFileRefArray(FileRefArray* a, uint nGrow)
{
    if (nGrow == 0u)
    {
        nGrow = (uint)(*(int*)a);
    }
    var buffer = (guardxlib.commands.guardxservice.CGetFilesytemCommand.FileRef*)realloc(*(int*)((byte*)a + 12), (uint)(*(int*)((byte*)a + 4)) + nGrow << 3);
    if (buffer == null)
    {
        return false;
    }
    *(int*)((byte*)a + 12) = (int)buffer;
    *(int*)((byte*)a + 4) = *(int*)((byte*)a + 4) + (int)nGrow;
    return true;
}
/// <summary>
/// Parses an unsigned 32-bit decimal string in the same way as ParseUInt64: an optional '+' is
/// allowed, '-' is rejected and any non-digit fails. dest is written only on success.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool ParseUInt32(sbyte* a, uint* dest)
{
    var current = *a;
    if (current == 45)
    {
        return false;
    }
    if (current == 43)
    {
        ++a;
    }
    current = *a;
    if (current >= 48 && current <= 57)
    {
        uint value = 0;
        while (current != 0)
        {
            if (current < 48 || current > 57)
            {
                return false;
            }
            // This is value*10 + digit, written with the '0' offset (48) subtracted last; for "7",
            // 7's code 55 gives 0 + 55 - 48 = 7.
            value = (uint)current + value * 10 - 48u;
            ++a;
            current = *a;
        }
        *dest = value;
        return true;
    }
    return false;
}
/// <summary>
/// Parses a signed decimal string. The sign is applied once, after all the digits have been read:
/// "-17" accumulates 17 and stores -17, and "+8" stores 8.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool ParseInt32(sbyte* a, int* dest)
{
    var first = *a;
    var negative = false;
    // Unlike the unsigned parsers, '-' is consumed here and remembered rather than rejected.
    if (first == 45)
    {
        ++a;
        negative = true;
    }
    else if (first == 43)
    {
        ++a;
    }
    var current = *a;
    if (current >= 48 && current <= 57)
    {
        var value = 0;
        while (current != 0)
        {
            if (current < 48 || current > 57)
            {
                return false;
            }
            value = current + 10 * value - 48;
            ++a;
            current = *a;
        }
        // Negation happens only after the whole digit run has parsed, so a failure partway through
        // never writes dest.
        if (negative)
            value = -value;
        *dest = value;
        return true;
    }
    return false;
}
/// <summary>
/// Returns the node at a zero-based position by walking next pointers from the head. Any index at
/// or beyond the count at offset 0 returns null, so an empty list always returns null.
/// </summary>
internal static unsafe NODE* GetListNodeAt(StringList* a, uint nIndex)
{
    if (nIndex >= (uint)(*(int*)a))
    {
        return null;
    }
    var node = (NODE*)*(int*)((byte*)a + 4);
    if (0u < nIndex)
    {
        var remaining = nIndex;
        do
        {
            // Each node's first field is its next pointer; index 2 follows it twice from the head.
            node = (NODE*)*(int*)node;
            remaining = remaining - 1;
        }
        while (remaining > 0);
    }
    return node;
}
/// <summary>
/// Opens the named file and returns what ReadFromHandle reports. If the file cannot be opened, 0 is
/// returned and the list is left untouched.
/// </summary>
internal static unsafe uint ReadFromFile(StringList* a, sbyte* lpszFile)
{
    var dwAvailable = 0;
    // Uses the Win32 CreateFileA call with generic read access, read and write sharing, and
    // OPEN_EXISTING, so a missing file fails here instead of being created.
    var hFile = CreateFileA(lpszFile, 0x80000000u, 3u, null, 3u, 0u, null);
    if (hFile != (void*)-1)
    {
        dwAvailable = (int)ReadFromHandle(a, hFile);
        CloseHandle(hFile);
    }
    return (uint)dwAvailable;
}
/// <summary>
/// Stores the name prefix and the container flag in the parameter, clears the byte at offset 24 and
/// sets the byte at offset 4 to 1. Returns the same pointer so the call can be chained.
/// </summary>
internal static unsafe guardxlib.commands.CStringListParam* InitStringListParam(guardxlib.commands.CStringListParam* a, sbyte* NamePrefix, [MarshalAs(UnmanagedType.U1)] bool bIsContainer)
{
    AssignString((NativeString*)((byte*)a + 28), NamePrefix);
    *(bool*)((byte*)a + 25) = bIsContainer;
    *(sbyte*)((byte*)a + 24) = 0;
    *(sbyte*)((byte*)a + 4) = 1;
    return a;
}
/// <summary>
/// Each RemoveAll resets its array through an Init-style call with a start count of 0, passing the
/// array's first field, the grow step, back in as the step. The array ends up with no buffer but
/// keeps its growth rule.
/// </summary>
internal static unsafe void RemoveAll(bh* a)
{
    eod((ct*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void RemoveAll(bi* a)
{
    eof((cu*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void RemoveAll(bj* a)
{
    eoh((cv*)a, 0u, (uint)(*(int*)a));
}
/// <summary>
/// This Init call receives a start count of 0 and the array's own first field as the grow count.
/// </summary>
internal static unsafe void RemoveAll(bk* a)
{
    LicenseInfoArrayInit((LicenseInfoArray*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void RemoveAll(bl* a)
{
    epc((dc*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void RemoveAll(bn* a)
{
    epd((dd*)a, 0u, (uint)(*(int*)a));
}
/// <summary>
/// Registers two return-value-to-message mappings on the message table at offset 52 and then adds
/// the binary parameter held at offset 448 to the command.
/// </summary>
internal static unsafe void InitUploadVirusCommand(guardxlib.commands.ismx.admin.CUploadVirusCommand* a)
{
    var messages = (guardxlib.commands.ismx.admin.CUploadVirusCommand*)((byte*)a + 52);
    AddReturnMessage((guardxlib.commands.CReturnMessages*)messages, guardxlib.commands.StdReturnValue.ST_NOT_IMPLEMENTED, guardxlib.i18n.StringId.FEATURE_NOT_AVAILABLE_ON_CLIENT);
    AddReturnMessage((guardxlib.commands.CReturnMessages*)messages, guardxlib.commands.StdReturnValue.ST_OPENINVALID_HEURISTIC_PACKAGE_SIGNATURE, guardxlib.i18n.StringId.INVALID_HEURISTIC_PACKAGE_SIGNATURE);
    // The binary parameter object is part of the command itself, at offset 448, not a separate
    // allocation.
    AddBinaryParam((guardxlib.commands.internal_.CMelvaniaPipeCommand*)a, (guardxlib.commands.CBinaryParam*)((byte*)a + 448));
}
internal static unsafe void RemoveAll(br* a)
{
    epk((dh*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void RemoveAll(bv* a)
{
    FileShareArrayInit((FileShareArray*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void RemoveAll(bw* a)
{
    ChartOptionsArrayInit((ChartOptionsArray*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void RemoveAll(cb* a)
{
    SingleChartDataArrayInit((SingleChartDataArray*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void CloseTcpPipe(guardxlib.commands.comm.CMelvaniaTcpPipeComm* a)
{
    ClosePipe((guardxlib.commands.comm.CMelvaniaPipeCommT*)a);
}
/// <summary>
/// Sends a pipe command and then reports its state to the window, unless the byte at offset 812 is
/// 1, in which case only the report is made. The int at offset 804 is passed through to
/// SendPipeCommand.
/// </summary>
internal static unsafe void SendCommand(ismx.comm.CIsmxComm* a, guardxlib.commands.internal_.CMelvaniaPipeCommand* pCmd, [MarshalAs(UnmanagedType.U1)] bool fAsync, [MarshalAs(UnmanagedType.U1)] bool fForceConnection, guardxlib.comm.CConnectionFailureHandler* h)
{
    if (*(byte*)((byte*)a + 812) == 1)
    {
        // a points 200 bytes into the enclosing object, and NotifyCommandState reads its fields
        // relative to the enclosing object's start, so the pointer is moved back first.
        NotifyCommandState((ismx.comm.CIsmxComm*)((byte*)a - 200), pCmd);
    }
    else
    {
        SendPipeCommand((guardxlib.commands.comm.CMelvaniaPipeCommT*)a, pCmd, *(int*)((byte*)a + 804), fAsync, fForceConnection, h);
        NotifyCommandState((ismx.comm.CIsmxComm*)((byte*)a - 200), pCmd);
    }
}
/// <summary>
/// Same as the overload above but without the async flag; the state report follows the send on both
/// branches.
/// </summary>
internal static unsafe void SendCommand(ismx.comm.CIsmxComm* a, guardxlib.commands.internal_.CMelvaniaPipeCommand* cmd, [MarshalAs(UnmanagedType.U1)] bool fForceConnection, guardxlib.comm.CConnectionFailureHandler* h)
{
    if (*(byte*)((byte*)a + 812) == 1)
    {
        NotifyCommandState((ismx.comm.CIsmxComm*)((byte*)a - 200), cmd);
    }
    else
    {
        SendPipeCommand((guardxlib.commands.comm.CMelvaniaPipeCommT*)a, cmd, *(int*)((byte*)a + 804), fForceConnection, h);
        NotifyCommandState((ismx.comm.CIsmxComm*)((byte*)a - 200), cmd);
    }
}
/// <summary>
/// Posts a message to the window stored at offset 1008, chosen by the command state at offset 24.
/// States 2 and 3 post 0x503, state 5 posts 0x507, and every other state posts nothing.
/// </summary>
internal static unsafe void NotifyCommandState(ismx.comm.CIsmxComm* a, guardxlib.commands.internal_.CMelvaniaPipeCommand* cmd)
{
    uint window;
    int state;
    window = (uint)(*(int*)((byte*)a + 1008));
    // A window value of 0 disables all notification.
    if (window != 0)
    {
        state = *(int*)((byte*)cmd + 24);
        // State 4 and states above 5 fall through both tests, so they post nothing.
        if (state >= 2)
        {
            if (state > 3)
            {
                if (state == 5)
                {
                    PostMessageA(window, 0x507u, 0u, 0);
                }
            }
            else
            {
                PostMessageA(window, 0x503u, 0u, 0);
            }
        }
    }
}
/// <summary>
/// The byte at offset 1012 is set to 1 before the pipe is closed, so it is already set while
/// ClosePipe runs.
/// </summary>
internal static unsafe void CloseIsmxComm(ismx.comm.CIsmxComm* a)
{
    *(sbyte*)((byte*)a + 1012) = 1;
    ClosePipe((guardxlib.commands.comm.CMelvaniaPipeCommT*)a);
}
/// <summary>
/// Rebuilds the managed list from a native linked list. Each node's next pointer is at offset 0 and
/// its text is stored inline from offset 8.
/// </summary>
internal static unsafe void CopyMostFrequentViruses(ref System.Collections.Generic.List<string> mostFrequentViruses, StringList* pmostFrequentViruses)
{
    // A fresh empty list is assigned before the null check, so the caller's list is replaced even
    // when pmostFrequentViruses is null.
    mostFrequentViruses = new System.Collections.Generic.List<string>();
    if (pmostFrequentViruses != null)
    {
        var pnode = (NODE*)*(int*)((byte*)pmostFrequentViruses + 4);
        if (pnode != null)
        {
            do
            {
                mostFrequentViruses.Add(ToManagedString((sbyte*)((byte*)pnode + 8)));
                pnode = (NODE*)*(int*)pnode;
            }
            while (pnode != null);
        }
    }
}
/// <summary>
/// Allocates 480 bytes and copy-constructs the event into them. If CopyChangedEvent throws, the
/// finally block frees the raw block because constructed is still false. If the allocation returns
/// null, the result is null.
/// </summary>
internal static unsafe guardxlib.commands.ismx.admin.CChangedEvent* CloneChangedEvent(guardxlib.commands.ismx.admin.CChangedEvent* a, [MarshalAs(UnmanagedType.U1)] bool fGenerateNewId)
{
    var buffer = (guardxlib.commands.ismx.admin.CChangedEvent*)@new(480u);
    bool constructed = false;
    guardxlib.commands.ismx.admin.CChangedEvent* copy;
    try
    {
        if (buffer != null)
        {
            copy = CopyChangedEvent(buffer, a, fGenerateNewId);
        }
        else
        {
            copy = null;
        }
        // Set only after the copy constructor returns, so the finally block frees memory only when
        // construction throws.
        constructed = true;
    }
    finally
    {
        if (!constructed)
        {
            delete((void*)buffer);
        }
    }
    return copy;
}
/// <summary>
/// Same allocate-copy-free-on-throw pattern as CloneChangedEvent, with a 528-byte block.
/// </summary>
internal static unsafe guardxlib.commands.ismx.admin.CClientUnreachableEvent* CloneClientUnreachableEvent(guardxlib.commands.ismx.admin.CClientUnreachableEvent* a, [MarshalAs(UnmanagedType.U1)] bool fGenerateNewId)
{
    var buffer = (guardxlib.commands.ismx.admin.CClientUnreachableEvent*)@new(528u);
    bool constructed = false;
    guardxlib.commands.ismx.admin.CClientUnreachableEvent* copy;
    try
    {
        if (buffer != null)
        {
            copy = CopyClientUnreachableEvent(buffer, a, fGenerateNewId);
        }
        else
        {
            copy = null;
        }
        constructed = true;
    }
    finally
    {
        if (!constructed)
        {
            delete((void*)buffer);
        }
    }
    return copy;
}
internal static unsafe void DestroyClientUnreachableEvent(CClientUnreachableEvent* a)
{
    eam((guardxlib.commands.ismx.admin.CClientUnreachableEvent*)a);
}
/// <summary>
/// Same allocate-copy-free-on-throw pattern, with a 464-byte block.
/// </summary>
internal static unsafe guardxlib.commands.ismx.admin.CIsOnlineEvent* CloneIsOnlineEvent(guardxlib.commands.ismx.admin.CIsOnlineEvent* a, [MarshalAs(UnmanagedType.U1)] bool fGenerateNewId)
{
    var buffer = (guardxlib.commands.ismx.admin.CIsOnlineEvent*)@new(464u);
    bool constructed = false;
    guardxlib.commands.ismx.admin.CIsOnlineEvent* copy;
    try
    {
        if (buffer != null)
        {
            copy = CopyIsOnlineEvent(buffer, a, fGenerateNewId);
        }
        else
        {
            copy = null;
        }
        constructed = true;
    }
    finally
    {
        if (!constructed)
        {
            delete((void*)buffer);
        }
    }
    return copy;
}
/// <summary>
/// Copies the event's host list into a new heap StringList and sends it to the window at offset 464
/// as lParam. SendMessageA is synchronous, so the window procedure has run before this returns. The
/// result is the event's value at offset 24.
/// </summary>
internal static unsafe guardxlib.commands.StdReturnValue ExecuteIsOnlineEvent(CIsOnlineEvent* a, guardxlib.CMelvaniaSessionContext* context)
{
    guardxlib.commands.StdReturnValue result;
    StringList* buffer;
    StringList* source;
    StringList* hosts;
    // The return value is read first and is not affected by anything the window procedure does.
    result = (guardxlib.commands.StdReturnValue)(*(int*)((byte*)a + 24));
    buffer = (StringList*)@new(12u);
    bool constructed = false;
    try
    {
        if (buffer != null)
        {
            // The new 12-byte list's three fields (the count, the head and a third field) are
            // zeroed before CopyStringList fills it from the list pointer stored at offset 440.
            source = (StringList*)*(int*)((byte*)a + 440);
            *(int*)buffer = 0;
            *(int*)((byte*)buffer + 4) = 0;
            *(int*)((byte*)buffer + 8) = 0;
            CopyStringList(buffer, source);
            hosts = buffer;
        }
        else
        {
            hosts = null;
        }
        constructed = true;
    }
    finally
    {
        if (!constructed)
        {
            delete((void*)buffer);
        }
    }
    // If allocation failed, hosts is null and the message is still sent, with an lParam of 0.
    SendMessageA(*(int*)((byte*)a + 464), 0x505u, 0u, (int)hosts);
    return result;
}
internal static unsafe void DestroyIsOnlineEvent(CIsOnlineEvent* a)
{
    eav((guardxlib.commands.ismx.admin.CIsOnlineEvent*)a);
}
/// <summary>
/// Same allocate-copy-free-on-throw pattern, with a 464-byte block.
/// </summary>
internal static unsafe guardxlib.commands.ismx.admin.CIsGuardedEvent* CloneIsGuardedEvent(guardxlib.commands.ismx.admin.CIsGuardedEvent* a, [MarshalAs(UnmanagedType.U1)] bool fGenerateNewId)
{
    var buffer = (guardxlib.commands.ismx.admin.CIsGuardedEvent*)@new(464u);
    bool constructed = false;
    guardxlib.commands.ismx.admin.CIsGuardedEvent* copy;
    try
    {
        if (buffer != null)
        {
            copy = CopyIsGuardedEvent(buffer, a, fGenerateNewId);
        }
        else
        {
            copy = null;
        }
        constructed = true;
    }
    finally
    {
        if (!constructed)
        {
            delete((void*)buffer);
        }
    }
    return copy;
}
/// <summary>
/// Same flow as ExecuteIsOnlineEvent: the host list at offset 440 is copied, but message 0x506 is
/// sent instead.
/// </summary>
internal static unsafe guardxlib.commands.StdReturnValue ExecuteIsGuardedEvent(CIsGuardedEvent* a, guardxlib.CMelvaniaSessionContext* context)
{
    guardxlib.commands.StdReturnValue result;
    StringList* buffer;
    StringList* source;
    StringList* hosts;
    result = (guardxlib.commands.StdReturnValue)(*(int*)((byte*)a + 24));
    buffer = (StringList*)@new(12u);
    bool constructed = false;
    try
    {
        if (buffer != null)
        {
            source = (StringList*)*(int*)((byte*)a + 440);
            *(int*)buffer = 0;
            *(int*)((byte*)buffer + 4) = 0;
            *(int*)((byte*)buffer + 8) = 0;
            CopyStringList(buffer, source);
            hosts = buffer;
        }
        else
        {
            hosts = null;
        }
        constructed = true;
    }
    finally
    {
        if (!constructed)
        {
            delete((void*)buffer);
        }
    }
    SendMessageA(*(int*)((byte*)a + 464), 0x506u, 0u, (int)hosts);
    return result;
}
internal static unsafe void DestroyIsGuardedEvent(CIsGuardedEvent* a)
{
    ebe((guardxlib.commands.ismx.admin.CIsGuardedEvent*)a);
}
/// <summary>
/// Sends message 0x509 with no data to the window at offset 432 and returns the event's value at
/// offset 24.
/// </summary>
internal static unsafe guardxlib.commands.StdReturnValue ExecuteConnectionRemovedEvent(CConnectionRemovedEvent* a, guardxlib.CMelvaniaSessionContext* context)
{
    var result = *(int*)((byte*)a + 24);
    SendMessageA(*(int*)((byte*)a + 432), 0x509u, 0u, 0);
    return (guardxlib.commands.StdReturnValue)result;
}
/// <summary>
/// Copies three arrays from the event, at offsets 432, 464 and 448, into new 16-byte array headers.
/// It then packs the three pointers into a 12-byte struct and sends it synchronously to the window
/// at offset 504. Any allocation that returns null leaves a null pointer in its place.
/// </summary>
internal static unsafe guardxlib.commands.StdReturnValue ExecuteMyDbTriggerEvent(CMyDbTriggerEvent* a, guardxlib.CMelvaniaSessionContext* context)
{
    guardxlib.commands.StdReturnValue result;
    bh* firstBuffer;
    bh* firstCopy;
    bj* secondBuffer;
    bj* secondCopy;
    bi* thirdBuffer;
    bi* thirdCopy;
    CMyDbTriggerEvent.DbTriggerEventStruct* dataBuffer;
    CMyDbTriggerEvent.DbTriggerEventStruct* eventData;
    result = (guardxlib.commands.StdReturnValue)(*(int*)((byte*)a + 24));
    firstBuffer = (bh*)@new(16u);
    bool firstDone = false;
    try
    {
        // The header is set up like an empty array with a grow step of 16: capacity, count and
        // buffer are all zero before the copy.
        if (firstBuffer != null)
        {
            *(int*)firstBuffer = 16;
            *(int*)((byte*)firstBuffer + 4) = 0;
            *(int*)((byte*)firstBuffer + 8) = 0;
            *(int*)((byte*)firstBuffer + 12) = 0;
            eoe((ct*)firstBuffer, (ct*)((byte*)a + 432));
            firstCopy = firstBuffer;
        }
        else
        {
            firstCopy = null;
        }
        firstDone = true;
    }
    finally
    {
        if (!firstDone)
        {
            delete((void*)firstBuffer);
        }
    }
    secondBuffer = (bj*)@new(16u);
    bool secondDone = false;
    try
    {
        if (secondBuffer != null)
        {
            *(int*)secondBuffer = 16;
            *(int*)((byte*)secondBuffer + 4) = 0;
            *(int*)((byte*)secondBuffer + 8) = 0;
            *(int*)((byte*)secondBuffer + 12) = 0;
            eoi((cv*)secondBuffer, (cv*)((byte*)a + 464));
            secondCopy = secondBuffer;
        }
        else
        {
            secondCopy = null;
        }
        secondDone = true;
    }
    finally
    {
        if (!secondDone)
        {
            delete((void*)secondBuffer);
        }
    }
    thirdBuffer = (bi*)@new(16u);
    bool thirdDone = false;
    try
    {
        if (thirdBuffer != null)
        {
            *(int*)thirdBuffer = 16;
            *(int*)((byte*)thirdBuffer + 4) = 0;
            *(int*)((byte*)thirdBuffer + 8) = 0;
            *(int*)((byte*)thirdBuffer + 12) = 0;
            eog((cu*)thirdBuffer, (cu*)((byte*)a + 448));
            thirdCopy = thirdBuffer;
        }
        else
        {
            thirdCopy = null;
        }
        thirdDone = true;
    }
    finally
    {
        if (!thirdDone)
        {
            delete((void*)thirdBuffer);
        }
    }
    // The three copies are all taken before eye is called on the event.
    eye((guardxlib.commands.ismx.admin.CMyDbTriggerEvent*)a);
    // The struct holds the three copies in order: offset 0 takes the array from 432, offset 4 the
    // one from 464 and offset 8 the one from 448.
    dataBuffer = (CMyDbTriggerEvent.DbTriggerEventStruct*)@new(12u);
    bool dataDone = false;
    try
    {
        if (dataBuffer != null)
        {
            *(int*)dataBuffer = (int)firstCopy;
            *(int*)((byte*)dataBuffer + 4) = (int)secondCopy;
            *(int*)((byte*)dataBuffer + 8) = (int)thirdCopy;
            eventData = dataBuffer;
        }
        else
        {
            eventData = null;
        }
        dataDone = true;
    }
    finally
    {
        if (!dataDone)
        {
            delete((void*)dataBuffer);
        }
    }
    SendMessageA(*(int*)((byte*)a + 504), 0x50Au, 0u, (int)eventData);
    return result;
}
internal static unsafe void DestroyMyDbTriggerEvent(CMyDbTriggerEvent* a)
{
    dqp((guardxlib.commands.ismx.admin.CMyDbTriggerEvent*)a);
}
/// <summary>
/// Same allocate-copy-free-on-throw pattern, with a 456-byte block.
/// </summary>
internal static unsafe guardxlib.commands.ismx.admin.CRolloutEvent* CloneRolloutEvent(guardxlib.commands.ismx.admin.CRolloutEvent* a, [MarshalAs(UnmanagedType.U1)] bool fGenerateNewId)
{
    var buffer = (guardxlib.commands.ismx.admin.CRolloutEvent*)@new(456u);
    bool constructed = false;
    guardxlib.commands.ismx.admin.CRolloutEvent* copy;
    try
    {
        if (buffer != null)
        {
            copy = CopyRolloutEvent(buffer, a, fGenerateNewId);
        }
        else
        {
            copy = null;
        }
        constructed = true;
    }
    finally
    {
        if (!constructed)
        {
            delete((void*)buffer);
        }
    }
    return copy;
}
/// <summary>
/// Sends message 0x50C with no data to the window at offset 432 and returns the event's value at
/// offset 24.
/// </summary>
internal static unsafe guardxlib.commands.StdReturnValue ExecuteHostListLdapChangedEvent(CHostListLDAPChangedEvent* a, guardxlib.CMelvaniaSessionContext* context)
{
    var result = *(int*)((byte*)a + 24);
    SendMessageA(*(int*)((byte*)a + 432), 0x50Cu, 0u, 0);
    return (guardxlib.commands.StdReturnValue)result;
}
internal static unsafe guardxlib.commands.StdReturnValue ExecuteConfigChangedEvent(CConfigChangedEvent* a, guardxlib.CMelvaniaSessionContext* context)
{
    var result = *(int*)((byte*)a + 24);
    SendMessageA(*(int*)((byte*)a + 432), 0x50Du, 0u, 0);
    return (guardxlib.commands.StdReturnValue)result;
}
/// <summary>
/// Same allocate-copy-free-on-throw pattern, with a 472-byte block.
/// </summary>
internal static unsafe guardxlib.commands.ismx.admin.CCommandResultEvent* CloneCommandResultEvent(guardxlib.commands.ismx.admin.CCommandResultEvent* a, [MarshalAs(UnmanagedType.U1)] bool fGenerateNewId)
{
    var buffer = (guardxlib.commands.ismx.admin.CCommandResultEvent*)@new(472u);
    bool constructed = false;
    guardxlib.commands.ismx.admin.CCommandResultEvent* copy;
    try
    {
        if (buffer != null)
        {
            copy = CopyCommandResultEvent(buffer, a, fGenerateNewId);
        }
        else
        {
            copy = null;
        }
        constructed = true;
    }
    finally
    {
        if (!constructed)
        {
            delete((void*)buffer);
        }
    }
    return copy;
}
internal static unsafe void RemoveAll(hw* a)
{
    ResultPairArrayInit((ResultPairArray*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void DestroyCommandResultEvent(CCommandResultEvent* a)
{
    ecv((guardxlib.commands.ismx.admin.CCommandResultEvent*)a);
}
/// <summary>
/// Runs the shared pipe-result processing first, so the status at offset 24 holds the value read
/// from the pipe. It then stores in the cym setting whether that status was accepted.
/// </summary>
internal static unsafe void ProcessCheckClientPasswordResult(guardxlib.commands.ismx.admin.CCheckClientPasswordCommand* a, MelvaniaPipe* @in, MelvaniaPipe* @out, guardxlib.CMelvaniaSessionContext* context)
{
    ProcessPipeCommandResult((guardxlib.commands.internal_.CMelvaniaPipeCommand*)a, @in, @out, context);
    var status = *(int*)((byte*)a + 24);
    // Only statuses 100 and 200 count as accepted; any other value stores false.
    var accepted = (byte)(status == 100 || status == 200 ? 1 : 0);
    SetBoolSetting((guardxlib.CSettingsStore*)context, cym, accepted != 0);
}
/// <summary>
/// The four LicenseStatusCommand functions forward unchanged to the shared pipe-command write,
/// read, read-result and read-event routines.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool LicenseStatusCommandWrite(guardxlib.commands.ismx.admin.CGetLicenseStatusCommand* a, MelvaniaPipe* @out)
{
    return PipeCommandWrite((guardxlib.commands.internal_.CMelvaniaPipeCommand*)a, @out);
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool LicenseStatusCommandRead(guardxlib.commands.ismx.admin.CGetLicenseStatusCommand* a, MelvaniaPipe* @in)
{
    return PipeCommandRead((guardxlib.commands.internal_.CMelvaniaPipeCommand*)a, @in);
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool LicenseStatusCommandReadResult(guardxlib.commands.ismx.admin.CGetLicenseStatusCommand* a, MelvaniaPipe* @in)
{
    return PipeCommandReadResult((guardxlib.commands.internal_.CMelvaniaPipeCommand*)a, @in);
}
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool LicenseStatusCommandReadEvent(guardxlib.commands.ismx.admin.CGetLicenseStatusCommand* a, MelvaniaPipe* @in)
{
    return PipeCommandReadEvent((guardxlib.commands.internal_.CMelvaniaPipeCommand*)a, @in);
}
internal static unsafe void RemoveAll(hy* a)
{
    eqh((ib*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void RemoveAll(hz* a)
{
    eqi((ic*)a, 0u, (uint)(*(int*)a));
}
internal static unsafe void RemoveAll(hf* a)
{
    TaskSpecArrayInit((TaskSpecArray*)a, 0u, (uint)(*(int*)a));
}
/// <summary>
/// Same as ProcessCheckClientPasswordResult, except that status 440 is accepted as well.
/// </summary>
internal static unsafe void ProcessLoginResult(guardxlib.commands.ismx.admin.CLoginCommand* a, MelvaniaPipe* @in, MelvaniaPipe* @out, guardxlib.CMelvaniaSessionContext* context)
{
    ProcessPipeCommandResult((guardxlib.commands.internal_.CMelvaniaPipeCommand*)a, @in, @out, context);
    var status = *(int*)((byte*)a + 24);
    var accepted = (byte)(status == 100 || status == 200 || status == 440 ? 1 : 0);
    SetBoolSetting((guardxlib.CSettingsStore*)context, cym, accepted != 0);
}
internal static unsafe void RemoveAll(ba* a)
{
    dau(a, 0u, (uint)(*(int*)a));
}
/// <summary>
/// Each RemoveAllEntries resets the array embedded at offset 8 of its object, through the same
/// zero-start-count Init call used by RemoveAll.
/// </summary>
internal static unsafe void RemoveAllEntries(guardxlib.commands.cw* a)
{
    dv* entries;
    entries = (dv*)((byte*)a + 8);
    eol(entries, 0u, (uint)(*(int*)entries));
}
internal static unsafe void RemoveAllEntries(guardxlib.commands.cx* a)
{
    Int32Array* entries;
    entries = (Int32Array*)((byte*)a + 8);
    Int32ArrayInit(entries, 0u, (uint)(*(int*)entries));
}
internal static unsafe void RemoveAllEntries(guardxlib.commands.cy* a)
{
    BoolArray* entries;
    entries = (BoolArray*)((byte*)a + 8);
    BoolArrayInit(entries, 0u, (uint)(*(int*)entries));
}
internal static unsafe void RemoveAllEntries(guardxlib.commands.cz* a)
{
    dy* entries;
    entries = (dy*)((byte*)a + 8);
    eou(entries, 0u, (uint)(*(int*)entries));
}
internal static unsafe void RemoveAllEntries(guardxlib.commands.da* a)
{
    UInt32Array* entries;
    entries = (UInt32Array*)((byte*)a + 8);
    UInt32ArrayInit(entries, 0u, (uint)(*(int*)entries));
}
internal static unsafe void RemoveAll(VirusRefArray* a)
{
    VirusRefArrayInit(a, 0u, (uint)(*(int*)a));
}
/// <summary>
/// Reads a named parameter into the target that the setting points to. The name pointer is at
/// offset 8, the target pointer at 12 and the default at 20. A missing name writes the default and
/// returns false. A present name that fails to parse returns false and leaves the target unchanged.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool ReadUInt32SettingValue(guardxlib.commands.UInt32SettingValue* a, guardxlib.CParameterStore* @params)
{
    bool found;
    sbyte* text;
    uint* value;
    sbyte* name;
    uint defaultValue;
    // The default and both pointers are read from the setting before the lookup.
    defaultValue = (uint)(*(int*)((byte*)a + 20));
    value = (uint*)*(int*)((byte*)a + 12);
    name = (sbyte*)*(int*)((byte*)a + 8);
    text = FindParameter(@params, name);
    if (text == null)
    {
        *value = defaultValue;
        found = false;
    }
    else
    {
        found = ParseUInt32(text, value);
    }
    return found;
}
/// <summary>
/// Stores the name pointer and the 16-bit default and sets the byte at offset 4 to 1. The target
/// pointer at offset 12 is not set here, so it must be assigned before ReadInt16SettingValue is
/// called.
/// </summary>
internal static unsafe guardxlib.commands.Int16SettingValue* InitInt16SettingValue(guardxlib.commands.Int16SettingValue* a, sbyte* pName, ushort defaultValue)
{
    *(int*)((byte*)a + 8) = (int)pName;
    *(ushort*)((byte*)a + 18) = defaultValue;
    *(sbyte*)((byte*)a + 4) = 1;
    return a;
}
/// <summary>
/// Same flow as ReadUInt32SettingValue, with the 16-bit default at offset 18 and parsing done by
/// ParseUInt16.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool ReadInt16SettingValue(guardxlib.commands.Int16SettingValue* a, guardxlib.CParameterStore* @params)
{
    bool found;
    sbyte* text;
    ushort* value;
    sbyte* name;
    ushort defaultValue;
    defaultValue = *(ushort*)((byte*)a + 18);
    value = (ushort*)*(int*)((byte*)a + 12);
    name = (sbyte*)*(int*)((byte*)a + 8);
    text = FindParameter(@params, name);
    if (text == null)
    {
        *value = defaultValue;
        found = false;
    }
    else
    {
        found = ParseUInt16(text, value);
    }
    return found;
}
/// <summary>
/// Same flow as ReadUInt32SettingValue, with the 64-bit default at offset 24 and parsing done by
/// ParseInt64.
/// </summary>
[return: MarshalAs(UnmanagedType.U1)]
internal static unsafe bool ReadInt64SettingValue(guardxlib.commands.Int64SettingValue* a, guardxlib.CParameterStore* @params)
{
    bool found;
    sbyte* text;
    long* value;
    sbyte* name;
    long defaultValue;
    defaultValue = *(long*)((byte*)a + 24);
    value = (long*)*(int*)((byte*)a + 12);
    name = (sbyte*)*(int*)((byte*)a + 8);
    text = FindParameter(@params, name);
    if (text == null)
    {
        *value = defaultValue;
        found = false;
    }
    else
    {
        found = ParseInt64(text, value);
    }
    return found;
}
}
