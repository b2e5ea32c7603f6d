using UnityEngine;

namespace GameFramework
{
    public class GamePlayPanelController : MonoBehaviour
    {
        /// <summary>
        /// The loading panel stays up until the level's scene is loaded.
        /// </summary>
        public void LoadGamePlay(string levelName)
        {
            ServiceLocator.commonUiService.ShowLoadingPanel();
            ServiceLocator.gameMgrService.LoadGamePlay(levelName, gamePlay =>
            {
                ServiceLocator.commonUiService.HideLoadingPanel();
            });
        }
    }
}
