/*
 * Switches a plot between bare ground and a building. SetStatus returns true only when the
 * ground's active state changed: the first SetStatus(true) on shown ground returns true, and a
 * repeat returns false.
 */
using UnityEngine;

namespace town.environment
{
    public class SideBuilding : MonoBehaviour
    {
        [SerializeField]
        private GameObject ground;
        [SerializeField]
        private GameObject building;

        public bool SetStatus(bool built)
        {
            bool old = ground.activeSelf;
            ground.SetActive(!built);
            this.building.SetActive(built);
            return old != ground.activeSelf;
        }
    }
}
