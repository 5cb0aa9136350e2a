using System;
using UnityEngine;

/// <summary>
/// The lives counter shown over the views that hold it. Tapping it calls OnLifeButtonClicked, when
/// the view in focus has set it.
/// </summary>
public class LivesOverlay : UIView
{
	[SerializeField] private UILabel livesLabel;

	public Action OnLifeButtonClicked { get; set; }

	private void Update()
	{
		livesLabel.text = Synetro.InventoryManager.Instance.Lives.ToString();
	}

	private void LifeButtonClicked(UIEvent e)
	{
		if (OnLifeButtonClicked != null)
		{
			OnLifeButtonClicked();
		}
	}
}
