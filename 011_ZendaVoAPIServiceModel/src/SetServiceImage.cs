/*
 * ServiceStack request for POST /services/{ServiceGuid}/images/{ImageType}, with both properties
 * filled from the path. The ApiResponse attribute documents a 400 status when the request carries
 * no image file. SetServiceImageResponse adds no members to BaseResponse in this file.
 */
using System;
using System.Runtime.Serialization;
using ServiceStack;
using ZendaVo.API.ServiceModel;
using ZendaVo.API.ServiceModel.Enumerations;

namespace ZendaVo.API.ServiceModel
{
    [Route("/services/{ServiceGuid}/images/{ImageType}", "POST")]
    [ApiResponse ( Description = "An image file was not included in the Request.",
                    StatusCode = 400
                )]
    public partial class SetServiceImage : IReturn<SetServiceImageResponse>
    {
        #region Properties

        [DataMember]
        public virtual Guid ServiceGuid { get; set; }

        [DataMember]
        public virtual String ImageType { get; set; }

        #endregion
    }

    public partial class SetServiceImageResponse : BaseResponse
    {
    }
}
