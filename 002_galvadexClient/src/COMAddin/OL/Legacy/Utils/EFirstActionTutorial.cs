/*
 * Defines bit flags that each mark one first-use step; every member is a distinct power of two, so
 * several combine into one value.
 */
using System;
namespace galvadex.Client.COMAddin.OL.Legacy.Utils
{
    /// <summary>
    /// Enumeration used for display the first use tutorials
    /// </summary>
    [Flags]
    public enum EFirstActionTutorial
    {
        fatNone = 0,
        fatSelSelretec = 1,
        fatOpenSelretec = 2,
        fatOpenE1m = 4,
        fatReplySelretec = 8,
        fatReplyE1m = 16,
        fatNewSelretec = 32,
        fatFirstRun = 64,
        fatFirstVideoView = 128,
        fatFirstVideoCreate = 256,
        fatRecallMessage = 512,
        fatWelcome = 1024,
        /// <summary>
        /// Highest bit; for example fatOpenE1m | fatReplyE1m gives 4 + 16 = 20.
        /// </summary>
        fatNewE1m = 2048
    }
}
