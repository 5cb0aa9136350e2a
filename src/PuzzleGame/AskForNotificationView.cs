/*
 * Closes the view with 1 when accepted and 0 when dismissed.
 */
namespace PuzzleGame {
    public class AskForNotificationView : UIView {

        void OnAccept(UIEvent e) {
            this.Close(1);
        }

        void OnDismiss(UIEvent e) {
            this.Close(0);
        }
    }
}
