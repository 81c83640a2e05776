/*
 * Static access point to the scene's UI controllers. Awake stores this instance, and the static
 * properties read its inspector-assigned fields, so they throw until an instance has woken. Awake
 * also indexes the render units under renderUnitsContainer by child name.
 */
using System;
using System.Collections.Generic;
using prefabs;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;
using drataVio.models;
using models;
using battle;
using static drataVio.core.Extensions;
using static drataVio.core.Utilities;

namespace scene.ui {
    public class UiController : MonoBehaviour {
        public  HeadUpDisplayController _headUpDisplay;
        public  BattleStartHud         _battleStart;
        public  BattlePlayHud          _battlePlay;
        public  BattleDefenseHud       _battleDefense;
        public  OverlayController       _overlay;
        public  ContentController       _content;
        public  ScreenFader             _fader;

        public Transform renderUnitsContainer; 
        private Dictionary<string, RenderUnit> _renderUnitAnimators;

        /// <summary>
        /// Shared button colour block, built once from the normal, highlighted and pressed colours.
        /// </summary>
        public static readonly ColorBlock DEFAULT_COLORS = SimpleColorBlock(
            BraretiaColor.BUTTON_NORMAL_COLOR,
            BraretiaColor.BUTTON_HIGHLIGHTED_COLOR,
            BraretiaColor.BUTTON_PRESSED_COLOR
        );

        private static    UiController           instance;
        public static HeadUpDisplayController headUpDisplay => instance._headUpDisplay;
        public static   BattleDefenseHud       battleDefense => instance._battleDefense;
        public static  BattleStartHud         battleStart => instance._battleStart;
        public static   BattlePlayHud          battlePlay => instance._battlePlay;
        public static  OverlayController       overlay => instance._overlay;
        public static  ContentController       content => instance._content;
        public static  ScreenFader             fader => instance._fader;

        private void Awake() {
            instance = this;
            _renderUnitAnimators = new Dictionary<String, RenderUnit>(renderUnitsContainer.childCount);
            foreach(Transform child in renderUnitsContainer) {
                // Only direct children are indexed. A duplicate child name throws from Add, and a
                // child without RenderUnit is stored with a null value.
                _renderUnitAnimators.Add(child.name, child.GetComponent<RenderUnit>());
            }
        }

        /// <summary>
        /// Toggles the whole container, so all render units show or hide together.
        /// </summary>
        public static void EnableRenderUnits(Boolean enable = true) => instance.renderUnitsContainer.SetActive(enable);

        /// <summary>
        /// Returns the live dictionary, not a copy, so changes made by callers affect later
        /// lookups.
        /// </summary>
        public static Dictionary<String, RenderUnit> GetRenderUnits() => instance._renderUnitAnimators;
    }
}
