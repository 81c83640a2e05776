/*
 * Builds a random fighter figure from prefab child parts. Generate picks the viking or saxon part
 * set, then Character.Prepare activates one random item from each part array and destroys the
 * parts left inactive. The figure then turns toward an optional target spot. The animation
 * interface methods have empty bodies, so animation events and state callbacks on this figure
 * change nothing.
 */
using drataVio.animations;
using System.Linq;
using UnityEngine;

public class FillFighterGenerator : MonoBehaviour, battle.visualization.IAnimatedUnit, animationExtensions.IAnimationEffectsPlayer, animationExtensions.IAnimationSoundPlayer, IAnimationExitListener, IAnimationUpdateListener
{
	public Animator animator;

	public CharacterType Type{ get; private set; }

	public Character viking;

	public Character saxon;

	public enum CharacterType
	{
		Random,
		Viking,
		Saxon
	}

	[System.Serializable]
	public class Character
	{
		public GameObject[] heads;

		public GameObject[] torsos;

		public GameObject[] legs;

		public GameObject[] shoes;

		public GameObject[] varItems;

		public GameObject[] weapons;

		public GameObject[] shields;

		/// <summary>
		/// Body parts are reparented to the given transform, while the chosen weapon and shield
		/// keep their current parent.
		/// </summary>
		public void Prepare(Transform parent)
		{
			Prepare(heads, parent);
			Prepare(torsos, parent);
			Prepare(legs, parent); 
			Prepare(shoes, parent);
			Prepare(varItems, parent);

			PrepareWeaponsOrShields(weapons);
			PrepareWeaponsOrShields(shields);
		}

		/// <summary>
		/// The source must hold at least one item, since Random.Range(0, 0) returns 0 and indexing
		/// an empty array throws. Only objects still inactive after the pick are destroyed, so
		/// items that were already active stay.
		/// </summary>
		void Prepare(GameObject[] source, Transform parent)
		{
			var chosen = source[Random.Range(0, source.Length)];
			chosen.SetActive(true);
			chosen.transform.parent = parent;
			foreach(var item in source.Where(x => !x.activeSelf))
			{
				Destroy(item);
			}
		}

		/// <summary>
		/// Unlike body parts, an empty array is allowed here and leaves the figure without that
		/// item.
		/// </summary>
		void PrepareWeaponsOrShields(GameObject[] source)
		{
			if (source.Length == 0)
			{
				return;
			}
			var chosen = source[Random.Range(0, source.Length)];
			chosen.SetActive(true);
			foreach(var item in source.Where(x => !x.activeSelf))
			{
				Destroy(item);
			}
		}
	}

	public void Generate(CharacterType characterType, battle.visualization.FillFighterSpot targetSpot = null)
	{
		Character character;
		switch(characterType){
			case CharacterType.Viking:
				character = viking; break;
			case CharacterType.Saxon:
				character = saxon; break;
			default:
				// Random.Range(0, 10) yields 0 to 9, so values 0 to 3 pick viking (a 4 in 10
				// chance) and the rest pick saxon.
				character = Random.Range(0, 10) < 4 ? viking : saxon; break;	
		}

		// Type stores the requested value, so it stays Random even after the draw above has picked
		// a side. RandomizeState reads it when it builds its seed.
		Type = characterType;

		character.Prepare(transform);

		if (targetSpot)
		{
			transform.LookAt(targetSpot.transform);
		}
	}

	public void SlowdownTimescale()
	{
	}

	public void RestoreTimescale()
	{
	}


	public void HitTarget()
	{
	}

	public void HitTargetWithDamage()
	{
	}

	public void EndShootAnimation()
	{
	}

	public void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

	public void OnAnimationUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
	}

    public void PlayEffect(string name)
    {
    }

    public void StopEffect(string name)
    {
    }

    public void PlaySfxSound(UnityEngine.AnimationEvent e)
    {
    }

    public void PlayVocalSound(UnityEngine.AnimationEvent e)
    {
    }
}
