using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ProtectionStudio.Services.DiscPreparationServices
{
    /* Protector version 0.
     * ExpandImage pads the image with zero sectors up to the desired size and, for a signed image,
     * reserves its last sector for the signature; the primary descriptor records that sector in
     * its protection extra. The signature sector holds "DSIG", the version, the length of the
     * signed hash and the signed hash: the keyed hash of every other sector, masked with random
     * bytes that follow it.
     */
    public class ImageProtector0 : ImageProtector
    {
        private static readonly byte[] c_signatureMarker = Encoding.ASCII.GetBytes("DSIG");

        /// <summary>
        /// Image and signature sector of the last ExpandImage or ComputeHashOfImage, where
        /// WriteSignedHashToImage writes.
        /// </summary>
        private string m_imageFileName;
        private uint m_signatureLocation;

        protected virtual uint Version
        {
            get { return 0; }
        }

        protected virtual HashAlgorithm CreateHashAlgorithm()
        {
            return MD5.Create();
        }

        protected virtual void WritePadding(uint startingSectorNumber, uint numberOfSectors)
        {
            WriteSectorsWithZeroToImage(startingSectorNumber, numberOfSectors);
        }

        private static uint SectorsOf(ulong size)
        {
            return (uint)((size + c_sectorSize - 1) / c_sectorSize);
        }

        public override ulong PredictFinalImageSize(string imageFileName, ulong desiredImageSize, bool signImage)
        {
            using (m_image = OpenImage(imageFileName, FileAccess.Read))
            {
                uint sectors = GetImageSizeInSectors() + (signImage ? 1u : 0u);
                return (ulong)Math.Max(sectors, SectorsOf(desiredImageSize)) * c_sectorSize;
            }
        }

        public override void ExpandImage(string imageFileName, ulong desiredImageSize, bool signImage)
        {
            using (m_image = OpenImage(imageFileName, FileAccess.ReadWrite))
            {
                uint vdLocation = GetVolumeDescriptorLocationInImage(SectorFormat.VolumeDescriptorType.Primary);
                byte[] buffer = new byte[c_sectorSize];
                ReadSectorFromImage(vdLocation, buffer);
                SectorFormat.PrimaryVolumeDescriptor pvd = SectorFormat.PrimaryVolumeDescriptor.DeserializeFromBytes(buffer);
                if (pvd.ImageSignatureLocation != 0) throw new ImageAlreadyProtectedException();

                // An image cut short of the size its descriptor records is refused, not padded.
                uint sectors = GetImageSizeInSectors();
                if (sectors < pvd.VolumeSpaceSize) throw new ImageSizeException();
                uint finalSectors = Math.Max(sectors + (signImage ? 1u : 0u), SectorsOf(desiredImageSize));
                WritePadding(sectors, finalSectors - sectors);
                UpdateVolumeSpaceSizeFieldInImage(finalSectors);
                if (signImage)
                {
                    ReadSectorFromImage(vdLocation, buffer);
                    pvd = SectorFormat.PrimaryVolumeDescriptor.DeserializeFromBytes(buffer);
                    pvd.ImageSignatureLocation = finalSectors - 1;
                    WriteSectorToImage(vdLocation, pvd.SerializeToBytes());
                    m_imageFileName = imageFileName;
                    m_signatureLocation = finalSectors - 1;
                }
            }
        }

        /// <summary>
        /// The signature sector named by the primary descriptor, or null when the image has none of
        /// this version.
        /// </summary>
        private byte[] ReadSignatureSector()
        {
            uint vdLocation = SearchVolumeDescriptorLocationInImage(SectorFormat.VolumeDescriptorType.Primary);
            if (vdLocation == uint.MaxValue) return null;
            byte[] buffer = new byte[c_sectorSize];
            ReadSectorFromImage(vdLocation, buffer);
            m_signatureLocation = SectorFormat.PrimaryVolumeDescriptor.DeserializeFromBytes(buffer).ImageSignatureLocation;
            if (m_signatureLocation == 0 || m_signatureLocation >= GetImageSizeInSectors()) return null;
            ReadSectorFromImage(m_signatureLocation, buffer);
            if (!IsEqualBytes(buffer, c_signatureMarker, (uint)c_signatureMarker.Length) || buffer[4] != Version) return null;
            return buffer;
        }

        public override bool IsImageSigned(string imageFileName)
        {
            using (m_image = OpenImage(imageFileName, FileAccess.Read))
            {
                return ReadSignatureSector() != null;
            }
        }

        /// <summary>
        /// Hashes the key and every sector but the signature sector, which ExpandImage must have
        /// reserved.
        /// </summary>
        public override byte[] ComputeHashOfImage(string imageFileName, byte[] projectUniqueKey)
        {
            using (m_image = OpenImage(imageFileName, FileAccess.Read))
            using (HashAlgorithm hash = CreateHashAlgorithm())
            {
                uint vdLocation = GetVolumeDescriptorLocationInImage(SectorFormat.VolumeDescriptorType.Primary);
                byte[] buffer = new byte[c_sectorSize];
                ReadSectorFromImage(vdLocation, buffer);
                m_signatureLocation = SectorFormat.PrimaryVolumeDescriptor.DeserializeFromBytes(buffer).ImageSignatureLocation;
                if (m_signatureLocation == 0) throw new ImageFormatException("Disc image has no room for a signature.");
                m_imageFileName = imageFileName;

                hash.TransformBlock(projectUniqueKey, 0, projectUniqueKey.Length, null, 0);
                uint sectors = GetImageSizeInSectors();
                for (uint i = 0; i < sectors; i++)
                {
                    if (i == m_signatureLocation) continue;
                    ReadSectorFromImage(i, buffer);
                    hash.TransformBlock(buffer, 0, buffer.Length, null, 0);
                }
                hash.TransformFinalBlock(buffer, 0, 0);
                return hash.Hash;
            }
        }

        /// <summary>
        /// The hash followed by the random mask it is xored with.
        /// </summary>
        public override byte[] SignHashOfImage(byte[] hashOfImage)
        {
            uint n = (uint)hashOfImage.Length;
            byte[] signedHash = new byte[n * 2];
            hashOfImage.CopyTo(signedHash, 0);
            GetRandomBytes(signedHash, n, n);
            XorBytes(signedHash, 0, signedHash, n, n);
            return signedHash;
        }

        public override void WriteSignedHashToImage(byte[] signedHashOfImage)
        {
            using (m_image = OpenImage(m_imageFileName, FileAccess.ReadWrite))
            {
                byte[] buffer = new byte[c_sectorSize];
                GetRandomBytes(buffer);
                c_signatureMarker.CopyTo(buffer, 0);
                buffer[4] = (byte)Version;
                buffer[5] = (byte)signedHashOfImage.Length;
                signedHashOfImage.CopyTo(buffer, 6);
                WriteSectorToImage(m_signatureLocation, buffer);
            }
        }

        public override bool VerifySignOfImage(string imageFileName, byte[] projectUniqueKey)
        {
            byte[] sector;
            using (m_image = OpenImage(imageFileName, FileAccess.Read))
            {
                sector = ReadSignatureSector();
            }
            if (sector == null) return false;
            byte[] hashOfImage = ComputeHashOfImage(imageFileName, projectUniqueKey);
            uint n = (uint)hashOfImage.Length;
            if (sector[5] != n * 2) return false;
            XorBytes(sector, 6, sector, 6 + n, n);
            return IsEqualBytes(sector, 6, hashOfImage, 0, n);
        }
    }

    /* Protector version 1: pads with random sectors and hashes with SHA-1. */
    public class ImageProtector1 : ImageProtector0
    {
        protected override uint Version
        {
            get { return 1; }
        }

        protected override HashAlgorithm CreateHashAlgorithm()
        {
            return SHA1.Create();
        }

        protected override void WritePadding(uint startingSectorNumber, uint numberOfSectors)
        {
            WriteSectorsWithRandomToImage(startingSectorNumber, numberOfSectors);
        }
    }

    /* Protector version 2: as version 1, hashing with SHA-256. */
    public class ImageProtector2 : ImageProtector1
    {
        protected override uint Version
        {
            get { return 2; }
        }

        protected override HashAlgorithm CreateHashAlgorithm()
        {
            return SHA256.Create();
        }
    }
}
