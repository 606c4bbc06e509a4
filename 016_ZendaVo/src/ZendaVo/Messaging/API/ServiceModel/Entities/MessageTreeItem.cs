using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZendaVo.Messaging.API.ServiceModel.Entities
{
    /// <summary>
    /// Used to return Tree Structures of Messages.
    /// </summary>
    [ComVisible(false)]
    public class MessageTreeItem
    {
        //member variables
        public MessageTreeItem()
        {
            // Lists start empty so a leaf node has zero children rather than null; recursive walks
            // can iterate without null checks.
            this.To = new List<User>();
            this.Cc = new List<User>();
            this.Bcc = new List<User>();
            // Each child is itself a tree item, so depth is bounded only by the data; very deep
            // threads make recursive traversal deep as well.
            this.ChildMessages = new List<MessageTreeItem>();
        }

        /// <summary>
        /// The message unique identifier
        /// </summary>
        public virtual Guid MessageGuid { get; set; }

        /// <summary>
        /// The sender of the message
        /// </summary>
        public virtual User MessageSender { get; set; }

        /// <summary>
        /// The subject of the message.
        /// </summary>
        public virtual string MessageSubject { get; set; }

        /// <summary>
        /// The messages send date
        /// </summary>
        public virtual DateTime? MessageSentOn { get; set; }

        /// <summary>
        /// The status of the message. Can have one of the values defined by the RecordStatus enum.
        /// </summary>
        public virtual string MessageStatus { get; set; } //RecordStatus

        /// <summary>
        /// The Message Action associated with this Message. Can be one of the values defines by the MessageAction enum.
        /// </summary>
        public virtual string BranchType { get; set; } //Message direction ('Forward' | 'Reply' | 'ReplyAll' | 'New').

        /// <summary>
        /// Relative Depth position within the tree.
        /// </summary>
        public virtual int RelativeDepth { get; set; }

        /// <summary>
        /// List of To Recipients
        /// </summary>
        public virtual List<User> To { get; set; }

        /// <summary>
        /// List of CC Recipients
        /// </summary>
        public virtual List<User> Cc { get; set; }

        /// <summary>
        /// List of BCC Recipients
        /// </summary>
        public virtual List<User> Bcc { get; set; }

        /// <summary>
        /// A list of child messages.
        /// </summary>
        public virtual List<MessageTreeItem> ChildMessages { get; set; }
    }
}
