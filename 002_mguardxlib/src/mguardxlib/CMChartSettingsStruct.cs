/*
 * Holds header and footer settings for charts: the two texts, whether each is shown, whether each
 * uses standard text, and a database change action. Three constructors exist: a field-by-field
 * copy, one taking every value, and a parameterless one that fills non-null texts and turns every
 * flag on. Boolean properties and constructor parameters are marshalled as one-byte values for
 * interop.
 */
using System.Runtime.InteropServices;

namespace mguardxlib
{
	public class CMChartSettingsStruct
	{
		private int m_iId;

		private string m_footer_text;

		private string m_header_text;

		private bool m_footer_show;

		private bool m_header_show;

		/// <summary>
		/// The useStandard flags are stored apart from the texts; setting one does not clear or
		/// change the matching text.
		/// </summary>
		private bool m_footer_useStandard;

		private bool m_header_useStandard;

		private CMDatabaseChangeAction m_eAction;

		public int id
		{
			get
			{
				return m_iId;
			}
			set
			{
				m_iId = value;
			}
		}

		public string footer_text
		{
			get
			{
				return m_footer_text;
			}
			set
			{
				m_footer_text = value;
			}
		}

		public string header_text
		{
			get
			{
				return m_header_text;
			}
			set
			{
				m_header_text = value;
			}
		}

		public bool footer_show
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_footer_show;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_footer_show = value;
			}
		}

		public bool header_show
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_header_show;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_header_show = value;
			}
		}

		public bool footer_useStandard
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_footer_useStandard;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_footer_useStandard = value;
			}
		}

		public bool header_useStandard
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_header_useStandard;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_header_useStandard = value;
			}
		}

		public CMDatabaseChangeAction eAction
		{
			get
			{
				return m_eAction;
			}
			set
			{
				m_eAction = value;
			}
		}

		/// <summary>
		/// Copies each of the eight fields from other; a null argument throws
		/// NullReferenceException at the first read. The strings are shared by reference, which is
		/// harmless because strings are immutable.
		/// </summary>
		public CMChartSettingsStruct(CMChartSettingsStruct other)
		{
			m_iId = other.m_iId;
			m_footer_text = other.m_footer_text;
			m_header_text = other.m_header_text;
			m_footer_show = other.m_footer_show;
			m_header_show = other.m_header_show;
			m_footer_useStandard = other.m_footer_useStandard;
			m_header_useStandard = other.m_header_useStandard;
			m_eAction = other.m_eAction;
		}

        /// <summary>
        /// Parameter order is footer before header for text, show and useStandard; swapping two
        /// bool arguments still compiles and silently mixes the settings.
        /// </summary>
        public CMChartSettingsStruct(int Id, string FooterText, string HeaderText, 
            [MarshalAs(UnmanagedType.U1)]bool FooterShow, [MarshalAs(UnmanagedType.U1)]bool HeaderShow, 
            [MarshalAs(UnmanagedType.U1)]bool FooterUseStandard, [MarshalAs(UnmanagedType.U1)]bool HeaderUseStandard, CMDatabaseChangeAction ActionDB)
		{
			m_iId = Id;
            // The texts are stored unchanged, braces and null included.
            m_footer_text = FooterText;
            m_header_text = HeaderText;
            m_footer_show = FooterShow;
            m_header_show = HeaderShow;
            m_footer_useStandard = FooterUseStandard;
            m_header_useStandard = HeaderUseStandard;
            m_eAction = ActionDB;
		}

		public CMChartSettingsStruct()
		{
			m_iId = 0;
            // Both texts come from string.Format called with an empty argument array, which
            // returns a non-null string, so a default instance never holds null texts.
            object[] a;
            object[] b = new object[0];
            m_footer_text = string.Format("", b);
            a = new object[0];
            m_header_text = string.Format("", a);
			// A default instance shows header and footer, uses standard text for both, and starts
			// with action M_DB_NOTHING.
			m_footer_show = true;
			m_header_show = true;
			m_footer_useStandard = true;
			m_header_useStandard = true;
			m_eAction = CMDatabaseChangeAction.M_DB_NOTHING;
		}
	}
}
