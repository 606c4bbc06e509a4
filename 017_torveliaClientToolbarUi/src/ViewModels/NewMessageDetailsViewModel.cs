/*
 * Collects the details of a message being written: identifiers, recipient lists, subject, body,
 * format, the kind of action and a draft key, plus a pending pre-create request with its
 * cancellation source. Recipient lists are created empty once and have no public setters, so
 * callers add to them in place; display names are kept apart in a map keyed by lowercased address.
 */
using ZendaVo.Messaging.API.ServiceModel.Services;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace torvelia.Client.ToolbarUi.ViewModels {
    public class NewMessageDetailsViewModel : ViewModelBase {
        
        public NewMessageDetailsViewModel() {
            To = new List<string>();
            Cc = new List<string>();
            Bcc = new List<string>();
        }

        public Guid MessageGuid {
            get { return Get<Guid>(); }
            set { Set(value); }
        }

        public Guid ParentMessageGuid {
            get { return Get<Guid>(); }
            set { Set(value); }
        }
        
        /// <summary>
        /// Json.NET skips this and the token source below, so serializing the details leaves out
        /// the running task and its cancellation.
        /// </summary>
        [JsonIgnore]
        public Task<PreCreateMessageResponse> PreCreateTask { get; set; }

        [JsonIgnore]
        public CancellationTokenSource PreCreateCancellationTokenSource { get; set; }

        public List<string> To {
            get { return Get<List<string>>(); }
            private set { Set(value); }
        }
        public List<string> Cc {
            get { return Get<List<string>>(); }
            private set { Set(value); }
        }
        public List<string> Bcc {
            get { return Get<List<string>>(); }
            private set { Set(value); }
        }         

        /// <summary>
        /// Keys are lowercased on both write and read, so lookups ignore letter case.
        /// </summary>
        private Dictionary<string, string> recipientNames = new Dictionary<string, string>();

        /// <summary>
        /// An unknown address gives an empty string rather than null; a null address throws when it
        /// is lowercased.
        /// </summary>
        public string GetName(string emailAddress) {
            string name;
            recipientNames.TryGetValue(emailAddress.ToLower(), out name);
            return name ?? string.Empty;
        }

        /// <summary>
        /// A second name for the same address, in any letter case, replaces the first.
        /// </summary>
        public void AddName(string emailAddress, string name) {
            recipientNames[emailAddress.ToLower()] = name;
        }

        public string Subject {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public string Body {
            get { return Get<string>(); }
            set { Set(value); }
        }
        public NewMessageBodyFormat Format {
            get { return Get<NewMessageBodyFormat>(NewMessageBodyFormat.Text); }
            set { Set(value); }
        }

        public enum MessageAction {
            New,
            Reply,
            ReplyAll,
            Forward,
            NewBasic,
            ReGuarddog,
            NoChange
        }

        public MessageAction Action {
            get { return Get<MessageAction>(MessageAction.New); }
            set { Set(value); }
        }
        public object DraftKey {
            get { return Get<object>(); }
            set { Set(value); }
        }

    }
}
