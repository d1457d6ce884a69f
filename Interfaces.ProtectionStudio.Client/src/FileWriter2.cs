/*
 * Exposes a FileOperations object as the download target used by DownloadEngine2, forwarding size,
 * hash, sizing and writes to it. The parameterless constructor leaves m_Impl null, so a derived
 * class must call Construct before any member is used.
 */
using System;
using System.IO;
using System.Threading;
using Interfaces.Common;

namespace Interfaces.ProtectionStudio.Client
{
  [Serializable]
  public class FileWriter2 : IDisposable
  {
    private FileOperations m_Impl = null;

    public FileWriter2() {}

    public FileWriter2(string filename)
    {
      Construct(filename);
    }

    protected void  Construct(string filename)
    {
      // OpenOrCreate keeps existing bytes, which is what lets a download resume; FileShare.Read
      // allows other readers but no other writer.
      m_Impl = new FileOperations (new FileStream(filename, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.Read));
    }


    public int Size
    {
      get { return m_Impl.Size; }
    }

    public uint Hash
    {
      get     {  return m_Impl.Hash;  }
    }

    public ManualResetEvent WritingComplete
    {
      get { return m_Impl.WritingComplete;}
    }

    public void Dispose()
    {
      m_Impl.Dispose ();
    }

    public uint GetHash(int length)
    {
      return m_Impl.GetHash(length);
    }
    public void SetSizes(int existsData, int totalData)
    {
      m_Impl.SetSizes(existsData, totalData);
    }

    public virtual void WritePortion(int startOffset, int length, byte[] data)
    {
      m_Impl.WritePortion(startOffset, length, data);
    }
  }
}
