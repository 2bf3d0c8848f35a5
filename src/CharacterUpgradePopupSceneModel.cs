/*
 * Popup data that adds two callbacks, one for a successful character evolution and one for a
 * failed one.
 */
using System;

public class CharacterUpgradePopupSceneModel : StandardPopupDataModel {
	
	public Action callbackCharacterEvolutionSuccess;
	public Action callbackCharacterEvolutionFailure;
}
