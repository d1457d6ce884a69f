/*
 * Exposes a readable stream through FileOperations as a download source, signalling
 * setSizeComplete at construction and marking the size as set before disposing.
 */
using System;
using System.IO;

namespace Interfaces.ProtectionStudio.Client
{

  [Serializable]
  public class FileReader2 : FileOperations
  {
    public FileReader2(Stream stream) : base(stream)
    {
      setSizeComplete.Set();
    }

    public FileReader2(string file) : base(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
    {
      setSizeComplete.Set();
    }

    public override void Dispose()
    {
      m_SizeSet = true;
      base.Dispose ();
    }
  }
}
