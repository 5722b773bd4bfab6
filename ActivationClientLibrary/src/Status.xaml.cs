/*
 * Defines two enums for activation outcomes: StatusType, whose numbers are set explicitly, and
 * States, whose numbers follow declaration order.
 */
namespace ActivationClientLibrary
{
	// Please do not put any non-constant here.
	public enum StatusType
	{
		/// <summary>
		/// Zero, so an unset StatusType reads as Limited.
		/// </summary>
		Limited = 0,
		Unlimited = 1,
		Error = 2
	}

	public enum States
	{
		/// <summary>
		/// Implicitly zero, so an unset States is None, and inserting members renumbers those after
		/// them.
		/// </summary>
		None,
		Unknown,
		ExpiredOldTrial,
		BlockedHDWID,
		BlockedKey,
		ActiveTrial,
		ExpiredCurrentTrial,
		ExpiredLicense,
		BlacklistedLicense,
		ActiveLicense,
		LicenseIncomplete,
		GraceExpiredLicenseIncomplete,
		GracePeriodLicense,
		MustReactivateLicense,
		ErrorLicense,
		ValidLicense,
		UnlicensedMagazine,
		MagazineWithOtherActiveTrial,
		ActiveLicenseMagazine
	}
}
