namespace Ixledor.BuildProps
{
    /// <summary>
    /// The build's properties, in one place for every part.
    /// </summary>
    public static class Props
    {
        public const string FullVersionStr = "8.0.0.0";
        public const bool beta = false;
        public const string baseUrl = "ixledor.com";
        public const string webSub = "www";
        public const string supportSub = "support";
    }
}
