using System;

namespace MelraRia.ClientLib.Attachments.Queue
{
    /// <summary>
    /// One message on the pipe between the add-in and the queue monitor. Exactly one member is
    /// set: UploadFile (add-in to monitor: upload, cancel or delete an attachment), ResetSession
    /// (monitor asks for a fresh session), ResetSessionResponse (the add-in's answer), ShowFailed
    /// and ShowProgress (monitor reports on an upload).
    /// </summary>
    public class ClientServiceCommand
    {
        public AttachmentQueueMessageData UploadFile { get; set; }

        public ResetSession ResetSession { get; set; }

        public ResetSessionResponse ResetSessionResponse { get; set; }

        public ShowFailed ShowFailed { get; set; }

        public ShowProgress ShowProgress { get; set; }
    }

    public class ResetSession
    {
        /// <summary>
        /// The key of the account binding whose session expired (SecureAccountBinding.GetKey).
        /// </summary>
        public string BindingKey { get; set; }
    }

    public class ResetSessionResponse
    {
        public string ServiceUrl { get; set; }

        public string SessionToken { get; set; }
    }

    public class ShowFailed
    {
        public Guid AttachmentGuid { get; set; }
    }

    public class ShowProgress
    {
        public Guid AttachmentGuid { get; set; }

        public long BytesUploaded { get; set; }
    }

    public enum AttachmentQueueCommand
    {
        Upload,
        Cancel,
        DeleteAttachment
    }

    /// <summary>
    /// An attachment job. Failures counts the failed tries, so each retry waits a little longer.
    /// NeedsNewSession and Position belong to the return queue: a job sent back for a new session,
    /// or a report of the bytes uploaded so far.
    /// </summary>
    public class AttachmentQueueMessageData
    {
        public Guid AttachmentGuid { get; set; }

        public AttachmentQueueCommand Command { get; set; }

        public UploadFileData UploadFile { get; set; }

        public int Failures { get; set; }

        public bool NeedsNewSession { get; set; }

        public long Position { get; set; }
    }

    /// <summary>
    /// What the uploader needs: the attachment (a MelraRiaAttachment written with
    /// ZendaVo.Common.Serialization.Serializer), where to send it and with which session. Status
    /// is "Done" once the upload has finished.
    /// </summary>
    public class UploadFileData
    {
        public string Data { get; set; }

        public string ServiceUri { get; set; }

        public string SessionToken { get; set; }

        public string Status { get; set; }
    }

    /// <summary>
    /// The add-in's side of the commands the monitor sends back.
    /// </summary>
    public interface IClientService
    {
        Tuple<string, string> ResetSession(string bindingKey);

        void ShowFailed(Guid fileGuid);

        void ShowProgress(Guid fileGuid, long bytesUploaded);
    }

    /// <summary>
    /// Names of the persisted queues: jobs for the monitor, and jobs or reports coming back.
    /// </summary>
    public static class QueueNames
    {
        public const string ATTACHMENT_INPUT_QUEUE = "attachment-input";

        public const string ATTACHMENT_INPUT_RETURN_QUEUE = "attachment-input-return";
    }
}
