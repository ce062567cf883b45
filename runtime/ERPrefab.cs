using UnityEngine;
namespace EasyRoads3Dv3
{
    // the prefab editing object: edits road types or sidewalks outside the network
    public class ERPrefab : MonoBehaviour
    {
        public bool isRoadType;
        public bool isSidewalk;
    }
}
