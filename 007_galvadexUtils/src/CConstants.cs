/*
 * Holds regex patterns: codes of 1 to 50 letters, digits, underscores or hyphens, and dotted
 * domain names.
 */
namespace galvadex.Utils
{
	/// <summary>
	/// Summary description for CConstants.
	/// </summary>
	public class CConstants
	{
		#region Constants
		public const string PenCodeRegEx = "^[A-Za-z0-9_-]{1,50}$";
		public const string PrimaryDomainRegEx = "^([a-zA-Z0-9]([a-zA-Z0-9\\-]{0,61}[a-zA-Z0-9])?\\.)+[a-zA-Z]{2,6}$";
		#endregion Constants

	}
}
