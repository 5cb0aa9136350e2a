/// <summary>
/// Cloning combo that replaces each target with a PowerBomb and plays queenBombCombo.
/// </summary>
public class WizardToBombCombo : WizardCloningCombo
{
	public WizardToBombCombo()
		: base(PieceId.Create<PowerBomb>(), "QueenToBomb")
	{
	}

	protected override void PlaySound()
	{
		SingletonAsset<SoundDatabase>.Instance.queenBombCombo.Play();
	}
}
