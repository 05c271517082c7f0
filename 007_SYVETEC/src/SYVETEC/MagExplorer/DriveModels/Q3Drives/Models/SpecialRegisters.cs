/*
 * Names fixed register numbers as uint values. Password is 0, so a default SpecialRegisters value
 * reads as Password.
 */
using System;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

internal enum SpecialRegisters : uint
{
    DriveModeInduction = 306,
    DriveModePM = 464,
    UnitsSelection = 308,
    TelmerioUnitsSelection = 526,
    DateTime = 367,
    Password = 0,
    UserRunCycles = 355,
    UserRunHours = 351,
    UserKWHConsumed = 362,
    UserLineClosedHours = 359,
}
