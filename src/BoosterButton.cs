using UnityEngine;

/// <summary>
/// A booster's button: its icon, how many the player owns, and whether it is selected, free or
/// disabled. Whoever shows it wires its UIButton.
/// </summary>
[RequireComponent(typeof(UIButton), typeof(BoxCollider))]
public class BoosterButton : MonoBehaviour
{
	[SerializeField] private UISprite icon;
	[SerializeField] private UILabel amountLabel;
	[SerializeField] private GameObject selectedMark;
	[SerializeField] private GameObject freeMark;

	private InventoryItem boosterId;
	private bool disabled;
	private bool free;
	private bool selected;

	public InventoryItem BoosterId
	{
		get { return boosterId; }
		set
		{
			boosterId = value;
			// The host taps a button by its booster's name.
			name = (string)value;
			icon.SpriteName = Synetro.InventoryManager.Instance.GetMetaData<BBBoosterMetaData>(value).IconSpriteName;
			Refresh();
		}
	}

	public bool Disabled
	{
		get { return disabled; }
		set { disabled = value; Refresh(); }
	}

	public bool Free
	{
		get { return free; }
		set { free = value; Refresh(); }
	}

	public bool Selected
	{
		get { return selected; }
		set { selected = value; Refresh(); }
	}

	// Unlocked by the player's progress, but not on the main level about to be played (a replay
	// of an earlier level).
	public bool Locked
	{
		get
		{
			LevelProxy level = ((LevelFlowBase)Flow.Current).LevelToPlay;
			return level.LevelCollection is MainLevelDatabase && !BoosterManager.Instance.IsBoosterUnlocked(boosterId, level.Index);
		}
	}

	public UIButton GetButton()
	{
		return GetComponent<UIButton>();
	}

	private void Awake()
	{
		Synetro.InventoryManager.Instance.InventoryChanged += HandleInventoryChanged;
	}

	private void OnDestroy()
	{
		Synetro.InventoryManager.Instance.InventoryChanged -= HandleInventoryChanged;
	}

	private void HandleInventoryChanged(InventoryItem item, int amount, string tag)
	{
		if (Equals(item, boosterId))
		{
			Refresh();
		}
	}

	private void Refresh()
	{
		amountLabel.text = BoosterManager.Instance.GetNumberOfBoosters(boosterId).ToString();
		amountLabel.gameObject.SetActive(!free);
		freeMark.SetActive(free);
		selectedMark.SetActive(selected);
		icon.Alpha = disabled ? 0.5f : 1f;
	}
}
