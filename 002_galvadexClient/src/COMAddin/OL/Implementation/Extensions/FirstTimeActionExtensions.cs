/*
 * Maps each first-time tutorial action to a help page and builds the page's full URL by putting a
 * fixed site root in front of the page's query string.
 */
using System.Collections.Generic;

using galvadex.Client.COMAddin.OL.Legacy.Utils;

namespace galvadex.Client.COMAddin.OL.Implementation.Extensions
{
    public static class FirstTimeActionExtensions
    {
        /// <summary>
        /// Holds one query-string suffix per tutorial. The two video actions share one page. Any
        /// action not listed here makes GetUrl return null.
        /// </summary>
        private static Dictionary<EFirstActionTutorial, string> Pages =
                            new Dictionary<EFirstActionTutorial, string>
                            {
                                { EFirstActionTutorial.fatWelcome, "?page_id=139" },
                                { EFirstActionTutorial.fatOpenSelretec, "?page_id=236" },
                                { EFirstActionTutorial.fatNewE1m, "?page_id=167" },
                                { EFirstActionTutorial.fatNewSelretec, "?page_id=162" },
                                { EFirstActionTutorial.fatReplyE1m, "?page_id=165" },
                                { EFirstActionTutorial.fatReplySelretec, "?page_id=155" },
                                { EFirstActionTutorial.fatFirstVideoCreate, "?page_id=169" },
                                { EFirstActionTutorial.fatFirstVideoView, "?page_id=169" },
                                { EFirstActionTutorial.fatRecallMessage, "?page_id=171" },
                            };

        public static string GetUrl(this EFirstActionTutorial action)
        {
            string pagePart;
            // TryGetValue lets an unmapped action return null instead of throwing, as the indexer
            // would.
            if (!Pages.TryGetValue(action, out pagePart))
                return null;

            string frontPart = "http://help.vendor.example/";
            // This is plain concatenation, so each page part carries its own leading '?' and the
            // root ends in a slash to join them.
            return frontPart + pagePart;
        }
    }
}
