/*
 * Plain settings object for one chart: identity, visibility, chart type and shape, legend, count
 * display, size and texts. Each value sits in a private field behind a pass-through property that
 * stores whatever it is given. Boolean properties carry MarshalAs U1 on the getter return and the
 * setter parameter, so they cross interop boundaries as one-byte values. No constructor is
 * declared, so a new instance has zero id, position and size, false flags, null strings and every
 * enum at its zero value.
 */
using System.Runtime.InteropServices;

namespace mguardxlib
{
	public class CMChartOptionsStruct
	{
		private int m_iId;

		private string m_strName;

		private bool m_fIsVisible;

		/// <summary>
		/// Holds which CMDatabaseChangeAction this chart entry is marked with; nothing in this
		/// class acts on it.
		/// </summary>
		private CMDatabaseChangeAction m_eAction;

		private CMStandardChart m_eStandardChart;

		private int m_iOrderPosition;

		private CMChartLegendPosition m_eLegendPosition;

		private bool m_fIsLegendVisible;

		private bool m_fIsCountVisible;

		private CMChartType m_eChartType;

		private CMChartShape m_eShapeType;

		/// <summary>
		/// Width and height are plain ints; zero or negative values are accepted unchanged.
		/// </summary>
		private int m_iWidth;

		private int m_iHeight;

		private string m_strUnderText;

		private string m_strUpperText;

		private string m_strOverview;

		private string m_strTitle;

		public int iId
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

		public string strName
		{
			get
			{
				return m_strName;
			}
			set
			{
				m_strName = value;
			}
		}

		public bool fIsVisible
		{
            // U1 marshals the return as a single byte instead of the default four-byte Win32 BOOL;
            // the param attribute on the setter does the same for incoming values.
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fIsVisible;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fIsVisible = value;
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

		public CMStandardChart eStandardChart
		{
			get
			{
				return m_eStandardChart;
			}
			set
			{
				m_eStandardChart = value;
			}
		}

		public int iOrderPosition
		{
			// No uniqueness or range check is made here, so two charts can share the same
			// position.
			get
			{
				return m_iOrderPosition;
			}
			set
			{
				m_iOrderPosition = value;
			}
		}

		public CMChartLegendPosition eLegendPosition
		{
			get
			{
				return m_eLegendPosition;
			}
			set
			{
				m_eLegendPosition = value;
			}
		}

		public bool fIsLegendVisible
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fIsLegendVisible;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fIsLegendVisible = value;
			}
		}

		public bool fIsCountVisible
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fIsCountVisible;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fIsCountVisible = value;
			}
		}

		public CMChartType eChartType
		{
			get
			{
				return m_eChartType;
			}
			set
			{
				m_eChartType = value;
			}
		}

		public CMChartShape eShapeType
		{
			get
			{
				return m_eShapeType;
			}
			set
			{
				m_eShapeType = value;
			}
		}

		public int iWidth
		{
			get
			{
				return m_iWidth;
			}
			set
			{
				m_iWidth = value;
			}
		}

		public int iHeight
		{
			get
			{
				return m_iHeight;
			}
			set
			{
				m_iHeight = value;
			}
		}

		public string strUnderText
		{
			get
			{
				return m_strUnderText;
			}
			set
			{
				m_strUnderText = value;
			}
		}

		public string strUpperText
		{
			get
			{
				return m_strUpperText;
			}
			set
			{
				m_strUpperText = value;
			}
		}

		public string strOverview
		{
			get
			{
				return m_strOverview;
			}
			set
			{
				m_strOverview = value;
			}
		}

		public string strTitle
		{
			get
			{
				return m_strTitle;
			}
			set
			{
				m_strTitle = value;
			}
		}
	}
}
