/*
 * Downloads into a named file, writing to name.new instead when the existing file is locked. On
 * Complete it moves the result over the original, or, if the original is still locked and
 * replacement is allowed, leaves it as name.replace. Callers write through WritePortion, which
 * also reports byte and percent progress against the full size, and must call Complete last
 * because it closes the stream before moving files.
 */
using System;
using System.IO;

namespace Interfaces.ProtectionStudio.Client
{
  [Serializable]
  public class FileWriterEx2 : FileWriter2
  {
    private bool m_Exists;
    private bool m_TempFile;
    private bool m_ReplaceInUseFile;
    private string m_FileName;
    private string m_DownloadTo;
    private int m_FullSize;
    private IProgress2 m_Progress;
    private ProgressType2 m_ProgressType;
    
    public FileWriterEx2(string name, bool replaceInUseFile, int fullSize, IProgress2 progress)
    {
      m_FileName = name;
      m_TempFile = false;
		  m_Exists = File.Exists(m_FileName);
		  m_DownloadTo = m_FileName;
      m_ReplaceInUseFile = replaceInUseFile;
      m_Progress = progress;
      m_FullSize = fullSize;
      
      m_ProgressType = (progress == null ? ProgressType2.None : progress.ProgressType);

      if(!m_Exists)
      {
        // Missing parent folders are created so that Construct can create the file.
        string dir = Path.GetDirectoryName(m_FileName);

			  if(!Directory.Exists(dir))
				  Directory.CreateDirectory(dir);
      }

      // With replaceInUseFile false, a locked file makes IsFileInUse rethrow, so the constructor
      // fails rather than redirecting to name.new.
      bool isFileInUse = m_Exists ? IsFileInUse(m_ReplaceInUseFile) : false;

      if(m_Exists)
      {
        if(isFileInUse) 
        {
          m_DownloadTo += ".new";
          m_TempFile = true;
        }
        else
        {
          // do nothing
        }
      }

      Construct(m_DownloadTo);
      DoProgress(0);
    }

    public void Complete()
    {
      Dispose();

      DoProgress(m_FullSize);

      // The lock is checked again because the target may have been released or taken since
      // construction.
      bool isFileInUse = m_Exists ? IsFileInUse(m_ReplaceInUseFile) : false;

      if(isFileInUse)
      {
        if(m_ReplaceInUseFile)
          ReplaceInUseFile(m_DownloadTo);
        else
        {
          File.Delete(m_FileName);
        }
      }
      else if(m_TempFile) 
      {
        try
        {
          // все это постоянно приводит к рассинхронизации!!
          // Решение: фай который используется - заменяется на new
          if(m_Exists)
            File.Delete(m_FileName);

          File.Move(m_DownloadTo, m_FileName);
        }
        catch(Exception)
        {
          // Файл заблокировался

          if(m_ReplaceInUseFile)
            ReplaceInUseFile(m_DownloadTo);
          else
            throw;
        }
      }
    }

    public string FileName { get { return m_FileName; } }

    public override void WritePortion(int startOffset, int length, byte[] data)
    {
      base.WritePortion (startOffset, length, data);

      // Progress is the end of the written chunk: offset 4096 with length 4096 reports 8192.
      DoProgress(startOffset + length);
    }

		private bool IsFileInUse(bool replaceInUseFile)
		{
			try
			{
				// Clearing ReadOnly first keeps a read-only but unlocked file from counting as in
				// use when it is opened for writing.
				if((File.GetAttributes(m_FileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					File.SetAttributes(m_FileName, File.GetAttributes(m_FileName) & ~FileAttributes.ReadOnly);

				// FileShare.None succeeds only when no other handle is open; the stream is closed
				// at once.
				using(FileStream fs = new FileStream(m_FileName, FileMode.Open, FileAccess.ReadWrite, FileShare.None))
				{
				}
			}
			catch(IOException)
			{
        if(replaceInUseFile)
          return true;
        else
          throw;
			}
			catch(UnauthorizedAccessException)
			{
        if(replaceInUseFile)
          return true;
        else
          throw;
			}
			catch(Exception e)
			{
        // Any other failure raises a debug assertion and counts as not in use.
        string error = e.ToString();
        System.Diagnostics.Debug.Assert (false, error);
				return false;
			}
      return false;
		}    

    private void ReplaceInUseFile(string name)
    {
      // For a.dll.new the file moves to a.dll.replace, after deleting any earlier a.dll.replace so
      // that Move does not fail; a name without .new just gets .replace appended.
      string targetFile = name;
      if(targetFile.EndsWith(".new"))
          targetFile = targetFile.Substring(0, targetFile.Length - 4);
      string replacementFile = targetFile + ".replace";
      if(File.Exists(replacementFile))
        File.Delete(replacementFile);
      File.Move(name, replacementFile);
    }

    private void DoProgress(int pos)
    {
      if(m_Progress == null) return;

      if((m_ProgressType & ProgressType2.Bytes) == ProgressType2.Bytes)
        m_Progress.OnProgressBytes(pos);

      if((m_ProgressType & ProgressType2.Percent) == ProgressType2.Percent)
      {
        if(m_FullSize == 0)
          m_Progress.OnProgressPercent(100); 
        else
          m_Progress.OnProgressPercent((((double)pos) / ((double)m_FullSize)) * 100); 
      }

    }
  }
}
