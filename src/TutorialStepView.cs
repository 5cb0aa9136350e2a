/*
 * Presents one tutorial step over the game board. It masks the board, highlights cells, goals,
 * moves or a booster button, positions a pointing finger and a speech bubble, and relays
 * background clicks. ViewLoad expects a TutorialViewParameters as its first parameter.
 * ViewWillAppear starts the masking and draws the step, then redraws it on every screen change
 * until ViewWillDisappear ends the masking and stops any running fiber. Highlight animations run
 * on a manually stepped fiber runner that Update drives.
 */
using UnityEngine;
using System.Collections;

public class TutorialStepView : UIView {

  public UIInstantiator speechBubble;
  public UIInstantiator finger;
  public GameObject button;
  public GameObject arrow;
  public UIElement speechBubbleLocation;

  /// <summary>
  /// Created lazily by StartLogic; until then Update and ViewWillDisappear skip it.
  /// </summary>
  FiberRunner fiberRunner;

  public class TutorialViewParameters
  {
    public LevelSession session;
    public TutorialStep tutorialStep;
  }

  TutorialViewParameters parameters;
  public System.Action backgroundClicked;

  protected override void ViewLoad(object[] parameters)
  {
    this.parameters = parameters[0] as TutorialViewParameters;
    // Cleared on each load so a handler from an earlier step cannot fire.
    this.backgroundClicked = null;
  }

  protected override void ViewWillAppear()
  {
    GameBoardMasker.Begin(parameters.session.TurnLogic.Board);
    this.UpdateUI();

    UIViewManager.Instance.OnScreenChanged += UpdateUI;
  }

  protected override void ViewWillDisappear()
  {
    GameBoardMasker.End();

    if(fiberRunner != null)
      fiberRunner.Terminate();

    UIViewManager.Instance.OnScreenChanged -= UpdateUI;
  }

  public void UpdateUI()
  {
    // Clearing first keeps repeated redraws on screen changes from stacking highlights.
    GameBoardMasker.Clear();

    var tutorialSpeech = speechBubble.GetInstance<TutorialSpeechBubble>();

    tutorialSpeech.Message = L.Get(parameters.tutorialStep.message);
    // Booster steps highlight the booster button instead of board tiles.
    if(parameters.tutorialStep.dismissType != TutorialStep.DismissType.UseBooster)
      GameBoardMasker.HighlightTiles(parameters.tutorialStep.activeCells, parameters.session.TurnLogic.Board);

    // An index of -1 hides the finger; otherwise it indexes boardCells, and only x and y are
    // copied so the finger keeps its own depth.
    if(parameters.tutorialStep.fingerIndex != -1) {
      Hex fingerCell = parameters.session.TurnLogic.Board.boardCells[parameters.tutorialStep.fingerIndex];
      Vector3 worldPosition = fingerCell.WorldPosition;

      Vector3 fingerPos = this.finger.transform.position;
      fingerPos.x = worldPosition.x;
      fingerPos.y = worldPosition.y;

      this.finger.transform.position = fingerPos;
      this.finger.gameObject.SetActive(true);
    } else {
      this.finger.gameObject.SetActive(false);
    }

    #region Goal
    if(parameters.tutorialStep.highlightGoals) {
      Vector3 worldGoal = GameBoardMasker.HighlightGoal();

      arrow.SetActive(true);
      arrow.transform.position = worldGoal + (Vector3.down * 100.0f);

      // In portrait (width below height) the bubble drops 300 units under its anchor; the arrow
      // always sits 100 units below the goal.
      if(UIViewManager.Instance.CurrentScreenWidth < UIViewManager.Instance.CurrentScreenHeight) {
        speechBubble.transform.localPosition = speechBubbleLocation.transform.localPosition + (Vector3.down * 300.0f);
      } else {
        speechBubble.transform.localPosition = speechBubbleLocation.transform.localPosition;
      }

    } else {
      arrow.SetActive(false);
    }
    #endregion

    #region Move
    if(parameters.tutorialStep.highlightMoves) {
      GameBoardMasker.HighlightMoves();
    }
    #endregion

    #region Booster Button
    if(parameters.tutorialStep.dismissType == TutorialStep.DismissType.UseBooster) {
      GameBoardMasker.HighlightBoosterButton(parameters.tutorialStep.boosterId);
    }
    #endregion
  }

  public void HighlightPowerPieces() {
    StartLogic(GameBoardMasker.HighlightPieces<PowerPiece>(parameters.session.Board));
  }

  public void BackgroundClicked(UIEvent e) {
    if(this.backgroundClicked != null)
      this.backgroundClicked();
  }

  public void MakeClickThrough() {
    button.SetActive(false);
  }

  /// <summary>
  /// Terminating before Run means only one highlight sequence is active at a time.
  /// </summary>
  void StartLogic(IEnumerator code) {
    if(fiberRunner == null)
      fiberRunner = new FiberRunner(Fibers.FiberBucket.Manual);

    fiberRunner.Terminate();
    fiberRunner.Run(code);
  }

  void Update() {
    if(fiberRunner != null)
      fiberRunner.Step();
  }
}
