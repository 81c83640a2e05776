/*
 * States of a decoration item in the shop, from not bought to active, plus reward and invalid
 * cases.
 */
using RSG;
using drataVio.scene;
using drataVio.core;
using drataVio.models;
using prefabs.shop;
using drataVio.models.types;

namespace prefabs.shop.page {
    public enum DecorationsItemState {
        NOT_BOUGHT,
        BOUGHT, 
        ACTIVE,
        REWARD,
        NOT_VALID
    }
}
