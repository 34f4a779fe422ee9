/*
 * Growable arrays are kept behind raw 16-byte headers, alongside a few parameter lookups and a
 * file helper. Each header holds four 32-bit fields: the grow step at offset 0, the allocated slot
 * count at 4, the used count at 8 and the data pointer at 12. The Init routines release old
 * contents, clamp the grow step and allocate a fresh buffer. The Grow routines enlarge the buffer
 * with realloc, and the Add routines append after growing a full array. The parameter readers look
 * a name up in a CParameterStore, then either parse its text into a destination or write a default
 * there.
 */
using System;
using System.Windows.Forms;
using guardxlib;
using guardxlib.commands;
using guardxlib.commands.ismx.admin;

internal partial class Module1
{
    /// <summary>
    /// The setting record is read at fixed offsets: the name pointer at +8, the destination pointer
    /// at +12 and the default value at +20. The result is true only when the name was found and its
    /// text parsed.
    /// </summary>
    internal static unsafe bool ReadChartTypeSettingValue(ChartTypeSettingValue* parameter, CParameterStore* @params)
    {
        bool result;
        sbyte* value;
        ChartType* target;

        // The default is read before the lookup, so it is ready for the not-found branch.
        ChartType chartType = (ChartType)(*(int*)((nint)parameter + 20));
        // The destination is a pointer held inside the record, so the value is written to the
        // caller's variable, not into the record itself.
        target = (ChartType*)(*(int*)((nint)parameter + 12));
        sbyte* name = (sbyte*)(*(int*)((nint)parameter + 8));
        value = FindParameter(@params, name);
        // When the name is absent, the default is written and false is returned, so a caller can
        // tell the default was used.
        if (value == null)
        {
            *(int*)target = (int)chartType;
            result = false;
        }
        else
        {
            // ParseInt32 writes straight into the destination, and its success flag becomes the
            // result, so a malformed value also returns false.
            result = ParseInt32(value, (int*)target);
        }
        return result;
    }

    /// <summary>
    /// The same lookup as ReadChartTypeSettingValue, for a ChartTarget setting.
    /// </summary>
    internal static unsafe bool ReadChartTargetSettingValue(ChartTargetSettingValue* parameter, CParameterStore* @params)
    {
        bool result;
        sbyte* value;
        ChartTarget* target;

        // The offsets are the same as in ReadChartTypeSettingValue: the default at +20, the
        // destination at +12 and the name at +8.
        ChartTarget chartTarget = (ChartTarget)(*(int*)((nint)parameter + 20));
        target = (ChartTarget*)(*(int*)((nint)parameter + 12));
        sbyte* name = (sbyte*)(*(int*)((nint)parameter + 8));
        value = FindParameter(@params, name);
        if (value == null)
        {
            *(int*)target = (int)chartTarget;
            result = false;
        }
        else
        {
            result = ParseInt32(value, (int*)target);
        }
        return result;
    }

    /// <summary>
    /// The same lookup as ReadChartTypeSettingValue, for a ChartOrder setting.
    /// </summary>
    internal static unsafe bool ReadChartOrderSettingValue(ChartOrderSettingValue* parameter, CParameterStore* @params)
    {
        bool result;
        sbyte* value;
        ChartOrder* target;

        ChartOrder chartOrdering = (ChartOrder)(*(int*)((nint)parameter + 20));
        target = (ChartOrder*)(*(int*)((nint)parameter + 12));
        sbyte* name = (sbyte*)(*(int*)((nint)parameter + 8));
        value = FindParameter(@params, name);
        if (value == null)
        {
            *(int*)target = (int)chartOrdering;
            result = false;
        }
        else
        {
            result = ParseInt32(value, (int*)target);
        }
        return result;
    }

    /// <summary>
    /// A start count of 0 and the current grow step from offset 0 are passed to ActionArrayInit.
    /// The buffer is freed, the used and allocated counts become 0, and the grow step is kept. For
    /// example, with a grow step of 16 the next add grows the array by 16 slots.
    /// </summary>
    internal static unsafe void RemoveAll(eb* list)
    {
        ActionArrayInit(list, 0, (uint)(*(int*)list));
    }

    internal static unsafe void RemoveAll(ec* list)
    {
        // Empties the list and keeps its grow step, as RemoveAll(eb*) does.
        eqb(list, 0, (uint)(*(int*)list));
    }

