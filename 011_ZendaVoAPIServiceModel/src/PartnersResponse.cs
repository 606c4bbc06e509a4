namespace ZendaVo.API.ServiceModel
{
    using System.Collections.Generic;

    /// <summary>
    /// Collection of Partners Response since the Service stack interface requires that user responses are returned as classes.
    /// </summary>
    public class PartnersResponse : List<Partner>
    {
        /// <summary>
        /// Adds nothing to List&lt;Partner&gt;; the type exists so the endpoint can return a named
        /// class.
        /// </summary>
        public PartnersResponse()
            : base()
        {
        }
    }
}
