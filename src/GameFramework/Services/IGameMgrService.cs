/*
 * Loads a gameplay scene (the callback gets its AbstractGamePlay) or closes the current one.
 */
namespace GameFramework.Services
{
    public interface IGameMgrService
    {
        void LoadGamePlay(string sceneName, System.Action<AbstractGamePlay> cb = null);
        void CloseCurGamePlay();
    }
}
