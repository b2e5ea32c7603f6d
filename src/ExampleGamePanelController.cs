/*
 * Wires the serialized home button in Start so that a click asks the game manager service, if one
 * is registered, to close the current gameplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExampleGamePanelController : MonoBehaviour
{
    [SerializeField] private Button _homeBtn;
    void Start()
    {
        _homeBtn.onClick.AddListener(OnHomeBtnClick);
    }

    private void OnHomeBtnClick()
    {
        if (GameFramework.ServiceLocator.gameMgrService != null)
        {
            GameFramework.ServiceLocator.gameMgrService.CloseCurGamePlay();
        }
    }
}
