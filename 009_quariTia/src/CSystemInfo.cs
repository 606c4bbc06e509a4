namespace quariTia
{
    public static class CSystemInfo
    {
        /// <summary>
        /// Being const, these values are copied into callers at compile time, so changing one needs
        /// those callers rebuilt.
        /// </summary>
        public const string company = "Contoso Ltd.";
        public const string copyrightYearMin = "2006";
        public const string copyrightYearMax = "2012";
        public const string copyright = "Copyright 2012. All Rights Reserved";
        public const string codeCopyright = "Copyright Contoso Ltd. www.contoso.example";
        public const string product = "ZendaVo Platform";
        public const string version = "3.0.*";
    }
}
