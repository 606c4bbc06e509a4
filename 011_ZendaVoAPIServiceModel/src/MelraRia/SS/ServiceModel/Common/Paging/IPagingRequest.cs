/*
 * Contract for requests asking for one page of results; both values are nullable so a caller may
 * leave either out.
 */
using ServiceStack;

namespace MelraRia.SS.ServiceModel.Common.Paging
{
    public interface IPagingRequest
    {
        int? Page { get; set; }
        int? PageSize { get; set; }
    }
}
