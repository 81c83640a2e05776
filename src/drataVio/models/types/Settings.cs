/*
 * Named on/off user settings, each a static instance that registers itself by name in instance and
 * subscribes to User.Changed when created. A change is requested from the server with
 * ModifyUserSystem. The local value follows only when the user model reports it, and then Changed
 * fires. SaveLocally writes a value to the local data store under "settings." plus the name.
 */
using System;
using System.Collections.Generic;

using drataVio.core;
using drataVio.core.actions;


namespace drataVio.models.types {

    public class Settings {

        public delegate void SettingChanged(bool isEnabled);
        public const string VERSION_NAME = "settings.version";
        public event SettingChanged Changed;

        #region Static values and constructor
        /// <summary>
        /// Declared before the settings instances because their constructors write into it; static
        /// fields initialize in text order.
        /// </summary>
        public static readonly Dictionary<string, Settings> instance = new Dictionary<string, Settings>();

        public static readonly Settings MUSIC = new Settings("music");
        public static readonly Settings SOUND = new Settings("sound");
        public static readonly Settings AMBIENCE = new Settings("ambience");
        public static readonly Settings BUILDING_LEVEL = new Settings("buildingLevel");
        public static readonly Settings PUSH_MESSAGES = new Settings("pushMessages");
        public static readonly Settings FRIENDLIST = new Settings("friendlist");
        public static readonly Settings INFO_OVERLAY = new Settings("info");
        public static readonly Settings CHAT_GLOBAL = new Settings("chat_global");
        #endregion

        // current value
        private bool _value;
        // the settings name
        private readonly String _name;
        /// <summary>
        /// E.g. "settings.music" for MUSIC.
        /// </summary>
        public string dataStoreName { get { return "settings." + _name; } }

        private Settings(String name) {
            this._name = name;
            this._value = false;

            User.Changed += UserChanged;

            instance[name] = this;
        }

        public override String ToString() {
            return _name;
        }

        public void ToggleValue() {
            this.SetValue(!this._value);
        }

        public void SetValue(bool value) {
            if (Models.user == null) {
                throw new InvalidOperationException("user model not available");
            }

            // Repeating the current value sends nothing. _value is not set here, so IsEnabled
            // keeps the old value until UserChanged sees the new one.
            if (value == this._value) return;

            // request it into the model and send to server
            new ModifyUserSystem(this._name, value ? "1" : "0").Run();
        }

        public bool IsEnabled() { return this._value; }

        // user model updated?
        private void UserChanged() {
            bool newVal;
            // A setting missing from the user model counts as off.
            if (!Models.user.settings.TryGetValue(_name, out newVal)) {
                newVal = false;
            }

            // did it seriously change?
            if (newVal != this._value) {
                this._value = newVal;

                // notify about change
                if (this.Changed != null) this.Changed(this._value);
            }
        }

        public void SaveLocally(bool val) {
            DataStore.SetInt(dataStoreName, val ? 1 : 0);
        }

        /// <summary>
        /// Stores a raw integer under the same key as the boolean form.
        /// </summary>
        public void SaveLocally(int val) {
            DataStore.SetInt(dataStoreName, val);
        }
    }

}
