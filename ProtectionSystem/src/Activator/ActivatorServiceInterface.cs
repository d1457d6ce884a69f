using System;
using System.Collections.Generic;
using System.Security;
using System.Threading;
using ProtectionSystem.Builder.Environment;
using ProtectionSystem.Builder.KeyGenerators;
using ProtectionSystem.Builder.KeyGenerators.ComputerKey;

namespace ProtectionSystem.Activator
{
	public class ActivatorServiceInterface
	{
		#region ActivatorLocker
		private class ActivatorLocker
		{
			public static object m_lockObject;

			/// <summary>
			/// Every Lock call must be paired with Unlock; PerformOperation releases it in its
			/// finally block, so an action that throws still lets the next caller in.
			/// </summary>
			public static void Lock()
			{
				if (m_lockObject == null)
				{
					m_lockObject = new object();
				}

				Monitor.Enter(m_lockObject);
			}

			public static void Unlock()
			{
				Monitor.Exit(m_lockObject);
			}
		}
		#endregion

		#region Public interface
		public static void Initialize()
		{
			Randomizer.InitializeSession();
		}

		public static void Uninitialize()
		{
			// PerformOperation already deletes the communicator after each action, so it may not
			// exist here.
			if (Communicator.IsInitialized) Communicator.DeleteInstance();

			Config.Uninitialize();
		}

		public static Version GetHardwareCodeVersion(VersionGroup versionGroup, string hardwareCode)
		{
			// G3_07 codes are not read; they always report V1. For G4_00, only versions 1, 5, 6
			// and 7 are accepted. Anything else, or a malformed code, raises
			// InvalidHardwareCodeException.
			if (versionGroup == VersionGroup.G3_07)
			{
				return Version.G3_07_V1;
			}
			else if (versionGroup == VersionGroup.G4_00)
			{
				try
				{
					uint version = KeyCodecNewV7.GetCodeVersion(hardwareCode);

					if (version == 1)
						return Version.G4_00_V1;
					else if (version == 5)
						return Version.G4_00_V5;
					else if (version == 6)
						return Version.G4_00_V6;
					else if (version == 7)
						return Version.G4_00_V7;
				}
				catch (KeyFormatException)
				{
				}

				throw new InvalidHardwareCodeException("Invalid hardware code");
			}
			else
			{
				throw new System.ArgumentException("Invalid versionGroup argument");
			}
		}

		public static ActivatorResult DecodeHardwareCode(string hardwareCode, 
			byte[] aSProtectRandomSeed, 
			out ulong? hashOfHardwareProfiles, out ulong? spentNumberOfRuns, out TimeSpan? spentExecutionTime, out DateTime? licenseCreationTime,
			System.Text.StringBuilder log)
		{
			// Clear log first
			log.Length = 0;

			// Create config values for communication
			Dictionary<string, object> configValues = new Dictionary<string, object>();
			configValues["Binding.UserKey.ASProtectKeys.RandomSeed256Bit"] = Convert.ToBase64String(aSProtectRandomSeed);
			configValues["Binding.Hardware.Conversion.HardwareCode"] = hardwareCode;

			// Decode key.
			uint rs = (uint)PerformOperation(ActionType.DecodeHardwareCode, configValues, log);

			// Parse result.
			string value;

			// The decode action catches format and time errors itself and only reports them as
			// tags, so PerformOperation returns 0. These tags restore the failure code. If both
			// tags appear, KeyTimeError wins.
			if ((value = GetTagValue(log.ToString(), "KeyFormatError")) != null && value.Length > 0) rs = (uint)ActivatorResult.ActivatorResultKeyFormatException;
			if ((value = GetTagValue(log.ToString(), "KeyTimeError")) != null && value.Length > 0) rs = (uint)ActivatorResult.ActivatorResultKeyTimeException;

			// An empty value counts as absent. Malformed numbers make UInt64.Parse throw to the
			// caller.
			if ((value = GetTagValue(log.ToString(), "HashOfHardwareProfiles")) != null && value.Length > 0) hashOfHardwareProfiles = UInt64.Parse(value); else hashOfHardwareProfiles = null;
			if ((value = GetTagValue(log.ToString(), "SpentNumberOfRuns")) != null && value.Length > 0) spentNumberOfRuns = UInt64.Parse(value); else spentNumberOfRuns = null;
			if ((value = GetTagValue(log.ToString(), "SpentExecutionTime")) != null && value.Length > 0) spentExecutionTime = TimeSpan.FromMinutes(UInt64.Parse(value)); else spentExecutionTime = null;

			if ((value = GetTagValue(log.ToString(), "LicenseCreationTime")) != null && value.Length > 0) 
			{
				UInt64 ftCreationTimeValue = UInt64.Parse(value);

				// UInt64.MaxValue marks an unset time. Other values are FILETIME ticks in UTC.
				if (ftCreationTimeValue != UInt64.MaxValue)
				{
					licenseCreationTime = DateTime.FromFileTimeUtc((long)ftCreationTimeValue);
				}
				else
				{
					licenseCreationTime = null;
				}
			}
			else 
			{
				licenseCreationTime = null;
			}

			return (ActivatorResult)rs;
		}

