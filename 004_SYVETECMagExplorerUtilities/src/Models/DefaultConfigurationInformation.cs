/*
 * Builds per-user file paths under a fixed application subfolder of the local or roaming
 * application data folder. Each lookup first creates that application folder, then appends the
 * caller's path segments.
 */
using System;

namespace SYVETEC.MagExplorer.Utilities.Models;

internal static class DefaultConfigurationInformation {
  public const string DefaultApplicationDataFolder = @"Jaltadex/MEQ3/ApplicationData";

  public static readonly string LocalApplicationData = 
    Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
  public static readonly string RoamingApplicationData = 
    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
  public static readonly string AppLocalApplicationData = 
    Path.Combine(LocalApplicationData, DefaultApplicationDataFolder);
  public static readonly string AppRoamingApplicationData = 
    Path.Combine(RoamingApplicationData, DefaultApplicationDataFolder);

  public static string LocalFile(params string[] path) => GetFile(AppLocalApplicationData, path);

  public static string RoamingFile(params string[] path) => GetFile(AppRoamingApplicationData, path);

  private static string GetFile(string appDir, params string[] path) {
    // Only the application folder is created. Folders named in the path segments are not, so
    // nested targets need their own CreateDirectory.
    Directory.CreateDirectory(appDir);

    // For example, LocalFile("a", "b.json") yields
    // <LocalApplicationData>/Jaltadex/MEQ3/ApplicationData/a/b.json.
    string filePath = Path.Combine(appDir, Path.Combine(path));

    if (File.Exists(filePath) && Directory.Exists(filePath))
      throw new IOException();

    return filePath;
  }
}
