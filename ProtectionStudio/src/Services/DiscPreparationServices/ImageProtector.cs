/*
 * Provides the shared machinery for protecting ISO 9660 disc images. It opens an image whose
 * length must be a non-empty multiple of 2048 bytes, reads and writes it sector by sector, and
 * finds volume descriptors from sector 16 onward. Descriptor sectors are mapped onto marshalled
 * classes whose declared field sizes add up to 2048 bytes, and endian wrappers keep numbers in
 * their on-disc byte order so that a read-modify-write leaves unrelated bytes as they were. A disc
 * key goes into the primary descriptor twice: into a 653-byte extra record after the
 * application-use area and, when it fits, into the data preparer identifier. Concrete protector
 * versions supply hashing, signing and signature checks; the base chains them into Base64 and
 * one-step helpers and probes versions 0 to 2 to recognise which one signed an image. The sector
 * helpers all work on the shared m_image stream, so they only run between opening that stream and
 * disposing it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

namespace ProtectionStudio.Services.DiscPreparationServices
{
    /* Protector class.
     * Abstract base for concrete protector class.
     * Contains common functions shared between versions of protector.
     * Protectors work on ISO-9660 compliant CD images.
     */
    public abstract class ImageProtector
    {
        /// <summary>
        /// Highest version number CreateProtector accepts. RecognizeImageSignVersion tries every
        /// version from 0 up to and including this value, so it must change together with the cases
        /// in CreateProtector.
        /// </summary>
        protected const uint c_lastProtectorVersion = 2;

        /// <summary>
        /// Bytes per logical sector. Image sizes, file positions and the disc-key bounds check in
        /// ProtectorExtra are all computed in units of it. Example: sector 17 starts at byte 17 *
        /// 2048 = 34816.
        /// </summary>
        protected const uint c_sectorSize = 2048;

        /// <summary>
        /// Per-instance System.Random used by GetRandomBytes and WriteSectorsWithRandomToImage;
        /// each protector gets its own generator from the default constructor.
        /// </summary>
        protected Random m_randomGenerator;

        /// <summary>
        /// Image stream shared by every sector helper. It is valid only inside a block that opened
        /// it with OpenImage, such as the using block in WriteDiscKeyToImage, and it is disposed
        /// when that block ends.
        /// </summary>
        protected FileStream m_image;

        /// <summary>
        /// Only prepares the random generator. No image is opened here, so m_image stays null until
        /// a method opens one.
        /// </summary>
        public ImageProtector()
        {
            m_randomGenerator = new Random();
        }

        // protector specific methods

        public abstract ulong PredictFinalImageSize(string imageFileName, ulong desiredImageSize, bool signImage);

        public abstract void ExpandImage(string imageFileName, ulong desiredImageSize, bool signImage);

        /// <summary>
        /// RecognizeImageSignVersion calls this on a freshly created protector of each version,
        /// whose m_image has not been opened, so an implementation works from the given file name.
        /// </summary>
        public abstract bool IsImageSigned(string imageFileName);

        /// <summary>
        /// The raw bytes returned here are what ComputeEncodedHashOfImage Base64-encodes and what
        /// SignImage passes straight to SignHashOfImage.
        /// </summary>
        public abstract byte[] ComputeHashOfImage(string imageFileName, byte[] projectUniqueKey);

        /// <summary>
        /// Receives either the hash from ComputeHashOfImage or the Base64-decoded text given to
        /// SignEncodedHashOfImage. Its output is what WriteSignedHashToImage stores.
        /// </summary>
        public abstract byte[] SignHashOfImage(byte[] hashOfImage);

        /// <summary>
        /// Takes no file name, so the concrete protector decides which image receives the
        /// signature. SignImage and WriteEncodedSignedHashToImage both end here.
        /// </summary>
        public abstract void WriteSignedHashToImage(byte[] signedHashOfImage);

        public abstract bool VerifySignOfImage(string imageFileName, byte[] projectUniqueKey);

        /// <summary>
        /// Root of every exception nested in this class, so catching it covers version, disc-key
        /// and image failures alike. The argument checks in Format and in the sector helpers throw
        /// plain ArgumentException instead, which this type does not cover.
        /// </summary>
        public class ProtectorException : ApplicationException
        {
            /// <summary>
            /// Default text for the parameterless constructor. Derived classes pass their own
            /// constant through the message constructor instead.
            /// </summary>
            private const string c_message = "Disc image protection internal error.";

            public ProtectorException()
                : base(c_message)
            {

            }

            public ProtectorException(string message)
                : base(message)
            {

            }

            /// <summary>
            /// Keeps the underlying exception as InnerException; SignEncodedHashOfImage uses it to
            /// wrap a FormatException from Base64 decoding.
            /// </summary>
            public ProtectorException(string message, Exception inner)
                : base(message, inner)
            {

            }
        }

        /// <summary>
        /// Thrown by CreateProtector for any version number it has no case for, that is, any value
        /// above c_lastProtectorVersion.
        /// </summary>
        public class VersionNotSupportedException : ProtectorException
        {
            private const string c_message = "Disc image protection version is not supported.";

            public VersionNotSupportedException()
                : base(c_message)
            {

            }

            public VersionNotSupportedException(string message)
                : base(message)
            {

            }
        }

        /// <summary>
        /// Base for disc-key failures; catching it covers both the empty-key and the too-long-key
        /// exceptions below.
        /// </summary>
        public class DiscKeyInvalidException : ProtectorException
        {
            private const string c_message = "Disc key invalid.";

            public DiscKeyInvalidException()
                : base(c_message)
            {

            }

            public DiscKeyInvalidException(string message)
                : base(message)
            {

            }
        }

        /// <summary>
        /// Thrown by WriteDiscKeyToImage for a null or empty key, and by the ProtectorExtra.DiscKey
        /// setter when the ASCII encoding yields no bytes.
        /// </summary>
        public class DiscKeyEmptyException : DiscKeyInvalidException
        {
            private const string c_message = "Disc key is empty.";

            public DiscKeyEmptyException()
                : base(c_message)
            {

            }
        }

        /// <summary>
        /// Thrown when a key exceeds the 512-byte key area of ProtectorExtra, or the character
        /// limit of a data preparer identifier. The descriptor DiscKey setters swallow only the
        /// second case.
        /// </summary>
        public class DiscKeyTooLongException : DiscKeyInvalidException
        {
            private const string c_message = "Disc key too long to write to image.";

            public DiscKeyTooLongException()
                : base(c_message)
            {

            }
        }

        /// <summary>
        /// Base for every failure that concerns the image itself: I/O, size and format errors.
        /// </summary>
        public class ImageException : ProtectorException
        {
            private const string c_message = "Disc image invalid.";

            public ImageException()
                : base(c_message)
            {

            }

            public ImageException(string message)
                : base(message)
            {

            }

            public ImageException(string message, Exception inner)
                : base(message, inner)
            {

            }
        }

        /// <summary>
        /// Groups the open, read, write and copy failures; each of those wraps the IOException that
        /// caused it.
        /// </summary>
        public class ImageIoException : ImageException
        {
            private const string c_message = "Disc image I/O error.";

            public ImageIoException()
                : base(c_message)
            {

            }

            public ImageIoException(string message)
                : base(message)
            {

            }

            public ImageIoException(string message, Exception inner)
                : base(message, inner)
            {

            }
        }

        /// <summary>
        /// Thrown by OpenImage when constructing the FileStream raises an IOException. Because
        /// FileMode.Open is used, this includes a missing file.
        /// </summary>
        public class ImageOpenException : ImageIoException
        {
            private const string c_message = "Disc image open I/O error.";

            public ImageOpenException()
                : base(c_message)
            {

            }

            public ImageOpenException(Exception inner)
                : base(c_message, inner)
            {

            }
        }

        /// <summary>
        /// Thrown by ReadSectorsFromImage when seeking or reading the shared stream fails with an
        /// IOException.
        /// </summary>
        public class ImageReadException : ImageIoException
        {
            private const string c_message = "Disc image read I/O error.";

            public ImageReadException()
                : base(c_message)
            {

            }

            public ImageReadException(Exception inner)
                : base(c_message, inner)
            {

            }
        }

        /// <summary>
        /// Thrown by WriteSectorsToImage when seeking or writing the shared stream fails with an
        /// IOException.
        /// </summary>
        public class ImageWriteException : ImageIoException
        {
            private const string c_message = "Disc image write I/O error.";

            public ImageWriteException()
                : base(c_message)
            {

            }

            public ImageWriteException(Exception inner)
                : base(c_message, inner)
            {

            }
        }

        /// <summary>
        /// Thrown by CopyImage. DeleteImage has no such wrapper and lets File.Delete errors through
        /// unchanged.
        /// </summary>
        public class ImageCopyException : ImageIoException
        {
            private const string c_message = "Disc image copy I/O error.";

            public ImageCopyException()
                : base(c_message)
            {

            }

            public ImageCopyException(Exception inner)
                : base(c_message, inner)
            {

            }
        }

        /// <summary>
        /// Base for size problems. ImageSizeNotMultipleOfSectorException derives from
        /// ImageException directly, so catching this type does not catch it.
        /// </summary>
        public class ImageSizeException : ImageException
        {
            private const string c_message = "Disc image size invalid.";

            public ImageSizeException()
                : base(c_message)
            {

            }

            public ImageSizeException(string message)
                : base(message)
            {

            }
        }

        /// <summary>
        /// Thrown by OpenImage and GetImageSizeInSectors when the image length is zero.
        /// </summary>
        public class ImageEmptyException : ImageSizeException
        {
            private const string c_message = "Disc image is empty.";

            public ImageEmptyException()
                : base(c_message)
            {

            }
        }

        /// <summary>
        /// Thrown when the length is not a whole number of 2048-byte sectors. Example: 5000 bytes
        /// leaves a remainder of 904 and is rejected.
        /// </summary>
        public class ImageSizeNotMultipleOfSectorException : ImageException
        {
            private const string c_message = "Disc image size must be multiple of sector size (2048 bytes).";

            public ImageSizeNotMultipleOfSectorException()
                : base(c_message)
            {

            }
        }

        /// <summary>
        /// Base for content errors in an image whose size is acceptable.
        /// </summary>
        public class ImageFormatException : ImageException
        {
            private const string c_message = "Disc image format invalid.";

            public ImageFormatException()
                : base(c_message)
            {

            }

            public ImageFormatException(string message)
                : base(message)
            {

            }

        }

        /// <summary>
        /// Thrown by GetVolumeDescriptorLocationInImage when the search returns its not-found
        /// value, uint.MaxValue.
        /// </summary>
        public class ImageVolumeDescriptorNotFoundException : ImageFormatException
        {
            private const string c_message = "Disc image format invalid. Cannot find required volume descriptor.";

            public ImageVolumeDescriptorNotFoundException()
                : base(c_message)
            {

            }
        }

        /// <summary>
        /// Part of the ImageException family, so callers that catch image errors also catch this
        /// one.
        /// </summary>
        public class ImageAlreadyProtectedException : ImageException
        {
            private const string c_message = "Disc image already protected.";

            public ImageAlreadyProtectedException()
                : base(c_message)
            {

            }
        }

        // format classes and helper functions

        [StructLayout(LayoutKind.Sequential, Pack = 1)]
            protected class Format
        {
            /// <summary>
            /// Raises ArgumentNullException without a parameter name. Every other check below
            /// starts with it, so null is reported before any size rule is applied.
            /// </summary>
            protected static void CheckNotNull(object o)
            {
                if (o == null) throw new ArgumentNullException();
            }

            /// <summary>
            /// Accepts arrays at least minimumSize long. A minimum of zero is rejected as a caller
            /// error rather than read as no limit.
            /// </summary>
            protected static void CheckBytesSizeEnough(byte[] bytes, uint minimumSize)
            {
                CheckNotNull(bytes);
                if (minimumSize == 0) throw new ArgumentException("Minimum size cannot be zero.");
                if (bytes.Length < minimumSize) throw new ArgumentException("Not enough buffer size.");
            }

            /// <summary>
            /// Used by every fixed-width byte-array property setter so that the array always
            /// matches its SizeConst. Example: a 3-byte Year is refused because that field is 4
            /// bytes.
            /// </summary>
            protected static void CheckBytesSizeEqual(byte[] bytes, uint requiredSize)
            {
                CheckNotNull(bytes);
                if (requiredSize == 0) throw new ArgumentException("Required size cannot be zero.");
                if (bytes.Length != requiredSize) throw new ArgumentException("Invalid buffer size.");
            }

            /// <summary>
            /// Same rules as the byte checks, applied to string length in characters.
            /// </summary>
            protected static void CheckStringLengthEnough(string s, uint minimumLength)
            {
                CheckNotNull(s);
                if (minimumLength == 0) throw new ArgumentException("Minimum length cannot be zero.");
                if (s.Length < minimumLength) throw new ArgumentException("Not enough string length.");
            }

            /// <summary>
            /// Upper-bound check only; any string not longer than maximumLength passes.
            /// </summary>
            protected static void CheckStringLengthFit(string s, uint maximumLength)
            {
                CheckNotNull(s);
                if (maximumLength == 0) throw new ArgumentException("Maximum length cannot be zero.");
                if (s.Length > maximumLength) throw new ArgumentException("String too long.");
            }

            /// <summary>
            /// Used by VolumeDescriptorHeader.StandardIdentifier, which must be exactly five
            /// characters so its ASCII bytes fill the five-byte field.
            /// </summary>
            protected static void CheckStringLengthEqual(string s, uint requiredLength)
            {
                CheckNotNull(s);
                if (requiredLength == 0) throw new ArgumentException("Required length cannot be zero.");
                if (s.Length != requiredLength) throw new ArgumentException("Invalid string length.");
            }

            /// <summary>
            /// Right-pads s with c up to requiredLength and refuses longer input, so every
            /// identifier setter produces a field of full width. Example: "AB" with ' ' and 4 gives
            /// "AB  "; a five-character input with 4 throws ArgumentException.
            /// </summary>
            protected static string ExpandString(string s, char c, uint requiredLength)
            {
                CheckNotNull(s);
                if (requiredLength == 0) throw new ArgumentException("Required length cannot be zero.");
                if (s.Length > requiredLength) throw new ArgumentException("String too long.");
                if (s.Length < requiredLength)
                {
                    // The padding count is requiredLength minus the current length, which is
                    // always positive in this branch.
                    string e = new String(c, (int)requiredLength - s.Length);
                    return s + e;
                }
                else
                {
                    return s;
                }
            }

            /// <summary>
            /// Copies the object's marshalled layout into a managed array. The size comes from
            /// Marshal.SizeOf; the object is written to freshly allocated unmanaged memory, copied
            /// out, and the memory is freed. ByValArray fields and nested layout classes are laid
            /// out inline, so a descriptor object becomes one 2048-byte sector.
            /// </summary>
            protected static byte[] RawSerializeToBytes(object o)
            {
                CheckNotNull(o);
                int size = Marshal.SizeOf(o);
                IntPtr ptr = Marshal.AllocHGlobal(size);
                // fDeleteOld is false because the block was just allocated and holds no earlier
                // structure to release.
                Marshal.StructureToPtr(o, ptr, false);
                byte[] bytes = new byte[size];
                Marshal.Copy(ptr, bytes, 0, size);
                Marshal.FreeHGlobal(ptr);
                return bytes;
            }

            /// <summary>
            /// Reverse of RawSerializeToBytes. It copies the first Marshal.SizeOf(oType) bytes of
            /// oBytes into unmanaged memory and builds a new instance from them. Bytes beyond that
            /// size are ignored, so a whole sector buffer can be passed for a smaller type such as
            /// ProtectorExtra.
            /// </summary>
            protected static object RawDeserializeFromBytes(byte[] oBytes, Type oType)
            {
                CheckNotNull(oBytes);
                CheckNotNull(oType);
                int size = Marshal.SizeOf(oType);
                if (size > oBytes.Length) return new ArgumentException("Not enough buffer size to deserialize object from it.");
                IntPtr ptr = Marshal.AllocHGlobal(size);
                Marshal.Copy(oBytes, 0, ptr, size);
                object o = Marshal.PtrToStructure(ptr, oType);
                Marshal.FreeHGlobal(ptr);
                return o;
            }

            /// <summary>
            /// Serializes the runtime type of this object, so a PrimaryVolumeDescriptor yields its
            /// full sector even when it is called through a Format reference.
            /// </summary>
            public byte[] SerializeToBytes()
            {
                return RawSerializeToBytes(this);
            }
        }

        /// <summary>
        /// Holds no data of its own. It gives the wrapper classes conversions between host order
        /// and a fixed on-disc order, chosen at run time from BitConverter.IsLittleEndian.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
            protected class Endianness : Format
        {
            /// <summary>
            /// Swaps the two bytes. Example: 0x1234 becomes 0x3412.
            /// </summary>
            protected static ushort Reverse(ushort value)
            {
                ushort result = 0;
                result |= (ushort)((value >> 8) & 0x00ff);
                result |= (ushort)((value & 0x00ff) << 8);
                return result;
            }

            /// <summary>
            /// Reverses all four bytes. Example: 0x11223344 becomes 0x44332211.
            /// </summary>
            protected static uint Reverse(uint value)
            {
                uint result = 0;
                result |= ((value >> 24) & 0x000000ff);
                result |= ((value >> 16) & 0x000000ff) << 8;
                result |= ((value >> 8) & 0x000000ff) << 16;
                result |= ((value) & 0x000000ff) << 24;
                return result;
            }

            /// <summary>
            /// Returns the value unchanged on a little-endian host and byte-swapped otherwise. The
            /// same call converts both to and from the stored form, because swapping twice restores
            /// the value.
            /// </summary>
            protected static ushort LittleEndian(ushort value)
            {
                if (BitConverter.IsLittleEndian)
                {
                    return value;
                }
                else
                {
                    return Reverse(value);
                }
            }

            protected static uint LittleEndian(uint value)
            {
                if (BitConverter.IsLittleEndian)
                {
                    return value;
                }
                else
                {
                    return Reverse(value);
                }
            }

            /// <summary>
            /// Mirror of LittleEndian: it swaps on a little-endian host, so the stored field's
            /// bytes in memory come out most significant first.
            /// </summary>
            protected static ushort BigEndian(ushort value)
            {
                if (BitConverter.IsLittleEndian)
                {
                    return Reverse(value);
                }
                else
                {
                    return value;
                }
            }

            protected static uint BigEndian(uint value)
            {
                if (BitConverter.IsLittleEndian)
                {
                    return Reverse(value);
                }
                else
                {
                    return value;
                }
            }
        }

        /// <summary>
        /// A 16-bit field stored least significant byte first on any host. m_value holds the
        /// on-disc form, and only Value converts it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
            protected class LeUInt16 : Endianness
        {
            protected ushort m_value;

            public static LeUInt16 DeserializeFromBytes(byte[] bytes)
            {
                return (LeUInt16)RawDeserializeFromBytes(bytes, typeof(LeUInt16));
            }

            /// <summary>
            /// Example on a little-endian host: setting 2048 (0x0800) stores 0x0800, which marshals
            /// as the bytes 00 08.
            /// </summary>
            public ushort Value
            {
                get
                {
                    return LittleEndian(m_value);
                }
                set
                {
                    m_value = LittleEndian(value);
                }
            }
        }

        /// <summary>
        /// 32-bit counterpart of LeUInt16. Example: 0x00012345 is laid out as the bytes 45 23 01
        /// 00.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
            protected class LeUInt32 : Endianness
        {
            protected uint m_value;

            public static LeUInt32 DeserializeFromBytes(byte[] bytes)
            {
                return (LeUInt32)RawDeserializeFromBytes(bytes, typeof(LeUInt32));
            }

            public uint Value
            {
                get
                {
                    return LittleEndian(m_value);
                }
                set
                {
                    m_value = LittleEndian(value);
                }
            }
        }

        /// <summary>
        /// A 16-bit field stored most significant byte first. Example on a little-endian host:
        /// setting 2048 stores the swapped 0x0008, which marshals as the bytes 08 00; reading swaps
        /// it back to 2048.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
            protected class BeUInt16 : Endianness
        {
            protected ushort m_value;

            public static BeUInt16 DeserializeFromBytes(byte[] bytes)
            {
                return (BeUInt16)RawDeserializeFromBytes(bytes, typeof(BeUInt16));
            }

            public ushort Value
            {
                get
                {
                    return BigEndian(m_value);
                }
                set
                {
                    m_value = BigEndian(value);
                }
            }
        }

        /// <summary>
        /// A 32-bit big-endian field. Example: 0x00012345 is laid out as the bytes 00 01 23 45.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
            protected class BeUInt32 : Endianness
        {
            protected uint m_value;

            public static BeUInt32 DeserializeFromBytes(byte[] bytes)
            {
                return (BeUInt32)RawDeserializeFromBytes(bytes, typeof(BeUInt32));
            }

            public uint Value
            {
                get
                {
                    return BigEndian(m_value);
                }
                set
                {
                    m_value = BigEndian(value);
                }
            }
        }



        /// <summary>
        /// A four-byte both-byte-order field: a little-endian copy followed by a big-endian copy of
        /// one value, the form ISO 9660 uses for sizes and counts.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
            protected class BeLeUInt16 : Format
        {
            protected LeUInt16 m_leValue;
            protected BeUInt16 m_beValue;

            /// <summary>
            /// Creates both halves so that Value can be set on a new object; deserialized instances
            /// get their halves from the bytes instead.
            /// </summary>
            public BeLeUInt16()
            {
                m_leValue = new LeUInt16();
                m_beValue = new BeUInt16();
            }

            public static BeLeUInt16 DeserializeFromBytes(byte[] bytes)
            {
                return (BeLeUInt16)RawDeserializeFromBytes(bytes, typeof(BeLeUInt16));
            }

            /// <summary>
            /// The getter trusts only the big-endian half, so a sector whose two copies disagree
            /// reads as the big-endian value. The setter writes both halves so they agree again.
            /// </summary>
            public ushort Value
            {
                get
                {
                    return m_beValue.Value;
                }
                set
                {
                    m_beValue.Value = value;
                    m_leValue.Value = value;
                }
            }
        }

        /// <summary>
        /// Eight-byte form of the same layout. Example: 20 is stored as 14 00 00 00 followed by 00
        /// 00 00 14.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
            protected class BeLeUInt32 : Format
        {
            protected LeUInt32 m_leValue;
            protected BeUInt32 m_beValue;

            public BeLeUInt32()
            {
                m_leValue = new LeUInt32();
                m_beValue = new BeUInt32();
            }

            public static BeLeUInt32 DeserializeFromBytes(byte[] bytes)
            {
                return (BeLeUInt32)RawDeserializeFromBytes(bytes, typeof(BeLeUInt32));
            }

            public uint Value
            {
                get
                {
                    return m_beValue.Value;
                }
                set
                {
                    m_beValue.Value = value;
                    m_leValue.Value = value;
                }
            }
        }



        /// <summary>
        /// Groups the sector layouts and constants used to read and rewrite volume descriptors; it
        /// holds no data itself.
        /// </summary>
        protected class SectorFormat
        {
            /// <summary>
            /// Value that every descriptor's five-byte identifier must equal.
            /// SearchVolumeDescriptorLocationInImage stops at the first sector that does not match.
            /// </summary>
            public const string VolumeDescriptorStandardIdentifier = "CD001";

            /// <summary>
            /// A 17-byte date and time block: digit fields of 4, 2, 2, 2, 2 and 4 bytes plus one
            /// offset byte. The digits are kept as raw bytes and are never parsed.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
                public class DateTime : Format
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                protected byte[] m_year;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
                protected byte[] m_month;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
                protected byte[] m_day;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
                protected byte[] m_hour;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
                protected byte[] m_minute;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                protected byte[] m_hundredthsOfSecond;

                /// <summary>
                /// Kept as a raw byte; no conversion is applied to it.
                /// </summary>
                public byte GmtOffsetInQuarterHour;

                /// <summary>
                /// Zero-filled arrays give a default that can be serialized, and each length
                /// matches the SizeConst above so that marshalling succeeds.
                /// </summary>
                public DateTime()
                {
                    m_year = new byte[4];
                    m_month = new byte[2];
                    m_day = new byte[2];
                    m_hour = new byte[2];
                    m_minute = new byte[2];
                    m_hundredthsOfSecond = new byte[4];
                }

                public static DateTime DeserializeFromBytes(byte[] bytes)
                {
                    return (DateTime)RawDeserializeFromBytes(bytes, typeof(DateTime));
                }

                /// <summary>
                /// The setter rejects arrays that are not exactly 4 bytes. The getter returns the
                /// live array, so changing its contents changes this object.
                /// </summary>
                public byte[] Year
                {
                    get
                    {
                        return m_year;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 4);
                        m_year = value;
                    }
                }

                public byte[] Month
                {
                    get
                    {
                        return m_month;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 2);
                        m_month = value;
                    }
                }

                public byte[] Day
                {
                    get
                    {
                        return m_day;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 2);
                        m_day = value;
                    }
                }

                public byte[] Hour
                {
                    get
                    {
                        return m_hour;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 2);
                        m_hour = value;
                    }
                }

                public byte[] Minute
                {
                    get
                    {
                        return m_minute;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 2);
                        m_minute = value;
                    }
                }

                public byte[] HundredthsOfSecond
                {
                    get
                    {
                        return m_hundredthsOfSecond;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 4);
                        m_hundredthsOfSecond = value;
                    }
                }
            }

            /// <summary>
            /// Common seven-byte start of every descriptor sector: a type byte, the five-byte
            /// identifier and a version byte.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
                public class VolumeDescriptorHeader : Format
            {
                protected byte m_type;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
                protected byte[] m_standardIdentifier;

                public byte Version;

                public VolumeDescriptorHeader()
                {
                    // protector uses fixed value
                    StandardIdentifier = VolumeDescriptorStandardIdentifier;
                }

                /// <summary>
                /// Casts the raw byte. A value outside the enum still comes back as a
                /// VolumeDescriptorType without error; the search treats it as a type that does not
                /// match.
                /// </summary>
                public VolumeDescriptorType Type
                {
                    get
                    {
                        return (VolumeDescriptorType)m_type;
                    }
                    set
                    {
                        m_type = (byte)value;
                    }
                }

                /// <summary>
                /// The getter decodes the five raw bytes as ASCII. The setter demands exactly five
                /// characters so the encoded array fits the SizeConst.
                /// </summary>
                public string StandardIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_standardIdentifier);
                    }
                    set
                    {
                        CheckStringLengthEqual(value, 5);
                        m_standardIdentifier = Encoding.ASCII.GetBytes(value);
                    }
                }
            }

            /// <summary>
            /// Generic view of any descriptor sector: the header plus 2041 opaque bytes, 7 + 2041 =
            /// 2048. The search uses it to read type and identifier before knowing which descriptor
            /// a sector holds.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
                public class VolumeDescriptor : VolumeDescriptorHeader
            {
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2041)]
                protected byte[] m_unused1;

                public VolumeDescriptor()
                {
                    m_unused1 = new byte[2041];
                }

                public static new VolumeDescriptor DeserializeFromBytes(byte[] bytes)
                {
                    return (VolumeDescriptor)RawDeserializeFromBytes(bytes, typeof(VolumeDescriptor));
                }

                public byte[] Unused1
                {
                    get
                    {
                        return m_unused1;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 2041);
                        m_unused1 = value;
                    }
                }
            }

            /// <summary>
            /// Primary descriptor mapped field by field over a full sector, with declared sizes
            /// that add up to 2048. The 512-byte application-use area ends just before byte 1395,
            /// and the 653-byte LastUnusedSpace after it holds the ProtectorExtra record.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
                public class PrimaryVolumeDescriptor : VolumeDescriptorHeader
            {
                public byte Unused1;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                protected byte[] m_systemIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                protected byte[] m_volumeIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
                protected byte[] m_unused2;

                /// <summary>
                /// Both-byte-order sector count of the volume, at byte 80 of the sector;
                /// UpdateVolumeSpaceSizeFieldInImage rewrites it.
                /// </summary>
                protected BeLeUInt32 m_volumeSpaceSize;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                protected byte[] m_unused3;

                protected BeLeUInt16 m_volumeSetSize;

                protected BeLeUInt16 m_volumeSequenceNumber;

                protected BeLeUInt16 m_logicalBlockSize;

                protected BeLeUInt32 m_pathTableSize;

                /// <summary>
                /// Each path table location exists in one byte order only: the L types
                /// little-endian, the M types big-endian.
                /// </summary>
                protected LeUInt32 m_locationOfOccurrenceOfTypeLPathTable;

                protected LeUInt32 m_locationOfOptionalOccurrenceOfTypeLPathTable;

                protected BeUInt32 m_locationOfOccurrenceOfTypeMPathTable;

                protected BeUInt32 m_locationOfOptionalOccurrenceOfTypeMPathTable;

                /// <summary>
                /// Kept as 34 raw bytes; the root directory record is not interpreted here.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 34)]
                protected byte[] m_directoryRecordForRootDirectory;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                protected byte[] m_volumeSetIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                protected byte[] m_publisherIdentifier;

                /// <summary>
                /// Starts at byte 446 of the sector and is 128 bytes wide. Besides its normal use,
                /// it receives a copy of the disc key when the key fits.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                protected byte[] m_dataPreparerIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                protected byte[] m_applicationIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
                protected byte[] m_copyrightFileIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
                protected byte[] m_abstractFileIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
                protected byte[] m_bibliographicFileIdentifier;

                /// <summary>
                /// Four 17-byte date blocks, 68 bytes in all.
                /// </summary>
                protected DateTime m_volumeCreationDateAndTime;

                protected DateTime m_volumeModificationDateAndTime;

                protected DateTime m_volumeExpirationDateAndTime;

                protected DateTime m_volumeEffectiveDateAndTime;

                public byte FileStructureVersion;

                public byte Unused4;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
                protected byte[] m_applicationUse;

                /// <summary>
                /// Tail of the sector after the application-use area. The protector reuses it to
                /// hold a serialized ProtectorExtra of exactly 653 bytes.
                /// </summary>
                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 653)]
                protected byte[] m_lastUnusedSpace;

                /// <summary>
                /// Identifier fields are set through their setters, which pad with spaces to full
                /// width so the encoded arrays match their SizeConst. All other fields are zero,
                /// and Type and Version stay 0.
                /// </summary>
                public PrimaryVolumeDescriptor()
                {
                    SystemIdentifier = new string(' ', 32);
                    VolumeIdentifier = new string(' ', 32);
                    m_unused2 = new byte[8];
                    m_volumeSpaceSize = new BeLeUInt32();
                    m_unused3 = new byte[32];
                    m_volumeSetSize = new BeLeUInt16();
                    m_volumeSequenceNumber = new BeLeUInt16();
                    m_logicalBlockSize = new BeLeUInt16();
                    m_pathTableSize = new BeLeUInt32();
                    m_locationOfOccurrenceOfTypeLPathTable = new LeUInt32();
                    m_locationOfOptionalOccurrenceOfTypeLPathTable = new LeUInt32();
                    m_locationOfOccurrenceOfTypeMPathTable = new BeUInt32();
                    m_locationOfOptionalOccurrenceOfTypeMPathTable = new BeUInt32();
                    m_directoryRecordForRootDirectory = new byte[34];
                    VolumeSetIdentifier = new string(' ', 128);
                    PublisherIdentifier = new string(' ', 128);
                    DataPreparerIdentifier = new string(' ', 128);
                    ApplicationIdentifier = new string(' ', 128);
                    CopyrightFileIdentifier = new string(' ', 37);
                    AbstractFileIdentifier = new string(' ', 37);
                    BibliographicFileIdentifier = new string(' ', 37);
                    m_volumeCreationDateAndTime = new DateTime();
                    m_volumeModificationDateAndTime = new DateTime();
                    m_volumeExpirationDateAndTime = new DateTime();
                    m_volumeEffectiveDateAndTime = new DateTime();
                    m_applicationUse = new byte[512];
                    m_lastUnusedSpace = new byte[653];
                }

                public static new PrimaryVolumeDescriptor DeserializeFromBytes(byte[] bytes)
                {
                    return (PrimaryVolumeDescriptor)RawDeserializeFromBytes(bytes, typeof(PrimaryVolumeDescriptor));
                }

                /// <summary>
                /// ASCII round trip: the getter returns all 32 characters including the padding.
                /// The setter pads to 32 or throws ArgumentException for longer text, and
                /// characters outside ASCII are encoded as '?'.
                /// </summary>
                public string SystemIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_systemIdentifier);
                    }
                    set
                    {
                        m_systemIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 32));
                    }
                }

                public string VolumeIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_volumeIdentifier);
                    }
                    set
                    {
                        m_volumeIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 32));
                    }
                }

                public byte[] Unused2
                {
                    get
                    {
                        return m_unused2;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 8);
                        m_unused2 = value;
                    }
                }

                /// <summary>
                /// Read from the big-endian half and written to both halves.
                /// </summary>
                public uint VolumeSpaceSize
                {
                    get
                    {
                        return m_volumeSpaceSize.Value;
                    }
                    set
                    {
                        m_volumeSpaceSize.Value = value;
                    }
                }

                public byte[] Unused3
                {
                    get
                    {
                        return m_unused3;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 32);
                        m_unused3 = value;
                    }
                }

                public ushort VolumeSetSize
                {
                    get
                    {
                        return m_volumeSetSize.Value;
                    }
                    set
                    {
                        m_volumeSetSize.Value = value;
                    }
                }

                public ushort VolumeSequenceNumber
                {
                    get
                    {
                        return m_volumeSequenceNumber.Value;
                    }
                    set
                    {
                        m_volumeSequenceNumber.Value = value;
                    }
                }

                public ushort LogicalBlockSize
                {
                    get
                    {
                        return m_logicalBlockSize.Value;
                    }
                    set
                    {
                        m_logicalBlockSize.Value = value;
                    }
                }

                public uint PathTableSize
                {
                    get
                    {
                        return m_pathTableSize.Value;
                    }
                    set
                    {
                        m_pathTableSize.Value = value;
                    }
                }

                public uint LocationOfOccurrenceOfTypeLPathTable
                {
                    get
                    {
                        return m_locationOfOccurrenceOfTypeLPathTable.Value;
                    }
                    set
                    {
                        m_locationOfOccurrenceOfTypeLPathTable.Value = value;
                    }
                }

                public uint LocationOfOptionalOccurrenceOfTypeLPathTable
                {
                    get
                    {
                        return m_locationOfOptionalOccurrenceOfTypeLPathTable.Value;
                    }
                    set
                    {
                        m_locationOfOptionalOccurrenceOfTypeLPathTable.Value = value;
                    }
                }

                public uint LocationOfOccurrenceOfTypeMPathTable
                {
                    get
                    {
                        return m_locationOfOccurrenceOfTypeMPathTable.Value;
                    }
                    set
                    {
                        m_locationOfOccurrenceOfTypeMPathTable.Value = value;
                    }
                }

                public uint LocationOfOptionalOccurrenceOfTypeMPathTable
                {
                    get
                    {
                        return m_locationOfOptionalOccurrenceOfTypeMPathTable.Value;
                    }
                    set
                    {
                        m_locationOfOptionalOccurrenceOfTypeMPathTable.Value = value;
                    }
                }

                public byte[] DirectoryRecordForRootDirectory
                {
                    get
                    {
                        return m_directoryRecordForRootDirectory;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 34);
                        m_directoryRecordForRootDirectory = value;
                    }
                }

                public string VolumeSetIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_volumeSetIdentifier);
                    }
                    set
                    {
                        m_volumeSetIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 128));
                    }
                }

                public string PublisherIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_publisherIdentifier);
                    }
                    set
                    {
                        m_publisherIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 128));
                    }
                }

                /// <summary>
                /// Character limit for a key copied into the data preparer identifier. It is always
                /// 128 here because the field is ASCII, one byte per character.
                /// </summary>
                public uint DataPreparerIdentifierMaxLength
                {
                    get
                    {
                        return 128;
                    }
                }

                /// <summary>
                /// The setter pads to 128 with spaces. Text over 128 characters would throw
                /// ArgumentException from ExpandString; DiscKeyInDataPreparerIdentifier checks the
                /// length first to avoid that.
                /// </summary>
                public string DataPreparerIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_dataPreparerIdentifier);
                    }
                    set
                    {
                        m_dataPreparerIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 128));
                    }
                }

                public string ApplicationIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_applicationIdentifier);
                    }
                    set
                    {
                        m_applicationIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 128));
                    }
                }

                public string CopyrightFileIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_copyrightFileIdentifier);
                    }
                    set
                    {
                        m_copyrightFileIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 37));
                    }
                }

                public string AbstractFileIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_abstractFileIdentifier);
                    }
                    set
                    {
                        m_abstractFileIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 37));
                    }
                }

                public string BibliographicFileIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_bibliographicFileIdentifier);
                    }
                    set
                    {
                        m_bibliographicFileIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 37));
                    }
                }

                public DateTime VolumeCreationDateAndTime
                {
                    get
                    {
                        return m_volumeCreationDateAndTime;
                    }
                    set
                    {
                        CheckNotNull(value);
                        m_volumeCreationDateAndTime = value;
                    }
                }

                public DateTime VolumeModificationDateAndTime
                {
                    get
                    {
                        return m_volumeModificationDateAndTime;
                    }
                    set
                    {
                        CheckNotNull(value);
                        m_volumeModificationDateAndTime = value;
                    }
                }

                public DateTime VolumeExpirationDateAndTime
                {
                    get
                    {
                        return m_volumeExpirationDateAndTime;
                    }
                    set
                    {
                        CheckNotNull(value);
                        m_volumeExpirationDateAndTime = value;
                    }
                }

                public DateTime VolumeEffectiveDateAndTime
                {
                    get
                    {
                        return m_volumeEffectiveDateAndTime;
                    }
                    set
                    {
                        CheckNotNull(value);
                        m_volumeEffectiveDateAndTime = value;
                    }
                }

                public byte[] ApplicationUse
                {
                    get
                    {
                        return m_applicationUse;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 512);
                        m_applicationUse = value;
                    }
                }

                public byte[] LastUnusedSpace
                {
                    get
                    {
                        return m_lastUnusedSpace;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 653);
                        m_lastUnusedSpace = value;
                    }
                }

                /// <summary>
                /// Read-modify-write of the ProtectorExtra record inside LastUnusedSpace:
                /// deserialize the 653 bytes, change one field, serialize back. ProtectorExtra is 4
                /// + 1 + 2 + 2 + 4 + 512 + 128 = 653 bytes, so the result passes the
                /// LastUnusedSpace size check and the other fields, such as the disc key, are kept.
                /// </summary>
                public uint ImageSignatureLocationInLastUnusedSpace
                {
                    get
                    {
                        ProtectorExtra pe = ProtectorExtra.DeserializeFromBytes(LastUnusedSpace);
                        return pe.ImageSignatureLocation;
                    }
                    set
                    {
                        ProtectorExtra pe = ProtectorExtra.DeserializeFromBytes(LastUnusedSpace);
                        pe.ImageSignatureLocation = value;
                        LastUnusedSpace = pe.SerializeToBytes();
                    }
                }

                /// <summary>
                /// Forwards to the copy in LastUnusedSpace. Unlike the disc key, the location has
                /// no second place in the descriptor.
                /// </summary>
                public uint ImageSignatureLocation
                {
                    get
                    {
                        return ImageSignatureLocationInLastUnusedSpace;
                    }
                    set
                    {
                        ImageSignatureLocationInLastUnusedSpace = value;
                    }
                }

                /// <summary>
                /// Same read-modify-write as the signature location. The getter yields null unless
                /// the record carries a key that passes the checks in ProtectorExtra.DiscKey.
                /// </summary>
                public string DiscKeyInLastUnusedSpace
                {
                    get
                    {
                        ProtectorExtra pe = ProtectorExtra.DeserializeFromBytes(LastUnusedSpace);
                        return pe.DiscKey;
                    }
                    set
                    {
                        ProtectorExtra pe = ProtectorExtra.DeserializeFromBytes(LastUnusedSpace);
                        pe.DiscKey = value;
                        LastUnusedSpace = pe.SerializeToBytes();
                    }
                }

                /// <summary>
                /// The getter trims the space padding, so an all-space field reads as empty. The
                /// setter throws DiscKeyTooLongException for more than 128 characters before
                /// ExpandString could throw its ArgumentException.
                /// </summary>
                public string DiscKeyInDataPreparerIdentifier
                {
                    get
                    {
                        return DataPreparerIdentifier.Trim();
                    }
                    set
                    {
                        if (value.Length > DataPreparerIdentifierMaxLength) throw new DiscKeyTooLongException();
                        DataPreparerIdentifier = value;
                    }
                }

                /// <summary>
                /// The getter prefers the LastUnusedSpace copy and falls back to the data preparer
                /// identifier. Because the fallback accepts any non-blank identifier text, a
                /// descriptor without a key record but with a filled-in identifier reports that
                /// text as the key. It returns null when both places are empty.
                /// </summary>
                public string DiscKey
                {
                    get
                    {
                        string k = DiscKeyInLastUnusedSpace;
                        if (!String.IsNullOrEmpty(k)) return k;

                        k = DiscKeyInDataPreparerIdentifier;
                        if (!String.IsNullOrEmpty(k)) return k;

                        return null;
                    }
                    set
                    {
                        // Order matters. The extra record is written first, and its too-long
                        // exception (over 512 ASCII bytes) escapes with the descriptor unchanged;
                        // only after that succeeds is the identifier copy tried.
                        DiscKeyInLastUnusedSpace = value;
                        // A key of 129 to 512 characters fits the extra record but not the
                        // identifier. The exception is swallowed, so such a key is stored in one
                        // place only and the identifier keeps its earlier content.
                        try
                        {
                            DiscKeyInDataPreparerIdentifier = value;
                        }
                        catch (DiscKeyTooLongException)
                        {
                            // do nothing
                        }
                    }
                }
            }

            /// <summary>
            /// Same 2048-byte layout as the primary descriptor, except for VolumeFlags in place of
            /// an unused byte and a 32-byte escape-sequence field in place of unused space. Its
            /// disc-key and signature-location members work like the primary ones, apart from the
            /// Unicode handling of the data preparer identifier.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
                public class SupplementaryVolumeDescriptor : VolumeDescriptorHeader
            {
                public byte VolumeFlags;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                protected byte[] m_systemIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                protected byte[] m_volumeIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
                protected byte[] m_unused1;

                protected BeLeUInt32 m_volumeSpaceSize;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
                protected byte[] m_escapeSequences;

                protected BeLeUInt16 m_volumeSetSize;

                protected BeLeUInt16 m_volumeSequenceNumber;

                protected BeLeUInt16 m_logicalBlockSize;

                protected BeLeUInt32 m_pathTableSize;

                protected LeUInt32 m_locationOfOccurrenceOfTypeLPathTable;

                protected LeUInt32 m_locationOfOptionalOccurrenceOfTypeLPathTable;

                protected BeUInt32 m_locationOfOccurrenceOfTypeMPathTable;

                protected BeUInt32 m_locationOfOptionalOccurrenceOfTypeMPathTable;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 34)]
                protected byte[] m_directoryRecordForRootDirectory;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                protected byte[] m_volumeSetIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                protected byte[] m_publisherIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                protected byte[] m_dataPreparerIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                protected byte[] m_applicationIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
                protected byte[] m_copyrightFileIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
                protected byte[] m_abstractFileIdentifier;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 37)]
                protected byte[] m_bibliographicFileIdentifier;

                protected DateTime m_volumeCreationDateAndTime;

                protected DateTime m_volumeModificationDateAndTime;

                protected DateTime m_volumeExpirationDateAndTime;

                protected DateTime m_volumeEffectiveDateAndTime;

                public byte FileStructureVersion;

                public byte Unused2;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
                protected byte[] m_applicationUse;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 653)]
                protected byte[] m_lastUnusedSpace;

                public SupplementaryVolumeDescriptor()
                {
                    SystemIdentifier = new string(' ', 32);
                    VolumeIdentifier = new string(' ', 32);
                    m_unused1 = new byte[8];
                    m_volumeSpaceSize = new BeLeUInt32();
                    m_escapeSequences = new byte[32];
                    m_volumeSetSize = new BeLeUInt16();
                    m_volumeSequenceNumber = new BeLeUInt16();
                    m_logicalBlockSize = new BeLeUInt16();
                    m_pathTableSize = new BeLeUInt32();
                    m_locationOfOccurrenceOfTypeLPathTable = new LeUInt32();
                    m_locationOfOptionalOccurrenceOfTypeLPathTable = new LeUInt32();
                    m_locationOfOccurrenceOfTypeMPathTable = new BeUInt32();
                    m_locationOfOptionalOccurrenceOfTypeMPathTable = new BeUInt32();
                    m_directoryRecordForRootDirectory = new byte[34];
                    VolumeSetIdentifier = new string(' ', 128);
                    PublisherIdentifier = new string(' ', 128);
                    DataPreparerIdentifier = new string(' ', 128);
                    ApplicationIdentifier = new string(' ', 128);
                    CopyrightFileIdentifier = new string(' ', 37);
                    AbstractFileIdentifier = new string(' ', 37);
                    BibliographicFileIdentifier = new string(' ', 37);
                    m_volumeCreationDateAndTime = new DateTime();
                    m_volumeModificationDateAndTime = new DateTime();
                    m_volumeExpirationDateAndTime = new DateTime();
                    m_volumeEffectiveDateAndTime = new DateTime();
                    m_applicationUse = new byte[512];
                    m_lastUnusedSpace = new byte[653];
                }

                public static new SupplementaryVolumeDescriptor DeserializeFromBytes(byte[] bytes)
                {
                    return (SupplementaryVolumeDescriptor)RawDeserializeFromBytes(bytes, typeof(SupplementaryVolumeDescriptor));
                }

                /// <summary>
                /// True when the escape-sequence text contains any of the three markers checked. In
                /// that case the data preparer identifier is read and written as big-endian UTF-16,
                /// two bytes per character, which halves its character limit.
                /// </summary>
                protected bool IsUnicode
                {
                    get
                    {
                        // Example: a field that starts with one of the three markers followed by
                        // spaces makes this true; an all-space field makes it false.
                        if (EscapeSequences.Contains("%/@") || EscapeSequences.Contains("%/C") || EscapeSequences.Contains("%/E"))
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }

                public string SystemIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_systemIdentifier);
                    }
                    set
                    {
                        m_systemIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 32));
                    }
                }

                public string VolumeIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_volumeIdentifier);
                    }
                    set
                    {
                        m_volumeIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 32));
                    }
                }

                public byte[] Unused1
                {
                    get
                    {
                        return m_unused1;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 8);
                        m_unused1 = value;
                    }
                }

                public uint VolumeSpaceSize
                {
                    get
                    {
                        return m_volumeSpaceSize.Value;
                    }
                    set
                    {
                        m_volumeSpaceSize.Value = value;
                    }
                }

                /// <summary>
                /// The setter pads to 32 with spaces, like the identifiers. Spaces contain none of
                /// the markers, so the padding alone never switches IsUnicode on.
                /// </summary>
                public string EscapeSequences
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_escapeSequences);
                    }
                    set
                    {
                        m_escapeSequences = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 32));
                    }
                }

                public ushort VolumeSetSize
                {
                    get
                    {
                        return m_volumeSetSize.Value;
                    }
                    set
                    {
                        m_volumeSetSize.Value = value;
                    }
                }

                public ushort VolumeSequenceNumber
                {
                    get
                    {
                        return m_volumeSequenceNumber.Value;
                    }
                    set
                    {
                        m_volumeSequenceNumber.Value = value;
                    }
                }

                public ushort LogicalBlockSize
                {
                    get
                    {
                        return m_logicalBlockSize.Value;
                    }
                    set
                    {
                        m_logicalBlockSize.Value = value;
                    }
                }

                public uint PathTableSize
                {
                    get
                    {
                        return m_pathTableSize.Value;
                    }
                    set
                    {
                        m_pathTableSize.Value = value;
                    }
                }

                public uint LocationOfOccurrenceOfTypeLPathTable
                {
                    get
                    {
                        return m_locationOfOccurrenceOfTypeLPathTable.Value;
                    }
                    set
                    {
                        m_locationOfOccurrenceOfTypeLPathTable.Value = value;
                    }
                }

                public uint LocationOfOptionalOccurrenceOfTypeLPathTable
                {
                    get
                    {
                        return m_locationOfOptionalOccurrenceOfTypeLPathTable.Value;
                    }
                    set
                    {
                        m_locationOfOptionalOccurrenceOfTypeLPathTable.Value = value;
                    }
                }

                public uint LocationOfOccurrenceOfTypeMPathTable
                {
                    get
                    {
                        return m_locationOfOccurrenceOfTypeMPathTable.Value;
                    }
                    set
                    {
                        m_locationOfOccurrenceOfTypeMPathTable.Value = value;
                    }
                }

                public uint LocationOfOptionalOccurrenceOfTypeMPathTable
                {
                    get
                    {
                        return m_locationOfOptionalOccurrenceOfTypeMPathTable.Value;
                    }
                    set
                    {
                        m_locationOfOptionalOccurrenceOfTypeMPathTable.Value = value;
                    }
                }

                public byte[] DirectoryRecordForRootDirectory
                {
                    get
                    {
                        return m_directoryRecordForRootDirectory;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 34);
                        m_directoryRecordForRootDirectory = value;
                    }
                }

                public string VolumeSetIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_volumeSetIdentifier);
                    }
                    set
                    {
                        m_volumeSetIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 128));
                    }
                }

                public string PublisherIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_publisherIdentifier);
                    }
                    set
                    {
                        m_publisherIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 128));
                    }
                }

                /// <summary>
                /// Example: in Unicode mode, 64 characters * 2 bytes = 128 bytes, the field width;
                /// otherwise the limit is 128 ASCII characters.
                /// </summary>
                public uint DataPreparerIdentifierMaxLength
                {
                    get
                    {
                        return (uint)(IsUnicode ? 64 : 128);
                    }
                }

                /// <summary>
                /// Both branches yield 128 bytes: 64 UTF-16 code units of two bytes each, or 128
                /// ASCII bytes. The encoding follows IsUnicode at the moment of each call, so
                /// changing EscapeSequences afterwards changes how the same bytes are decoded.
                /// </summary>
                public string DataPreparerIdentifier
                {
                    get
                    {
                        if (IsUnicode)
                        {
                            return Encoding.BigEndianUnicode.GetString(m_dataPreparerIdentifier);
                        }
                        else
                        {
                            return Encoding.ASCII.GetString(m_dataPreparerIdentifier);
                        }
                    }
                    set
                    {
                        if (IsUnicode)
                        {
                            m_dataPreparerIdentifier = Encoding.BigEndianUnicode.GetBytes(ExpandString(value, ' ', 64));
                        }
                        else
                        {
                            m_dataPreparerIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 128));
                        }
                    }
                }

                public string ApplicationIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_applicationIdentifier);
                    }
                    set
                    {
                        m_applicationIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 128));
                    }
                }

                public string CopyrightFileIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_copyrightFileIdentifier);
                    }
                    set
                    {
                        m_copyrightFileIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 37));
                    }
                }

                public string AbstractFileIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_abstractFileIdentifier);
                    }
                    set
                    {
                        m_abstractFileIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 37));
                    }
                }

                public string BibliographicFileIdentifier
                {
                    get
                    {
                        return Encoding.ASCII.GetString(m_bibliographicFileIdentifier);
                    }
                    set
                    {
                        m_bibliographicFileIdentifier = Encoding.ASCII.GetBytes(ExpandString(value, ' ', 37));
                    }
                }

                public DateTime VolumeCreationDateAndTime
                {
                    get
                    {
                        return m_volumeCreationDateAndTime;
                    }
                    set
                    {
                        CheckNotNull(value);
                        m_volumeCreationDateAndTime = value;
                    }
                }

                public DateTime VolumeModificationDateAndTime
                {
                    get
                    {
                        return m_volumeModificationDateAndTime;
                    }
                    set
                    {
                        CheckNotNull(value);
                        m_volumeModificationDateAndTime = value;
                    }
                }

                public DateTime VolumeExpirationDateAndTime
                {
                    get
                    {
                        return m_volumeExpirationDateAndTime;
                    }
                    set
                    {
                        CheckNotNull(value);
                        m_volumeExpirationDateAndTime = value;
                    }
                }

                public DateTime VolumeEffectiveDateAndTime
                {
                    get
                    {
                        return m_volumeEffectiveDateAndTime;
                    }
                    set
                    {
                        CheckNotNull(value);
                        m_volumeEffectiveDateAndTime = value;
                    }
                }

                public byte[] ApplicationUse
                {
                    get
                    {
                        return m_applicationUse;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 512);
                        m_applicationUse = value;
                    }
                }

                public byte[] LastUnusedSpace
                {
                    get
                    {
                        return m_lastUnusedSpace;
                    }
                    set
                    {
                        CheckBytesSizeEqual(value, 653);
                        m_lastUnusedSpace = value;
                    }
                }

                public uint ImageSignatureLocationInLastUnusedSpace
                {
                    get
                    {
                        ProtectorExtra pe = ProtectorExtra.DeserializeFromBytes(LastUnusedSpace);
                        return pe.ImageSignatureLocation;
                    }
                    set
                    {
                        ProtectorExtra pe = ProtectorExtra.DeserializeFromBytes(LastUnusedSpace);
                        pe.ImageSignatureLocation = value;
                        LastUnusedSpace = pe.SerializeToBytes();
                    }
                }

                public uint ImageSignatureLocation
                {
                    get
                    {
                        return ImageSignatureLocationInLastUnusedSpace;
                    }
                    set
                    {
                        ImageSignatureLocationInLastUnusedSpace = value;
                    }
                }

                public string DiscKeyInLastUnusedSpace
                {
                    get
                    {
                        ProtectorExtra pe = ProtectorExtra.DeserializeFromBytes(LastUnusedSpace);
                        return pe.DiscKey;
                    }
                    set
                    {
                        ProtectorExtra pe = ProtectorExtra.DeserializeFromBytes(LastUnusedSpace);
                        pe.DiscKey = value;
                        LastUnusedSpace = pe.SerializeToBytes();
                    }
                }

                /// <summary>
                /// Same rule as the primary version, but the limit drops to 64 characters when
                /// IsUnicode is true. A 100-character key therefore goes only into LastUnusedSpace
                /// here.
                /// </summary>
                public string DiscKeyInDataPreparerIdentifier
                {
                    get
                    {
                        return DataPreparerIdentifier.Trim();
                    }
                    set
                    {
                        if (value.Length > DataPreparerIdentifierMaxLength) throw new DiscKeyTooLongException();
                        DataPreparerIdentifier = value;
                    }
                }

                /// <summary>
                /// Same lookup order and write order as the primary descriptor's DiscKey, including
                /// the swallowed too-long case for the identifier.
                /// </summary>
                public string DiscKey
                {
                    get
                    {
                        string k = DiscKeyInLastUnusedSpace;
                        if (!String.IsNullOrEmpty(k)) return k;

                        k = DiscKeyInDataPreparerIdentifier;
                        if (!String.IsNullOrEmpty(k)) return k;

                        return null;
                    }
                    set
                    {
                        DiscKeyInLastUnusedSpace = value;
                        try
                        {
                            DiscKeyInDataPreparerIdentifier = value;
                        }
                        catch (DiscKeyTooLongException)
                        {
                            // do nothing
                        }
                    }
                }
            }

            /// <summary>
            /// Protector record stored in a descriptor's 653-byte LastUnusedSpace: a signature
            /// location, a spare byte, the key's offset and size within the sector, a four-byte
            /// marker, a 512-byte key area and 128 spare bytes.
            /// </summary>
            [StructLayout(LayoutKind.Sequential, Pack = 1)]
                public class ProtectorExtra : Format
            {
                /// <summary>
                /// Little-endian number stored and returned as it is; this class gives it no
                /// meaning of its own.
                /// </summary>
                protected LeUInt32 m_imageSignatureLocation;

                protected byte m_unused1;

                /// <summary>
                /// Offset of the marker within the whole 2048-byte sector. LastUnusedSpace starts
                /// at 2048 - 653 = 1395, and the marker follows 4 + 1 + 2 + 2 = 9 bytes of this
                /// record, so it sits at 1395 + 9 = 1404.
                /// </summary>
                protected LeUInt16 m_discKeyOffset;

                /// <summary>
                /// Counts the four marker bytes plus the key bytes. Example: a 10-character key
                /// gives 14.
                /// </summary>
                protected LeUInt16 m_discKeySize;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
                protected byte[] m_discKeyPrefix;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
                protected byte[] m_discKey;

                [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
                protected byte[] m_unused2;

                public ProtectorExtra()
                {
                    m_imageSignatureLocation = new LeUInt32();
                    m_discKeyOffset = new LeUInt16();
                    m_discKeySize = new LeUInt16();
                    m_discKeyPrefix = new byte[4];
                    m_discKey = new byte[512];
                    m_unused2 = new byte[128];
                }

                public static ProtectorExtra DeserializeFromBytes(byte[] bytes)
                {
                    return (ProtectorExtra)RawDeserializeFromBytes(bytes, typeof(ProtectorExtra));
                }

                public uint ImageSignatureLocation
                {
                    get
                    {
                        return m_imageSignatureLocation.Value;
                    }
                    set
                    {
                        m_imageSignatureLocation.Value = value;
                    }
                }

                /// <summary>
                /// Returns the key only when the header is consistent. The offset must be at least
                /// 1404; the size must be larger than the marker and no larger than marker plus key
                /// area (516); offset plus size must stay within the sector; and the marker must
                /// read D, K, E, Y. Any failed test gives null, not an exception. Example: offset
                /// 1404 and size 14 pass (1418 ≤ 2048).
                /// </summary>
                public string DiscKey
                {
                    get
                    {
                        if (m_discKeyOffset.Value == 0) return null;
                        if (m_discKeyOffset.Value < 1404) return null;
                        if (m_discKeySize.Value == 0) return null;
                        if (m_discKeySize.Value <= m_discKeyPrefix.Length) return null;
                        if (m_discKeySize.Value > m_discKeyPrefix.Length + m_discKey.Length) return null;
                        if (m_discKeyOffset.Value + m_discKeySize.Value > c_sectorSize) return null;
                        if (m_discKeyPrefix[0] != 'D') return null;
                        if (m_discKeyPrefix[1] != 'K') return null;
                        if (m_discKeyPrefix[2] != 'E') return null;
                        if (m_discKeyPrefix[3] != 'Y') return null;

                        // The key length is the size minus the four marker bytes. The key is
                        // always read from the start of m_discKey rather than from the stored
                        // offset, and it is decoded as ASCII.
                        byte[] key = new byte[m_discKeySize.Value - m_discKeyPrefix.Length];
                        Array.Copy(m_discKey, 0, key, 0, m_discKeySize.Value - m_discKeyPrefix.Length);

                        return Encoding.ASCII.GetString(key);
                    }
                    // Null or empty clears offset and size, which alone makes the getter return
                    // null afterwards. A non-empty key is ASCII-encoded, with characters outside
                    // ASCII becoming '?', and is limited to 512 bytes. It is then stored with
                    // offset 1404, size 4 + length and the marker.
                    set
                    {
                        if (String.IsNullOrEmpty(value))
                        {
                            m_discKeyOffset.Value = 0;
                            m_discKeySize.Value = 0;
                            m_discKeyPrefix.Initialize();
                            m_discKey.Initialize();
                        }
                        else
                        {
                            byte[] bytes = Encoding.ASCII.GetBytes(value);
                            if (bytes.Length == 0) throw new DiscKeyEmptyException();
                            if (bytes.Length > m_discKey.Length) throw new DiscKeyTooLongException();
                            m_discKeyOffset.Value = 1404;
                            m_discKeySize.Value = (ushort)(m_discKeyPrefix.Length + bytes.Length);
                            m_discKeyPrefix[0] = (byte)'D';
                            m_discKeyPrefix[1] = (byte)'K';
                            m_discKeyPrefix[2] = (byte)'E';
                            m_discKeyPrefix[3] = (byte)'Y';
                            m_discKey.Initialize();
                            // Copies only the new key's bytes. Bytes past them in the key area are
                            // not read, because the getter takes exactly size - 4 bytes.
                            bytes.CopyTo(m_discKey, 0);
                        }
                    }
                }
            }

            /// <summary>
            /// Type byte values found at the start of a descriptor. Terminator ends the descriptor
            /// set and stops the search.
            /// </summary>
            public enum VolumeDescriptorType
            {
                Primary = 1,
                Supplementary = 2,
                Partition = 3,
                Terminator = 255
            }
        }



        // helper functions

        protected static bool IsEqualBytes(byte[] buffer1, uint offset1, byte[] buffer2, uint offset2, uint count)
        {
            // Compares count bytes starting at the two offsets. The range checks throw
            // ArgumentException before any byte is read, and a count of zero returns true.
            // Example: offsets 2 and 0 with count 3 compare buffer1[2..4] with buffer2[0..2].
            if (offset1 + count > buffer1.Length) throw new ArgumentException("Not enough buffer 1 size.");
            if (offset2 + count > buffer2.Length) throw new ArgumentException("Not enough buffer 2 size.");
            for (uint i = 0; i < count; i++)
            {
                if (buffer1[offset1 + i] != buffer2[offset2 + i]) return false;
            }
            return true;
        }

        protected static bool IsEqualBytes(byte[] buffer1, byte[] buffer2, uint count)
        {
            return IsEqualBytes(buffer1, 0, buffer2, 0, count);
        }

        protected static bool IsEqualBytes(byte[] buffer1, byte[] buffer2)
        {
            // Arrays of different length are unequal without looking at their content.
            // Equal-length arrays are compared in full, so two arrays of zero length count as
            // equal.
            if (buffer1.Length != buffer2.Length) return false;
            return IsEqualBytes(buffer1, buffer2, (uint)buffer1.Length);
        }

        protected static void XorBytes(byte[] buffer, uint offset, byte[] maskBuffer, uint maskOffset, uint count)
        {
            // XORs count bytes of the mask into buffer in place, so applying the same mask twice
            // restores the original. Example: 0x0F with mask 0xFF becomes 0xF0, then 0x0F again.
            if (offset + count > buffer.Length) throw new ArgumentException("Not enough buffer size.");
            if (maskOffset + count > maskBuffer.Length) throw new ArgumentException("Not enough mask buffer size.");
            for (uint i = 0; i < count; i++)
            {
                buffer[offset + i] ^= maskBuffer[maskOffset + i];
            }
        }

        /// <summary>
        /// Fills count bytes at offset with fresh random data through a temporary array. CopyTo
        /// throws if that many bytes do not fit at that offset.
        /// </summary>
        protected void GetRandomBytes(byte[] buffer, uint offset, uint count)
        {
            byte[] rand = new byte[count];
            GetRandomBytes(rand);
            rand.CopyTo(buffer, offset);
        }

        protected void GetRandomBytes(byte[] buffer)
        {
            // Uses the instance's System.Random, so the output changes from call to call and from
            // protector to protector.
            m_randomGenerator.NextBytes(buffer);
        }

        /// <summary>
        /// Opens an existing file with the requested access and checks its length before returning
        /// it. The caller owns the returned stream and must dispose it.
        /// </summary>
        protected static FileStream OpenImage(string imageFileName, FileAccess imageFileAccess)
        {
            FileStream fs;

            try
            {
                fs = new FileStream(imageFileName, FileMode.Open, imageFileAccess);
            }
            catch (IOException e)
            {
                // Only IOException-derived errors, including a missing file, become
                // ImageOpenException. Other errors from the FileStream constructor, such as access
                // denied, pass through unchanged.
                throw new ImageOpenException(e);
            }

            // The stream is closed before rethrowing, so a failed size check does not leave the
            // file open; the bare throw keeps the original exception and its stack.
            try
            {
                ulong l = (ulong)fs.Length;
                if (l == 0) throw new ImageEmptyException();
                // Example: 4096 bytes passes as two sectors; 4097 bytes fails.
                if ((l % c_sectorSize) != 0) throw new ImageSizeNotMultipleOfSectorException();
            }
            catch (Exception)
            {
                fs.Close();
                throw;
            }

            return fs;
        }

        protected uint GetImageSizeInSectors()
        {
            // Recomputed from the current stream length on each call, so it reflects growth
            // written through m_image. Example: 1474560 bytes gives 720 sectors.
            ulong l = (ulong)m_image.Length;
            if (l == 0) throw new ImageEmptyException();
            if ((l % c_sectorSize) != 0) throw new ImageSizeNotMultipleOfSectorException();
            return (uint)(l / c_sectorSize);
        }

        /// <summary>
        /// Reads numberOfSectors whole sectors into buffer at offset. The buffer check runs before
        /// the file is touched, so a buffer that is too small throws ArgumentException; only
        /// IOException from seek or read is wrapped.
        /// </summary>
        protected void ReadSectorsFromImage(uint startingSectorNumber, uint numberOfSectors, byte[] buffer, uint offset)
        {
            // Zero sectors is treated as a caller error, not as a no-op.
            if (numberOfSectors == 0) throw new ArgumentException("Number of sectors cannot be zero.");
            if (offset + (numberOfSectors * c_sectorSize) > buffer.Length) throw new ArgumentException("Not enough buffer size.");
            try
            {
                // Multiplying in long keeps positions beyond 4 GiB correct. Example: sector
                // 3000000 starts at byte 6144000000, which does not fit in a uint.
                long filePos = (long)startingSectorNumber * c_sectorSize;
                m_image.Seek(filePos, SeekOrigin.Begin);
                m_image.Read(buffer, (int)offset, (int)(numberOfSectors * c_sectorSize));
            }
            catch (IOException e)
            {
                throw new ImageReadException(e);
            }
        }

        protected void ReadSectorsFromImage(uint startingSectorNumber, uint numberOfSectors, byte[] buffer)
        {
            ReadSectorsFromImage(startingSectorNumber, numberOfSectors, buffer, 0);
        }

        /// <summary>
        /// Single-sector form; the buffer must hold 2048 bytes starting at offset.
        /// </summary>
        protected void ReadSectorFromImage(uint startingSectorNumber, byte[] buffer, uint offset)
        {
            ReadSectorsFromImage(startingSectorNumber, 1, buffer, offset);
        }

        protected void ReadSectorFromImage(uint startingSectorNumber, byte[] buffer)
        {
            ReadSectorFromImage(startingSectorNumber, buffer, 0);
        }

        /// <summary>
        /// Write counterpart of ReadSectorsFromImage, with the same checks. Seeking to or past the
        /// end and writing there extends the file, so sectors can be appended this way.
        /// </summary>
        protected void WriteSectorsToImage(uint startingSectorNumber, uint numberOfSectors, byte[] buffer, uint offset)
        {
            if (numberOfSectors == 0) throw new ArgumentException("Number of sectors cannot be zero.");
            if (offset + (numberOfSectors * c_sectorSize) > buffer.Length) throw new ArgumentException("Not enough buffer size.");
            try
            {
                long filePos = (long)startingSectorNumber * c_sectorSize;
                m_image.Seek(filePos, SeekOrigin.Begin);
                m_image.Write(buffer, (int)offset, (int)(numberOfSectors * c_sectorSize));
            }
            catch (IOException e)
            {
                throw new ImageWriteException(e);
            }
        }

        protected void WriteSectorsToImage(uint startingSectorNumber, uint numberOfSectors, byte[] buffer)
        {
            WriteSectorsToImage(startingSectorNumber, numberOfSectors, buffer, 0);
        }

        protected void WriteSectorToImage(uint startingSectorNumber, byte[] buffer, uint offset)
        {
            WriteSectorsToImage(startingSectorNumber, 1, buffer, offset);
        }

        protected void WriteSectorToImage(uint startingSectorNumber, byte[] buffer)
        {
            WriteSectorToImage(startingSectorNumber, buffer, 0);
        }

        /// <summary>
        /// Writes zeros in chunks of 32 sectors (65536 bytes) from one reused buffer. Example: 70
        /// sectors gives two full chunks at start and start + 32, then 6 sectors at start + 64; 0
        /// sectors writes nothing.
        /// </summary>
        protected void WriteSectorsWithZeroToImage(uint startingSectorNumber, uint numberOfSectors)
        {
            const uint numberOfBufferSectors = 32;
            uint wholeLoop = numberOfSectors / numberOfBufferSectors;
            uint loopRemain = numberOfSectors % numberOfBufferSectors;
            byte[] zero = new byte[numberOfBufferSectors * c_sectorSize];
            for (uint i = 0; i < wholeLoop; i++)
            {
                WriteSectorsToImage(startingSectorNumber + (i * numberOfBufferSectors), numberOfBufferSectors, zero);
            }
            // The remainder write uses only the first loopRemain sectors of the buffer.
            if (loopRemain != 0)
            {
                WriteSectorsToImage(startingSectorNumber + (wholeLoop * numberOfBufferSectors), loopRemain, zero);
            }
        }

        /// <summary>
        /// Same chunking as the zero writer, but the buffer is refilled with random bytes before
        /// each write, so each chunk gets new content.
        /// </summary>
        protected void WriteSectorsWithRandomToImage(uint startingSectorNumber, uint numberOfSectors)
        {
            const uint numberOfBufferSectors = 32;
            uint wholeLoop = numberOfSectors / numberOfBufferSectors;
            uint loopRemain = numberOfSectors % numberOfBufferSectors;
            byte[] rand = new byte[numberOfBufferSectors * c_sectorSize];
            for (uint i = 0; i < wholeLoop; i++)
            {
                GetRandomBytes(rand);
                WriteSectorsToImage(startingSectorNumber + (i * numberOfBufferSectors), numberOfBufferSectors, rand);
            }
            if (loopRemain != 0)
            {
                GetRandomBytes(rand);
                WriteSectorsToImage(startingSectorNumber + (wholeLoop * numberOfBufferSectors), loopRemain, rand);
            }
        }

        /// <summary>
        /// Scans sectors from 16 upward, where ISO 9660 places the descriptor set, reading each one
        /// as a generic VolumeDescriptor. It returns the first sector of the requested type. It
        /// returns uint.MaxValue when a sector lacks the CD001 identifier, when the terminator
        /// comes first, or when the image ends. Example: with primary at 16, supplementary at 17
        /// and terminator at 18, Primary gives 16, Supplementary 17 and Partition uint.MaxValue.
        /// </summary>
        protected uint SearchVolumeDescriptorLocationInImage(SectorFormat.VolumeDescriptorType type)
        {
            // An image of 16 sectors or fewer has nothing to scan, so the search reports not
            // found.
            uint imageSizeInSectors = GetImageSizeInSectors();
            byte[] buffer = new byte[c_sectorSize];
            for (uint i = 16; i < imageSizeInSectors; i++)
            {
                ReadSectorFromImage(i, buffer);
                SectorFormat.VolumeDescriptor vd = SectorFormat.VolumeDescriptor.DeserializeFromBytes(buffer);
                if (vd.StandardIdentifier != SectorFormat.VolumeDescriptorStandardIdentifier) return uint.MaxValue;
                if (vd.Type == type) return i;
                if (vd.Type == SectorFormat.VolumeDescriptorType.Terminator) return uint.MaxValue;
            }
            return uint.MaxValue;
        }

        /// <summary>
        /// Throwing variant for callers that cannot continue without the descriptor.
        /// </summary>
        protected uint GetVolumeDescriptorLocationInImage(SectorFormat.VolumeDescriptorType type)
        {
            uint volumeDescriptorLocation = SearchVolumeDescriptorLocationInImage(type);
            if (volumeDescriptorLocation == uint.MaxValue) throw new ImageVolumeDescriptorNotFoundException();
            return volumeDescriptorLocation;
        }

        /// <summary>
        /// Sets the volume space size in whichever of the primary and supplementary descriptors
        /// exist; either may be missing without error. Each sector is read, changed in one field
        /// and written back whole.
        /// </summary>
        protected void UpdateVolumeSpaceSizeFieldInImage(uint volumeSpaceSize)
        {
            // primary descriptor

            uint primaryVdLocation = SearchVolumeDescriptorLocationInImage(SectorFormat.VolumeDescriptorType.Primary);
            if (primaryVdLocation != uint.MaxValue)
            {
                byte[] buffer = new byte[c_sectorSize];
                ReadSectorFromImage(primaryVdLocation, buffer);
                SectorFormat.PrimaryVolumeDescriptor pvd = SectorFormat.PrimaryVolumeDescriptor.DeserializeFromBytes(buffer);
                pvd.VolumeSpaceSize = volumeSpaceSize;
                buffer = pvd.SerializeToBytes();
                WriteSectorToImage(primaryVdLocation, buffer);
            }

            // supplementary descriptor

            uint supplementaryVdLocation = SearchVolumeDescriptorLocationInImage(SectorFormat.VolumeDescriptorType.Supplementary);
            if (supplementaryVdLocation != uint.MaxValue)
            {
                byte[] buffer = new byte[c_sectorSize];
                ReadSectorFromImage(supplementaryVdLocation, buffer);
                // The supplementary sector is parsed with the primary layout. Both layouts place
                // the volume space size at byte 80 and both serialize to 2048 bytes, and every
                // other byte is carried over as read, so only that field changes.
                SectorFormat.PrimaryVolumeDescriptor svd = SectorFormat.PrimaryVolumeDescriptor.DeserializeFromBytes(buffer);
                svd.VolumeSpaceSize = volumeSpaceSize;
                buffer = svd.SerializeToBytes();
                WriteSectorToImage(supplementaryVdLocation, buffer);
            }
        }

        // static and helper methods

        public static ImageProtector CreateProtector(uint version)
        {
            // Maps a version number to its concrete protector; any other number throws
            // VersionNotSupportedException.
            switch (version)
            {
                case 0:
                    return new ImageProtector0();

                case 1:
                    return new ImageProtector1();

                case 2:
                    return new ImageProtector2();

                default:
                    throw new VersionNotSupportedException();
            }
        }

        public void CopyImage(string srcImageFileName, string dstImageFileName)
        {
            try
            {
                // Overwrites an existing destination file. An IOException from the copy is wrapped
                // as ImageCopyException.
                File.Copy(srcImageFileName, dstImageFileName, true);
            }
            catch (IOException e)
            {
                throw new ImageCopyException(e);
            }
        }

        public void DeleteImage(string imageFileName)
        {
            // Does not throw when the file itself is absent; other failures pass through
            // unwrapped.
            File.Delete(imageFileName);
        }

        public void WriteDiscKeyToImage(string imageFileName, string discKey)
        {
            // Rejects null or empty keys up front, because the descriptor setter would otherwise
            // treat an empty key as clearing the stored key.
            if (String.IsNullOrEmpty(discKey)) throw new DiscKeyEmptyException();

            // Assigns the opened stream to the shared m_image so the sector helpers can use it.
            // The using block disposes it even when a later step throws.
            using (m_image = OpenImage(imageFileName, FileAccess.ReadWrite))
            {
                // Only the primary descriptor receives the key. An image without one throws
                // ImageVolumeDescriptorNotFoundException before anything is written.
                uint volumeDescriptorLocation = GetVolumeDescriptorLocationInImage(SectorFormat.VolumeDescriptorType.Primary);

                byte[] buffer = new byte[c_sectorSize];
                ReadSectorFromImage(volumeDescriptorLocation, buffer);
                SectorFormat.PrimaryVolumeDescriptor vd = SectorFormat.PrimaryVolumeDescriptor.DeserializeFromBytes(buffer);
                // Stores the key in the 653-byte extra record and, when it has 128 characters or
                // fewer, in the data preparer identifier as well. A key over 512 bytes throws
                // here, before the sector is written back.
                vd.DiscKey = discKey;
                buffer = vd.SerializeToBytes();
                WriteSectorToImage(volumeDescriptorLocation, buffer);
            }
        }

        public string ComputeEncodedHashOfImage(string imageFileName, byte[] projectUniqueKey)
        {
            // Base64 form of ComputeHashOfImage, so the hash can be passed on as text.
            byte[] hashOfImage = ComputeHashOfImage(imageFileName, projectUniqueKey);
            return Convert.ToBase64String(hashOfImage);
        }

        /// <summary>
        /// Decodes Base64, signs the raw bytes with the concrete protector and returns the
        /// signature Base64-encoded. Malformed text becomes a ProtectorException that holds the
        /// FormatException.
        /// </summary>
        public string SignEncodedHashOfImage(string hashOfImage)
        {
            byte[] rawHashOfImage;

            try
            {
                rawHashOfImage = Convert.FromBase64String(hashOfImage);
            }
            catch (FormatException fe)
            {
                throw new ProtectorException("Encoded hash of disc image is invalid.", fe);
            }

            byte[] signedHashOfImage = SignHashOfImage(rawHashOfImage);

            return Convert.ToBase64String(signedHashOfImage);
        }

        public void WriteEncodedSignedHashToImage(string signedHashOfImage)
        {
            byte[] rawSignedHashOfImage;

            try
            {
                // Malformed Base64 becomes a ProtectorException before anything reaches
                // WriteSignedHashToImage.
                rawSignedHashOfImage = Convert.FromBase64String(signedHashOfImage);
            }
            catch (FormatException fe)
            {
                throw new ProtectorException("Encoded signed hash of disc image is invalid.", fe);
            }

            WriteSignedHashToImage(rawSignedHashOfImage);
        }

        public void SignImage(string imageFileName, byte[] projectUniqueKey)
        {
            // Runs hash, sign and write in that order, each step using the result of the one
            // before. This is the same path as the encoded methods, without the Base64 round trip.
            byte[] hashOfImage = ComputeHashOfImage(imageFileName, projectUniqueKey);
            byte[] signedHashOfImage = SignHashOfImage(hashOfImage);
            WriteSignedHashToImage(signedHashOfImage);
        }

        public static uint RecognizeImageSignVersion(string imageFileName)
        {
            // Tries versions 0 through c_lastProtectorVersion in ascending order and returns the
            // first whose IsImageSigned is true, so the lowest version wins if several accept the
            // image. It returns uint.MaxValue when none does, and an exception from IsImageSigned
            // propagates and ends the search.
            for (uint i = 0; i <= c_lastProtectorVersion; i++)
            {
                ImageProtector ip = CreateProtector(i);
                if (ip.IsImageSigned(imageFileName)) return i;
            }

            return uint.MaxValue;
        }

        public static bool IsImageSignedByAnyVersion(string imageFileName)
        {
            // Any result other than the uint.MaxValue sentinel counts as signed.
            if (RecognizeImageSignVersion(imageFileName) == uint.MaxValue)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
