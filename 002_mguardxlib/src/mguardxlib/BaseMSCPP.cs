using System;
using System.Runtime.InteropServices;
namespace mguardxlib
{
    #region Define LANGUAGE

    /*
     * Set the language for the UI localization
     */
    public class CMLanguage: System.IDisposable
    {

        unsafe LanguageManager* m_pLangManager;

        public unsafe CMLanguage()
        {
            // The block from AllocHGlobal is not zeroed, so the manager must not be used until
            // Construct has run on it. If Construct throws, the finally block below frees the
            // block, so a failed constructor leaves no unmanaged memory behind.
            LanguageManager* pLangManager = (LanguageManager*)Marshal.AllocHGlobal(16);
            bool constructed = false;
            try
            {
                // The pointer is stored in the field only after Construct returns, so
                // DoDestruction never sees a manager that was not built.
                m_pLangManager = pLangManager != null ? LanguageManager.Construct(pLangManager) : null;
                constructed = true;
            }
            finally
            {
                // The flag is set only after Construct returns. An exception leaves it false, and
                // ownership of the block stays here instead of passing to the field.
                if (!constructed)
                {
                    Marshal.FreeHGlobal((IntPtr)pLangManager);
                }
            }

        }

        /// <summary>
        /// This is a backstop for callers that never call Dispose. It releases the same block, and
        /// Dispose suppresses it once that work is done.
        /// </summary>
        ~CMLanguage()
        {
            DoDestruction();
        }

        /// <summary>
        /// The id is cast straight to LangSup.StringId. The caller must pass a value that the
        /// language manager knows.
        /// </summary>
        public unsafe string GetString(uint uId) { return new string(m_pLangManager->GetString((LangSup.StringId)uId)); }
        /// <summary>
        /// This does exactly what GetString does, through the same manager call.
        /// </summary>
        public unsafe string GetWString(uint uId) { return new string(m_pLangManager->GetString((LangSup.StringId)uId)); }

        /// <summary>
        /// The folder of the language files; it is put in front of each file name as it is.
        /// </summary>
        public unsafe void SetPath(string path)
        {
            char* pszPath;
            using (new msclr.interop.context_node(&pszPath, path))
            {
                m_pLangManager->SetPath(pszPath);
            }
        }

        /// <summary>
        /// Loads the language kept by SetCurrentLanguage, English when none is kept, and returns its
        /// code.
        /// </summary>
        public unsafe string LoadLanguage() { return new string(m_pLangManager->LoadLanguage()); }

        public unsafe void SetCurrentLanguage(string languageCode)
        {
            char* pszCode;
            using (new msclr.interop.context_node(&pszCode, languageCode))
            {
                m_pLangManager->SetCurrentLanguage(pszCode);
            }
        }

        public unsafe System.Collections.Generic.List<string> GetAvailableLanguages() { return m_pLangManager->GetAvailableLanguages(); }

        public unsafe string GetNativeName(string languageCode)
        {
            char* pszCode;
            using (new msclr.interop.context_node(&pszCode, languageCode))
            {
                return m_pLangManager->GetNativeName(pszCode);
            }
        }

        public unsafe void SetLogger(IntPtr logger) { m_pLangManager->SetLogger((void*)logger); }

        /// <summary>
        /// Reset runs before FreeHGlobal so the manager can release what it holds while its memory
        /// is still valid. Nulling the field afterwards makes a second call do nothing. That
        /// matters because the finalizer and Dispose can both reach this method.
        /// </summary>
        unsafe void DoDestruction()
        {
            {
                LanguageManager* pLangManager = m_pLangManager;
                if (pLangManager != null)
                {
                    pLangManager->Reset();
                    Marshal.FreeHGlobal((IntPtr)pLangManager);
                }
            }

            m_pLangManager = null;
        }

        /// <summary>
        /// Both branches run the same teardown. It touches only unmanaged memory owned by this
        /// object, so it is also valid from the finalizer thread.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                DoDestruction();
            }
            else
            {
                DoDestruction();
            }
        }
        #region Implementation of System.IDisposable
        // Summary:
        //     Executes tasks defined by the application associated with freeing, releasing,
        //     or resetting unmanaged resources.
        public void Dispose()
        {
            Dispose(true);
            // This comes after Dispose(true), so the finalizer is skipped only once the teardown
            // has finished. If Dispose throws, the finalizer still runs later.
            GC.SuppressFinalize(this);
        }
        #endregion Implementation of System.IDisposable
    }
    #endregion

    #region Define CHANGE EVENT HANDLER
    public class CMChangeEventCommandHelper : System.IDisposable
    {
        public CMChangeEventCommandHelper()
        {
        }

        /// <summary>
        /// The finalizer passes false so an override can tell finalization from an explicit Dispose
        /// call.
        /// </summary>
        ~CMChangeEventCommandHelper()
        {
            // Finalizer calls Dispose(false)
            Dispose(false);
        }

        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        #region Implementation of System.IDisposable
        // Summary:
        //     Executes tasks defined by the application associated with freeing, releasing,
        //     or resetting unmanaged resources.
        public void Dispose()
        {
            Dispose(true);
            // This stops the finalizer from calling Dispose(false) again once Dispose(true) has
            // run.
            GC.SuppressFinalize(this);
        }
        #endregion Implementation of System.IDisposable
    }

    #endregion

    #region Command completion class

    public class CMCmdCompResult
    {
        /// <summary>
        /// This field is not assigned or checked here. It may be null until the code that handles
        /// the completed command fills it in.
        /// </summary>
        public string client;
        /// <summary>
        /// Command return value.
        /// </summary>
        public CMStdReturnValue retValue;
    }
    #endregion

    #region Command result and MM2DB_Trigger event classes

    /// <summary>
    /// <see cref="CMCommandResultEvent"/> is the .NET class used in a Event Handler Delegate to receive command completion result events.
    /// </summary>
    public class CMCommandResultEvent
    {
        public CMCommandResultEvent()
        {
        }
    }

    /// <summary>
    /// <see cref="CMMyDbTriggerEvent"/> is the .NET class used in an Event Handler Delegate to receive db change events.
    /// </summary>
    public class CMMyDbTriggerEvent
    {
        public CMMyDbTriggerEvent()
        {
        }
    }

    /// <summary>
    /// <see cref="CMIsOnlineEvent"/> is the .NET class used in an Event Handler Delegate to receive online status events.
    /// </summary>
    public class CMIsOnlineEvent
    {
        public CMIsOnlineEvent()
        {
        }
    }
    #endregion

    #region Pipe param helpers

    public class CMPipeParamHelper
    {
        public CMPipeParamHelper()
        {
        }
    }

	#endregion

}
