/*
 * Shared UI for a loading panel and an animated notice bar. It registers itself with
 * ServiceLocator in Start and then loads the level named in LevelName.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GameFramework.Services
{
    public class CommonUIService : MonoBehaviour, Services.ICommonUIService
    {
        [SerializeField]
        private GameObject _loadingPanel;
        [SerializeField]
        private Animator _noticeBarAnimator;

        public GamePlayPanelController gamePlayPanelController;
        public string LevelName;
        
        private Text _noticeText;
        private Vector3 _noticeBarOriginPos;
        
        public void OnloadGamePlay()
        {
            gamePlayPanelController.LoadGamePlay(LevelName);
        }

        private void Start()
        {
            ServiceLocator.commonUiService = this;
            
            // Expects a child named "Text" with a Text component under the notice bar.
            _noticeText = _noticeBarAnimator.transform.Find("Text").GetComponent<Text>();
            // The start position is saved so ResetNoticeBarState can put the bar back after the
            // animation moves it.
            _noticeBarOriginPos = _noticeBarAnimator.transform.position;
            OnloadGamePlay();
        }

        private void OnDisable()
        {
            ResetNoticeBarState();
        }

        public void ShowLoadingPanel()
        {
            _loadingPanel.SetActive(true);
        }
        
        public void HideLoadingPanel()
        {
            _loadingPanel.SetActive(false);
        }

        public void ShowNotice(string msg) {
            // The first call enables the animator, which starts its animation. While it is already
            // enabled, Rebind resets it to its default state so the notice plays again.
            if(!_noticeBarAnimator.enabled) {
                _noticeBarAnimator.enabled = true;
            }
            else {
                _noticeBarAnimator.Rebind();
            }
            
            _noticeText.text = msg;
        }
        
        private void ResetNoticeBarState()
        {
            _noticeBarAnimator.enabled = false;
            // The notice bar needs a CanvasGroup; alpha 0 keeps it hidden until the next
            // ShowNotice.
            _noticeBarAnimator.GetComponent<CanvasGroup>().alpha = 0f;
            _noticeBarAnimator.transform.position = _noticeBarOriginPos;
        }
    }
}
