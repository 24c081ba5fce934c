namespace PixelEngine
{
    /// <summary>
    /// Which store the game was built for, its IDs there, and the in-app purchase service, if any.
    /// </summary>
    public static class AppStore
    {
        public static EAppStore StoreType;
        public static string AppID;
        public static string UpsellAppID;
        public static IInAppPurchase InAppPurchase;
    }
}
