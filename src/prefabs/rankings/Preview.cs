/*
 * Compact ranking preview: SetData fills one preview slot per entry in data, in order, and
 * SetButtonCallback wires the details button.
 */
using drataVio.core.actions;
using drataVio.models.types;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace prefabs.rankings
{
    public class Preview : MonoBehaviour
    {
        public GameObject previewProfilesContainer;
        public RankingPreviewProfile[] previewProfiles;

        public Button showDetails;

        public void SetData(GetRanking.IRankProfile[] data, Ranking ranking)
        {
            for (int i = 0; i < data.Length; ++i)
            {
                previewProfiles[i].SetData(data[i], ranking);
            }
        }

        public void SetButtonCallback(UnityAction callback)
        {
            // Clearing first means repeated calls replace the handler instead of stacking several.
            showDetails.onClick.RemoveAllListeners();
            showDetails.onClick.AddListener(callback);
        }
    }
}
