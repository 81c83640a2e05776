/*
 * At start, replaces every material slot whose name contains "Colored" with the player or opponent
 * material, chosen by the party of the controller's model. The model must be set before Start
 * runs.
 */
using drataVio.models;
using UnityEngine;

namespace battle
{
	public class UnitColorizer : MonoBehaviour
	{
		[SerializeField] private UnitController _controller;

		[SerializeField] private Renderer _targetRenderer;

		[SerializeField] private Material _playerMat;

		[SerializeField] private Material _opponentMat;

		void Start()
		{
			var mat = _controller.model.partyType == BattlePartyType.OWN ? _playerMat : _opponentMat;
			var mats = _targetRenderer.sharedMaterials;
			for(int i = 0, n = mats.Length; i < n; i++)
			{
				if (!mats[i].name.Contains("Colored"))
					continue;
				mats[i] = mat;
			}
			// sharedMaterials hands back a copy of the array, so the edited array must be assigned
			// back to take effect.
			_targetRenderer.sharedMaterials = mats;
		}
	}
}
