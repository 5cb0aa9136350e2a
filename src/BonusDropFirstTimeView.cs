/*
 * Notice view whose close handler simply calls Close(0).
 */
using Synetro;
using UnityEngine;

public class BonusDropFirstTimeView : UIView {
	
	private void CloseClicked(UIEvent e) {
		Close(0);
	}
}
