/*
 * Declares a class with no fields, holding only a parameterless constructor.
 */
namespace galvadex.Utils {
    public class CMemberReportSummary {
        public CMemberReportSummary() {}
    }
}
