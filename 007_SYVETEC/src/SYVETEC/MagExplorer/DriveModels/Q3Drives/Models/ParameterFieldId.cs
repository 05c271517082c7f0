/*
 * Numbers the fields of a parameter entry from 0 to 10 as uint values.
 */
using System.Text.Json.Serialization;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

internal enum ParameterFieldId : uint
{
    MenuCode = 0,
    RegisterID = 1,
    ParameterName = 2,
    UserID = 3,
    CurrentValue = 4,
    Units = 5,
    DefaultValue = 6,
    MinimumValue = 7,
    MaximumValue = 8,
    Precision = 9,
    Radix = 10
}
