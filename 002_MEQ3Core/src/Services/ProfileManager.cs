/*
 * Resolves communication profiles into drive profiles by letting the root drive factory claim
 * them. If exactly one result claims outright it is used; otherwise each result is asked in turn
 * to confirm asynchronously, and the first confirmed claim wins. URIs are resolved in order: the
 * autodetect host, then profiles already listed, then a forced claim when a factory id is given,
 * and finally a profile built from the URI and claimed.
 */
using System.Collections.Immutable;
using System.Runtime.CompilerServices;
using SYVETEC.MagExplorer.PluginManager;
using SYVETEC.MagExplorer.PluginManager.Coms.Profile;
using SYVETEC.MagExplorer.PluginManager.Models.DriveModel.DriveModel;
using SYVETEC.MagExplorer.PluginManager.ServiceContracts;
using SYVETEC.MagExplorer.PluginManager.Utilities.TaskTracker;
using Resources = SYVETEC.MagExplorer.Resources.Resources;
using SYVETEC.MagExplorer.Utilities.Contracts;
using SYVETEC.MagExplorer.Utilities.Services.UserManagement;
using Com = PluginManager.Coms.Profile.ComProfile;

namespace MEQ3.Core.Services;

internal class ProfileManager (IRootDriveFactory rootDriveFactory, IComProfileService comProfileService, IActiveUser user) : IProfileManager{
    private readonly IRootDriveFactory rootDriveFactory = rootDriveFactory;

    private readonly IComProfileService comProfileService = comProfileService;

    private readonly IActiveUser user = user;

    /// <summary>
    /// Live list from the com profile service; both URI lookup and autodetect search it.
    /// </summary>
    public IList<IDriveProfile> ProfileList => comProfileService.ProfileList;

    public async IAsyncEnumerable<IDriveProfile> GetClaims (IAsyncEnumerable<Com> comProfiles, [EnumeratorCancellation] CancellationToken cancellationToken = default){
        // Profiles are claimed one at a time in source order, and the next is not pulled until the
        // current claim finishes.
        await foreach (var profile in comProfiles) yield return await GetClaim(profile, cancellationToken);
    }

    // ReSharper disable once CognitiveComplexity
    public async ValueTask<IDriveProfile> GetClaim (Com profile, CancellationToken token = default){
        IDriveProfile? confirmedClaim = null;
        var               results       = rootDriveFactory.TryClaimProfile(profile);
        // Only results that already report Claim count here; the rest may still confirm later.
        var successfulClaims = results.Where(x => x.ClaimResult == IDriveProfile.Claim.Claim).ToImmutableList();
        // Two or more outright claims cannot be told apart, so this fails instead of picking one.
        if (successfulClaims.Count > 1) throw new InternalError(Resources.InternalErrors.AmbiguousClaimedProfiles);
        if (successfulClaims.Count == 1)
            confirmedClaim = successfulClaims.Single();
        else
            foreach (var claim in results){
                // A null or non-Claim confirmation is skipped, and the loop stops at the first
                // confirmed claim.
                var confirmed = await claim.ConfirmClaimAsync(token);
                if (confirmed?.ClaimResult != IDriveProfile.Claim.Claim) continue;
                confirmedClaim = confirmed;
                break;
            }

        // If nothing claims, the profile is wrapped together with the factory, so callers never
        // receive null.
        return confirmedClaim ?? new UncliamedProfile(){Profile = profile, DriveFactory = rootDriveFactory};
    }

    public async ValueTask<IDriveProfile> FromUri (Uri uri, Guid? DriveFactoryId = null){
        if (uri.Host == "autodetect") return await FromUriAutodetect(uri);
        // The first listed profile whose MatchesUri accepts the URI is returned without any new
        // claim.
        var DriveProfile = ProfileList.FirstOrDefault(x => x.MatchesUri(uri));
        if (DriveProfile is not null) return DriveProfile;
        // A factory id is only used once no listed profile matches the URI; it bypasses claiming
        // and needs ForceComProfile, otherwise ComNotFound is thrown.
        if (DriveFactoryId.HasValue){
            var knownDriveFactoryId = DriveFactoryId.GetValueOrDefault();
            return await ForceClaim(uri, knownDriveFactoryId) ?? throw new ComNotFound();
        }

        var profile = await Com.FromUri(uri, comProfileService);
        // The private overload returns null when nothing claims, which becomes ComNotFound here.
        return await GetClaim(profile) ?? throw new ComNotFound();
    }

    private async Task<IDriveProfile?> ForceClaim (Uri uri, Guid DriveFactoryId){
        // Both a ForceComProfile user and a known factory id are required; either missing yields null.
        if (user.HasPermission(Permission.ForceComProfile))
            if (rootDriveFactory.DriveFactoryForId(DriveFactoryId) is { } factory){
                var fixableUri = uri;
                var serialComProfile = await Com.FromUri(fixableUri, comProfileService, true);
                // The profile is bound to the chosen factory directly, with no claim or
                // confirmation step.
                return new ForcedProfile(fixableUri, factory, serialComProfile);
            }

        return null;
    }

    /// <summary>
    /// Same claim logic as the public overload, but confirmation runs without a cancellation token
    /// and a failed claim yields null rather than an unclaimed wrapper.
    /// </summary>
    private async ValueTask<IDriveProfile?> GetClaim (Com profile){
        IDriveProfile? confirmedClaim = null;
        var               results       = rootDriveFactory.TryClaimProfile(profile);
        var successfulClaims = results.Where(x => x.ClaimResult == IDriveProfile.Claim.Claim).ToImmutableList();
        if (successfulClaims.Count > 1) throw new InternalError(Resources.InternalErrors.AmbiguousClaimedProfiles);
        if (successfulClaims.Count == 1)
            confirmedClaim = successfulClaims.Single();
        else
            foreach (var claim in results){
                var confirmed = await claim.ConfirmClaimAsync(default);
                if (confirmed is null || confirmed.ClaimResult != IDriveProfile.Claim.Claim) continue;
                confirmedClaim = confirmed;
                break;
            }

        return confirmedClaim;
    }

    private ValueTask<IDriveProfile> FromUriAutodetect (Uri uri){
        // Autodetect works only for the com scheme; any other scheme fails at once.
        if (uri.Scheme != "com") throw new AutodetectCommunicationFailure(Resources.SharedErrors.AutoDetectFailedByBadScheme);

        // Candidates are claimed profiles whose underlying profile is serial.
        var driveProfiles =ProfileList
                          .Where(x => x is not UncliamedProfile && x.Profile is PluginManager.Coms.Profile.SerialProfile)
                          .ToImmutableArray();

        // Exactly one candidate is required: two claimed serial profiles count as ambiguous, and
        // none raises ComNotFound.
        return driveProfiles.Length switch{
                   > 1=> throw new AutodetectCommunicationFailure(Resources.SharedErrors.AudoDetectFailedByAmbiguity),
                   1=> ValueTask.FromResult(driveProfiles[0]),
                   _=> throw new AutodetectCommunicationFailure(Resources.SharedErrors.ComNotFound)
               };
    }
}
