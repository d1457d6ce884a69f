/*
 * Wraps a stream as a remotable object that a remote party fills in ordered portions or reads from
 * in chunks. The constructor records the stream's length and a CRC32 over all of it. SetSizes must
 * come first, giving the total and the bytes already present. WritePortion then appends strictly
 * at the current end. Dispose waits until the data is complete, or the object is no longer
 * marshaled, before closing the stream. All counters and the stream are guarded by _dataLock.
 */
using System;
using System.IO;
using System.Threading;
using System.Configuration;
using CommonLibrary;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Lifetime;

namespace Interfaces.ProtectionStudio.Client
{
    [Serializable()]
    public class FileOperations :
        MarshalByRefObject, IDisposable
    {
        public const int ChunkSize = 100000;
        private const int DISPOSE_DELAY_FOR_CMD_MODE = 0;

        private Stream m_Stream;
        private int m_Size;
        private uint m_Hash;
        protected bool m_SizeSet;
        protected AutoResetEvent setSizeComplete = new AutoResetEvent(false);
        private object _dataLock = new object();
        private int _disposeDelayForCMD = DISPOSE_DELAY_FOR_CMD_MODE;

        private int m_ExistsData = 0;
        private int m_TotalData = 0;

        private ManualResetEvent m_OperationComplete = new ManualResetEvent(false);

        public FileOperations(Stream stream)
        {
            m_Stream = stream;
            m_Size = (int)stream.Length;
            // Hash reflects the stream as it was at construction, not after later writes.
            m_Hash = GetHash(-1);

            if (Interfaces.Common.ProtectionStudioMode.IsCMDMode)
            {
                // If the setting is missing or not a number, the delay falls back to 0 ms.
                _disposeDelayForCMD = Int32.TryParse(ConfigurationManager.AppSettings["FileOperationsDisposeDelayMSec"], out _disposeDelayForCMD) ? _disposeDelayForCMD : DISPOSE_DELAY_FOR_CMD_MODE;
            }
        }

        public int Size
        {
            get
            {
                return m_Size;
            }
        }

        public uint Hash
        {
            get
            {
                return m_Hash;
            }
        }

        public ManualResetEvent WritingComplete
        {
            get
            {
                return m_OperationComplete;
            }
        }

        public virtual void Dispose()
        {
            if (m_Stream == null)
                return;

            // Gives SetSizes up to 30 seconds to arrive. After that the loop still runs, and with
            // no size set it closes at once.
            setSizeComplete.WaitOne(30000, false);

            while (true)
            {
                Thread.Sleep(_disposeDelayForCMD);
                lock (_dataLock)
                {
                    // Closes in three cases: no size was ever set, every expected byte has
                    // arrived, or the object has lost its remoting URI.
                    if (!m_SizeSet ||
                         (m_SizeSet && m_ExistsData == m_TotalData) ||
                         RemotingServices.GetObjectUri(this) == null)
                    {
                        m_Stream.Flush();
                        m_Stream.Close();
                        m_Stream = null;
                        m_OperationComplete.Set();
                        break;
                    }
                }
                Thread.Sleep(0);
            }

            // Thrown after the stream is already closed and WritingComplete is signaled, so
            // waiters are released either way.
            if (!m_SizeSet)
                throw new ArgumentException("File size is not set.");
        }

        /// <summary>
        /// A length of -1 means the whole stream. Any failure, including a null stream after
        /// Dispose, yields 0.
        /// </summary>
        public uint GetHash(int length)
        {
            try
            {
                if (length == -1)
                    length = (int)m_Stream.Length;

                CRC32 crc = new CRC32();
                crc.ComputeHash(m_Stream, 0, length);
                return crc.Value;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        [OneWay()]
        public void SetSizes(int existData, int totalData)
        {
            if (totalData < 0)
                throw new ArgumentOutOfRangeException("totalData");
            if (existData < 0 || existData > totalData)
                throw new ArgumentOutOfRangeException("existData");

            lock (_dataLock)
            {
                // Compares against the length captured at construction. For example, a 300000-byte
                // stream with totalData 250000 is cut to 250000.
                if (Size > totalData)
                    m_Stream.SetLength(totalData);

                m_TotalData = totalData;
                // Counts the bytes already present, so existData equal to totalData completes the
                // operation immediately.
                OnDataReceived(existData);
                m_SizeSet = true;
                setSizeComplete.Set();
            }
        }

        [OneWay()]
        public void WritePortion(int startOffset, int length, byte[] data)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            if (startOffset < 0)
                throw new ArgumentOutOfRangeException("startOffset");
            if (length < 0 || length > data.Length)
                throw new ArgumentOutOfRangeException("length");

            while (true)
            {
                try
                {
                    lock (_dataLock)
                    {
                        // Only the portion that starts exactly at the bytes received so far is
                        // written. For example, with total 250000 and nothing received, a portion
                        // at 100000 spins here until the portion at 0 with length 100000 has been
                        // written.
                        if (m_SizeSet &&
                             (startOffset == m_ExistsData) &&
                             m_TotalData != 0)
                        {
                            if (length > m_TotalData - startOffset)
                                throw new ArgumentOutOfRangeException("length");

                            m_Stream.Seek(startOffset, SeekOrigin.Begin);
                            m_Stream.Write(data, 0, length);
                            OnDataReceived(length);
                            return;
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Because the method is OneWay, the caller gets no reply. The exception is
                    // logged here and then rethrown on the server side only.
                    Log.LogInfo(ex.ToString(), string.Empty, Log.MessageCategory.Error);
                    throw;
                }
                Thread.Sleep(0);
            }
        }

        public byte[] GetPortion(int startOffset, int length)
        {
            long streamLength = m_Stream.Length;
            if (startOffset < 0 || startOffset > streamLength)
                throw new ArgumentOutOfRangeException("startOffset");
            // Length is rejected only if it runs past the end and is also over ChunkSize. For
            // example, with a 1000-byte stream, offset 900 and length 500 is accepted; 100 bytes
            // are read and the remaining 400 stay zero.
            if (length < 0 || (length > streamLength - startOffset && length > ChunkSize))
                throw new ArgumentOutOfRangeException("length");

            byte[] result = new byte[length];
            m_Stream.Seek(startOffset, SeekOrigin.Begin);
            m_Stream.Read(result, 0, length);
            return result;
        }

        /// <summary>
        /// Callers hold _dataLock. Completion is signaled only when the count lands exactly on the
        /// total.
        /// </summary>
        private void OnDataReceived(int bytesCount)
        {
            m_ExistsData += bytesCount;
            if (m_ExistsData == m_TotalData)
                m_OperationComplete.Set();
        }
    }
}
