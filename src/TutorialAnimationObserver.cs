/*
 * When the final basic tutorial speech is reported done, this makes the shop button jump, updates
 * the menu and mail buttons, hides this object and opens the mail tutorial canvas.
 */
using UnityEngine;

public class TutorialAnimationObserver : MonoBehaviour {
    [SerializeField]
    private Animator shopButtonAnim;

    [SerializeField]
    private OverallMenuControlHandler overallMenuControlHandler;

    [SerializeField]
    private MailControlHandler mailControlHandler;

    [SerializeField]
    private TutorialControlHandler tutorialControlHandler;

    public void TutorialAlertObserver(string message) {
        if (message.Equals("Final basic tutorial speech done")) {
            shopButtonAnim.SetTrigger("ShopButtonJump");
            overallMenuControlHandler.DisableOrEnableMenuButtons();
            mailControlHandler.EnableOrDisableMailButton();
            
            // Deactivating this object does not stop the rest of this method, so the mail tutorial
            // canvas still opens.
            gameObject.SetActive(false);

            tutorialControlHandler.OpenMailTutorialCanvas();
        }
    }
}
