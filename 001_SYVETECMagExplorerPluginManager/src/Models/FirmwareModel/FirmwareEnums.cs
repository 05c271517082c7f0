namespace SYVETEC.MagExplorer.PluginManager.Models.FirmwareModel
{
    using System.Buffers;
    using System.Buffers.Binary;
    using System.Collections.Immutable;
    using System.IO.Compression;
    using System.Runtime.CompilerServices;
    using System.Security.Cryptography;
    using System.Text.Json;
    using System.Text.Json.Nodes;

    using SYVETEC.MagExplorer.Utilities;
    using SYVETEC.MagExplorer.Utilities.Security;
    using SYVETEC.MagExplorer.Utilities.Utilities;
    /// <summary>
    /// UNKNOWN comes first, so a default value means that the series was not identified.
    /// </summary>
    public enum ProductSeries
    {
        UNKNOWN,
        OMNIPULSE,
        QUATTRO,
        GEM,
        COSMOS,
    }

    /// <summary>
    /// The physical flash method.
    /// </summary>
    /// <remarks>We choose a LM flash method.</remarks>
    public enum LMFlashInterface
    {
        /// <summary>
        /// Download the firmware via on-board USB interface.
        /// </summary>
        USB,

        /// <summary>
        /// Download the firmware using the LM ICDI USB interface.
        /// </summary>
        ICDI,

        /// <summary>
        /// Download the firmware using the Serial interface.
        /// </summary>
        SERIAL,

        /// <summary>
        /// Download the firmware using LM ICDI Ethernet interface.
        /// </summary>
        ETHERNET,

        /// <summary>
        /// Download the firmware using a segger J-Link device with the ICDI interface.
        /// </summary>
        RED_PROBE,
    }

    /// <summary>
    /// None is the default, meaning the file is not encrypted.
    /// </summary>
    public enum FileEncryptionScheme
    {
        None,
        Aes
    }
}
