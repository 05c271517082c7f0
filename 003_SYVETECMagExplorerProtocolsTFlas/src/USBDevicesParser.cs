/*
 * Turns a line-oriented device listing read from a StreamReader into LMFlashProperties records,
 * one per indexed section. ParseOutput works as a small state machine. A line starting with '['
 * closes the previous section and opens the next. VID lines go through a regex. An Attributes line
 * sends later key/value lines into a second dictionary, and other lines are split at the colon.
 * The two dictionaries are reused and cleared per section. MakeLMFlashProperties converts their
 * text into typed values, falling back to 0, an empty string or false when a key is missing or
 * unparsable.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;

namespace SYVETEC.MagExplorer.Protocols.TFlash;

internal static partial class USBDevicesParser
{
    /// <summary>
    /// Matches a whole line such as "VID: 0x00AB  PID: 0x0010" and captures the four hex digits
    /// after each prefix.
    /// </summary>
    [GeneratedRegex(@"^VID:\s+0x(?<vid>[0-9a-fA-F]{4})\s+PID:\s+0x(?<pid>[0-9a-fA-F]{4})$", RegexOptions.IgnoreCase)]
    private static partial Regex VID_PID_Regex();

    /// <summary>
    /// Captures the number after "Index" inside a header, e.g. "[Device Index 2]" gives 2; a header
    /// without it leaves the section unindexed.
    /// </summary>
    [GeneratedRegex(@"\[.*Index\s+(?<index>\d+)]", RegexOptions.IgnoreCase)]
    private static partial Regex Index_Regex();

    /// <summary>
    /// Unanchored, so it captures the first run of digits anywhere in the value, e.g. "1024 bytes"
    /// gives 1024.
    /// </summary>
    [GeneratedRegex(@"(?<bytes>\d+).*")]
    private static partial Regex BytesRegex();

    internal static async IAsyncEnumerable<LMFlashProperties> ParseOutput(StreamReader input)
    {
        Dictionary<string, string> Device = [];
        Dictionary<string, string> Attributes = [];
        var readingAttributes = false;
        var currentIndex = -1;
        string? line;
        while ((line = await input.ReadLineAsync()) is not null)
        {
            if (line.StartsWith('['))
            {
                // A header without a valid index sets currentIndex to -1, so that section is
                // dropped instead of yielded.
                if (currentIndex >= 0)
                {
                    yield return MakeLMFlashProperties(currentIndex, Device, Attributes);
                }

                StartNextItem(Device, Attributes, out readingAttributes, out currentIndex, line);
                continue;
            }

            // Lines inside an unindexed section fall under the same skip, as do blank lines
            // anywhere.
            if (currentIndex == -1 || string.IsNullOrWhiteSpace(line))//skip everything until first LM Flash section begins
            {
                continue;
            }

            if (line.StartsWith("VID"))
            {
                VIDPIDParse(Device, line);
                continue;
            }

            if (line.StartsWith("Attributes"))
            {
                // The flag stays on until the next header, so every later key/value line of this
                // section goes into Attributes.
                readingAttributes = true;
                continue;
            }

            ItemParse(Device, Attributes, readingAttributes, line);
        }

        // The final section has no following header to close it, so it is yielded here once input
        // ends.
        if (currentIndex >= 0)
        {
            yield return MakeLMFlashProperties(currentIndex, Device, Attributes);
        }
    }

    private static void ItemParse(Dictionary<string, string> deviceDictionary, Dictionary<string, string> attributeDictionary, bool readingAttributes, string line)
    {
        // Key is the text before the first colon, untrimmed, so leading spaces would hide it from
        // the lookups; text after a second colon is lost, lines without a colon are ignored, and a
        // repeated key overwrites the earlier value.
        var splits = line.Split(':');

        if (splits.Length >= 2)
        {
            if (readingAttributes)
            {
                attributeDictionary[splits[0]] = splits[1].Trim();
            }
            else
            {
                deviceDictionary[splits[0]] = splits[1].Trim();
            }
        }
    }

    private static void VIDPIDParse(Dictionary<string, string> deviceDictionary, string line)
    {
        // On a non-matching line both groups are empty strings, which MakeLMFlashProperties later
        // turns into 0.
        var match = VID_PID_Regex().Match(line);

        var VID = match.Groups["vid"].Value;
        var PID = match.Groups["pid"].Value;

        deviceDictionary["VID"] = VID.Trim();
        deviceDictionary["PID"] = PID.Trim();
    }

    private static void StartNextItem(Dictionary<string, string> deviceDictionary, Dictionary<string, string> attributeDictionary, out bool readingAttributes, out int currentIndex, string line)
    {
        deviceDictionary.Clear();
        attributeDictionary.Clear();
        readingAttributes = false;
        if (Index_Regex().Match(line) is var match && match.Success)
        {
            currentIndex = int.Parse(match.Groups["index"].Value);
        }
        else
        {
            currentIndex = -1;
        }
    }

    /// <summary>
    /// Hex fields parse without a prefix, e.g. VID "00AB" becomes 171; Start Addr and Flash Top
    /// have "0x" removed first, and a missing key yields null, which TryParse rejects, giving 0.
    /// </summary>
    private static LMFlashProperties MakeLMFlashProperties(int index, Dictionary<string, string> Device, Dictionary<string, string> Attributes) => new(
            index,
            int.TryParse(Device.GetValueOrDefault("VID", "0"), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out var VID) ? VID : 0,
            int.TryParse(Device.GetValueOrDefault("PID", "0"), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out var PID) ? PID : 0,
            Device.GetValueOrDefault("Device Name") ?? "",
            Device.GetValueOrDefault("Manufacturer") ?? "",
            int.TryParse(Device.GetValueOrDefault("Serial Num", "0"), NumberStyles.Number, NumberFormatInfo.InvariantInfo, out var serialNumber) ? serialNumber : 0,
            ParseBytes(Device.GetValueOrDefault("Max Transfer", "0")),
            Device.GetValueOrDefault("LM Extensions")?.Equals("Supported", StringComparison.InvariantCultureIgnoreCase) ?? false,
            int.TryParse(Device.GetValueOrDefault("Start Addr")?.Replace("0x",""), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out var startAddress) ? startAddress : 0,
            int.TryParse(Device.GetValueOrDefault("Flash Top")?.Replace("0x",""), NumberStyles.HexNumber, NumberFormatInfo.InvariantInfo, out var flashBottom) ? flashBottom : 0,
            ParseBytes(Device.GetValueOrDefault("Block Size", "0")),
            int.TryParse(Device.GetValueOrDefault("Block Count")?.TakeFirstItem(), out var blockCount) ? blockCount : 0,
            Device.GetValueOrDefault("Target") ?? "",
            new(
                Attributes.GetValueOrDefault("Will Detach")?.Equals("yes", StringComparison.InvariantCultureIgnoreCase) ?? false,
                Attributes.GetValueOrDefault("Manifest Tolerant")?.Equals("yes", StringComparison.InvariantCultureIgnoreCase) ?? false,
                Attributes.GetValueOrDefault("Upload Capable")?.Equals("yes", StringComparison.InvariantCultureIgnoreCase) ?? false,
                Attributes.GetValueOrDefault("Download Capable")?.Equals("yes", StringComparison.InvariantCultureIgnoreCase) ?? false
                )
            );

    /// <summary>
    /// Returns 0 when the text has no digits or the digits overflow int.
    /// </summary>
    private static int ParseBytes(string bytesString)
    {
        if (BytesRegex().Match(bytesString) is var match && match.Success)
        {
            return int.TryParse(match.Groups["bytes"].Value, out var bytes) ? bytes : 0;
        }

        return 0;
    }

    /// <summary>
    /// Keeps only the first whitespace-delimited token, so a Block Count of "64 blocks" parses as
    /// 64.
    /// </summary>
    private static string TakeFirstItem(this string item) => string.Concat(item.TrimStart().TakeWhile(c => !char.IsWhiteSpace(c))) ?? "";
}
