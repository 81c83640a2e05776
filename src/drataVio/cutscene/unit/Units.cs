/*
 * StartEffects and Go do the same thing. Each stores the cutscene, calls Begin on every unit, and
 * returns one promise that resolves when all units have prepared their actions and rejects if any
 * of them fails.
 */
using RSG;
using System.Collections.Generic;
using UnityEngine;

namespace drataVio.cutscene.unit
{
    public class Units : MonoBehaviour
    {
        public Unit[] units;

        private ACutscene _parent;

        public IPromise StartEffects(ACutscene parent)
        {
            _parent = parent;
            return Promise.All(PrepareAll());
        }

        List<IPromise> PrepareAll()
        {
            List<IPromise> ret = new List<IPromise>();

            foreach (Unit u in units)
            {
                ret.Add(u.Begin(_parent));
            }

            return ret;
        }

        public IPromise Go(ACutscene parent)
        {
            _parent = parent;
            return Promise.All(PrepareAll());

        }
    }
}
