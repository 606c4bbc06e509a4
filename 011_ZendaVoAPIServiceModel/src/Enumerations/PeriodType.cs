/*
 * Period kinds with fixed integers 1 and 3; no member holds the value 2.
 */
namespace ZendaVo.API.ServiceModel.Enumerations
{
    public enum PeriodType
    {
        Daily = 1,
        Monthly = 3
    }
}
