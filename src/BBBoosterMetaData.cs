/*
 * Booster metadata with inspector-set help text, a forced-free flag, a logic prefab and a
 * presenting character, each exposed through a read-only property.
 */
using UnityEngine;

public class BBBoosterMetaData : BoosterMetaData
{
	[SerializeField][TextArea()] string selectionHelpText;
	[SerializeField] bool forcedFreeActivation;
	[SerializeField] BoosterLogic logicPrefab;
	[SerializeField] GameObject presentingCharacter;
	
	public GameObject PresentingCharacter { get { return presentingCharacter; } }
	public BoosterLogic LogicPrefab { get { return logicPrefab; } }
	public bool ForcedFreeActivation { get { return forcedFreeActivation; } }
	public string SelectionText { get { return selectionHelpText; } }
}