		public static ActivatorResult CreateActivationKey(
			byte[] aSProtectRandomSeed,
			byte[] aSProtectRsaModulus, byte[] aSProtectRsaPublicExponent, byte[] aSProtectRsaPrivateExponent,
			UInt64 hashOfHardwareProfiles,

			UInt32 thresholdLevel,
			bool nonCommercial,
			DateTime? licenseStartTime, TimeSpan? lifeTimeLimit, TimeSpan? executionTimeLimit, UInt64? numberOfRunsLimit,
			UInt64? allowedFeatureSet, UInt64? userDefinedField, 
			out string activationKey,
			System.Text.StringBuilder log)
		{
			// Clear log first
			log.Length = 0;

			// Create config values for communication
			Dictionary<string, object> configValues = new Dictionary<string, object>();
			configValues["Binding.UserKey.UseSecureKeys"] = true;
			configValues["Binding.UserKey.ASProtectKeys.RsaModulus"] = Convert.ToBase64String(aSProtectRsaModulus);
			configValues["Binding.UserKey.ASProtectKeys.RsaPublicExponent"] = Convert.ToBase64String(aSProtectRsaPublicExponent);
			configValues["Binding.UserKey.ASProtectKeys.RsaPrivateExponent"] = Convert.ToBase64String(aSProtectRsaPrivateExponent);
			configValues["Binding.UserKey.ASProtectKeys.RandomSeed256Bit"] = Convert.ToBase64String(aSProtectRandomSeed);

			configValues["Binding.Hardware.Conversion.HashOfHardwareProfiles"] = hashOfHardwareProfiles;
			
			configValues["Binding.Hardware.Conversion.Key.ThresholdLevel"] = (int)thresholdLevel;
			configValues["Binding.Hardware.Conversion.Key.NonCommercial"] = nonCommercial;
			
			if (licenseStartTime != null)
			{
				// The start is stored as minutes since 2001-01-01. For example, 2001-01-02 gives
				// 1440. Partial minutes are truncated.
				DateTime startDate = new DateTime(2001, 1, 1);
				TimeSpan timeSpanSinceStart = licenseStartTime.Value - startDate;
				ulong deltaInMinutes = (ulong)timeSpanSinceStart.TotalMinutes;
				configValues["Binding.Hardware.Conversion.Key.StartTimeInMinutes25Bits"] = deltaInMinutes;
			}
			
			if (lifeTimeLimit != null)
			{
				ulong lifeTimeLimitValue;
				string lifeTimeLimitFormat;

				// Whole days are stored as a day count, so 30 days (43200 minutes) becomes 30, and
				// zero also takes this path. Other spans are stored in minutes: 16 bits up to
				// 65535 minutes (about 45.5 days), 24 bits above that.
				if (((ulong)lifeTimeLimit.Value.TotalMinutes % (24 * 60)) == 0)
				{
					lifeTimeLimitValue = (ulong)lifeTimeLimit.Value.TotalMinutes / (24 * 60);
					lifeTimeLimitFormat = "days16Bits";
				}
				else
				{
					lifeTimeLimitValue = (ulong)lifeTimeLimit.Value.TotalMinutes;
					lifeTimeLimitFormat = ((ulong)lifeTimeLimit.Value.TotalMinutes <= (65535)) ? "minutes16Bits" : "minutes24Bits";
				}

				configValues["Binding.Hardware.Conversion.Key.LifeTimeLimit"] = lifeTimeLimitValue;
				configValues["Binding.Hardware.Conversion.Key.LifeTimeLimitFormat"] = lifeTimeLimitFormat;
			}

			if (executionTimeLimit != null)
			{
				ulong executionTimeLimitValue;
				string executionTimeLimitFormat;

				// Same encoding as the lifetime limit: whole days as a day count, otherwise
				// minutes in 16 or 24 bits.
				if (((ulong)executionTimeLimit.Value.TotalMinutes % (24 * 60)) == 0)
				{
					executionTimeLimitValue = (ulong)executionTimeLimit.Value.TotalMinutes / (24 * 60);
					executionTimeLimitFormat = "days16Bits";
				}
				else
				{
					executionTimeLimitValue = (ulong)executionTimeLimit.Value.TotalMinutes;
					executionTimeLimitFormat = ((ulong)executionTimeLimit.Value.TotalMinutes <= (65535)) ? "minutes16Bits" : "minutes24Bits";
				}

				configValues["Binding.Hardware.Conversion.Key.ExecutionTimeLimit"] = executionTimeLimitValue;
				configValues["Binding.Hardware.Conversion.Key.ExecutionTimeLimitFormat"] = executionTimeLimitFormat;
			}

			if (numberOfRunsLimit != null)
			{
				configValues["Binding.Hardware.Conversion.Key.NumberOfRunsLimit"] = numberOfRunsLimit.Value;
				// Counts up to 255 fit the 8-bit format. Larger counts use 20 bits.
				configValues["Binding.Hardware.Conversion.Key.NumberOfRunsLimitFormat"] = ((numberOfRunsLimit.Value <= 255) ? "8Bits" : "20Bits"); ;
			}
			
			if (allowedFeatureSet != null)
			{
				configValues["Binding.Hardware.Conversion.Key.AllowedFeatureSet"] = allowedFeatureSet.Value;
				// Feature sets up to 31 fit 5 bits. Larger ones use 16 bits.
				configValues["Binding.Hardware.Conversion.Key.AllowedFeatureSetFormat"] = ((allowedFeatureSet.Value <= 31) ? "5Bits" : "16Bits");
			}
			
			if (userDefinedField != null)
			{
				configValues["Binding.Hardware.Conversion.Key.UserDefinedField"] = userDefinedField.Value;
			}

			// Keys issued here are never marked trial or deactivations-exhausted.
			bool deactivationsExhausted = false;
			bool activatedAsTrial = false;

			configValues["Binding.Hardware.Conversion.Key.DeactivationsExhausted"] = deactivationsExhausted;
			configValues["Binding.Hardware.Conversion.Key.ActivatedAsTrial"] = activatedAsTrial;
			
			uint rs = (uint)PerformOperation(ActionType.CreateActivationKey, configValues, log);
			
			// Parse result
			string value;

			if ((value = GetTagValue(log.ToString(), "ActivationKey")) != null && value.Length > 0) activationKey = value; else activationKey = null;
			// A value too large for its field is reported as a tag, as in DecodeHardwareCode.
			if ((value = GetTagValue(log.ToString(), "KeyFormatError")) != null && value.Length > 0) rs = (uint)ActivatorResult.ActivatorResultKeyFormatException;

			return (ActivatorResult)rs;
		}
		#endregion

