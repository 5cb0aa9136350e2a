/*
 * Tutorial message view whose ButtonDimiss handler closes it; loading ignores parameters.
 */
using UnityEngine;

public class TutorialMessageView : UIView {
  [SerializeField] UIInstantiator frame;

  private void ButtonDimiss(UIEvent e) {
    this.Close(0);
  }

  protected override void ViewLoad(object[] parameters) {
  }
}
