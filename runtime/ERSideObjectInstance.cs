using System.Collections.Generic;
using UnityEngine;
namespace EasyRoads3Dv3
{
    // a side object placed along a road (child of the road's side object folder)
    public class ERSideObjectInstance : MonoBehaviour
    {
        public SideObject so;
        public double id;
        public bool combined;
        public bool buildFlag;
        public List<GameObject> batchedObjects = new List<GameObject>();
        public List<GameObject> childs = new List<GameObject>();
    }
}
