/*
 * Defines toolbar error codes as fixed offsets from int.MinValue, so that each has the high bit
 * set, like a failing HRESULT. SessionExpired is instead a plain positive value.
 */
using Api = galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation
{
    internal static class ToolbarErrorCodes
 	{
        /// <summary>
        /// Equal to int.MinValue; for example, adding 5 gives 0x80000005 when the value is read as
        /// unsigned.
        /// </summary>
        private const int StartErrorCode = -2147483648; //Hex: 80000000

		public static int CannotRetrievePendingRegistration = StartErrorCode + 1; //Hex: 80000001
		public static int CannotRetrievePreActivation = StartErrorCode + 2; //Hex: 80000002
		public static int CannotRetrieveBlockedActivation = StartErrorCode + 3; //Hex: 80000003
		public static int ServiceOutdated = StartErrorCode + 4; //Hex: 80000004
		public static int ActivationRequired = StartErrorCode + 5; //Hex: 80000005
		public static int RenewSessionToken = StartErrorCode + 7; //Hex: 80000007

		public static int BindingNotRegistered = StartErrorCode + 8; //Hex: 80000008
		public static int BindingNotActivated = StartErrorCode + 9; //Hex: 80000009
		public static int BindingBlocked = StartErrorCode + 10; //Hex: 8000000A
		public static int BindingSessionExpired = StartErrorCode + 11; //Hex: 8000000B
		public static int BindingDeleted = StartErrorCode + 12; //Hex: 8000000C
        public static int BindingUserCancelled = StartErrorCode + 13; //Hex: 8000000D

        public static int SessionExpired = 811;

		public static int AlreadySent = StartErrorCode + 12; //Hex: 8000000C

		public static int TimedOut = StartErrorCode + 13; //Hex: 8000000D
	}
}
