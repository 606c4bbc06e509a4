namespace galvadex.Utils.Helpers
{
    /// <summary>
    /// One setting of a CSettings store: its ID, the value used while the store has none, whether it
    /// is one value (or a list of values) and whether it is kept encrypted.
    /// </summary>
    public class CSetting<TEnum>
    {
        public TEnum ID { get; set; }

        public object DefaultValue { get; set; }

        public bool IsSingle { get; set; }

        public bool IsEncrypted { get; set; }
    }
}
