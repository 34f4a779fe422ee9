/*
 * Declares the native entry points the library calls: C runtime heap functions, ANSI Win32 file
 * calls that take null-terminated sbyte paths, and window messaging. A block from malloc or new
 * goes back through free or delete, and a handle from CreateFileA goes back through CloseHandle.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
    // The C runtime. Mono maps msvcrt.dll to libc; new and delete are the runtime's malloc and free.
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void* malloc(uint size);
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void* realloc(int memblock, uint size);
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void free(int memblock);
    [DllImport("msvcrt.dll", CallingConvention = CallingConvention.Cdecl)]
    internal static extern void free(uint memblock);
    [DllImport("msvcrt.dll", EntryPoint = "malloc", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void* @new(uint size);
    [DllImport("msvcrt.dll", EntryPoint = "free", CallingConvention = CallingConvention.Cdecl)]
    internal static extern unsafe void delete(void* block);

    /// <summary>
    /// On failure CreateFileA returns INVALID_HANDLE_VALUE, with all bits set, not null.
    /// </summary>
    [DllImport("kernel32.dll")]
    internal static extern unsafe void* CreateFileA(sbyte* lpFileName, uint dwDesiredAccess, uint dwShareMode, void* lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, void* hTemplateFile);
    [DllImport("kernel32.dll")]
    internal static extern unsafe int CloseHandle(void* hObject);
    /// <summary>
    /// DeleteFileA, SetFileAttributesA and CloseHandle return nonzero on success and zero on
    /// failure.
    /// </summary>
    [DllImport("kernel32.dll")]
    internal static extern unsafe int DeleteFileA(sbyte* lpFileName);
    [DllImport("kernel32.dll")]
    internal static extern uint GetLastError();
    [DllImport("kernel32.dll")]
    internal static extern unsafe int SetFileAttributesA(sbyte* lpFileName, uint dwFileAttributes);

    /// <summary>
    /// PostMessageA queues the message and returns at once; SendMessageA blocks until the window
    /// procedure has handled it and returns its result.
    /// </summary>
    [DllImport("user32.dll")]
    internal static extern int PostMessageA(uint hWnd, uint Msg, uint wParam, int lParam);
    [DllImport("user32.dll")]
    internal static extern int SendMessageA(int hWnd, uint Msg, uint wParam, int lParam);
}
