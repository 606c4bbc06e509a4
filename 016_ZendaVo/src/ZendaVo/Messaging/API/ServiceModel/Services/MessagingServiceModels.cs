using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using ServiceStack;

namespace ZendaVo.Messaging.API.ServiceModel.Services
{
    #region General Messaging Data Contract Objects

    /// <summary>
    /// Add Alias Response Data Contract
    /// </summary>
    [DataContract]
    [ComVisible(false)]
    public class AddUserAliasResponse : IZendaVoResponse
    {
        /// <summary>
        /// Gets or sets the response status.
        /// </summary>
        /// <value>
        /// The response status.
        /// </value>
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }

    /// <summary>
    /// Delete Attachment Response
    /// </summary>
    [ComVisible(false)]
    public class DeleteAttachmentResponse : IZendaVoResponse
    {
        /// <summary>
        /// Gets or sets the response status.
        /// </summary>
        /// <value>
        /// The response status.
        /// </value>
        [DataMember]
        public virtual ResponseStatus ResponseStatus { get; set; }
    }
    #endregion

}
