/*
 * Copies a managed string into unmanaged memory as a null-terminated UTF-16 buffer, hands the
 * caller a pointer to it, and frees that buffer on Dispose.
 */
using System;
using System.Runtime.ExceptionServices;

namespace msclr
{
namespace interop
{
internal class context_node : context_node_base, System.IDisposable {
  System.IntPtr _ip;
  public unsafe context_node (char** _to_object, string _from_object) {
    System.IntPtr _pvalue = System.Runtime.InteropServices.Marshal.StringToHGlobalUni(_from_object);
    this._ip = _pvalue;
    *_to_object = (char*) this._ip.ToPointer();
  }
  private void Destroy() {
    FreeNative();
  }
  private void FreeNative()
  {
    // Resetting _ip to zero makes repeated Dispose calls harmless; the caller's pointer is invalid
    // once freed.
    if (this._ip != System.IntPtr.Zero) {
      System.Runtime.InteropServices.Marshal.FreeHGlobal(this._ip);
      this._ip = System.IntPtr.Zero;
    }
  }
  [HandleProcessCorruptedStateExceptions] 
  protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
    FreeNative();
  }
  public void Dispose()
  {
    Dispose(true);
    System.GC.SuppressFinalize(this);
  }
}
}

}
