/*
 * Where settings are kept; DB is 0, so an unset value selects the database.
 */
namespace galvadex.Utils.Helpers
{
    public enum ESettingRepository
    {
        DB = 0,
        Registry = 1
    }
}
