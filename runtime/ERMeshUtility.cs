using UnityEngine;
namespace EasyRoads3Dv3
{
    // builds the mirrored left/right start/end prefabs of a mesh object ("Build Prefabs");
    // sourceInt: which of the four the source mesh is (0 left start, 1 left end, 2 right start, 3 right end);
    // name: the prefabs' base name (empty: the object's name)
    public class ERMeshUtility : MonoBehaviour
    {
        public new string name = "";
        public int sourceInt;
        public ERModularBase baseScript;
    }
}
