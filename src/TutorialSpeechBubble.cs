/*
 * Speech bubble whose localizable Message hides the object when empty, and restarts typing from
 * the beginning on each new text.
 */
using UnityEngine;

public class TutorialSpeechBubble : MonoBehaviour {
  public UILabel message;

  [Instantiator.SerializeLocalizableProperty]
  public string Message {
    get {
      return (message != null) ? message.text : string.Empty;
    }
    set {
      gameObject.SetActive(!string.IsNullOrEmpty(value));
      if(message == null)
        return;

      message.typingProgress = 0.0f;
      message.text = value;
    }
  }
}
