/*
 * Resource sign for a producing building: it shows while the building holds more than one percent
 * of the town's max production for its resource, and a click moves its wares into town storage
 * with sound, an effect and a transfer animation.
 */
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using drataVio.models.types;
using prefabs;
using prefabs.ui.hud;
using scene;
using scene.audio;
using UnityEngine;
using Object = UnityEngine.Object;

namespace town.building {
    public class BuildingWaresHandler : AResourceSignHandler {
        public void AdjustSign() {
            var town = Models.town;
            var building = town.buildings[name];
            var max = town.maxProduction[building.GetCon().resource];
            // E.g. with max production 500, the sign appears once stored wares exceed 5.
            Clickable = building.wares > 0.01 * max;
            sign.SetActive(Clickable);
            sign.transform.localScale = Vector3.one;
            
            // Colour compares the building's own stock with its own cap.
            Adjust(building.wares, building.maxWares);
        }

        public void TransferWares(Vector2 pos) {
            // With full storage only the storage-full notice shows and nothing is moved.
            if (Models.town.IsStorageFull(_resource)) {
                Town.ShowStorageFull(_resource);
            }
            else {
                // The old town stock is kept so the callback animates only the gain.
                int oldAmount = Models.town.wares[_resource];
                _resourceExplosion.Play();
                new TransferWares(name).Run(_ => {
                    Sound.TRANSFER_WARES.Play();
                    HudTransferWaresAni.Animate(_resource, Models.town.wares[_resource] - oldAmount, pos);
                });
            }
        }

        public void Hide() {
            sign.SetActive(false);
        }
    }
}
