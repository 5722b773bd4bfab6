/*
 * Declares shared enumerations for product and license editions, help topics, activation responses
 * and operation kinds. Members given explicit numbers keep those values whatever their order.
 */
using System.Resources;
using System.Security.Cryptography.X509Certificates;

namespace ActivationClientLibrary
{
	public enum ProductEdition { Professional, Standard, Lite }
	public enum LicenseEdition { ComputerFixed = 0, ComputerFloating = 1, UserFixed = 2, UserFloating = 3 }
    public enum HelpConstants { activate=52, trial=1472, online_activation=1473, manual_activation=1474, features_matrix=31, license_types=1809}
    /// <summary>
    /// The values are not in numeric order, and some follow others, such as 51 after 5. Because
    /// each value is explicit, adding a member leaves the existing values unchanged.
    /// </summary>
    public enum ActivationResponses { SUCCESS = 0, INVALID_STICKER = 1, INVALID_HWID = 2, STICKER_NOT_FOUND_ACT=31, STICKER_NOT_FOUND_DEACT= 32, INVALID_KEY_FOR_OEM=33, BLACKLIST=4, 
        ALREADY_ACTIVATED= 5, ALREADY_ACTIVATED_CAMPAIGN= 51, INV_REQUEST= 6, REACTIV_MORE= 7, EXPIRED_KEY= 8, OLD_KEY=9, NO_ACTIV_FOUND = 13, UPGRADED=34, DOWNGRADED=35, 
        BLOCK_HWID_KEY=36, BLOCK_ROTATION=37, BLOCK_HWID=40, HAS_SECRET_KEY=41}
    internal enum OperationType {Activation, Deactivation, Trial}
}
