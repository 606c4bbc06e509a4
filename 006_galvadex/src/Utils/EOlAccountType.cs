/*
 * Account types; Exchange and ExchangeGal are aliases sharing EX's value 2.
 */
namespace galvadex.Utils {
    public enum EOlAccountType : int {
        POP = 0,
        IMAP = 1,
        EX = 2,
        HTTP = 3,
        GSYNC = 4,
        EAS = 5,
        Unknown = 6,
        Exchange = EX,
        ExchangeGal = EX,
    }
}
