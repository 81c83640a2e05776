/*
 * Central static hub that exposes each model's singleton and a change notification channel keyed
 * by Types bit flags. Callers register a handler with a type mask. The handler is wrapped in an
 * internal ChangeHandler that filters by the mask, and the pair is stored in a linked list so it
 * can later be removed through the original delegate. When a wrapper subscribes, the Changed add
 * accessor collects the types each model class reports from CanFire and, if any, calls the new
 * wrapper once right away. MaybeFire sends a Types mask to every subscribed wrapper.
 */
using drataVio.core;
using drataVio.models.manager;
using drataVio.models.payment;
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using static drataVio.models.Group;

namespace drataVio.models
{
    public static class TypesExtensions
    {
        public static bool Has(this Models.Types v, Models.Types f)
        {
            // True when any bit is shared, so (user | map).Has(map) is true. Note that all is its
            // own bit (128), not the union of the others.
            return (v & f) > 0;
        }
    }

    public abstract class Models
    {
        // identify the .data file by type. Do not change the values!
        [Flags]
        public enum Types
        {
            /// <summary>
            /// Values are powers of two so that several types can be combined and sent in one
            /// notification.
            /// </summary>
            none = 0,
            user = 1 << 0,
            town = 1 << 1,
            map = 1 << 2,
            group = 1 << 3,
            wares = 1 << 4,
            con = 1 << 5,
            i18n = 1 << 6,
            all = 1 << 7,
            payment = 1 << 8
        }

        public delegate void ChangeHandler(Types types);

        public delegate void ChangeHandlerSimple();

        private static ChangeHandler _changed = null;

        private struct DelegateMapping
        {
            /// <summary>
            /// Keeps the caller's delegate exactly as passed, so removal can match it by delegate
            /// equality.
            /// </summary>
            private readonly Delegate _userHandler;
            private readonly ChangeHandler _internalHandler;

            public DelegateMapping(Delegate userHandler, ChangeHandler internalHandler)
            {
                _userHandler = userHandler;
                _internalHandler = internalHandler;
            }

            public bool Handles(Delegate userHandler)
            {
                return _userHandler == userHandler;
            }

            public ChangeHandler internalHandler
            {
                get { return _internalHandler; }
            }
        }

        private static readonly LinkedList<DelegateMapping> _changeHandlers = new LinkedList<DelegateMapping>();

        protected Models()
        {
        }

        // an own implementation for leaned static typing
        private static event ChangeHandler Changed
        {
            add
            {
                // Combines into the multicast delegate that MaybeFire invokes.
                _changed = _changed + value;
                Types t = User.CanFire();
                t |= Town.CanFire();
                t |= Map.CanFire();
                t |= Group.CanFire();
                t |= Wares.CanFire();
                t |= Constants.CanFire();
                t |= Localization.CanFire();
                t |= All.CanFire();
                t |= Payment.CanFire();
                // The immediate call goes only to the newly added handler, not to the existing
                // subscribers.
                if (t != Types.none) value(t);
            }
            remove { _changed = _changed - value; }
        }

        public static void AddListener(Types registeredTypes, ChangeHandlerSimple onChangedSimple)
        {
            DoAddListener(onChangedSimple, types =>
            {
                // Fires when any bit overlaps: a listener registered for town | map runs for a map
                // change and ignores a pure user change.
                if ((types & registeredTypes) != 0)
                    onChangedSimple();
            });
        }

        public static void AddListener(Types registeredTypes, ChangeHandler onChanged)
        {
            DoAddListener(onChanged, types =>
            {
                if ((types & registeredTypes) != 0)
                    onChanged(types);
            });
        }

        private static void DoAddListener(Delegate userHandler, ChangeHandler internalHandler)
        {
            // List order follows registration order, which is what the reverse search in
            // DoRemoveListener relies on.
            _changeHandlers.AddLast(new DelegateMapping(userHandler, internalHandler));
            Changed += internalHandler;
        }

        public static void RemoveListener(ChangeHandlerSimple onChanged)
        {
            DoRemoveListener(onChanged);
        }

        public static void RemoveListener(ChangeHandler onChanged)
        {
            DoRemoveListener(onChanged);
        }

        private static void DoRemoveListener(Delegate onChanged)
        {
            // search in reverse order to fix init problems where the plugin is initialized in the Awake() method
            for (LinkedListNode<DelegateMapping> node = _changeHandlers.Last; node != null; node = node.Previous)
            {
                if (!node.Value.Handles(onChanged)) continue;
                Changed -= node.Value.internalHandler;
                _changeHandlers.Remove(node);
                break;
            }
        }

        public static void MaybeFire(Types types)
        {
            // A none mask is dropped before any handler runs.
            if (types == Types.none) return;
            // Taking a local copy means a handler removed between the null check and the call
            // cannot cause a null invocation.
            ChangeHandler c = _changed;
            if (c != null) c(types);
        }

        public static User user
        {
            get { return User.instance; }
        }

        public static Town town
        {
            get { return Town.instance; }
        }

        public static Group group
        {
            get { return Group.instance; }
        }

        public static Map map
        {
            get { return Map.instance; }
        }

        public static Wares wares
        {
            get { return Wares.instance; }
        }


        public static All all
        {
            get { return All.instance; }
        }

        public static Constants con
        {
            get { return Constants.instance; }
        }

        public static Localization i18n
        {
            get { return Localization.instance; }
        }

        public static Payment payment
        {
            get { return Payment.instance; }
        }
    }
}
