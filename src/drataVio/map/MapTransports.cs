/*
 * Places transport icons along path tweens using the map model's transports. Init builds lookups
 * keyed by object name: icons by name, matched against the ware type, and paths and path displays
 * by name parsed as an integer outpost ID. PlaceTransports, which MapController calls
 * periodically, shows each transport's path, sets the icon mode and positions the icon by the
 * fraction of travel time.
 */
using drataVio.core;
using drataVio.models;
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

namespace drataVio.map
{
    public class MapTransports : MonoBehaviour
    {
        public TransportIcon[] transportIcons;
        public vTween[] transportPaths;
        public GameObject[] transportPathDisplay;

        private Dictionary<string, TransportIcon> _transportIcons;
        private Dictionary<int, vTween> _transportPaths;
        private Dictionary<int, GameObject> _transportPathDisplays;

        public void Init()
        {
            _transportIcons =  transportIcons.ToDictionary(v => v.name);
            // int.Parse throws FormatException for a non-numeric name, and ToDictionary throws on
            // duplicate names.
            _transportPaths = transportPaths.ToDictionary(v => int.Parse(v.name));
            _transportPathDisplays = transportPathDisplay.ToDictionary(v => int.Parse(v.name));
        }

        public void PlaceTransports()
        {
            foreach (var transport in Models.map.transports.Values)
            {
                // The indexers throw KeyNotFoundException if no path, display or icon exists for a
                // transport's outpost ID or ware type.
                var path = _transportPaths[transport.outpostID];
                var pathDisplay = _transportPathDisplays[transport.outpostID];
                pathDisplay.SetActive(transport.IsMoving() || transport.IsBlocked());

                var icon = _transportIcons[transport.wareType];
                if (transport.IsBlocked())
                {
                    icon.SetBlocked();
                }
                else if (transport.IsReturn())
                {
                    icon.SetReturning();
                }
                else
                {
                    icon.SetTransporting();
                }

                // With no end time, the icon shows only while unloading, parked at the path's end
                // (1).
                if (!transport.dtEnd.HasValue)
                {
                    icon.SetActive(transport.IsUnloading());
                    if (transport.IsUnloading())
                    {
                        path.PutOnPath(icon.gameObject, 1f);
                    }
                    continue;
                }

                float progress;
                // Blocked transports use the fraction elapsed up to the blocking time; others use
                // the fraction still remaining. E.g. start 0 s, end 100 s, now 30 s gives 70/100 =
                // 0.7, and a block at 40 s gives 0.4.
                if (transport.dtBlocked != null)
                    progress = (float) ((transport.dtBlocked.Value - transport.dtStart.Value).TotalSeconds /
                                        (transport.dtEnd.Value - transport.dtStart.Value).TotalSeconds);
                else
                    progress = (float) ((transport.dtEnd.Value - App.ServerNow).TotalSeconds /
                                        (transport.dtEnd.Value - transport.dtStart.Value).TotalSeconds);

                // Icons are shown only when progress lies strictly between 0 and 1; at or beyond
                // the ends they are hidden and not moved.
                icon.SetActive(progress > 0 && progress < 1);
                if (progress <= 0 || progress >= 1)
                {
                    continue;
                }

                // The flip makes outbound trips use elapsed time and returns use remaining time.
                // From the example: outbound unblocked 0.7 becomes 0.3, outbound blocked stays
                // 0.4, return unblocked stays 0.7, and return blocked 0.4 becomes 0.6.
                if ((!transport.IsReturn() && transport.dtBlocked == null) ||
                    (transport.IsReturn() && transport.dtBlocked != null))
                {
                    progress = 1f - progress;
                }

                path.PutOnPath(icon.gameObject, progress);
            }
        }
    }
}
