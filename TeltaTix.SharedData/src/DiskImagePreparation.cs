/*
 * Maps a row of DiskImagePreparations_View to a record that gets its request and comment handling
 * from RequestBasedRecordWithComments.
 */
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	[TableName("DiskImagePreparations_View")]
	public class DiskImagePreparation : RequestBasedRecordWithComments
	{
		public DiskImagePreparation()
		{}
		public DiskImagePreparation(int id, IConnection conn) : base(id, conn)
		{}

		[TableIgnore]
		public override string ObjectName
		{
			get
			{
				return "DiskImagePreparation";
			}
		}

		/// <summary>
		/// Exposes the inherited m_Id under the pkDiskImagePreparation column.
		/// </summary>
		[TableColumn("pkDiskImagePreparation"), PrimaryKey]
		public int Id
		{
			get
			{
				return m_Id;
			}
			set
			{
				m_Id = value;
			}
		}
	}
}
