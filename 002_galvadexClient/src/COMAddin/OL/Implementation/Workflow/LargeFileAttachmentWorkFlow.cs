/*
 * Allows the large-file workflow when async upload is enabled and the total encoded attachment
 * size exceeds the profile threshold.
 */
using galvadex.Client.COMAddin.OL.Legacy;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public class LargeFileAttachmentWorkFlow: AttachmentWorkflow
    {
        protected override bool IsAllowedImpl(CActivation activation, CEncoding attachments)
        {
            if(activation.pen.penProfile.useAsyncUpload)
            {
                long totalSize = 0;
                // Children are keyed enc-attach1 through enc-attach<length>; missing ones are
                // skipped.
                for (int i = 1; i <= attachments.length; i++)
                {
                    var encAttach = attachments.GetValueAsChild($"enc-attach{i}");
                    if (encAttach != null)
                    {
                        totalSize += encAttach.GetValueAsLong("int-fileSize");
                    }
                }
                // The comparison is strict: with a threshold of 100, a total of exactly 100
                // returns false.
                return totalSize > activation.pen.penProfile.useAsyncUploadThreshold;
            }
            return false;
        }
    }
}
