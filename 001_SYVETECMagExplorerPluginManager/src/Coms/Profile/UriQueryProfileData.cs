/*
 * Reads serial-port settings from URI query parameters. Each property falls back to a default
 * string when its key is absent, and returns null when the string cannot be parsed.
 */
using System.Collections.Generic;
using System.IO.Ports;

namespace SYVETEC.MagExplorer.PluginManager.Coms.Profile;

internal readonly record struct UriQueryProfileData(Dictionary<string, string> QueryDict)
{
    public uint? DataBits
    {
        get
        {
            // A missing key gives 8, while a value such as "seven" gives null.
            var DataBitsString = QueryDict.GetValueOrDefault("databits") ?? "8";

            if (uint.TryParse(DataBitsString, out uint value))
                return value;

            return null;
        }
    }

    public Parity? Parity
    {
        get
        {
            // Parsing ignores case, so "even" and "Even" both give Parity.Even.
            string ParityString = QueryDict.GetValueOrDefault("parity") ?? "None";
            if (Enum.TryParse(ParityString, true, out Parity value))
                return value;
            return null;
        }
    }

    public uint? BaudRate
    {
        get
        {
            // "baud" takes precedence over "baudrate"; if neither key is present, 19200 is used.
            string baud = QueryDict.GetValueOrDefault("baud")
                          ?? QueryDict.GetValueOrDefault("baudrate")
                          ?? "19200";

            if (uint.TryParse(baud, out uint result))
                return result;

            return null;
        }
    }

    public StopBits? StopBits
    {
        get
        {
            string StopBitsString = QueryDict.GetValueOrDefault("stop-bits") ?? "One";
            // Enum.TryParse also accepts integer text, so "2" parses here as StopBits.Two. A value
            // like "1.5" fails this step and reaches the numeric match below.
            if (Enum.TryParse(StopBitsString, true, out StopBits stopBits))
                return stopBits;

            if (double.TryParse(StopBitsString, out double sb))
                return sb switch
                {
                    0 => System.IO.Ports.StopBits.None,
                    1 => System.IO.Ports.StopBits.One,
                    2 => System.IO.Ports.StopBits.Two,
                    1.5 => System.IO.Ports.StopBits.OnePointFive,
                    _ => null
                };

            // Besides enum names and numbers, only the word "zero" is accepted, in any case.
            return StopBitsString.ToLower() switch
            {
                "zero" => System.IO.Ports.StopBits.None,
                _ => null
            };
        }
    }

    public TimeSpan? WriteTimeout
    {
        get
        {
            // The value is in milliseconds. Example: "250" gives 250 ms, and a missing key gives
            // 1000 ms.
            string timeoutString = QueryDict.GetValueOrDefault("write-timeout") ?? "1000";
            if (!int.TryParse(timeoutString, out int timeoutMs))
                return null;
            return TimeSpan.FromMilliseconds(timeoutMs);
        }
    }

    public TimeSpan? ReadTimeout
    {
        get
        {
            // Parsed the same way as WriteTimeout: an integer number of milliseconds, 1000 when
            // missing.
            string timeoutString = QueryDict.GetValueOrDefault("read-timeout") ?? "1000";
            if (!int.TryParse(timeoutString, out int timeoutMs))
                return null;
            return TimeSpan.FromMilliseconds(timeoutMs);
        }
    }
}
