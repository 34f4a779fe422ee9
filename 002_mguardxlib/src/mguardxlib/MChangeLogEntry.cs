/*
 * Records one change: category, field, old and new values as strings, a ulong timestamp and a
 * comment, keyed by a uint id. Properties store values as given, and a copy constructor duplicates
 * all seven fields.
 */
namespace mguardxlib
{
	public class MChangeLogEntry
	{
		private uint m_listId;

		private string m_Category;

		private string m_Field;

		private string m_OldValue;

		private string m_NewValue;

		private ulong m_Timestamp;

		private string m_Comment;

		public uint Id
		{
			get
			{
				return m_listId;
			}
			set
			{
				m_listId = value;
			}
		}

		public string Category
		{
			get
			{
				return m_Category;
			}
			set
			{
				m_Category = value;
			}
		}

		/// <summary>
		/// The public name FieldId reads and writes the field m_Field, just as Id maps to m_listId.
		/// </summary>
		public string FieldId
		{
			get
			{
				return m_Field;
			}
			set
			{
				m_Field = value;
			}
		}

		public string OldValue
		{
			get
			{
				return m_OldValue;
			}
			set
			{
				m_OldValue = value;
			}
		}

		public string NewValue
		{
			get
			{
				return m_NewValue;
			}
			set
			{
				m_NewValue = value;
			}
		}

		/// <summary>
		/// The code fixes no unit or epoch for Timestamp.
		/// </summary>
		public ulong Timestamp
		{
			get
			{
				return m_Timestamp;
			}
			set
			{
				m_Timestamp = value;
			}
		}

		public string Comment
		{
			get
			{
				return m_Comment;
			}
			set
			{
				m_Comment = value;
			}
		}

		public MChangeLogEntry(MChangeLogEntry newData)
		{
			m_listId = newData.m_listId;
			m_Category = newData.m_Category;
			m_Field = newData.m_Field;
			m_OldValue = newData.m_OldValue;
			m_NewValue = newData.m_NewValue;
			m_Timestamp = newData.m_Timestamp;
			m_Comment = newData.m_Comment;
		}

		/// <summary>
		/// Leaves the id and timestamp at zero and every string null.
		/// </summary>
		public MChangeLogEntry()
		{
		}
	}
}
