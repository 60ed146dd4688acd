using Assets.AR_RPG.Scripts.ArScene;
using Assets.AR_RPG.Scripts.Trade;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Same as the base picker except the label shows the bare number, for example "5" instead of "X
/// 5".
/// </summary>
public class ButtonsIncDecNoX:ButtonsIncDec
{
	protected override void UpdateInfo()
	{
		
		countText.text = currentCounter.ToString();
		
		if (OnUpdateCount != null) OnUpdateCount.Invoke(currentCounter);
		
		if (!isFreezeButtons)
		{
			buttonInc.interactable = currentCounter < maxValue;
			butttonDec.interactable = currentCounter > minValue;
		}
	}
}
