using Assets.AR_RPG.Scripts.ArScene;
using System;
using Assets.AR_RPG.Scripts.Utils.Extensions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.AR_RPG.Scripts.Trade
{
	/// <summary>
	/// Quantity picker with increase and decrease buttons that repeat while held. A press moves the
	/// counter by one at once; while the button is held, Update repeats the step and halves the
	/// repeat interval each second. SetCount clamps into minValue to maxValue, updates the text,
	/// raises OnUpdateCount and disables a button that has hit its limit, unless the buttons are
	/// frozen.
	/// </summary>
	public class ButtonsIncDec:MonoBehaviour
	{
		public Text countText = null;
		/// <summary>
		/// Repeat interval, in seconds, that a fresh press starts from.
		/// </summary>
		private float timeWate = 1;
		private float timeNextSetp = 1;//Время нажатия до следующего изменения шага

		private float currentTime = 0;
		private float currentWaitTime = 0;
		private float stepNextTime = 0;
		public PressedButton buttonInc;
		public PressedButton butttonDec;

		/// <summary>
		/// Default range 0 to 500; SetMaxMin changes it but does not re-clamp the current value.
		/// </summary>
		protected int minValue = 0;
		
		
		protected int maxValue = 500;
		private int step = 0;
		public Action<int> OnUpdateCount;
		protected bool isFreezeButtons = false;

		public int currentCounter { get; private set; }

		public void FreezeButtons()
		{
			isFreezeButtons = true;
			buttonInc.interactable = false;
			butttonDec.interactable = false;
		}

		public void SwitchInactive(bool isActive)
		{
			buttonInc.interactable = isActive;
			butttonDec.interactable = isActive;
		}
		
		public void SetMaxMin(int min,int max)
		{
			minValue = min;
			maxValue = max;
		}

		public void SetCount(int count)
		{			
			// Example: with a range of 1 to 999, SetCount(0) gives 1 and SetCount(1200) gives 999.
			currentCounter = Mathf.Clamp(count, minValue, maxValue);
			UpdateInfo();
		}
		
		/// <summary>
		/// Sets 1 without clamping, updating the label or raising OnUpdateCount; call SetCount for
		/// that.
		/// </summary>
		public void ResetCounter()
		{
			currentCounter = 1;
		}
		
		protected virtual void UpdateInfo()
		{
			
			countText.text = "X "+currentCounter;
			
			// The callback fires on every SetCount, even when clamping leaves the value unchanged.
			if (OnUpdateCount != null) OnUpdateCount.Invoke(currentCounter);
			
			// Once frozen, the buttons stay non-interactive no matter what the counter is.
			if (!isFreezeButtons)
			{
				buttonInc.interactable = currentCounter < maxValue;
				butttonDec.interactable = currentCounter > minValue;
			}
		}

		private void ConnectButtons()
		{
			buttonInc.OnStartPress = () =>
			{
				step = 1;
				currentWaitTime = timeWate;
				SetCount(currentCounter + 1);
			};
			buttonInc.OnEndPress = () =>
			{
				step = 0;
			};
			
			butttonDec.OnStartPress = () =>
			{
				step = -1;
				currentWaitTime = timeWate;
				SetCount(currentCounter - 1);
			};
			butttonDec.OnEndPress = () =>
			{
				step = 0;
			};
		}

		void OnEnable()
		{
			// Clearing the step when re-enabled stops a press held while disabled from counting
			// on.
			step = 0;
		}

		void Start () {
			// Handlers are connected in Start, so presses before Start change nothing.
			ConnectButtons();
			UpdateInfo();
		}
		
		void Update () {
			if (step != 0)
			{
				currentTime += Time.deltaTime;
				stepNextTime += Time.deltaTime;
				// Example with stepNextTime starting at 0: after the first step, repeats come at
				// about 1 s and then every 0.5 s; after about 2 s they come every 0.25 s.
				if (currentTime > currentWaitTime)
				{
					currentTime = 0;
					SetCount(currentCounter+step);
				}

				if (stepNextTime > timeNextSetp)
				{
					currentWaitTime *= 0.5f;
					stepNextTime = 0;
				}
			}
			else
			{
				// Releasing resets the repeat timer so the next hold waits a full interval;
				// stepNextTime carries over.
				currentTime = 0;
			}
		}

		public void EnableButtons()
		{
			this.buttonInc.gameObject.SetActive(true);
			this.butttonDec.gameObject.SetActive(true);
		}

		public void DisableButtons()
		{
			this.buttonInc.gameObject.SetActive(false);
			this.butttonDec.gameObject.SetActive(false);
		}
	}
}
