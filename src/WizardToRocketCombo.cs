/// <summary>
/// Cloning combo that replaces each target with a PowerRocket and plays queenBusyCombo.
/// </summary>
public class WizardToRocketCombo : WizardCloningCombo
{
	public WizardToRocketCombo()
		: base(PieceId.Create<PowerRocket>(), "QueenToRocket")
	{
	}

	protected override void PlaySound()
	{
		SingletonAsset<SoundDatabase>.Instance.queenBusyCombo.Play();
	}
}