		#region Action methods
		private static void DecodeHardwareCode()
		{
			Output.Console.Message("Starting new action: DECODING OF HARDWARE CODE");

			try
			{
				string hardwareCodeString = (string)Config.Get("Binding.Hardware.Conversion.HardwareCode");

				uint codeVersion = KeyCodecNewV7.GetCodeVersion(hardwareCodeString);
				// Only version 7 is decoded here, even though GetHardwareCodeVersion accepts
				// others.
				if (codeVersion != 7) throw new Exception("Only version 7 is supported");

				KeyGeneratorComputerV7 keyGeneratorComputer = new KeyGeneratorComputerV7();
				keyGeneratorComputer.DecodeHardwareCode(hardwareCodeString);
			}
			catch(KeyFormatException)
			{
				Communicator.Instance.SendClientMessage("KeyFormatError", "Invalid key format");
			}
			catch(KeyTimeException)
			{
				Communicator.Instance.SendClientMessage("KeyTimeError", "Invalid key time");
			}
		}

		private static void CreateActivationKey()
		{
			Output.Console.Message("Starting new action: ACTIVATION KEY CREATION");

			KeyGeneratorComputerV7 keyGeneratorComputer = new KeyGeneratorComputerV7();
			string activationKeyString;
			try
			{
				activationKeyString = keyGeneratorComputer.GenerateActivationKey(true);
			}
			catch(KeyFormatException)
			{
				Communicator.Instance.SendClientMessage("KeyFormatError", "Invalid key format");
				return;
			}

			Output.Console.Message("Activation key: " + activationKeyString);
			// This client message becomes the log line that the public CreateActivationKey reads
			// back via GetTagValue.
			Communicator.Instance.SendClientMessage("ActivationKey", activationKeyString);
		}
		#endregion

