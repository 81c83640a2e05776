/*
 * At start, spawns one random fighter prefab as a child and has it build a figure of this spot's
 * type, facing the optional target spot. In the editor the spot shows an icon named after its type
 * in lowercase, such as Battlegrounds/saxon, and a flat yellow square when selected.
 */
using UnityEngine;

namespace battle.visualization
{
	public class FillFighterSpot : MonoBehaviour
	{

		public FillFighterGenerator.CharacterType characterType;
		public FillFighterSpot targetSpot;

		public FillFighterGenerator[] fillFighterPrefabs;

		void Start()
		{
			// Needs at least one prefab; an empty array puts the index out of range.
			var prefab = fillFighterPrefabs[Random.Range(0, fillFighterPrefabs.Length)];
			var generator = Instantiate(prefab, transform);
			generator.Generate(characterType, targetSpot);
		}

		void OnDrawGizmos()
		{
			UnityEngine.Gizmos.DrawIcon(transform.position + Vector3.up * 0.05f, "Battlegrounds/" + characterType.ToString().ToLower());
		}


		void OnDrawGizmosSelected()
		{
			UnityEngine.Gizmos.color = UnityEngine.Color.yellow;
			UnityEngine.Gizmos.DrawWireCube(transform.position, new Vector3(1,0.01f,1f));
		}

	}
}
