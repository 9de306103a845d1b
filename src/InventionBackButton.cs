/*
 * Handles the on-screen back button and the Android back key the same way, returning to the main
 * menu. When confirmExit is set and a part has been placed but the invention is not completed, it
 * opens an exit popup first. Confirming that popup also reports the abort time to analytics. The
 * placement and completion flags come from InventionEventManager events, subscribed in Start and
 * removed in OnDestroy.
 */
using UnityEngine;

public class InventionBackButton : MonoBehaviour, IAndroidBackButtonHandler {
    public bool confirmExit = true;
    private bool hasPlacedComponent;
    private bool hasCompletedInvention;
    private ConfirmPopup confirmPopup;

    void Start() {
        if(InventionEventManager.Instance != null) {
            InventionEventManager.Instance.completedInventionEvent += OnInventionComplete;
            InventionEventManager.Instance.placedComponentEvent += OnPlacedComponent;
        }
        this.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(OnClickedBackButton);
        AndroidBackButtonListener.NotifyMe(this);
    }

    public void OnInventionComplete() {
        hasCompletedInvention = true;
    }

    public void OnPlacedComponent(DetachedComponent component) {
        hasPlacedComponent = true;
    }

    public void HandleAndroidBackButton() {
        OnClickedBackButton();
    }

    public void OnClickedBackButton() {
        if(!confirmExit) {
            AudioManager.Instance.PlaySFX(SFX.Load("ButtonClick"));
            GoBackToMenu();
        } else if(confirmPopup == null) {
            AudioManager.Instance.PlaySFX(SFX.Load("ButtonClick"));

            if(hasCompletedInvention) {
                GoBackToMenu();
                return;
            } else if(hasPlacedComponent) {
                OpenConfirmPopup();
            } else {
                GoBackToMenu();
            }
        }
    }

    public void GoBackToMenu() {
        SceneTransitionManager.StartMainMenu();
    }

    private void OpenConfirmPopup() {
        confirmPopup = ConfirmPopup.Open("Prefabs/ExitPopup");
        confirmPopup.confirmButton.onClick.AddListener(GoBackToMenu);
        confirmPopup.confirmButton.onClick.AddListener(ReportAbortInventionAnalyticsEvent);
        confirmPopup.cancelButton.onClick.AddListener(CancelAndCloseConfirmPopup);
    }

    private void CancelAndCloseConfirmPopup() {
        confirmPopup.CloseAndDestroy();
        confirmPopup = null;
    }

    public void ReportAbortInventionAnalyticsEvent() {
        // The time is measured from InventionController's Start, so it covers the whole scene
        // rather than the current run.
        float abortTime = Time.time - InventionController.GetStartTime();
        PI3Analytics.OnAbortedInvention(abortTime);
    }

    void OnDestroy() {
        if(InventionEventManager.Instance != null) {
            InventionEventManager.Instance.completedInventionEvent -= OnInventionComplete;
            InventionEventManager.Instance.placedComponentEvent -= OnPlacedComponent;
        }
        AndroidBackButtonListener.RemoveMe(this);
    }
}
