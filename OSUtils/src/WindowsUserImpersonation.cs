/*
 * Logs a user on with the supplied credentials, wraps the resulting token in a WindowsIdentity,
 * and lets the caller switch the current thread's identity to that user and back. Callers
 * construct it, call Start to begin impersonating and Stop to revert, then call Dispose. Dispose
 * reverts if impersonation is still active and releases the identity and the token. Start and Stop
 * return early when already in the requested state. Failures are rethrown through AddMessage with
 * a context prefix.
 */
using System;
using System.ComponentModel;
using System.Security.Permissions;
using System.Security.Principal;
using Utils.Exceptions;

namespace OSUtils
{
  internal class WindowsUserImpersonation : IDisposable
  {
    private string domainName;
    private string userName;
    private string userPassword;
    private IntPtr tokenHandle;
    private WindowsIdentity newId;
    private WindowsImpersonationContext impersonatedUser;
    private bool disposed;
    public WindowsUserImpersonation(string domainName, string userName, string userPassword)
    {
      try
      {
        this.domainName = domainName;
        this.userName = userName;
        this.userPassword = userPassword;
        this.tokenHandle = new IntPtr(0);
        this.tokenHandle = IntPtr.Zero;
        // Logon type 2 and provider 0 request an interactive logon with the default provider. On
        // failure, the Win32 code and its system message go into the thrown exception.
        if (!NativeMethods.LogonUser(userName, domainName, userPassword, 2, 0, ref this.tokenHandle))
        {
          int lastWin32Error = System.Runtime.InteropServices.Marshal.GetLastWin32Error();
          throw new Exception(string.Format("Win32 Error {0}: {1}", lastWin32Error, new Win32Exception(lastWin32Error).Message));
        }
        this.newId = new WindowsIdentity(this.tokenHandle);
        this.impersonatedUser = null;
      }
      catch (Exception ex)
      {
        throw ex.AddMessage("Failed to create WindowsUserImpersonation object due to the following:\n" + ex.ToString());
      }
    }

    /// <summary>
    /// The raw handle stays owned by this object and is closed in Dispose, so it must not be used
    /// after disposal.
    /// </summary>
    public IntPtr GetTokeHandle()
    {
      return this.tokenHandle;
    }

    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    public void Start()
    {
      try
      {
        if (this.impersonatedUser != null)
          return;
        this.impersonatedUser = this.newId.Impersonate();
      }
      catch (Exception ex)
      {
        throw ex.AddMessage("Failed to impersonate windows user due to the following:\n" + ex.ToString());
      }
    }

    public void Stop()
    {
      try
      {
        if (this.impersonatedUser == null)
          return;
        this.impersonatedUser.Undo();
        this.impersonatedUser = null;
      }
      catch (Exception ex)
      {
        throw ex.AddMessage("Failed to stop impersonating windows user due to the following:\n" + ex.ToString());
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    private void Dispose(bool disposing)
    {
      if (this.disposed)
        return;
      // Reverting first ensures the thread is not left running as the user once the identity and
      // the token are released.
      this.Stop();
      if (disposing)
      {
        if (this.newId != null)
          this.newId.Dispose();
        if (this.impersonatedUser != null)
          this.impersonatedUser.Dispose();
      }
      if (this.tokenHandle != IntPtr.Zero)
      {
        NativeMethods.CloseHandle(this.tokenHandle);
        this.tokenHandle = IntPtr.Zero;
      }
      this.disposed = true;
    }
  }
}
