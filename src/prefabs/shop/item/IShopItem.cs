/*
 * Shop item contract: an action, queried with HasAction, with its icon, labels, description and
 * color, plus select, unselect, click and refresh hooks.
 */
using UnityEngine;
using System;

namespace prefabs.shop.item
{
    public interface IShopItem
    {
        bool HasAction();

        void Action();
        Sprite GetActionIcon();
        string GetActionIconLabel();
        string GetActionDescription();
        string GetActionLabel();
        Color GetActionColor();

        void Select();
        void Unselect();

        void OnClick();

        void Refresh();
    }
}
