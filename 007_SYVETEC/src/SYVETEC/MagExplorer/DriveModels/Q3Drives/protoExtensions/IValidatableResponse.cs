/*
 * Lets a response validate itself against optional drive info and throw ValidationException when
 * invalid; by default it allows retries with no delay.
 */
using System.ComponentModel.DataAnnotations;
using SYVETEC.MagExplorer.DriveModels.Q3Drives.Models;

namespace SYVETEC.MagExplorer.DriveModels.Q3Drives.protoExtensions;

internal interface IValidatableResponse
{
    bool GetIsValid(Q3DriveInfo? driveInfo);

    void ThrowIfInvalid(Q3DriveInfo? driveInfo)
    {
        if (GetIsValid(driveInfo) is false) throw new ValidationException();
    }
    bool AllowRetry => true;
    
    TimeSpan RetryDelay => TimeSpan.Zero;
}
