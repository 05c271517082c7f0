/*
 * Builds the NLog configuration from the application settings and the active user's permissions.
 * LoadLoggerConsoleConfig is the entry point: it caps framework log noise, adds the CSV parameter
 * log when it is configured and the user has debug-logging permission, and then adds the main text
 * file log. Permissions cap the level each file rule may use, gate serial stream logging and
 * decide whether full stack traces are written. UpdateFileLogLevel later finds the main file rule
 * by its name, so it changes nothing unless the main log was loaded.
 */
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Models;
using SYVETEC.MagExplorer.Utilities.Models.SettingsModels;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using NLog;
using NLog.Config;
using NLog.Layouts;
using NLog.Targets;
using NLog.Targets.Wrappers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace MEQ3.Core.Logging
{
	public static class ILogConfig
	{
		private static readonly string FileTargetName = "FILE_TARGET";
		/// <summary>
		/// Rule names let rules be looked up again after configuration, as UpdateFileLogLevel does
		/// with the main file rule.
		/// </summary>
		private static readonly string FileTargetLoggingRuleName = "FILE_TARGET_RULE";
		private static readonly string CSVFileTargetLoggingRuleName = "CSV_FILE_TARGET_RULE";

		[DllImport("kernel32")]
		[SupportedOSPlatform("windows")]
		static extern bool AllocConsole();

		public static void LoadLoggerConsoleConfig(ISettings settings)
		{
			LogManager.Setup().LoadConfiguration(c =>
			{
				c.NullifyMSLogs();
				c.LoadCSVParameterLog(settings);
				c.LoadFileLog(settings);
			});
		}

		private static void LoadCSVParameterLog(this ISetupLoadConfigurationBuilder c, ISettings settings)
		{
			SubLogConfig? csvConfig = settings.AppConfig.LogConfig.ParameterCSVLogConfig;
			if (csvConfig is not null && settings.ActiveUser.HasPermission(Permission.DebugDataLogging))
			{
				c.CSVFileTargets(csvConfig, settings.ActiveUser);
			}
		}

		private static void LoadFileLog(this ISetupLoadConfigurationBuilder c, ISettings settings)
		{
			SubLogConfig? coreConfig = settings.AppConfig.LogConfig.MainLogConfig;
			if (coreConfig is not null)
			{
				c.CoreFileTargets(coreConfig, settings.ActiveUser);
			}
		}

		/// <summary>
		/// Levels at Info or above pass unchanged; lower levels pass only with debug-logging
		/// permission, otherwise defaultLevel or Info is used. Example: Debug for a user without
		/// the permission gives Info.
		/// </summary>
		private static LogLevel LogLevelAllowedForUser(IActiveUser user, LogLevel level, LogLevel? defaultLevel = null)
		{
			return (level >= LogLevel.Info || user.HasPermission(Permission.DebugDataLogging)) ? level : (defaultLevel ?? LogLevel.Info);
		}

		/// <summary>
		/// Nil rules that limit framework loggers: System and Microsoft names are kept only from
		/// Warn up, the hosting lifetime logger from Info up.
		/// </summary>
		private static void NullifyMSLogs(this ISetupLoadConfigurationBuilder c)
		{
			c.ForLogger("System.*").WriteToNil(LogLevel.Warn);
			c.ForLogger("Microsoft.*").WriteToNil(LogLevel.Warn);
			c.ForLogger("Microsoft.Hosting.Lifetime").WriteToNil(LogLevel.Info);
		}

		private static void CoreFileTargets(this ISetupLoadConfigurationBuilder c, SubLogConfig logConfig, IActiveUser User)
		{
			// Text log that archives the old file at startup once it exceeds ArchiveSize and keeps
			// ArchiveCount compressed archives.
			var fileTarget = c.ForTarget("logFile").WriteTo(new FileTarget(FileTargetName)
			{
				FileName = logConfig.FilePath,
				Layout = GetTextLayout(User),
				MaxArchiveFiles = logConfig.ArchiveCount,
				ArchiveOldFileOnStartup = true,
				ArchiveOldFileOnStartupAboveSize = logConfig.ArchiveSize,
				EnableArchiveFileCompression = true
			});
			// Loggers ending in -csv are stopped here so parameter records stay out of the text
			// file. The CSV rule is added earlier in LoadLoggerConsoleConfig, so those loggers
			// still reach the CSV file before this rule.
			c.ForLogger("*-csv").WriteToNil();
			c.ForLogger("*", FileTargetLoggingRuleName)
				.FilterMinLevel(LogLevelAllowedForUser(User, logConfig.LogLevel))
				.WriteTo(fileTarget);
			// Serial stream recording is logged down to Trace only when the config enables it and
			// the user holds the com-data permission.
			if (logConfig.LogComInfo && User.HasPermission(Permission.ComDataLogging))
			{
				c.ForLogger("*.StreamRecorder")
					.FilterMinLevel(LogLevel.Trace)
					.WriteTo(fileTarget);
			}
		}

		/// <summary>
		/// CSV parameter log: each row holds a sequence number, a timestamp and the id,
		/// currentValue and parameterType event properties from loggers whose names end in -csv.
		/// </summary>
		private static void CSVFileTargets(this ISetupLoadConfigurationBuilder c, SubLogConfig logConfig, IActiveUser user)
		{
			var fileTarget = c.ForTarget("csvFile").WriteTo(new FileTarget(FileTargetName)
			{
				FileName = logConfig.FilePath,
				Layout = new CsvLayout()
				{
					Columns = {
						 new CsvColumn("Count", "${sequenceid}"),
						 new CsvColumn("Time", "${longdate}"),
						 new CsvColumn("id", "${event-properties:id}"),
						 new CsvColumn("currentValue", "${event-properties:currentValue}"),
						 new CsvColumn("parameterType", "${event-properties:parameterType}")
					 }
				},
				MaxArchiveFiles = logConfig.ArchiveCount,
				ArchiveOldFileOnStartup = true,
				ArchiveOldFileOnStartupAboveSize = logConfig.ArchiveSize,
				EnableArchiveFileCompression = true
			});
			c.ForLogger("*-csv", CSVFileTargetLoggingRuleName)
				.FilterMinLevel(LogLevelAllowedForUser(user, logConfig.LogLevel))
				.WriteTo(fileTarget);
		}

		/// <summary>
		/// Calls to this method are compiled only in DEBUG builds.
		/// </summary>
		[Conditional("DEBUG")]
		private static void DebuggerTarget(this ISetupLoadConfigurationBuilder c)
		{
			var consoleTarget = c.ForTarget("debugTarget").WriteTo(new DebugSystemTarget()
			{
				Layout = "${ticks}|${level:uppercase=true}|${logger}|${message:withexception=true}",
			});
			c.ForLogger("*").FilterMinLevel(LogLevel.Trace).WriteTo(consoleTarget);
		}

		private static NLog.Layouts.Layout GetTextLayout(IActiveUser User)
		{
			// Full stack traces with up to 7 inner exceptions are appended only with stack-trace
			// permission; otherwise only the exception type and message are written.
			string exceptionLevel = User.HasPermission(Permission.StackTraceDataLogging) ? "${exception:format=tostring,maxInnerExceptionLevel=7}" : "";
			return new SimpleLayout() { Text = "${longdate}|${level}|${logger:shortname=true}|${message:raw=true}|${all-event-properties}|${exception:format=type} ${exception:format=message}" + exceptionLevel };
		}

		private static JsonLayout BuildExceptionLayout(User user)
		{
			JsonLayout layout = new JsonLayout()
			{
				Attributes = {
					new JsonAttribute("type", "${exception:format=type}" ),
					new JsonAttribute("message", "${exception:format=message}"),
					new JsonAttribute("stacktrace", "${exception:format=tostring}"),
				}
			};

			layout.Attributes.AddIfPermission(user, Permission.StackTraceDataLogging, () => new JsonAttribute("stacktrace", "${exception:format=tostring}"));

			return layout;
		}

		/// <summary>
		/// The builder runs only when the user holds the permission, so no attribute is created
		/// otherwise.
		/// </summary>
		private static void AddIfPermission(this IList<JsonAttribute> list, User user, Permission permission, Func<JsonAttribute> attributeBuilder)
		{
			if (user.HasPermission(permission))
			{
				list.Add(attributeBuilder.Invoke());
			}
		}

		private static void CoreConsoleTarget(this ISetupLoadConfigurationBuilder c)
		{
			// A largest window width of zero is taken to mean no console; on Windows one is
			// allocated.
			bool hasConsole = Console.LargestWindowWidth != 0;
			if (!hasConsole && RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				hasConsole = AllocConsole();
			if (hasConsole)
			{
				// Async wrapper queues up to 10000 events, writes in batches of 200 and discards
				// events when the queue is full.
				var consoleTarget = c.ForTarget("console")
					.WriteTo(new ConsoleTarget())
					.WithAsync(AsyncTargetWrapperOverflowAction.Discard, 10000, 200);
				c.ForLogger("*").FilterMinLevel(LogLevel.Info).WriteTo(consoleTarget);
			}
		}

		public static void UpdateFileLogLevel(IActiveUser user, LogLevel level)
		{
			// Levels below Info without debug-logging permission are refused and logged as an
			// error, matching LogLevelAllowedForUser.
			if (level < LogLevel.Info && !user.HasPermission(Permission.DebugDataLogging))
			{
				LogManager.GetCurrentClassLogger().Error("Failed to set loglevel to {@level}", level);
				return;
			}
			LoggingRule? rule = LogManager.Configuration.FindRuleByName(FileTargetLoggingRuleName);
			if (rule is not null)
			{
				// All levels are cleared first so that the rule ends up covering exactly the range
				// from level to Fatal, whether the new level is higher or lower.
				rule.DisableLoggingForLevels(LogLevel.Trace, LogLevel.Fatal);
				rule.EnableLoggingForLevels(level, LogLevel.Fatal);
				// Needed so that loggers already created pick up the changed rule.
				LogManager.ReconfigExistingLoggers();
				LogManager.GetCurrentClassLogger().Info("Loglevel set to {@level}", level);
			}
		}
	}
}