    /// <summary>
    /// The same lookup as ReadChartTypeSettingValue, for a change event type setting.
    /// </summary>
    internal static unsafe bool ReadChangedEventTypeSettingValue(ChangedEventTypeSettingValue* parameter, CParameterStore* @params)
    {
        bool result;
        sbyte* value;
        CChangedEvent.TYPE* target;

        // The default change event type sits at +20, like the defaults of the other setting
        // readers.
        CChangedEvent.TYPE type = (CChangedEvent.TYPE)(*(int*)((nint)parameter + 20));
        target = (CChangedEvent.TYPE*)(*(int*)((nint)parameter + 12));
        sbyte* name = (sbyte*)(*(int*)((nint)parameter + 8));
        value = FindParameter(@params, name);
        if (value == null)
        {
            *(int*)target = (int)type;
            result = false;
        }
        else
        {
            result = ParseInt32(value, (int*)target);
        }
        return result;
    }

    /// <summary>
    /// The list, a start count of 0 and the grow step read from offset 0 are handed to eol.
    /// </summary>
    internal static unsafe void RemoveAll(dv* list)
    {
        eol(list, 0, (uint)(*(int*)list));
    }

    /// <summary>
    /// BoolArrayInit only frees the byte buffer, because bool elements own nothing and need no
    /// per-element cleanup.
    /// </summary>
    internal static unsafe void RemoveAll(BoolArray* list)
    {
        BoolArrayInit(list, 0, (uint)(*(int*)list));
    }

    /// <summary>
    /// eou frees the 8-byte-per-element buffer and resets the counts, keeping the grow step from
    /// offset 0.
    /// </summary>
    internal static unsafe void RemoveAll(dy* list)
    {
        eou(list, 0, (uint)(*(int*)list));
    }

    /// <summary>
    /// The same reset applies to the 4-byte UInt32Array buffer.
    /// </summary>
    internal static unsafe void RemoveAll(UInt32Array* list)
    {
        UInt32ArrayInit(list, 0, (uint)(*(int*)list));
    }

