/*
 * Adds a second camera that renders only the layer just above the board's layer, where teleports
 * draw their masks, and shows that camera only while some teleport is active. Teleports report
 * activation through delegates that increment and decrement a shared counter, and the counter's
 * setter toggles the camera. Cleanup destroys the camera.
 */
using System.Collections.Generic;
using UnityEngine;

public class TeleportMaskModule : LogicModule
{
    GameObject maskCamera;
    int maskLayer;
    int teleportsActive;
    int TeleportsActive
    {
        get { return teleportsActive; }
        set
        {
            teleportsActive = value;
            maskCamera.SetActive(teleportsActive > 0);
        }
    }

    public TeleportMaskModule()
    {
    }

    public override void LevelBegin(TurnLogic turnLogic)
    {
        // Teleports are moved to this layer. The new camera's culling mask selects only this
        // layer, and its depth equals the layer number.
        maskLayer = turnLogic.Board.gameObject.layer + 1;

        UICamera boardCamera = UIViewManager.Instance.FindCameraFromObjectLayer(turnLogic.Board.gameObject.layer);
        maskCamera = new GameObject();
        maskCamera.name = "TeleportMaskCamera";
        Camera newCam = maskCamera.AddComponent<Camera>();
        newCam.CopyFrom(boardCamera.cachedCamera);
        newCam.cullingMask = (1 << maskLayer);
        newCam.depth = maskLayer;

        List<Hex> sourceSorted = new List<Hex>();
        List<Hex> targetSorted = new List<Hex>();
        List<Teleport> teleports = new List<Teleport>();

        foreach (Teleport tele in turnLogic.Board.ActivePieceTypes<Teleport>())
        {
            tele.SetMaskLayer(maskLayer);
            sourceSorted.Add(tele.Cell);
            if (tele.Target != null)
                targetSorted.Add(tele.Target);
            teleports.Add(tele);
        }

        // Sources are ranked bottom to top by y and targets top to bottom. Each teleport gets its
        // index in both lists, with -1 as the target index when it has no Target, since none was
        // added.
        sourceSorted.Sort((a, b) => { return a.LocalPosition.y.CompareTo(b.LocalPosition.y); });
        targetSorted.Sort((a, b) => { return b.LocalPosition.y.CompareTo(a.LocalPosition.y); });

        foreach (Teleport tele in teleports)
        {
            tele.SetSortingIndex(sourceSorted.IndexOf(tele.Cell), targetSorted.IndexOf(tele.Target));
            tele.Activated = delegate() { TeleportsActive++; };
            tele.Deactivated = delegate() { TeleportsActive--; };
        }

        // Setting the counter to zero runs the setter, which hides the camera until the first
        // activation.
        TeleportsActive = 0;
    }

    public override void Cleanup()
    {
        Object.Destroy(maskCamera);
    }
}
