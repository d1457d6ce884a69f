using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Interfaces.ProtectionStudio.Client;
using TeltaTix.SharedData;
using Xunit;

namespace ProtectionStudio.Tests.Client
{
	/// <summary>
	/// The file transfer of a workdir file in portions over the client's writer, against the
	/// remote-server stand-in.
	/// </summary>
	public class ClientServicesTests : IClassFixture<ServerFixture>
	{
		private readonly ServerFixture m_Fixture;

		public ClientServicesTests(ServerFixture fixture)
		{
			m_Fixture = fixture;
		}

		private object Execute(RemotedServiceClient job)
		{
			return m_Fixture.Server("secret").Execute(job);
		}

		/// <summary>
		/// Downloads a workdir file of 250000 bytes to a local path and returns the progress that
		/// the client reported.
		/// </summary>
		private List<int> DownloadLarge(byte[] local)
		{
			byte[] data = new byte[250000];
			new Random(5).NextBytes(data);
			string source = Path.Combine(m_Fixture.Files, "Workdir", "9002", "large.bin");
			File.WriteAllBytes(source, data);
			string target = Path.Combine(m_Fixture.Files, "large-" + Guid.NewGuid().ToString("N"));
			if (local != null)
				File.WriteAllBytes(target, local.Length == 0 ? data.Take(150000).ToArray() : local);
			GetWorkdirFileJob job = new GetWorkdirFileJob("9002\\large.bin", target);
			List<int> progress = new List<int>();
			ManualResetEvent done = new ManualResetEvent(false);
			job.ProgressBytes += progress.Add;
			job.DownloadEnd += (token, filename) => done.Set();
			Execute(job);
			Assert.True(done.WaitOne(10000));
			Assert.Equal(data, File.ReadAllBytes(target));
			File.Delete(source);
			return progress;
		}

		[Fact]
		public void DownloadOverALongerFile_WritesEveryPortionAndTruncates()
		{
			List<int> progress = DownloadLarge(new byte[300000]);
			Assert.Equal(new[] { 0, 100000, 200000, 250000, 250000 }, progress);
		}

		[Fact]
		public void DownloadOverAPartialCopy_ResumesAfterTheBytesItHolds()
		{
			List<int> progress = DownloadLarge(new byte[0]);
			Assert.Equal(new[] { 0, 250000, 250000 }, progress);
		}
	}
}