		/// <summary>
		/// Runs one action under the lock and returns 0 on success or an ActivatorResult code. The
		/// log receives everything the action sent to the client, and callers parse that text for
		/// results.
		/// </summary>
		private static uint PerformOperation(ActionType actionToPerform, Dictionary<string, object> configValues, System.Text.StringBuilder log)
		{

				// Lock
				ActivatorLocker.Lock();

				uint rs = 0;

				try
				{

					// Prepare config and output
					System.Text.StringBuilder internalLog = new System.Text.StringBuilder();
					Communicator.CreateInstance(new SimpleCommunicator(internalLog));
					Config.Initialize(configValues);

					// Start output
					Output.Client.Message("", string.Empty);
				
					// Perform real operation
					try
					{
						switch(actionToPerform)
						{
							case ActionType.DecodeHardwareCode:
								DecodeHardwareCode();
								break;
							case ActionType.CreateActivationKey:
								CreateActivationKey();
								break;

							default:
								throw new Exception("Invalid action type");
						}
					}
					catch(System.IO.FileNotFoundException exFNF)
					{
						Communicator.Instance.SendClientMessage("FileNotFoundException", exFNF.Message);
						rs = (uint)ActivatorResult.ActivatorResultFileNotFoundException;
					}
					catch(System.IO.DirectoryNotFoundException exDNF)
					{
						Communicator.Instance.SendClientMessage("DirectoryNotFoundException", exDNF.Message);
						rs = (uint)ActivatorResult.ActivatorResultDirectoryNotFoundException;
					}
					catch(System.IO.DriveNotFoundException exDrNF)
					{
						Communicator.Instance.SendClientMessage("DriveNotFoundException", exDrNF.Message);
						rs = (uint)ActivatorResult.ActivatorResultDriveNotFoundException;
					}
					catch(System.IO.PathTooLongException exPL)
					{
						Communicator.Instance.SendClientMessage("PathTooLongException", exPL.Message);
						rs = (uint)ActivatorResult.ActivatorResultPathTooLongException;
					}
					catch(System.IO.IOException exIO)
					{
						Communicator.Instance.SendClientMessage("IOException", exIO.Message);
						rs = (uint)ActivatorResult.ActivatorResultIOException;
					}
					catch(SecurityException exS)
					{
						Communicator.Instance.SendClientMessage("SecurityException", exS.Message);
						rs = (uint)ActivatorResult.ActivatorResultSecurityException;
					}
					catch(UnauthorizedAccessException exUA)
					{
						Communicator.Instance.SendClientMessage("UnauthorizedAccessException", exUA.Message);
						rs = (uint)ActivatorResult.ActivatorResultUnauthorizedAccessException;
					}
					catch(Exception exOther)
					{
						string message = exOther.Message;
						string type = exOther.GetType().ToString();
						string stackTrace = exOther.StackTrace;
						string exceptionText = string.Format("EXCEPTION: {0} (type: {1})\n{2}", message, type, stackTrace);

						Output.Client.Fatal(exceptionText, string.Empty);

						rs = (uint)ActivatorResult.ActivatorResultException;
					}

					string sLog = internalLog.ToString();

					log.Length = 0;
					log.Append(sLog);
				}
				finally
				{
					// Unlock stays last so the next caller never sees this call's communicator or
					// per-action state.
					Communicator.Instance.Alive();
		
					// Release resources
					Randomizer.UninitializeAction();
					Output.UninitializeAction();
					Communicator.DeleteInstance();
					
					// Unlock
					ActivatorLocker.Unlock();
				}

			return rs;
		}

		/// <summary>
		/// Returns the text after the first "&lt;tag&gt; " up to the next newline. For example,
		/// "&lt;ActivationKey&gt; ABC\n" gives "ABC". It returns null if the tag is missing or has
		/// no newline after it.
		/// </summary>
		private static string GetTagValue(string text, string tag)
		{
			tag = string.Format("<{0}> ", tag);
			int tagPos = text.IndexOf(tag);

			if (tagPos != -1)
			{
				tagPos += tag.Length;
				int endPos = text.IndexOf('\n', tagPos);
				if (endPos != -1)
				{
					return text.Substring(tagPos, endPos - tagPos);
				}
			}

			return null;
		}
	}
}
