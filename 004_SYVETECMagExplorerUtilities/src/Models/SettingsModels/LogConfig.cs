/*
 * Describes logging settings as JSON-serializable records. A main log with defaults sits under the
 * local application data folder, and an optional CSV parameter log can sit alongside it. LogLevel
 * values are written as their names through a custom converter.
 */
using System.Text.Json.Serialization;
using NLog;
namespace SYVETEC.MagExplorer.Utilities.Models.SettingsModels;

public record LogConfig {
  /// <summary>
  /// Defaults: archive size 32768, 10 archives, Info level. Building each LogConfig computes the
  /// path, and that creates the log directory as a side effect.
  /// </summary>
  public SubLogConfig MainLogConfig { get; set; } = new() {
    ArchiveSize = 32768,
    ArchiveCount = 10, 
    FilePath = GetDefaultFile().FullName,
    LogComInfo = false, 
    LogLevel = LogLevel.Info
  };
  /// <summary>
  /// There is no initializer, so this is null unless it is assigned or deserialized.
  /// </summary>
  public SubLogConfig ParameterCSVLogConfig { get; set; }

  /// <summary>
  /// The directory is Jaltadex/MEQ3/Log under local application data. It is created on first call
  /// and reused afterwards.
  /// </summary>
  public static DirectoryInfo GetDefaultLogDirectory() {
    DirectoryInfo dir = new DirectoryInfo(Path.Combine(
      Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Jaltadex", "MEQ3", "Log"));
    if (!dir.Exists) dir.Create();
    return dir;
  }

  private static FileInfo GetDefaultFile() {
    return new(Path.Combine(GetDefaultLogDirectory().FullName, "log.log"));
  }
}

public record SubLogConfig {
  [JsonConverter(typeof(LogLevelConvertor))]
  public required LogLevel LogLevel { get; set; }
  public required bool LogComInfo { get; set; }
  public required int ArchiveSize { get; set; }
  public required int ArchiveCount { get; set; }
  public required string FilePath { get; set; }
}

/// <summary>
/// Reads a JSON string through LogLevel.FromString and writes LogLevel.ToString(), so levels
/// round-trip by name, such as "Info".
/// </summary>
public class LogLevelConvertor : JsonConverter<LogLevel> {
  public override LogLevel? Read(
      ref System.Text.Json.Utf8JsonReader reader,
      Type typeToConvert, System.Text.Json.JsonSerializerOptions options) {
    return LogLevel.FromString(reader.GetString());
  }

  public override void Write(
      System.Text.Json.Utf8JsonWriter writer,
      LogLevel value, System.Text.Json.JsonSerializerOptions options) {
    writer.WriteStringValue(value.ToString());
  }
}
