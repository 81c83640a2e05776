/*
 * Feedback for an unlocked unit: shows the unit's icon twice, its title in upper case and a render
 * texture of the unit. Unit rendering is switched on while the panel is enabled and switched off
 * when it is disabled.
 */
using System;
using System.Collections.Generic;
using drataVio.core;
using drataVio.core.serverEvent;
using drataVio.models;
using static drataVio.models.Constants;
using models;
using scene;
using scene.audio;
using scene.ui;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public sealed class UnlockUnitFeedback : AbstractFeedback<UnlockUnitEvent>
    {
        public Image iconImage;
        public Image mirroredIcon;
        public Text titleText;

        public RawImage unitImage;
        public RenderTexture[] unitRendertextures;
        private bool _initialized;
        private Dictionary<string, RenderTexture> _unitRenders;

        private void Init()
        {
            // Builds the name-to-texture map once, on the first SetData; duplicate texture names
            // make Add throw.
            if (_initialized) return;

            _unitRenders = new Dictionary<string, RenderTexture>();
            foreach (var unitRendertexture in unitRendertextures)
                _unitRenders.Add(unitRendertexture.name, unitRendertexture);

            _initialized = true;
        }

        private void OnEnable()
        {
            Sound.VICTORY.Play();
            UiController.EnableRenderUnits(true);
        }

        private void OnDisable()
        {
            UiController.EnableRenderUnits(false);
        }

        public override AbstractFeedback InitFromEvent(UnlockUnitEvent e)
        {
            SetData(Models.con.units[e.unitType]);
            return this;
        }

        private void SetData(Unit unit)
        {
            Init();
            var sprite = unit.typeIcon;
            mirroredIcon.sprite = sprite;
            iconImage.sprite = sprite;
            // ToUpper uses the current culture.
            titleText.text = unit.GetTitle().ToUpper();
            // Needs a render texture whose asset name equals unit.type; otherwise the lookup
            // throws KeyNotFoundException.
            unitImage.texture = _unitRenders[unit.type];
        }
    }
}