    /// <summary>
    /// The header is preset to a grow step of 16, no slots, no used entries and a null data pointer
    /// before epk runs. The Init routines in this document free any non-null pointer at offset 12,
    /// so zeroing it first keeps them from freeing uninitialized memory.
    /// </summary>
    internal static unsafe dh* ConstructArray(dh* list, uint nStartCount, uint nGrowCount)
    {
        *(int*)((nint)list + 0) = 16;
        *(int*)((nint)list + 4) = 0;
        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 12) = 0;
        // The same pointer is returned so construction can be used in an expression.
        epk(list, nStartCount, nGrowCount);
        return list;
    }

    internal static unsafe SingleChartDataArray* ConstructArray(SingleChartDataArray* list, uint nStartCount, uint nGrowCount)
    {
        *(int*)((nint)list + 0) = 16;
        *(int*)((nint)list + 4) = 0;
        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 12) = 0;
        // Same header setup as ConstructArray, for a list of SingleChartData pointers.
        SingleChartDataArrayInit(list, nStartCount, nGrowCount);
        // The list is returned even if SingleChartDataArrayInit failed to allocate. In that case
        // the allocated count at offset 4 has been reset to 0, and callers must check it.
        return list;
    }

    internal static unsafe ResultPairArray* ConstructArray(ResultPairArray* list, uint nStartCount, uint nGrowCount)
    {
        *(int*)((nint)list + 0) = 16;
        *(int*)((nint)list + 4) = 0;
        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 12) = 0;
        // Same header setup as ConstructArray, for a list of ResultPair pointers.
        ResultPairArrayInit(list, nStartCount, nGrowCount);
        // As with the other ConstructArray overloads, the return value of ResultPairArrayInit is
        // dropped.
        return list;
    }

    internal static unsafe TaskSpecArray* ConstructArray(TaskSpecArray* list, uint nStartCount, uint nGrowCount)
    {
        *(int*)((nint)list + 0) = 16;
        *(int*)((nint)list + 4) = 0;
        *(int*)((nint)list + 8) = 0;
        *(int*)((nint)list + 12) = 0;
        // Same header setup as ConstructArray, for a list of TaskSpec pointers.
        TaskSpecArrayInit(list, nStartCount, nGrowCount);
        // As with the other ConstructArray overloads, the return value of TaskSpecArrayInit is
        // dropped.
        return list;
    }

    /// <summary>
    /// The file is deleted by its ANSI path. If access is denied, its attributes are reset and the
    /// delete is tried exactly once more. The result is true only when one of the two deletes
    /// succeeds.
    /// </summary>
    internal static unsafe bool DeleteFileEvenIfReadOnly(sbyte* Path)
    {
        // Only a return of exactly 1 counts as success here.
        if (DeleteFileA(Path) == 1)
        {
            return true;
        }
        else
        {
            // 5 is the Win32 access-denied error code. Other failures, such as a missing file,
            // return false without touching attributes.
            if (GetLastError() == 5)
            {
                // The attributes are set to 0 before the retry. If that call does not return 1,
                // the method falls through to false.
                if (SetFileAttributesA(Path, 0) == 1)
                {
                    // The second delete decides the result. If it fails, the attribute change made
                    // just above stays in place.
                    return DeleteFileA(Path) == 1;
                }
            }

            return false;
        }
    }

    /// <summary>
    /// This is a linear scan of a singly linked list whose head pointer sits at offset 4 of the
    /// list. It returns the first node whose text compares equal through StringEquals. It returns
    /// null for an empty list or when no node matches.
    /// </summary>
    internal static unsafe NODE* FindStringNode(StringList* list, sbyte* lpszString)
    {
        bool success;
        NODE* node;

        // Move to the head of our list.
        node = (NODE*)(*(int*)((nint)list + 4));

        // Loop through until we find a string match or no more strings.

        if (node == null)
        {
            return null;
        }

        do
        {
            // The text is stored inline in the node starting at offset 8, so the node address plus
            // 8 is passed rather than a pointer read from there.
            success = StringEquals((sbyte*)((nint)node + 8), lpszString);
            if (success == true)
            {
                // We found a match.
                // Return the node.
                return node;
            }

            // The first field of each node is the link to the next node, and a null link ends the
            // loop.
            node = (NODE*)(*(int*)node);
        } while (node != null);

        return null;
    }

    /// <summary>
    /// The array is enlarged by nGrow slots of 4 bytes each. The used count is left alone and only
    /// the allocated count rises. The result is false if realloc fails.
    /// </summary>
    internal static unsafe bool GrowInt32Array(Int32Array* list, uint nGrow)
    {
        int* new_array;

        // An nGrow of 0 means grow by the stored grow step. Init clamps that step to at least 1,
        // so the array always grows.
        if (nGrow == 0)
        {
            nGrow = (uint)(*(int*)((nint)list + 0));
        }

        // The new byte size is (allocated + nGrow) * 4. For example, 16 slots grown by 16 gives 32
        // slots, which is 128 bytes. A null data pointer makes realloc act as malloc, so an empty
        // array can grow too.
        new_array = (int*)realloc(*(int*)((nint)list + 12), ((uint)(*(int*)((nint)list + 4)) + nGrow) << 2);
        if (new_array == null)
        {
            // On failure realloc leaves the old block valid, and the header is not updated, so the
            // array stays as it was.
            return false;
        }

        *(int*)((nint)list + 12) = (int)new_array;
        *(int*)((nint)list + 4) += (int)nGrow;

        return true;
    }

    /// <summary>
    /// The array is reset and reallocated, with one byte per element. Any existing buffer is freed,
    /// the used count becomes 0, the grow step is clamped to at least 1, and nStartCount bytes are
    /// allocated. The result is false only when that allocation fails.
    /// </summary>
    internal static unsafe bool BoolArrayInit(BoolArray* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint size;
        uint ptr;

        // The data pointer is cleared right after freeing, so a failed or zero-size allocation
        // below never leaves a dangling pointer in the header.
        ptr = (uint)(*(int*)((nint)list + 12));
        if (ptr != 0)
        {
            free(ptr);
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        // The grow step is clamped to at least 1. For example, 0 or 1 stores 1 and 8 stores 8, so
        // a later grow with nGrow 0 always adds a slot.
        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        // A start count of 0 leaves the data pointer null and the allocated count at 0, and the
        // first grow then allocates from nothing.
        if (nStartCount != 0)
        {
            // Bool elements take one byte each, so the byte count equals the element count.
            new_array = malloc(nStartCount);
            *(int*)((nint)list + 12) = (int)new_array;
            // The null result has already been stored at offset 12. Zeroing the counts keeps the
            // header consistent with having no buffer.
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
    /// This is the same reset and allocation as BoolArrayInit, but with 8-byte elements.
    /// </summary>
    internal static unsafe bool eou(dy* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint size;
        uint ptr;

        ptr = (uint)(*(int*)((nint)list + 12));
        if (ptr != 0)
        {
            free(ptr);
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            // Shifting left by 3 multiplies by 8. For example, 4 elements need 32 bytes.
            new_array = malloc(nStartCount << 3);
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
    /// This is the same reset and allocation as BoolArrayInit, with 4-byte elements.
    /// </summary>
    internal static unsafe bool UInt32ArrayInit(UInt32Array* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint size;
        uint ptr;

        ptr = (uint)(*(int*)((nint)list + 12));
        if (ptr != 0)
        {
            free(ptr);
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// The array holds owned LicenseInfo2 pointers. Before the buffer is freed, each counted entry
    /// is destroyed and deleted. After that the header is reset and a new pointer array of
    /// nStartCount slots is allocated, following the same steps as BoolArrayInit.
    /// </summary>
    internal static unsafe bool LicenseInfoArrayInit(LicenseInfoArray* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint i;
        uint size;

        // Free any node data stored in the current array.
        if (*(int*)((nint)list + 12) != 0)
        {
            i = 0;
            // Only slots below the used count hold pointers. Slots between the used and allocated
            // counts are uninitialized malloc memory and are never read.
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    // Each slot address is the data pointer plus i * 4, and the helper it goes to
                    // skips null entries.
                    DeleteLicenseInfo((LicenseInfo2**)((int)(i << 2) + *(int*)((nint)list + 12)));
                    ++i;
                } while (i < (uint)(*(int*)((nint)list + 8)));
            }

            // The pointer array is freed only after every element has been released, since the
            // loop reads slots from it.
            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            // There are 4 bytes per pointer slot. For example, 10 slots need 40 bytes.
            new_array = malloc(nStartCount << 2);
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
    /// The same reset as LicenseInfoArrayInit, releasing each counted entry through equ.
    /// </summary>
    internal static unsafe bool epc(dc* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint i;
        uint size;

        // Free any node data stored in the current array.
        if (*(int*)((nint)list + 12) != 0)
        {
            i = 0;
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    // equ receives the slot address as an integer, computed the same way as for
                    // DeleteLicenseInfo.
                    equ((int)(i << 2) + *(int*)((nint)list + 12));
                    ++i;
                } while (i < (uint)(*(int*)((nint)list + 8)));
            }

            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// The same reset as LicenseInfoArrayInit, releasing each counted entry through eqw.
    /// </summary>
    internal static unsafe bool epd(dd* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint i;
        uint size;

        // Free any node data stored in the current array.
        if (*(int*)((nint)list + 12) != 0)
        {
            i = 0;
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    eqw((int)(i << 2) + *(int*)((nint)list + 12));
                    ++i;
                } while (i < (uint)(*(int*)((nint)list + 8)));
            }

            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// The same reset as LicenseInfoArrayInit, for owned ChangeLogEntry pointers.
    /// </summary>
    internal static unsafe bool ChangeLogEntryArrayInit(ChangeLogEntryArray* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint i;
        uint size;

        // Free any node data stored in the current array.
        if (*(int*)((nint)list + 12) != 0)
        {
            i = 0;
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    // Each owned entry goes through DeleteChangeLogEntry, which destroys and
                    // deletes non-null pointers.
                    DeleteChangeLogEntry((ChangeLogEntry**)((int)(i << 2) + *(int*)((nint)list + 12)));
                    i = i + 1;
                } while (i < (uint)(*(int*)((nint)list + 8)));
            }

            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
        {
            size = nGrowCount;
        }
        else
        {
            size = 1;
        }

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// The grow rule matches GrowInt32Array, with 4-byte pointer slots. Existing pointers are kept,
    /// because realloc copies the old slots.
    /// </summary>
    internal static unsafe bool GrowFileShareArray(FileShareArray* list, uint nGrow)
    {
        FileShareStruct** new_array;

        if (nGrow == 0)
            nGrow = ((uint)(*(int*)((nint)list + 0)));

        new_array = (FileShareStruct**)realloc(*(int*)((nint)list + 12), ((uint)(*(int*)((nint)list + 4)) + nGrow) << 2);
        if (new_array == null)
            return false;

        *(int*)((nint)list + 12) = (int)new_array;
        *(int*)((nint)list + 4) += (int)nGrow;

        return true;
    }

    /// <summary>
    /// The same reset as LicenseInfoArrayInit, for owned FileShareStruct pointers added through
    /// FileShareArrayAdd.
    /// </summary>
    internal static unsafe bool FileShareArrayInit(FileShareArray* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint count;
        uint size;

        /* Free any node data stored in the current array */
        if (*(int*)((nint)list + 12) != 0)
        {
            count = 0;
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    // These entries are the 32-byte copies made by FileShareArrayAdd.
                    // DeleteFileShare destroys each one and frees it.
                    DeleteFileShare((FileShareStruct**)((int)(count << 2) + *(int*)((nint)list + 12)));
                    ++count;
                } while (count < (uint)(*(int*)((nint)list + 8)));
            }

            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;
        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// A copy of NewElement is appended, and the list owns that copy. The array is grown by its
    /// grow step when full, a 32-byte element is allocated and filled by CopyFileShare, and its
    /// pointer is stored in the next slot. The return value is the index used.
    /// </summary>
    internal static unsafe uint FileShareArrayAdd(FileShareArray* list, FileShareStruct* NewElement)
    {
        FileShareStruct** new_element_pointer;
        FileShareStruct* new_element;
        FileShareStruct* result;
        uint index;

        // The array is full when the used count has reached the allocated count. Passing 0 grows
        // it by the stored step.
        if ((uint)(*(int*)((nint)list + 8)) >= (uint)(*(int*)((nint)list + 4)))
        {
            GrowFileShareArray(list, 0);
        }

        // The slot address is computed only after the grow step, because realloc may move the
        // buffer.
        new_element_pointer = (FileShareStruct**)(*(int*)((nint)list + 8) * 4 + *(int*)((nint)list + 12));
        // Each element is a 32-byte copy owned by the list. It is released later through
        // DeleteFileShare when the list is reset.
        new_element = (FileShareStruct*)@new(32);
        // The flag is set once construction finishes. If CopyFileShare throws first, the finally
        // block frees the raw allocation so it does not leak.
        bool constructed = false;
        try
        {
            if (new_element != null)
            {
                result = CopyFileShare(new_element, NewElement);
                constructed = true;
            }
            else
            {
                // If allocation fails, a null pointer is stored and still counted. DeleteFileShare
                // skips null entries later.
                result = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(new_element);
            }
        }

        *(int*)new_element_pointer = (int)result;
        // The index returned is the one before the increment. For example, with 3 used entries the
        // new pointer goes in slot 3, the count becomes 4, and 3 is returned.
        index = (uint)(*(int*)((nint)list + 8));
        *(int*)((nint)list + 8) = (int)index + 1;
        return index;
    }

    /// <summary>
    /// The named parameter is looked up and parsed into dest. If the name is absent, Default is
    /// written instead. The value left in dest is returned, and the flag reports whether a parsed
    /// value was obtained.
    /// </summary>
    internal static unsafe int GetInt32ParameterOrDefault(CParameterStore* store, int* dest, sbyte* pName, int Default, bool* pDefaultUsed)
    {
        bool found;
        sbyte* value;

        value = FindParameter(store, pName);
        if (value == null)
        {
            *(int*)dest = Default;
            found = false;
        }
        else
        {
            // On a parse failure, dest holds whatever ParseInt32 left in it, not Default.
            if (ParseInt32(value, dest))
                found = true;
            else
                found = false;
        }

        // The flag is optional. It is set to true both when the name is missing and when parsing
        // fails.
        if (pDefaultUsed != null)
        {
            if (!found)
            {
                *pDefaultUsed = true;
            }
            else
            {
                *pDefaultUsed = false;
            }
        }

        // The return value is read back from dest, so a missing name returns Default.
        return *(int*)dest;
    }

    /// <summary>
    /// The same as GetInt32ParameterOrDefault, typed as a database change action.
    /// </summary>
    internal static unsafe DATABASE_CHANGE_ACTION GetChangeActionParameterOrDefault(CParameterStore* store, DATABASE_CHANGE_ACTION* dest, sbyte* pName, DATABASE_CHANGE_ACTION Default, bool* pDefaultUsed)
    {
        bool found;
        sbyte* value;

        value = FindParameter(store, pName);
        if (value == null)
        {
            *(int*)dest = (int)Default;
            found = false;
        }
        else
        {
            // A parse failure leaves dest as ParseInt32 left it, just as in
            // GetInt32ParameterOrDefault.
            if (ParseInt32(value, (int*)dest))
                found = true;
            else
                found = false;
        }

        if (pDefaultUsed != null)
        {
            if (!found)
            {
                *pDefaultUsed = true;
            }
            else
            {
                *pDefaultUsed = false;
            }
        }

        return (DATABASE_CHANGE_ACTION)(*(int*)dest);
    }

    /// <summary>
    /// The grow rule matches GrowInt32Array, with 4-byte pointer slots.
    /// </summary>
    internal static unsafe bool GrowChartOptionsArray(ChartOptionsArray* list, uint nGrow)
    {
        ChartOptionsStruct** new_array;

        if (nGrow == 0)
        {
            nGrow = ((uint)(*(int*)((nint)list + 0)));
        }

        new_array = (ChartOptionsStruct**)realloc(*(int*)((nint)list + 12), ((uint)(*(int*)((nint)list + 4)) + nGrow) << 2);
        if (new_array == null)
        {
            return false;
        }

        *(int*)((nint)list + 12) = (int)new_array;
        *(int*)((nint)list + 4) += (int)nGrow;

        return true;
    }

    /// <summary>
    /// This works like FileShareArrayAdd. It stores a pointer to a 64-byte copy made by
    /// CopyChartOptions, or null if allocation failed, and returns the slot index.
    /// </summary>
    internal static unsafe uint ChartOptionsArrayAdd(ChartOptionsArray* list, ChartOptionsStruct* NewElement)
    {
        ChartOptionsStruct** new_element_pointer;
        ChartOptionsStruct* new_element;
        ChartOptionsStruct* result;
        uint index;

        // The same full check as in FileShareArrayAdd applies, with ChartOptionsStruct elements.
        if ((uint)(*(int*)((nint)list + 8)) >= (uint)(*(int*)((nint)list + 4)))
        {
            GrowChartOptionsArray(list, 0);
        }

        new_element_pointer = (ChartOptionsStruct**)(*(int*)((nint)list + 8) * 4 + *(int*)((nint)list + 12));
        // Each element copy takes 64 bytes, while FileShareArrayAdd uses 32.
        new_element = (ChartOptionsStruct*)@new(64);
        bool constructed = false;
        try
        {
            if (new_element != null)
            {
                result = CopyChartOptions(new_element, NewElement);
                constructed = true;
            }
            else
            {
                result = null;
                constructed = true;
            }
        }
        finally
        {
            if (!constructed)
            {
                delete(new_element);
            }
        }

        *(int*)new_element_pointer = (int)result;
        // This returns the slot just filled. For example, 0 is returned for the first element
        // added.
        index = (uint)(*(int*)((nint)list + 8));
        *(int*)((nint)list + 8) = (int)index + 1;
        return index;
    }

    /// <summary>
    /// The grow rule matches GrowInt32Array, with 4-byte pointer slots.
    /// </summary>
    internal static unsafe bool GrowSingleChartDataArray(SingleChartDataArray* list, uint nGrow)
    {
        SingleChartData** new_array;

        if (nGrow == 0)
        {
            nGrow = ((uint)(*(int*)((nint)list + 0)));
        }

        new_array = (SingleChartData**)realloc(*(int*)((nint)list + 12), ((uint)(*(int*)((nint)list + 4)) + nGrow) << 2);

        if (new_array == null)
        {
            return false;
        }

        *(int*)((nint)list + 12) = (int)new_array;
        *(int*)((nint)list + 4) += (int)nGrow;

        return true;
    }

    /// <summary>
    /// The same reset as LicenseInfoArrayInit, for owned SingleChartData pointers.
    /// </summary>
    internal static unsafe bool SingleChartDataArrayInit(SingleChartDataArray* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint i;
        uint size;

        // Free any node data stored in the current array.
        if (*(int*)((nint)list + 12) != 0)
        {
            i = 0;
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    // Each counted SingleChartData pointer is destroyed and deleted before the
                    // pointer array is freed.
                    DeleteSingleChartData((SingleChartData**)((int)(i << 2) + *(int*)((nint)list + 12)));
                    ++i;
                } while (i < (uint)(*(int*)((nint)list + 8)));
            }

            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// The same as GetInt32ParameterOrDefault for an unsigned value, parsed through ParseUInt32.
    /// </summary>
    internal static unsafe uint GetUInt32ParameterOrDefault(CParameterStore* store, uint* dest, sbyte* pName, uint Default, bool* pDefaultUsed)
    {
        bool found;
        sbyte* value;

        value = FindParameter(store, pName);
        if (value == null)
        {
            *(int*)dest = (int)Default;
            found = false;
        }
        else
        {
            // Parsing goes through ParseUInt32. As in the signed version, a parse failure leaves
            // dest as the parser left it.
            if (ParseUInt32(value, dest))
                found = true;
            else
                found = false;
        }

        if (pDefaultUsed != null)
        {
            if (!found)
            {
                *pDefaultUsed = true;
            }
            else
            {
                *pDefaultUsed = false;
            }
        }

        return ((uint)(*(int*)dest));
    }

    /// <summary>
    /// Actions are stored inline, 12 bytes each, not as pointers. The array is grown by its step
    /// when full, the next element is constructed in place from NewElement, and the index used is
    /// returned.
    /// </summary>
    internal static unsafe uint ActionArrayAdd(eb* list, guardxlib.commands.ismx.admin.Action* NewElement)
    {
        uint index;

        if ((uint)(*(int*)((nint)list + 8)) >= (uint)(*(int*)((nint)list + 4)))
        {
            // The list is cast to ActionArray* because both share the same header layout.
            // RemoveAll(eb*) likewise hands this type to ActionArrayInit.
            GrowActionArray((ActionArray*)list, 0);
        }
        // The element address is the data pointer plus the used count times 12. For example, with
        // 2 used entries the element is built at data + 24.
        ConstructAction(*(int*)((nint)list + 8) * 12 + *(int*)((nint)list + 12), NewElement);
        index = (uint)(*(int*)((nint)list + 8));
        *(int*)((nint)list + 8) = (int)index + 1;
        return index;
    }

    /// <summary>
    /// The grow rule matches GrowInt32Array, with 4-byte pointer slots.
    /// </summary>
    internal static unsafe bool GrowResultPairArray(ResultPairArray* list, uint nGrow)
    {
        ResultPair** new_array;

        if (nGrow == 0)
        {
            nGrow = ((uint)(*(int*)((nint)list + 0)));
        }

        new_array = (ResultPair**)realloc(*(int*)((nint)list + 12), ((uint)(*(int*)((nint)list + 4)) + nGrow) << 2);
        if (new_array == null)
        {
            return false;
        }

        *(int*)((nint)list + 12) = (int)new_array;
        *(int*)((nint)list + 4) += (int)nGrow;

        return true;
    }

    /// <summary>
    /// The same reset as LicenseInfoArrayInit, releasing each counted entry through DeleteResultPair.
    /// </summary>
    internal static unsafe bool ResultPairArrayInit(ResultPairArray* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint i;
        uint size;

        // Free any node data stored in the current array.
        if (*(int*)((nint)list + 12) != 0)
        {
            i = 0;
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    // DeleteResultPair receives each counted slot address as an integer.
                    DeleteResultPair((int)(i << 2) + *(int*)((nint)list + 12));
                    ++i;
                } while (i < (uint)(*(int*)((nint)list + 8)));
            }

            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// The same reset as LicenseInfoArrayInit, releasing each counted entry through ere.
    /// </summary>
    internal static unsafe bool eqh(ib* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint i;
        uint size;

        // Free any node data stored in the current array.
        if (*(int*)((nint)list + 12) != 0)
        {
            i = 0;
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    // ere receives each counted slot address, computed as the data pointer plus i
                    // * 4.
                    ere((int)(i << 2) + *(int*)((nint)list + 12));
                    ++i;
                } while (i < (uint)(*(int*)((nint)list + 8)));
            }

            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// The same reset as LicenseInfoArrayInit, releasing each counted entry through erf.
    /// </summary>
    internal static unsafe bool eqi(ic* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint i;
        uint size;

        // Free any node data stored in the current array.
        if (*(int*)((nint)list + 12) != 0)
        {
            i = 0;
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    // erf receives each counted slot address, computed as the data pointer plus i
                    // * 4.
                    erf((int)(i << 2) + *(int*)((nint)list + 12));
                    ++i;
                } while (i < (uint)(*(int*)((nint)list + 8)));
            }

            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// The same reset as LicenseInfoArrayInit, for owned TaskSpec pointers.
    /// </summary>
    internal static unsafe bool TaskSpecArrayInit(TaskSpecArray* list, uint nStartCount, uint nGrowCount)
    {
        void* new_array;
        uint i;
        uint size;

        /* Free any node data stored in the current array. */
        if (*(int*)((nint)list + 12) != 0)
        {
            i = 0;
            if (0 < (uint)(*(int*)((nint)list + 8)))
            {
                do
                {
                    // Each counted TaskSpec pointer is destroyed and deleted before the pointer
                    // array is freed.
                    DeleteTaskSpec((TaskSpec**)((int)(i << 2) + *(int*)((nint)list + 12)));
                    ++i;
                } while (i < (uint)(*(int*)((nint)list + 8)));
            }

            free(*(int*)((nint)list + 12));
            *(int*)((nint)list + 12) = 0;
        }

        *(int*)((nint)list + 8) = 0;

        if (nGrowCount > 1)
            size = nGrowCount;
        else
            size = 1;

        *(int*)((nint)list + 0) = (int)size;
        *(int*)((nint)list + 4) = (int)nStartCount;
        if (nStartCount != 0)
        {
            new_array = malloc(nStartCount << 2);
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
    /// This takes the address of an array slot, not the element itself. A non-null element is
    /// destroyed and then freed, and null is ignored. The slot keeps its old value, so callers must
    /// discard it, as the Init routines do by freeing the whole array right after.
    /// </summary>
    internal static unsafe void DeleteLicenseInfo(LicenseInfo2** slot)
    {
        LicenseInfo2* item;

        item = (LicenseInfo2*)(*(int*)slot);
        if (item != null)
        {
            DestroyLicenseInfo(item);
            delete(item);
        }
    }

    /// <summary>
    /// This follows the same pattern as DeleteLicenseInfo: read the slot, and for a non-null entry
    /// call DestroyChangeLogEntry, then delete.
    /// </summary>
    internal static unsafe void DeleteChangeLogEntry(ChangeLogEntry** slot)
    {
        ChangeLogEntry* item;

        item = (ChangeLogEntry*)(*(int*)slot);
        if (item != null)
        {
            DestroyChangeLogEntry(item);
            delete(item);
        }
    }

    /// <summary>
    /// This follows the same pattern as DeleteLicenseInfo, for the 32-byte FileShareStruct copies
    /// made by FileShareArrayAdd.
    /// </summary>
    internal static unsafe void DeleteFileShare(FileShareStruct** slot)
    {
        FileShareStruct* item;

        item = (FileShareStruct*)(*(int*)slot);
        if (item != null)
        {
            DestroyFileShare(item);
            delete(item);
        }
    }

    /// <summary>
    /// This follows the same pattern as DeleteLicenseInfo, with DestroySingleChartData run before
    /// the memory is freed.
    /// </summary>
    internal static unsafe void DeleteSingleChartData(SingleChartData** slot)
    {
        SingleChartData* item;

        item = (SingleChartData*)(*(int*)slot);
        if (item != null)
        {
            DestroySingleChartData(item);
            delete(item);
        }
    }

    /// <summary>
    /// This follows the same pattern as DeleteLicenseInfo, with DestroyTaskSpec run before the
    /// memory is freed.
    /// </summary>
    internal static unsafe void DeleteTaskSpec(TaskSpec** slot)
    {
        TaskSpec* item;

        item = (TaskSpec*)(*(int*)slot);
        if (item != null)
        {
            DestroyTaskSpec(item);
            delete(item);
        }
    }

    internal static unsafe bool GrowBoolArray(BoolArray* list, uint nGrow)
    {
        bool* new_array;

        // An nGrow of 0 uses the stored grow step, which BoolArrayInit keeps at least 1.
        if (nGrow == 0)
        {
            nGrow = ((uint)(*(int*)((nint)list + 0)));
        }

        // The BoolArray holds one byte per element, so the new size is the slot count with no
        // shift. This matches the unshifted malloc in BoolArrayInit.
        new_array = (bool*)realloc(*(int*)((nint)list + 12), ((uint)(*(int*)((nint)list + 4)) + nGrow));
        if (new_array == null)
        {
            return false;
        }

        *(int*)((nint)list + 12) = (int)new_array;
        *(int*)((nint)list + 4) += (int)nGrow;

        return true;
    }

    internal static unsafe bool GrowUInt32Array(UInt32Array* list, uint nGrow)
    {
        uint* new_element_pointer;

        if (nGrow == 0)
        {
            nGrow = ((uint)(*(int*)((nint)list + 0)));
        }

        // The UInt32Array holds 4-byte values, hence the shift by 2.
        new_element_pointer = (uint*)realloc(*(int*)((nint)list + 12), ((uint)(*(int*)((nint)list + 4)) + nGrow) << 2);
        if (new_element_pointer == null)
        {
            return false;
        }

        *(int*)((nint)list + 12) = (int)new_element_pointer;
        *(int*)((nint)list + 4) += (int)nGrow;

        return true;
    }

    /// <summary>
    /// The array is enlarged by nGrow inline 12-byte Action elements. For example, 16 slots grown
    /// by 16 gives 32 slots, which is 384 bytes. Existing elements move with the block, and the
    /// used count stays the same.
    /// </summary>
    internal static unsafe bool GrowActionArray(ActionArray* list, uint nGrow)
    {
        guardxlib.commands.ismx.admin.Action* new_array;

        if (nGrow == 0)
        {
            nGrow = ((uint)(*(int*)((nint)list + 0)));
        }

        new_array = (guardxlib.commands.ismx.admin.Action*)realloc(*(int*)((nint)list + 12), (((uint)(*(int*)((nint)list + 4)) + nGrow) * 12));
        if (new_array == null)
            return false;

        *(int*)((nint)list + 12) = (int)new_array;
        *(int*)((nint)list + 4) += (int)nGrow;

        return true;
    }

    /// <summary>
    /// VirusRef elements are stored inline at 8 bytes each, hence the shift by 3. For example, 4
    /// slots grown by 4 gives 8 slots, which is 64 bytes.
    /// </summary>
    internal static unsafe bool GrowVirusRefArray(VirusRefArray* list, uint nGrow)
    {
        VirusRef* new_array;

        if (nGrow == 0)
        {
            nGrow = ((uint)(*(int*)((nint)list + 0)));
        }

        new_array = (VirusRef*)realloc(*(int*)((nint)list + 12), ((uint)(*(int*)((nint)list + 4)) + nGrow) << 3);
        if (new_array == null)
        {
            return false;
        }

        *(int*)((nint)list + 12) = (int)new_array;
        *(int*)((nint)list + 4) += (int)nGrow;

        return true;
    }
}
