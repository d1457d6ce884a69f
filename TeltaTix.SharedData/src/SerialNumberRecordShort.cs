/*
 * Serial number record identical to its base, except that fkSnGeneration carries the NoPublic
 * attribute.
 */
using DataAccessLayer.Connections;
using DataAccessLayer.Metadata;

namespace TeltaTix.SharedData
{
	public class SerialNumberRecordShort : SerialNumberRecord
	{
		public SerialNumberRecordShort()
			: base()
		{}
		public SerialNumberRecordShort(int id, IConnection conn)
			: base(id, conn)
		{}

		[NoPublic]
		public override int fkSnGeneration
		{
			get
			{
				return base.fkSnGeneration;
			}
			set
			{
				base.fkSnGeneration = value;
			}
		}
	}
}
