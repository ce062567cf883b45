using UnityEngine;
namespace EasyRoads3Dv3
{
    // a single side object prefab instance along a road; locked: it snaps to the road's spline
    public class ERPrefabInstance : MonoBehaviour
    {
        public ERModularRoad roadScript;
        public SideObject so;
        public ERSORoadExt soData;
        public bool locked = true;
    }
}
