/*
 * Builds the argument list for the external flash programmer, starts it with both output streams
 * redirected, and waits for it to exit. Flashing turns a nonzero exit code into an IOException
 * that carries the error output. Enumeration streams the standard output through USBDevicesParser
 * into an immutable array. The program path is read from the environment on each access, so a
 * changed LMFLASH value applies to the next run.
 */
using System.Collections.Immutable;
using System.Diagnostics;
using System.Globalization;
using SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel;
using SYVETEC.MagExplorer.Protocols.TFlash.Resources;

namespace SYVETEC.MagExplorer.Protocols.TFlash;

/// <summary>
/// Runs the external LM Flash programmer: "-enum" lists the devices in update mode, and
/// "-q QUICKSET -i INTERFACE [-v] [-r] [-erase ERASE] -o OFFSET FILE" flashes a file. The program
/// is the one the LMFLASH environment variable names, else the one at its default install path.
/// </summary>
internal sealed class LMFlashDriver : ILMFlashDriver
{
    private const string DefaultProgramPath = @"C:\Program Files (x86)\Texas Instruments\Stellaris\LM Flash Programmer\LMFlash.exe";

    private static string ProgramPath => Environment.GetEnvironmentVariable("LMFLASH") ?? DefaultProgramPath;

    public bool LMFlashInstalled => File.Exists(ProgramPath);

    public async Task RunCommand(LMFLashMethod lfm, string FilePath)
    {
        // Only the USB interface is accepted; any other is refused before a process is started.
        if (lfm.FlashInterface != LMFlashInterface.USB)
            throw new ArgumentException(string.Format(Errors.InvalidFlashInterface, lfm.FlashInterface));

        List<string> arguments = ["-q", lfm.QuickSet, "-i", lfm.FlashInterface.ToString()];
        if (lfm.Verify)
            arguments.Add("-v");
        if (lfm.Reset)
            arguments.Add("-r");
        if (lfm.Erase is not null)
            arguments.AddRange(["-erase", lfm.Erase]);
        // The offset is written in lower-case hex with a 0x prefix, so an offset of 4096 gives "-o
        // 0x1000"; the file path comes last.
        arguments.AddRange(["-o", "0x" + lfm.Offset.ToString("x", CultureInfo.InvariantCulture), FilePath]);

        using Process process = Start(arguments);
        // Standard error is read while standard output is drained, so neither pipe fills up and
        // stalls the program; the error text is awaited only on failure.
        Task<string> errors = process.StandardError.ReadToEndAsync();
        await process.StandardOutput.ReadToEndAsync();
        await process.WaitForExitAsync();
        if (process.ExitCode != 0)
            throw new IOException(await errors);
    }

    public async Task<ImmutableArray<LMFlashProperties>> USBDevices()
    {
        using Process process = Start(["-enum"]);
        var devices = ImmutableArray.CreateBuilder<LMFlashProperties>();
        await foreach (LMFlashProperties device in USBDevicesParser.ParseOutput(process.StandardOutput))
            devices.Add(device);
        await process.WaitForExitAsync();
        return devices.ToImmutable();
    }

    private static Process Start(IEnumerable<string> arguments)
    {
        ProcessStartInfo startInfo = new(ProgramPath, arguments)
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            UseShellExecute = false,
        };
        // Process.Start can return null when no process is started; that case becomes an
        // IOException naming the program path.
        return Process.Start(startInfo) ?? throw new IOException(ProgramPath);
    }
}
