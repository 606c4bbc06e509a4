/*
 * Decides whether an attachment workflow applies: IsAllowed calls the subclass's IsAllowedImpl,
 * logs the decision with the activation's email, and turns any exception into false.
 */
using System;
using galvadex.Client.COMAddin.OL.Legacy;
using NLog;

namespace galvadex.Client.COMAddin.OL.Implementation.Workflow
{
    public abstract class AttachmentWorkflow
    {
        private static Logger logger = NLog.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Subclasses put their rule in IsAllowedImpl; a throwing rule never reaches the caller and
        /// yields false.
        /// </summary>
        public bool IsAllowed(CActivation activation, CEncoding encAttachsToUpload)
        {
            try
            {
                bool ret = IsAllowedImpl(activation, encAttachsToUpload);
                logger.Info($"AttachmentWorkFlow (Implementation: {GetType().Name}, Activation: {activation.email}) :: IsAllowed {ret}");
                return ret;
            }
            catch (Exception ex)
            {
                logger.Info("IsAllowed failed. Will return false.");
                logger.Info(ex);
            }

            return false;
        }

        protected abstract bool IsAllowedImpl(CActivation activation, CEncoding encAttachments);
    }
}
