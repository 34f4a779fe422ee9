/*
 * Describes one file share: its path, flags for random pool membership and activity, a database
 * change action and a list of assigned host ids. Properties store values unchecked; a copy
 * constructor and an empty constructor are provided.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace mguardxlib
{
	public class CMFileShareInfo
	{
		private int m_iId;

		private string m_strFileSharePath;

		private bool m_fIsInRandomPool;

		private bool m_fIsActive;

		private CMDatabaseChangeAction m_eAction;

		/// <summary>
		/// Public list with no initializer, so it is null after the parameterless constructor.
		/// </summary>
		public List<int> AssignedHosts;

		public int Id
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

		public string FileSharePath
		{
			get
			{
				return m_strFileSharePath;
			}
			set
			{
				m_strFileSharePath = value;
			}
		}

		public bool IsInRandomPool
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fIsInRandomPool;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fIsInRandomPool = value;
			}
		}

		public bool IsActive
		{
            [return: MarshalAs(UnmanagedType.U1)]
			get
			{
				return m_fIsActive;
			}
            [param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_fIsActive = value;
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
		/// A null newItem throws NullReferenceException at the first field read.
		/// </summary>
		public CMFileShareInfo(CMFileShareInfo newItem)
		{
			m_iId = newItem.m_iId;
			m_strFileSharePath = newItem.m_strFileSharePath;
			m_fIsInRandomPool = newItem.m_fIsInRandomPool;
			m_fIsActive = newItem.m_fIsActive;
			m_eAction = newItem.m_eAction;
			// Copies the list reference, not its contents, so adding or removing hosts through
			// either instance changes both.
			AssignedHosts = newItem.AssignedHosts;
		}

		public CMFileShareInfo()
		{
		}
	}
}
