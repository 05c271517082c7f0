// STAND-IN for a Q3 motor drive on a USB serial port. It opens a Linux pseudo-terminal, links it
// as COMn in a folder (a port named COMn opens as that relative path on Linux), announces the port
// to the System.Management stand-in as a plug-and-play device with the Q3 bus description, and
// answers the drive's serial protocol from drive.json (or the file given with --data).
//
//   dotnet run --project stubs/Q3DriveStandIn -- [--port COM7] [--dir FOLDER] [--data FILE]
//
// It runs until Ctrl+C or SIGTERM, then removes its link and its device file.
using System.Runtime.InteropServices;
using Q3DriveStandIn;

string port = "COM7";
string dir = Directory.GetCurrentDirectory();
string? dataFile = null;
for (int i = 0; i + 1 < args.Length; i += 2)
{
    switch (args[i])
    {
        case "--port": port = args[i + 1]; break;
        case "--dir": dir = args[i + 1]; break;
        case "--data": dataFile = args[i + 1]; break;
        default:
            Console.Error.WriteLine("usage: Q3DriveStandIn [--port COMn] [--dir FOLDER] [--data FILE]");
            return 2;
    }
}

using var stopped = new ManualResetEventSlim();
void Stop(PosixSignalContext context)
{
    context.Cancel = true;
    stopped.Set();
}
using var sigint = PosixSignalRegistration.Create(PosixSignal.SIGINT, Stop);
using var sigterm = PosixSignalRegistration.Create(PosixSignal.SIGTERM, Stop);

using (var drive = StandInDrive.Start(port, dir, dataFile))
{
    drive.Trace = Console.Out;
    Console.WriteLine($"Q3 stand-in drive on {Path.Combine(dir, port)}; Ctrl+C stops it.");
    stopped.Wait();
}
return 0;
