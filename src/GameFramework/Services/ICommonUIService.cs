/*
 * Shared UI: a loading panel shown and hidden around scene loads, and notices.
 */
namespace GameFramework.Services
{
    public interface ICommonUIService
    {
        void ShowLoadingPanel();
        void HideLoadingPanel();
        void ShowNotice(string msg);
    }
}
