/*
 * Plain data classes describing a PEN: identity, service and web URLs, certification level fields
 * and a nested set of image strings. CE2CASServices fills them from the PenInfo reply and from
 * each SSO pen entry.
 */
namespace galvadex.Client.e2CAS.API
{
    public class CE2CASPENInfo 
    {
        public string guid { get; set; }
        public string name { get; set; }
        public string code { get; set; }
        public string servicesUrl { get; set; }
        public int certificationLevel { get; set; }
        public int certLevelCode { get; set; }
        public string certLevel { get; set; }
        public string webUrl { get; set; }
        public string homeUrl { get; set; }
        public CE2CASPenImages images { get; set; }
    }

    public class CE2CASPenImages
    {
        public string logo64 { get; set; }
        public string logo60 { get; set; }
        public string logo24 { get; set; }
        public string banner { get; set; }
        public string favIcon { get; set; }
        public string poweredBy { get; set; }
    }
}
