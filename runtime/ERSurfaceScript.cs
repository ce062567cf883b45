using UnityEngine;
namespace EasyRoads3Dv3
{
    // marks a surface object of the network
    public class ERSurfaceScript : MonoBehaviour
    {
    }
}
