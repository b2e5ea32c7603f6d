/*
 * Restores a saved sound setting into a UI toggle and the audio listener, and runs no-ads purchase
 * and restore flows that remove banner and interstitial ads once the product is owned. Each flow
 * shows a loading panel before calling the purchase service and hides it in the callback.
 */
using System;
using UnityEngine;
using GameFramework;
using GameFramework.Services;
using UnityEngine.UI;
using UTNotifications;
using Debug = UnityEngine.Debug;
using GameFoundation.Services;


public class Setting : MonoBehaviour
{
    /// <summary>
    /// The stored value 1 means sound on and 0 means muted; a missing key reads as 1.
    /// </summary>
    private const string SOUND_STATE_KEY = "sound_state_key";
    
    [SerializeField] private string         _iapErrMsg;
    [SerializeField] private string         _noAdProductName;
    [SerializeField] private Toggle         _soundToggle;
    [SerializeField] private AbstractAdService _adService;

    private void Start()
    {
        RestoreSoundToggleState();
    }

    private void RestoreSoundToggleState()
    {
        var soundState = PlayerPrefs.GetInt(SOUND_STATE_KEY, 1);

        // The toggle is inverted, so on means muted and a stored 1 shows it off.
        _soundToggle.isOn      = soundState != 1;
        AudioListener.volume   = soundState;
        // The listener is subscribed after isOn is set, so restoring the state does not write it
        // back.
        _soundToggle.onValueChanged.AddListener(OnSoundToggleValueChanged);
    }

    private void OnSoundToggleValueChanged(bool value)
    {
        // Flips the toggle value back, so a checked toggle (true) gives volume 0.
        value = !value;
        var sound = value ? 1 : 0;
        AudioListener.volume   = sound;
        PlayerPrefs.SetInt(SOUND_STATE_KEY, sound);
        PlayerPrefs.Save();
    }

    public void OnNoAdBtnClick()
    {
        ServiceLocator.commonUiService.ShowLoadingPanel();
        // For example, identifier com.a.b with name noads gives com.a.b.noads; the restore flow
        // builds the same id.
        var productId = $"{Application.identifier}.{_noAdProductName}";
        Debug.Log(productId);
        ServiceLocator.purchaseService.Buy(productId, err =>
        {
            ServiceLocator.commonUiService.HideLoadingPanel();
            if (!String.IsNullOrEmpty(err))
            {
                // A user cancel returns without showing the error notice.
                if (err == "UserCancelled")
                    return;
                Debug.LogFormat("-----> purchase error: {0}", err);
                ServiceLocator.commonUiService.ShowNotice(_iapErrMsg);
            }
            else
            {
                _adService.DestroyBanner();
                _adService.DestroyInterstitial();
            }
        });
    }

    public void OnRestoreBtnClick()
    {
        ServiceLocator.commonUiService.ShowLoadingPanel();
        ServiceLocator.purchaseService.Restore ((ret) =>
            {
                ServiceLocator.commonUiService.HideLoadingPanel();
                // After a failed restore nothing changes, and ads are removed only if the no-ads
                // product is then owned.
                if (ret == false)
                    return;

                var productId = $"{Application.identifier}.{_noAdProductName}";
                var have      = ServiceLocator.purchaseService.HaveProduct(productId);

                if (have == false)
                    return;

                _adService.DestroyBanner();
                _adService.DestroyInterstitial();
            });
    }
}

namespace UTNotifications   {

    public class Button
    {
        public string title;
        public System.Collections.Generic.IDictionary<string,string> userData;

        /// <summary>
        /// userData may be left null when the button carries no extra data.
        /// </summary>
        public Button(string title, System.Collections.Generic.IDictionary<string,string> userData = null)
        {
            this.title = title;
            this.userData = userData;
        }
    }
}
