/*
 * Holds the project's stored side objects, road presets, texture data, and sidewalk and crossing
 * corner presets. Both preset methods build a new ERRoadTypes and fill it from the given preset
 * using the scene and log side object lists. They store that new object rather than the caller's
 * preset.
 */
using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // The project log (resource "ERSideObjectsLog"): stored side objects, road presets and texture data.
    public class ERSideObjectLog : MonoBehaviour
    {
        public int updateInt;
        public List<SideObjectLog> QOQDQOOQDDQOOQ = new List<SideObjectLog>();
        /// <summary>
        /// Property over the side object list field; setting it replaces the whole list.
        /// </summary>
        public List<SideObjectLog> soHolders { get { return QOQDQOOQDDQOOQ; } set { QOQDQOOQDDQOOQ = value; } }
        public List<ERRoadTypes> roadPresets = new List<ERRoadTypes>();
        public List<ERTexture> textureData = new List<ERTexture>();
        public List<SidewalkPresetClass> crossingCornerPresets = new List<SidewalkPresetClass>();
        public List<SidewalkPresetClass> sidewalkPresets = new List<SidewalkPresetClass>();

        // overwrite log preset element with the scene preset
        public void UpdateRoadPreset(ERRoadTypes preset, int element, List<SideObject> sceneSOs, List<SideObjectLog> logSOs)
        {
            // An out-of-range element changes nothing and appends nothing.
            if (element < 0 || element >= roadPresets.Count) return;
            ERRoadTypes copy = new ERRoadTypes(0);
            copy.OOCCODDQQO(preset, sceneSOs, logSOs, true);
            roadPresets[element] = copy;
        }

        /// <summary>
        /// Has no duplicate check, so adding the same preset twice stores two entries. Its
        /// parameter order differs from UpdateRoadPreset.
        /// </summary>
        public void AddRoadPreset(List<SideObject> sceneSOs, List<SideObjectLog> logSOs, ERRoadTypes preset)
        {
            ERRoadTypes copy = new ERRoadTypes(0);
            copy.OOCCODDQQO(preset, sceneSOs, logSOs, true);
            roadPresets.Add(copy);
        }
    }
}
