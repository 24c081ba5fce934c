/*
 * The store a build targets, kept in AppStore.StoreType.
 */
namespace PixelEngine
{
    public enum EAppStore
    {
        GooglePlay,
        Amazon,
        IOS,
        Mac,
        Nook
    }
}
