/*
 * Resource sign for a building tied to a map transport: the sign shows and can be clicked while
 * that transport is unloading, and a click unloads it into town storage with sound, an effect and
 * a transfer animation.
 */
using System;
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
    public class BuildingTransportHandler : AResourceSignHandler {
        public void AdjustSign() {
            // The building name maps to a ware type; with no transport of that type the sign is
            // hidden.
            var wareType = Constants.Outpost.SHOP_TO_WARETYPE[name];
            Models.map.transports.TryGetValue(wareType, out var transport);
            if (transport == null) {
                Hide();
                return;
            }

            var resource = transport.wareType;
            Clickable = transport.IsUnloading();
            sign.SetActive(Clickable);
            sign.transform.localScale = Vector3.one;
            
            // Colour compares the town's stock of the transport's ware with its town cap.
            Adjust(Models.town.wares[resource], Models.town.maxWares[resource]);
        }

        public void UnloadTransport(Vector2 pos) {
            // With full storage only the storage-full notice shows and nothing is unloaded.
            if (Models.town.IsStorageFull(_resource)) {
                Town.ShowStorageFull(_resource);
            }
            else {
                // Amounts are read before the action so the callback can work out what moved, e.g.
                // 40 before and 70 after animates 30.
                var oldAmount = Models.town.wares[_resource];
                var oldLoad = Models.map.transports[_resource].amount;
                _resourceExplosion.Play();
                new UnloadTransport(_resource).Run(_ => {
                    Sound.TRANSFER_WARES.Play();
                    HudTransferWaresAni.Animate(_resource, Models.town.wares[_resource] - oldAmount, pos);
                    // Cargo still on the transport afterwards brings up the storage-full message
                    // with the moved amount and the original load.
                    if (Models.map.transports[_resource].amount > 0) {
                        OutpostSectionTransport.ShowStorageFullMessage(
                            Models.town.wares[_resource] - oldAmount, oldLoad, _resource);
                    }
                });
            }
        }

        public void Hide() {
            sign.SetActive(false);
        }
    }
}
