/*
 * Reply listing supported languages as plain strings, and the constructor starts the list empty so
 * a new reply holds an empty list, not null.
 */
namespace ZendaVo.API.ServiceModel
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class GetSupportedLanguagesResponse : BaseResponse
    {
        public GetSupportedLanguagesResponse()
        {
            SupportedLanguages = new List<string>();
        }

        [DataMember]
        public virtual List<string> SupportedLanguages { get; set; }
    }
}
