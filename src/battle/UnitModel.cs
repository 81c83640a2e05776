/*
 * Holds a unit stack's side, type key and current count. Every assignment to amount raises
 * AmountChanged with the old and new values, which UnitController watches to detect death.
 * ApplyDamage subtracts through that setter and then raises DamageEvent.
 */
using System;
using drataVio.models;
using static drataVio.models.Constants;

namespace battle
{
	public class UnitModel
	{
		public class UnitModelAmountEvent : EventArgs
		{
			public UnitModelAmountEvent(int oldAmount, int newAmount)
			{
				this.oldAmount = oldAmount;
				this.newAmount = newAmount;
			}

			public int oldAmount{ get; private set; }
			public int newAmount{ get; private set; }

			public int GetDelta()
			{
				// Positive when the amount fell: going from 25 to 10 returns 15.
				return oldAmount - newAmount;
			}
		}

		public delegate void ApplyDamageDelegate(Unit origin, int damage);

	    private int _amount;

		public event EventHandler<UnitModelAmountEvent> AmountChanged;
		public event ApplyDamageDelegate DamageEvent;

		public BattlePartyType partyType { get; private set; }
		public string type { get; private set; }

	    public int amount
	    {
	        set
	        {
	            var oldAmount = _amount;
	            _amount = value;
	            // Fires on every set, even when the value is unchanged. In the constructor no
	            // handler can be attached yet.
	            if (AmountChanged != null)
	            {
					AmountChanged(this, new UnitModelAmountEvent(oldAmount, _amount));
	            }
	        }
	        get
	        {
	            return _amount;
	        }
	    }

		/// <summary>
		/// Keeps the constructor's count; later changes to amount leave it as it is.
		/// </summary>
		public int startAmount { get; private set; }

	    public UnitModel(BattlePartyType partyType, string type, int amount)
		{
			this.partyType = partyType;
			this.type = type;
			this.amount = amount;
			this.startAmount = amount;
		}

	    public void ApplyDamage(Unit origin, int damage)
	    {
	        amount -= damage;
	        if (DamageEvent != null)
	            DamageEvent(origin, damage);
	    }
	}
}
