/*
 * Copies a file from a FileReader2 to a FileWriter2 in chunks, resuming from data the writer
 * already holds when its hash matches the reader's. Progress is reported in bytes, percent or
 * both, as the progress object's ProgressType flags request.
 */
using System;
using Interfaces.Common;

namespace Interfaces.ProtectionStudio.Client
{
	public class DownloadEngine2
	{
		private FileReader2 m_Reader;
		private FileWriter2 m_Writer;
		private IProgress2 m_Progress;
    private ProgressType2 m_ProgressType;

		public DownloadEngine2(FileReader2 fr, FileWriter2 fw, IProgress2 progress)
		{
			m_Reader = fr;
			m_Writer = fw;
			m_Progress = progress;
      if (m_Progress != null)
        m_ProgressType = m_Progress.ProgressType;
      else
        m_ProgressType = ProgressType2.None;
		}

    private void DoProgress(int position, int size, IProgress2 progress)
    {
      if(progress == null || m_ProgressType == ProgressType2.None)
        return;

      if((m_ProgressType & ProgressType2.Bytes) == ProgressType2.Bytes)
        progress.OnProgressBytes(position);

      if((m_ProgressType & ProgressType2.Percent) == ProgressType2.Percent)
      {
        // Percent is position / size * 100, so 2500 of 10000 bytes reports 25; an empty source
        // reports 100 at once instead of dividing by zero.
        if(size == 0)
          progress.OnProgressPercent(100); 
        else
          progress.OnProgressPercent((((double)position) / ((double)size)) * 100); 
      }
    }

		public void Execute()
		{
			int pos = 0;		
			int size = m_Reader.Size;
		
			// A writer with the same size and hash is already complete, so pos starts at size and
			// the loop is skipped. A shorter non-empty writer resumes at its size only if the
			// reader's hash over that many leading bytes matches, so 4096 matching bytes of 10000
			// resume at 4096; anything else restarts at 0.
			if(m_Writer.Size == m_Reader.Size && m_Writer.Hash == m_Reader.Hash )
			{
				pos = m_Writer.Size;
			}
			else if(m_Writer.Size != 0 && m_Writer.Size < size)
			{
				//  download Hash for m_Writer.Size part of data
				uint partHash = m_Writer.Hash;
				uint partHash2 = m_Reader.GetHash(m_Writer.Size);
				if(partHash == partHash2)
				{
					pos = m_Writer.Size;
				}
			}

			m_Writer.SetSizes(pos, m_Reader.Size);
			DoProgress(pos, size, m_Progress);

			while(pos != size)
			{
				// Each step takes at most ChunkSize bytes, so the final short chunk lands pos
				// exactly on size and the loop ends.
				int toDownload = Math.Min(FileOperations.ChunkSize, size - pos);
				byte[] data = m_Reader.GetPortion(pos, toDownload);
				m_Writer.WritePortion(pos, toDownload, data);
				pos += toDownload;
				DoProgress(pos, size, m_Progress);
			}
		}
	}
}
